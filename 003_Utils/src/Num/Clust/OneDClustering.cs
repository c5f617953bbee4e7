using System;
using System.Collections.Generic;

namespace Utils.Num.Clust {
	/// <summary>
	/// Single-linkage clustering of numbers on a line.
	/// </summary>
	public static class OneDClustering {
		/// <summary>
		/// The values are sorted, and each value joins the cluster of its lower neighbour when the
		/// two differ by at most maxDist. Clusters with fewer than minSize members are left out, and
		/// NaN values belong to no cluster. Each cluster is the array of its indices into values,
		/// ordered by value; clusters come in order of increasing value. Example: {1.0, 5.0, 1.1,
		/// 1.15} with maxDist 0.1 and minSize 2 give {{0, 2, 3}}.
		/// </summary>
		public static int[][] Clustering(double[] values, double maxDist, int minSize) {
			List<int> valid = new List<int>();
			for (int i = 0; i < values.Length; i++) {
				if (!double.IsNaN(values[i])) {
					valid.Add(i);
				}
			}
			int[] inds = valid.ToArray();
			double[] sorted = new double[inds.Length];
			for (int i = 0; i < inds.Length; i++) {
				sorted[i] = values[inds[i]];
			}
			Array.Sort(sorted, inds);
			List<int[]> result = new List<int[]>();
			int start = 0;
			for (int i = 1; i <= sorted.Length; i++) {
				if (i < sorted.Length && sorted[i] - sorted[i - 1] <= maxDist) {
					continue;
				}
				if (i - start >= minSize && i > start) {
					int[] cluster = new int[i - start];
					Array.Copy(inds, start, cluster, 0, cluster.Length);
					result.Add(cluster);
				}
				start = i;
			}
			return result.ToArray();
		}
	}
}
