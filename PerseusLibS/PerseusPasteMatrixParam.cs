using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLibS.Param;
using PerseusApi.Matrix;
using PerseusApi.Utils;

namespace PerseusLibS{
	/// <summary>
	/// The choice of column types for a pasted (or loaded) table. Value holds six ';'-joined
	/// strings: the column names, then the selected column indices of main, numerical,
	/// categorical, text and multi-numerical columns. SubParams holds per category the filter
	/// parameters chosen (main and numerical: those of PerseusUtils.GetNumFilterParams).
	/// </summary>
	[Serializable]
	public class PerseusPasteMatrixParam : Parameter<string[]>{
		public IList<Parameters[]> SubParams{ get; set; } = new List<Parameters[]>();

		public PerseusPasteMatrixParam(string name) : base(name){
			Value = new[]{"", "", "", "", "", ""};
			Default = (string[]) Value.Clone();
		}

		/// <summary>The six slots, joined by tabs (no column name holds a tab).</summary>
		public override string StringValue{
			get => string.Join("\t", Value);
			set => Value = value.Split('\t');
		}

		public string[] ColumnNames => Value[0].Length > 0 ? Value[0].Split(';') : new string[0];
		public int[] MainColumnIndices => GetIndices(1);
		public int[] NumericalColumnIndices => GetIndices(2);
		public int[] CategoryColumnIndices => GetIndices(3);
		public int[] TextColumnIndices => GetIndices(4);
		public int[] MultiNumericalColumnIndices => GetIndices(5);

		private int[] GetIndices(int slot){
			return Value[slot].Length > 0 ? Value[slot].Split(';').Select(int.Parse).ToArray() : new int[0];
		}

		/// <summary>
		/// Fills mdata with the table of reader (cells split on separator) by the chosen column
		/// types and filters.
		/// </summary>
		public void LoadMatrixData(IMatrixData mdata, TextReader reader, char separator, Action<string> status){
			PerseusUtils.LoadMatrixData(mdata, reader, separator, MainColumnIndices, NumericalColumnIndices,
				CategoryColumnIndices, TextColumnIndices, MultiNumericalColumnIndices, SubParams, status);
		}

		/// <summary>
		/// Takes the column names of a header and, where a "Type" annotation row gives them, the
		/// column types (codes E, N, C, T, M); without it no column is selected.
		/// </summary>
		public void SetColumns(string[] names, string[] types){
			List<int>[] selected = Enumerable.Range(0, 5).Select(i => new List<int>()).ToArray();
			if (types != null){
				int[] categories = PerseusUtils.GetCategoriesFromTypes(types);
				for (int j = 0; j < categories.Length; j++){
					if (categories[j] >= 0){
						selected[categories[j]].Add(j);
					}
				}
			}
			Value = new[]{string.Join(";", names)}.Concat(selected.Select(s => string.Join(";", s))).ToArray();
		}

		public override void ResetValue(){
			Value = (string[]) Default.Clone();
		}

		public override object Clone(){
			PerseusPasteMatrixParam p = (PerseusPasteMatrixParam) base.Clone();
			p.Value = (string[]) Value.Clone();
			p.SubParams = SubParams.Select(s => s?.Select(x => (Parameters) x?.Clone()).ToArray()).ToList();
			return p;
		}
	}
}
