using System;
using System.Collections.Generic;

namespace BaseLibS.Table{
	/// <summary>
	/// A table whose rows are built on demand by GetRowData, for big data. Cells of persistent
	/// columns are kept: they are taken from GetRowData once (FillPersistentData) and can then be
	/// changed through SetEntry.
	/// </summary>
	[Serializable]
	public class VirtualDataTable2 : TableModelBase{
		private readonly int rowCount;
		private readonly List<bool> persistent = new List<bool>();
		private readonly Dictionary<int, object[]> persistentValues = new Dictionary<int, object[]>();
		private int cachedRow = -1;
		private object[] cachedRowData;

		public VirtualDataTable2(string name, string description, int rowCount) : base(name, description){
			this.rowCount = rowCount;
		}

		/// <summary>Builds the cells of one row in column order.</summary>
		public Func<int, object[]> GetRowData{ get; set; }

		public override int RowCount => rowCount;

		public void AddColumn(string name, int width, ColumnType columnType, string description, bool isPersistent){
			AddColumn(name, width, columnType, description, null, isPersistent);
		}

		public void AddColumn(string name, int width, ColumnType columnType, string description,
			RenderTableCell renderer, bool isPersistent){
			AddColumn(name, width, columnType, description, renderer);
			persistent[persistent.Count - 1] = isPersistent;
		}

		protected override void ColumnAdded(){
			persistent.Add(false);
		}

		/// <summary>Takes the cells of all persistent columns from GetRowData, for every row.</summary>
		public void FillPersistentData(){
			for (int col = 0; col < ColumnCount; col++){
				if (persistent[col]){
					persistentValues[col] = new object[rowCount];
				}
			}
			if (persistentValues.Count == 0){
				return;
			}
			for (int row = 0; row < rowCount; row++){
				object[] data = GetRowData(row);
				foreach (KeyValuePair<int, object[]> pair in persistentValues){
					pair.Value[row] = data[pair.Key];
				}
			}
		}

		public override object GetEntry(int row, int col){
			if (persistentValues.TryGetValue(col, out object[] values)){
				return values[row];
			}
			if (row != cachedRow){
				cachedRowData = GetRowData(row);
				cachedRow = row;
			}
			return cachedRowData[col];
		}

		/// <summary>Only cells of persistent columns can be changed, after FillPersistentData.</summary>
		public override void SetEntry(int row, int col, object value){
			if (!persistentValues.TryGetValue(col, out object[] values)){
				throw new InvalidOperationException("Column '" + GetColumnName(col) +
					"' is built on demand; only persistent columns can be set.");
			}
			values[row] = value;
		}
	}
}
