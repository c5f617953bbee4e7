namespace BaseLibS.Table{
	/// <summary>A table whose rows can be made and appended.</summary>
	public interface IDataTable : ITableModel{
		DataRow2 NewRow();
		void AddRow(DataRow2 row);
	}
}
