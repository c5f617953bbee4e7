using System;
using System.Collections.Generic;

namespace BaseLibS.Table{
	/// <summary>The column list shared by the table models; rows are kept by the subclasses.</summary>
	[Serializable]
	public abstract class TableModelBase : ITableModel{
		private readonly List<string> names = new List<string>();
		private readonly List<int> widths = new List<int>();
		private readonly List<ColumnType> types = new List<ColumnType>();
		private readonly List<string> descriptions = new List<string>();
		private readonly List<RenderTableCell> renderers = new List<RenderTableCell>();
		private readonly Dictionary<string, int> nameToIndex = new Dictionary<string, int>();

		protected TableModelBase(string name, string description){
			Name = name;
			Description = description;
		}

		public string Name{ get; }
		public string Description{ get; }
		public abstract int RowCount{ get; }
		public int ColumnCount => names.Count;
		public string GetColumnName(int col) => names[col];
		public int GetColumnWidth(int col) => widths[col];
		public ColumnType GetColumnType(int col) => types[col];
		public string GetColumnDescription(int col) => descriptions[col];
		public RenderTableCell GetColumnRenderer(int col) => renderers[col];

		public int GetColumnIndex(string name){
			return name != null && nameToIndex.TryGetValue(name, out int index) ? index : -1;
		}

		public abstract object GetEntry(int row, int col);

		public object GetEntry(int row, string colName){
			return GetEntry(row, ColumnIndexOrThrow(colName));
		}

		public abstract void SetEntry(int row, int col, object value);

		/// <summary>Adds a column at the end. A name used twice resolves to its first column.</summary>
		public void AddColumn(string name, int width, ColumnType columnType, string description = "",
			RenderTableCell renderer = null){
			if (!nameToIndex.ContainsKey(name)){
				nameToIndex.Add(name, names.Count);
			}
			names.Add(name);
			widths.Add(width);
			types.Add(columnType);
			descriptions.Add(description ?? "");
			renderers.Add(renderer);
			ColumnAdded();
		}

		/// <summary>Lets a subclass widen the rows it keeps when a column is added.</summary>
		protected virtual void ColumnAdded(){
		}

		/// <summary>An empty row with one cell per column, to be filled by name or index.</summary>
		public DataRow2 NewRow(){
			return new DataRow2(this, new object[ColumnCount]);
		}

		internal int ColumnIndexOrThrow(string name){
			int index = GetColumnIndex(name);
			if (index < 0){
				throw new KeyNotFoundException("The table has no column named '" + name + "'.");
			}
			return index;
		}
	}
}
