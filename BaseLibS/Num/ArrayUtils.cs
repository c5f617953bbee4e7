using System;
using System.Collections.Generic;

namespace BaseLibS.Num {
	public static partial class ArrayUtils {
		public static double Sum(IList<double> x) {
			double sum = 0;
			foreach (double v in x) {
				sum += v;
			}
			return sum;
		}

		public static double Sum(this double[,] x) {
			double sum = 0;
			foreach (double v in x) {
				sum += v;
			}
			return sum;
		}

		public static double Sum(this double[,,] x) {
			double sum = 0;
			foreach (double v in x) {
				sum += v;
			}
			return sum;
		}

		/// <summary>
		/// Median of the values; for an even count the mean of the two middle values. NaN for an
		/// empty list.
		/// </summary>
		public static double Median(IList<double> x) {
			if (x.Count == 0) {
				return double.NaN;
			}
			var sorted = new double[x.Count];
			x.CopyTo(sorted, 0);
			Array.Sort(sorted);
			int n = sorted.Length;
			return n % 2 == 1 ? sorted[n / 2] : 0.5 * (sorted[n / 2 - 1] + sorted[n / 2]);
		}

		/// <summary>
		/// The arrays joined one after the other into one array.
		/// </summary>
		public static T[] Concat<T>(this T[][] x) {
			int len = 0;
			foreach (T[] a in x) {
				len += a.Length;
			}
			var result = new T[len];
			int pos = 0;
			foreach (T[] a in x) {
				Array.Copy(a, 0, result, pos, a.Length);
				pos += a.Length;
			}
			return result;
		}

		/// <summary>
		/// Smallest and largest value, NaN values left out. Both are NaN when no value is left.
		/// </summary>
		public static void MinMax(this IList<double> x, out double min, out double max) {
			min = double.NaN;
			max = double.NaN;
			foreach (double v in x) {
				if (double.IsNaN(v)) {
					continue;
				}
				if (double.IsNaN(min) || v < min) {
					min = v;
				}
				if (double.IsNaN(max) || v > max) {
					max = v;
				}
			}
		}
	}
}
