using System;
using System.Collections.Generic;

namespace BaseLibS.Num {
	public static partial class ArrayUtils {
		/// <summary>
		/// The items of x followed by the items of y.
		/// </summary>
		public static T[] Concat<T>(IList<T> x, IList<T> y) {
			var result = new T[x.Count + y.Count];
			x.CopyTo(result, 0);
			y.CopyTo(result, x.Count);
			return result;
		}

		/// <summary>
		/// The first len items of x.
		/// </summary>
		public static T[] SubArray<T>(IList<T> x, int len) {
			var result = new T[len];
			for (int i = 0; i < len; i++) {
				result[i] = x[i];
			}
			return result;
		}

		/// <summary>
		/// The items of x at the given indices, in the order of the indices.
		/// </summary>
		public static List<T> SubList<T>(IList<T> x, IList<int> indices) {
			var result = new List<T>(indices.Count);
			foreach (int i in indices) {
				result.Add(x[i]);
			}
			return result;
		}

		/// <summary>
		/// The indices that put x in ascending order; equal values keep their order, NaN values
		/// come last.
		/// </summary>
		public static int[] Order(IList<double> x) {
			var index = new int[x.Count];
			for (int i = 0; i < index.Length; i++) {
				index[i] = i;
			}
			Array.Sort(index, (a, b) => {
				int c = x[a].CompareTo(x[b]);
				if (double.IsNaN(x[a]) != double.IsNaN(x[b])) {
					c = double.IsNaN(x[a]) ? 1 : -1;
				}
				return c != 0 ? c : a.CompareTo(b);
			});
			return index;
		}

		/// <summary>
		/// Reverses the order of the items of x in place.
		/// </summary>
		public static void Revert<T>(IList<T> x) {
			for (int i = 0, j = x.Count - 1; i < j; i++, j--) {
				T t = x[i];
				x[i] = x[j];
				x[j] = t;
			}
		}

		/// <summary>
		/// The items of x without those equal to value.
		/// </summary>
		public static T[] Remove<T>(IList<T> x, T value) {
			var result = new List<T>();
			foreach (T t in x) {
				if (!EqualityComparer<T>.Default.Equals(t, value)) {
					result.Add(t);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Arithmetic mean; NaN for an empty list.
		/// </summary>
		public static double Mean(IList<double> x) {
			return x.Count == 0 ? double.NaN : Sum(x) / x.Count;
		}
	}
}
