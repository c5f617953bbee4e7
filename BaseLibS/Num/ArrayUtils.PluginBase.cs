using System;
using System.Collections.Generic;

namespace BaseLibS.Num {
	public static partial class ArrayUtils {
		/// <summary>
		/// Median of the values, callable on an array; see Median(IList&lt;double&gt;).
		/// </summary>
		public static double Median(this double[] x) {
			return Median((IList<double>) x);
		}

		/// <summary>
		/// Arithmetic mean; NaN for an empty list.
		/// </summary>
		public static double Mean(IList<double> x) {
			if (x.Count == 0) {
				return double.NaN;
			}
			double sum = 0;
			foreach (double d in x) {
				sum += d;
			}
			return sum / x.Count;
		}

		/// <summary>
		/// 0, 1, ..., n - 1.
		/// </summary>
		public static int[] ConsecutiveInts(int n) {
			var result = new int[n];
			for (int i = 0; i < n; i++) {
				result[i] = i;
			}
			return result;
		}

		/// <summary>
		/// a followed by b.
		/// </summary>
		public static T[] Concat<T>(IList<T> a, IList<T> b) {
			var result = new T[a.Count + b.Count];
			a.CopyTo(result, 0);
			b.CopyTo(result, a.Count);
			return result;
		}

		/// <summary>
		/// The distinct values, sorted ascending (by the default comparer, so that Array.BinarySearch
		/// finds them).
		/// </summary>
		public static T[] UniqueValues<T>(this IList<T> x) {
			var set = new HashSet<T>(x);
			var result = new T[set.Count];
			set.CopyTo(result);
			Array.Sort(result);
			return result;
		}

		/// <summary>
		/// The distinct values in the order of their first appearance.
		/// </summary>
		public static T[] UniqueValuesPreserveOrder<T>(IList<T> x) {
			var seen = new HashSet<T>();
			var result = new List<T>();
			foreach (T t in x) {
				if (seen.Add(t)) {
					result.Add(t);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// The indices that sort x ascending; equal values keep their original order (stable), NaN
		/// comes first.
		/// </summary>
		public static int[] Order(IList<double> x) {
			int[] order = ConsecutiveInts(x.Count);
			Array.Sort(order, (a, b) => {
				int c = x[a].CompareTo(x[b]);
				return c != 0 ? c : a.CompareTo(b);
			});
			return order;
		}
	}
}
