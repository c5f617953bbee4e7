using System;

namespace BaseLibS.Table{
	/// <summary>One table row; its cells are reached by column index or column name.</summary>
	[Serializable]
	public class DataRow2{
		private readonly TableModelBase table;

		internal DataRow2(TableModelBase table, object[] itemArray){
			this.table = table;
			ItemArray = itemArray;
		}

		/// <summary>The cells in column order.</summary>
		public object[] ItemArray{ get; private set; }

		public object this[int col]{
			get => ItemArray[col];
			set => ItemArray[col] = value;
		}

		public object this[string colName]{
			get => ItemArray[table.ColumnIndexOrThrow(colName)];
			set => ItemArray[table.ColumnIndexOrThrow(colName)] = value;
		}

		/// <summary>A column added after the row was made gets an empty cell.</summary>
		internal void Widen(int columnCount){
			if (ItemArray.Length < columnCount){
				object[] items = ItemArray;
				System.Array.Resize(ref items, columnCount);
				ItemArray = items;
			}
		}
	}
}
