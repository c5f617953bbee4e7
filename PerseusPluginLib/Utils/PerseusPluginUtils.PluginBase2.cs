using System;
using System.Collections.Generic;
using BaseLibS.Num;

namespace PerseusPluginLib.Utils{
	public static partial class PerseusPluginUtils{
		/// <summary>
		/// One category entry per group of collapse (see NumUtils.CalcCollapse): the distinct terms
		/// of the group's rows, sorted.
		/// </summary>
		public static string[][] CollapseCatCol(string[][] column, int[][] collapse){
			var result = new string[collapse.Length][];
			for (int i = 0; i < result.Length; i++){
				var terms = new SortedSet<string>(StringComparer.Ordinal);
				foreach (int row in collapse[i]){
					terms.UnionWith(column[row]);
				}
				result[i] = new string[terms.Count];
				terms.CopyTo(result[i]);
			}
			return result;
		}

		/// <summary>
		/// One value per group of collapse (see NumUtils.CalcCollapse): the median of the valid
		/// values of the group's rows, NaN when the group has none.
		/// </summary>
		public static double[] CollapseNumCol(double[] column, int[][] collapse){
			var result = new double[collapse.Length];
			for (int i = 0; i < result.Length; i++){
				var valid = new List<double>();
				foreach (int row in collapse[i]){
					if (!double.IsNaN(column[row])){
						valid.Add(column[row]);
					}
				}
				result[i] = ArrayUtils.Median(valid);
			}
			return result;
		}
	}
}
