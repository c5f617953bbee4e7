using BaseLibS.Drawing;

namespace BaseLibS.Table{
	/// <summary>
	/// Draws one cell in place of its text: graphics, whether the row is selected, the cell value,
	/// the column width and the top left corner of the cell.
	/// </summary>
	public delegate void RenderTableCell(IGraphics g, bool selected, object value, int width, int x, int y);

	/// <summary>Rows of named, typed columns, as a table view shows them.</summary>
	public interface ITableModel{
		string Name{ get; }
		string Description{ get; }
		int RowCount{ get; }
		int ColumnCount{ get; }
		string GetColumnName(int col);
		int GetColumnWidth(int col);
		ColumnType GetColumnType(int col);
		string GetColumnDescription(int col);
		RenderTableCell GetColumnRenderer(int col);
		/// <summary>The index of the first column with this name, or -1.</summary>
		int GetColumnIndex(string name);
		object GetEntry(int row, int col);
		object GetEntry(int row, string colName);
		void SetEntry(int row, int col, object value);
	}
}
