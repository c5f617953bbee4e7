using System;
using System.Collections.Generic;

namespace PerseusPluginLib.Utils {
	public static partial class PerseusPluginUtils {
		/// <summary>
		/// For each group name, the indices of the columns whose categories (one array per column,
		/// e.g. a category row) contain that name. A column with several categories can be in
		/// several groups.
		/// </summary>
		public static int[][] GetMainColIndices(this string[][] groupCol, string[] groupNames) {
			var result = new int[groupNames.Length][];
			for (int i = 0; i < groupNames.Length; i++) {
				var inds = new List<int>();
				for (int j = 0; j < groupCol.Length; j++) {
					if (Array.IndexOf(groupCol[j], groupNames[i]) >= 0) {
						inds.Add(j);
					}
				}
				result[i] = inds.ToArray();
			}
			return result;
		}

		/// <summary>
		/// "+" for each p-value at or below the threshold, an empty array for the others (and for
		/// NaN).
		/// </summary>
		public static string[][] CalcPvalueSignificance(this IList<double> pvals, double threshold) {
			var result = new string[pvals.Count][];
			for (int i = 0; i < result.Length; i++) {
				result[i] = pvals[i] <= threshold ? new[] {"+"} : new string[0];
			}
			return result;
		}

		/// <summary>
		/// Benjamini-Hochberg: with the m valid p-values sorted ascending, the q-value of the i-th is
		/// min over j &gt;= i of m p(j) / j, at most 1. Rows with a q-value at or below the threshold
		/// get "+". NaN p-values are not counted in m and get the q-value NaN.
		/// </summary>
		public static string[][] CalcBenjaminiHochbergFdr(this IList<double> pvals, double threshold, out double[] fdrs) {
			var valid = new List<int>();
			for (int i = 0; i < pvals.Count; i++) {
				if (!double.IsNaN(pvals[i])) {
					valid.Add(i);
				}
			}
			int[] order = valid.ToArray();
			var sorted = new double[order.Length];
			for (int i = 0; i < order.Length; i++) {
				sorted[i] = pvals[order[i]];
			}
			Array.Sort(sorted, order);
			fdrs = new double[pvals.Count];
			for (int i = 0; i < fdrs.Length; i++) {
				fdrs[i] = double.NaN;
			}
			int m = order.Length;
			double minSoFar = 1;
			for (int i = m - 1; i >= 0; i--) {
				minSoFar = Math.Min(minSoFar, sorted[i] * m / (i + 1));
				fdrs[order[i]] = minSoFar;
			}
			var result = new string[pvals.Count][];
			for (int i = 0; i < result.Length; i++) {
				result[i] = fdrs[i] <= threshold ? new[] {"+"} : new string[0];
			}
			return result;
		}
	}
}
