using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseLibS.Num {
	public static partial class ArrayUtils {
		/// <summary>
		/// The elements from start up to (not including) end.
		/// </summary>
		public static T[] SubArray<T>(IList<T> x, int start, int end) {
			var result = new T[end - start];
			for (int i = 0; i < result.Length; i++) {
				result[i] = x[start + i];
			}
			return result;
		}

		public static float[] ToFloats(this IList<double> x) {
			var result = new float[x.Count];
			for (int i = 0; i < result.Length; i++) {
				result[i] = (float) x[i];
			}
			return result;
		}

		public static HashSet<T> ToHashSet<T>(IEnumerable<T> x) {
			return new HashSet<T>(x);
		}

		/// <summary>
		/// The distinct values, sorted.
		/// </summary>
		public static string[] UniqueValues(IList<string> x) {
			var result = new HashSet<string>(x).ToArray();
			Array.Sort(result, StringComparer.Ordinal);
			return result;
		}

		/// <summary>
		/// The mean, and the sample standard deviation (divisor n - 1, NaN for fewer than two
		/// values).
		/// </summary>
		public static double MeanAndStddev(IList<double> x, out double stddev) {
			double mean = Mean(x);
			double sq = 0;
			foreach (double v in x) {
				sq += (v - mean) * (v - mean);
			}
			stddev = x.Count < 2 ? double.NaN : Math.Sqrt(sq / (x.Count - 1));
			return mean;
		}

		/// <summary>
		/// Pearson correlation of the paired values; NaN for fewer than two pairs or a constant
		/// series.
		/// </summary>
		public static double Correlation(IList<double> x, IList<double> y) {
			int n = x.Count;
			if (n < 2) {
				return double.NaN;
			}
			double mx = Mean(x);
			double my = Mean(y);
			double sxy = 0, sxx = 0, syy = 0;
			for (int i = 0; i < n; i++) {
				sxy += (x[i] - mx) * (y[i] - my);
				sxx += (x[i] - mx) * (x[i] - mx);
				syy += (y[i] - my) * (y[i] - my);
			}
			return sxy / Math.Sqrt(sxx * syy);
		}

		/// <summary>
		/// Index of the largest value (the first of equal ones); -1 for no values.
		/// </summary>
		public static int MaxInd(IList<double> x) {
			int ind = -1;
			for (int i = 0; i < x.Count; i++) {
				if (ind < 0 || x[i] > x[ind]) {
					ind = i;
				}
			}
			return ind;
		}

		/// <summary>
		/// Indices of all elements equal to the largest value, ascending.
		/// </summary>
		public static int[] MaxInds(IList<int> x) {
			if (x.Count == 0) {
				return new int[0];
			}
			int max = x.Max();
			return Enumerable.Range(0, x.Count).Where(i => x[i] == max).ToArray();
		}

		/// <summary>
		/// Element-wise or of two arrays of equal length.
		/// </summary>
		public static bool[] Or(IList<bool> x, IList<bool> y) {
			var result = new bool[x.Count];
			for (int i = 0; i < result.Length; i++) {
				result[i] = x[i] || y[i];
			}
			return result;
		}

		/// <summary>
		/// True when any element is true.
		/// </summary>
		public static bool Or(this IList<bool> x) {
			return x.Any(b => b);
		}

		/// <summary>
		/// True when every element is true.
		/// </summary>
		public static bool And(this IList<bool> x) {
			return x.All(b => b);
		}
	}
}
