using System.Collections.Generic;
using PerseusApi.Matrix;

namespace PerseusPluginLib.Utils{
	public static partial class PerseusPluginUtils{
		/// <summary>The index of the category column with this name, or -1.</summary>
		public static int GetIndexOf(this IMatrixData data, string categoryName){
			return data.CategoryColumnNames.IndexOf(categoryName);
		}

		/// <summary>The rows, in ascending order, whose cell in the named category column holds the value.</summary>
		public static int[] GetIndicesOf(this IMatrixData data, string categoryName, string value){
			return GetIndicesOf(data, categoryName, new HashSet<string>{value});
		}

		/// <summary>
		/// The rows, in ascending order, whose cell in the named category column holds any of the
		/// values; none when there is no such column.
		/// </summary>
		public static int[] GetIndicesOf(this IMatrixData data, string categoryName, HashSet<string> values){
			int index = GetIndexOf(data, categoryName);
			List<int> result = new List<int>();
			if (index < 0){
				return result.ToArray();
			}
			for (int row = 0; row < data.RowCount; row++){
				foreach (string v in data.GetCategoryColumnEntryAt(index, row)){
					if (values.Contains(v)){
						result.Add(row);
						break;
					}
				}
			}
			return result.ToArray();
		}
	}
}
