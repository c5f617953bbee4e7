using System;
using System.Collections.Generic;

namespace BaseLibS.Table{
	/// <summary>A table that keeps all its rows in memory.</summary>
	[Serializable]
	public class DataTable2 : TableModelBase, IDataTable{
		public DataTable2(string name, string description = "") : base(name, description){
		}

		public List<DataRow2> Rows{ get; } = new List<DataRow2>();
		public override int RowCount => Rows.Count;

		public DataRow2 GetRow(int row){
			return Rows[row];
		}

		public void AddRow(DataRow2 row){
			Rows.Add(row);
		}

		public void InsertRow(int index, DataRow2 row){
			Rows.Insert(index, row);
		}

		public void RemoveRow(int index){
			Rows.RemoveAt(index);
		}

		/// <summary>Removes the rows at the given indices; the order of the indices does not matter.</summary>
		public void RemoveRows(IList<int> indices){
			var sorted = new List<int>(indices);
			sorted.Sort();
			for (int i = sorted.Count - 1; i >= 0; i--){
				if (i == sorted.Count - 1 || sorted[i] != sorted[i + 1]){
					Rows.RemoveAt(sorted[i]);
				}
			}
		}

		public void Clear(){
			Rows.Clear();
		}

		public override object GetEntry(int row, int col){
			return Rows[row][col];
		}

		public override void SetEntry(int row, int col, object value){
			Rows[row][col] = value;
		}

		/// <summary>The column's cells as numbers; an empty cell gives NaN.</summary>
		public double[] GetValuesInColumn(int col){
			var result = new double[Rows.Count];
			for (int i = 0; i < result.Length; i++){
				object o = Rows[i][col];
				result[i] = o == null ? double.NaN : Convert.ToDouble(o);
			}
			return result;
		}

		protected override void ColumnAdded(){
			foreach (DataRow2 row in Rows){
				row.Widen(ColumnCount);
			}
		}
	}
}
