using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Table;

namespace BaseLib.Forms.Table{
	/// <summary>
	/// Shows a table model in a grid that asks the model for each visible cell, so big tables
	/// cost no copies. Whole rows are selected. Colour cells are shown as a filled swatch. When
	/// Sortable, a click on a column header sorts the rows by that column, a second click
	/// reverses the order. Row indices going in and out (selection) are always model rows.
	/// </summary>
	public class TableView : UserControl{
		private readonly DataGridView grid;
		private ITableModel tableModel;
		private bool sortable;
		/// <summary>The model row shown at each grid row, or null while the rows are unsorted.</summary>
		private int[] order;
		/// <summary>The grid row of each model row, while sorted.</summary>
		private int[] inverse;
		private int sortColumn = -1;
		private bool sortDescending;

		public event EventHandler SelectionChanged;

		public TableView(){
			grid = new DataGridView{
				Dock = DockStyle.Fill,
				VirtualMode = true,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				AllowUserToResizeRows = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
				RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing
			};
			grid.CellValueNeeded += (sender, e) => {
				if (tableModel != null && e.RowIndex < tableModel.RowCount && e.ColumnIndex < tableModel.ColumnCount){
					object value = tableModel.GetEntry(ModelRow(e.RowIndex), e.ColumnIndex);
					e.Value = value is Color2 ? "" : value;
				}
			};
			grid.CellPainting += PaintColorCell;
			grid.CellPainting += PaintRenderedCell;
			grid.SelectionChanged += (sender, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
			grid.ColumnHeaderMouseClick += (sender, e) => {
				if (sortable && tableModel != null){
					Sort(e.ColumnIndex, e.ColumnIndex == sortColumn && !sortDescending);
				}
			};
			Controls.Add(grid);
		}

		/// <summary>The model shown; null shows an empty grid.</summary>
		public ITableModel TableModel{
			get => tableModel;
			set{
				tableModel = value;
				ResetOrder();
				grid.RowCount = 0;
				grid.Columns.Clear();
				if (tableModel != null){
					for (int i = 0; i < tableModel.ColumnCount; i++){
						grid.Columns.Add(new DataGridViewTextBoxColumn{
							HeaderText = tableModel.GetColumnName(i),
							ToolTipText = tableModel.GetColumnDescription(i),
							Width = Math.Max(tableModel.GetColumnWidth(i), 2),
							SortMode = ColumnSortMode
						});
					}
					grid.RowCount = tableModel.ColumnCount > 0 ? tableModel.RowCount : 0;
				}
				grid.ClearSelection();
				grid.Invalidate();
			}
		}

		public int RowCount => tableModel?.RowCount ?? 0;

		public bool MultiSelect{
			get => grid.MultiSelect;
			set => grid.MultiSelect = value;
		}

		public int RowHeaderWidth{
			get => grid.RowHeadersWidth;
			set => grid.RowHeadersWidth = value;
		}

		public int ColumnHeaderHeight{
			get => grid.ColumnHeadersHeight;
			set => grid.ColumnHeadersHeight = value;
		}

		/// <summary>Whether a click on a column header sorts the rows.</summary>
		public bool Sortable{
			get => sortable;
			set{
				sortable = value;
				foreach (DataGridViewColumn column in grid.Columns){
					column.SortMode = ColumnSortMode;
				}
			}
		}

		/// <summary>
		/// Whether another view drives this view's selection. No such agent exists, so the view
		/// always keeps its own selection whatever the value.
		/// </summary>
		public bool HasSelectionAgent{ get; set; }

		/// <summary>The horizontal scroll offset in pixels.</summary>
		public int VisibleX{
			get => grid.HorizontalScrollingOffset;
			set => grid.HorizontalScrollingOffset = value;
		}

		/// <summary>The first grid row in view; setting it is ignored while the grid has no rows.</summary>
		public int VisibleY{
			get => Math.Max(grid.FirstDisplayedScrollingRowIndex, 0);
			set{
				if (value >= 0 && value < grid.RowCount){
					grid.FirstDisplayedScrollingRowIndex = value;
				}
			}
		}

		private DataGridViewColumnSortMode ColumnSortMode =>
			sortable ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;

		/// <summary>The model indices of the selected rows, ascending.</summary>
		public int[] GetSelectedRows(){
			var rows = new List<int>();
			foreach (DataGridViewRow row in grid.SelectedRows){
				rows.Add(ModelRow(row.Index));
			}
			rows.Sort();
			return rows.ToArray();
		}

		/// <summary>Every model row index, whatever is selected.</summary>
		public int[] GetSelectedAll(){
			var rows = new int[RowCount];
			for (int i = 0; i < rows.Length; i++){
				rows[i] = i;
			}
			return rows;
		}

		/// <summary>Selects exactly these model rows; indices outside the table are ignored.</summary>
		public void SetSelectedRows(IList<int> rows){
			grid.ClearSelection();
			foreach (int row in rows){
				if (row >= 0 && row < grid.RowCount){
					grid.Rows[GridRow(row)].Selected = true;
				}
			}
		}

		/// <summary>Selects these model rows and scrolls the topmost of them into view.</summary>
		public void SetSelectedRowsAndMove(IList<int> rows){
			SetSelectedRows(rows);
			int first = int.MaxValue;
			foreach (int row in rows){
				if (row >= 0 && row < grid.RowCount){
					first = Math.Min(first, GridRow(row));
				}
			}
			if (first != int.MaxValue){
				grid.FirstDisplayedScrollingRowIndex = first;
			}
		}

		/// <summary>
		/// Writes the table tab-separated: a line of column names, then one line per row in model
		/// order. Numbers are written with the invariant culture. Returns the writer, flushed.
		/// </summary>
		public StreamWriter ExportMatrixPolygon(DataTable2 table, StreamWriter writer){
			var cells = new string[table.ColumnCount];
			for (int col = 0; col < cells.Length; col++){
				cells[col] = table.GetColumnName(col);
			}
			writer.WriteLine(string.Join("\t", cells));
			for (int row = 0; row < table.RowCount; row++){
				for (int col = 0; col < cells.Length; col++){
					cells[col] = Convert.ToString(table.GetEntry(row, col), CultureInfo.InvariantCulture);
				}
				writer.WriteLine(string.Join("\t", cells));
			}
			writer.Flush();
			return writer;
		}

		/// <summary>
		/// A repaint also takes up rows the model gained or lost since the last one; the rows are
		/// then shown unsorted again.
		/// </summary>
		protected override void OnInvalidated(InvalidateEventArgs e){
			if (tableModel != null && tableModel.ColumnCount > 0 && grid.RowCount != tableModel.RowCount){
				ResetOrder();
				grid.RowCount = tableModel.RowCount;
			}
			base.OnInvalidated(e);
		}

		/// <summary>Orders the grid rows by the column's values; the selected model rows stay selected.</summary>
		private void Sort(int col, bool descending){
			int[] selected = GetSelectedRows();
			var rows = new int[tableModel.RowCount];
			var keys = new object[rows.Length];
			for (int i = 0; i < rows.Length; i++){
				rows[i] = i;
				keys[i] = tableModel.GetEntry(i, col);
			}
			// Ties keep model order, in either direction.
			Array.Sort(rows, (a, b) => {
				int c = CompareValues(keys[a], keys[b]);
				return c != 0 ? (descending ? -c : c) : a.CompareTo(b);
			});
			order = rows;
			inverse = new int[rows.Length];
			for (int i = 0; i < rows.Length; i++){
				inverse[rows[i]] = i;
			}
			if (sortColumn >= 0 && sortColumn < grid.Columns.Count){
				grid.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.None;
			}
			sortColumn = col;
			sortDescending = descending;
			grid.Columns[col].HeaderCell.SortGlyphDirection = descending ? SortOrder.Descending : SortOrder.Ascending;
			SetSelectedRows(selected);
			grid.Invalidate();
		}

		/// <summary>Empty cells first; numbers by value; values of one comparable type by their order; else by text.</summary>
		private static int CompareValues(object a, object b){
			if (a == null || b == null){
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			}
			if (IsNumber(a) && IsNumber(b)){
				return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			}
			if (a.GetType() == b.GetType() && a is IComparable ca){
				return ca.CompareTo(b);
			}
			return string.CompareOrdinal(a.ToString(), b.ToString());
		}

		private static bool IsNumber(object o){
			return o is double || o is float || o is int || o is long || o is short || o is byte || o is decimal;
		}

		private void ResetOrder(){
			order = null;
			inverse = null;
			if (sortColumn >= 0 && sortColumn < grid.Columns.Count){
				grid.Columns[sortColumn].HeaderCell.SortGlyphDirection = SortOrder.None;
			}
			sortColumn = -1;
		}

		private int ModelRow(int gridRow){
			return order == null ? gridRow : order[gridRow];
		}

		private int GridRow(int modelRow){
			return inverse == null ? modelRow : inverse[modelRow];
		}

		private void PaintColorCell(object sender, DataGridViewCellPaintingEventArgs e){
			if (tableModel == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= tableModel.RowCount ||
				tableModel.GetColumnType(e.ColumnIndex) != ColumnType.Color){
				return;
			}
			if (!(tableModel.GetEntry(ModelRow(e.RowIndex), e.ColumnIndex) is Color2 c)){
				return;
			}
			e.PaintBackground(e.CellBounds, true);
			Rectangle r = e.CellBounds;
			using (var brush = new SolidBrush(Color.FromArgb(c.ToArgb()))){
				e.Graphics.FillRectangle(brush, r.X + 3, r.Y + 3, r.Width - 7, r.Height - 7);
			}
			e.Handled = true;
		}

		/// <summary>A cell of a column that has a renderer is drawn by the renderer.</summary>
		private void PaintRenderedCell(object sender, DataGridViewCellPaintingEventArgs e){
			if (tableModel == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= tableModel.RowCount ||
				tableModel.GetColumnRenderer(e.ColumnIndex) == null){
				return;
			}
			bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
			e.PaintBackground(e.CellBounds, selected);
			// The wrapper must not be disposed: the graphics belongs to the paint event.
			tableModel.GetColumnRenderer(e.ColumnIndex)(new CGraphics(e.Graphics), selected,
				tableModel.GetEntry(ModelRow(e.RowIndex), e.ColumnIndex), e.CellBounds.Width, e.CellBounds.X, e.CellBounds.Y);
			e.Handled = true;
		}
	}
}
