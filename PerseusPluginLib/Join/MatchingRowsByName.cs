using System;
using System.Collections.Generic;
using System.Globalization;
using PerseusApi.Matrix;

namespace PerseusPluginLib.Join{
	/// <summary>
	/// Matching of rows of two matrices by the ids in one of their columns. A column index counts
	/// the string columns first, then the numeric columns; a cell holds one or more ids separated
	/// by ';'.
	/// </summary>
	public static class MatchingRowsByName{
		/// <summary>
		/// Every id of the column mapped to the rows that hold it, in increasing row order. With
		/// ignoreCase the ids are taken in lower case. Empty ids are left out.
		/// </summary>
		public static Dictionary<string, List<int>> MapIdToRow(IMatrixData mdata, int column, bool ignoreCase){
			string[][] ids = GetColumnSplitBySemicolon(mdata, column);
			Dictionary<string, List<int>> result = new Dictionary<string, List<int>>();
			for (int i = 0; i < ids.Length; i++){
				foreach (string id0 in ids[i]){
					string id = ignoreCase ? id0.ToLowerInvariant() : id0;
					if (!result.ContainsKey(id)){
						result.Add(id, new List<int>());
					}
					List<int> rows = result[id];
					if (rows.Count == 0 || rows[rows.Count - 1] != i){
						rows.Add(i);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The ids of every row of the column, split at ';' and trimmed; empty ids are left out. A
		/// numeric cell gives its value as text, a NaN cell no id.
		/// </summary>
		public static string[][] GetColumnSplitBySemicolon(IMatrixData mdata, int column){
			string[][] result = new string[mdata.RowCount][];
			for (int i = 0; i < result.Length; i++){
				string cell;
				if (column < mdata.StringColumnCount){
					cell = mdata.StringColumns[column][i] ?? "";
				} else{
					double v = mdata.NumericColumns[column - mdata.StringColumnCount][i];
					cell = double.IsNaN(v) ? "" : v.ToString(CultureInfo.InvariantCulture);
				}
				List<string> ids = new List<string>();
				foreach (string s in cell.Split(';')){
					string id = s.Trim();
					if (id.Length > 0){
						ids.Add(id);
					}
				}
				result[i] = ids.ToArray();
			}
			return result;
		}

		/// <summary>
		/// The rows of the map that hold any of the ids, each once, in increasing order. ignoreCase
		/// must be as the map was made with.
		/// </summary>
		public static int[] GetIndices(string[] ids, bool ignoreCase, Dictionary<string, List<int>> idToRows){
			HashSet<int> rows = new HashSet<int>();
			foreach (string id0 in ids){
				string id = ignoreCase ? id0.ToLowerInvariant() : id0;
				if (idToRows.TryGetValue(id, out List<int> r)){
					rows.UnionWith(r);
				}
			}
			int[] result = new int[rows.Count];
			rows.CopyTo(result);
			Array.Sort(result);
			return result;
		}
	}
}
