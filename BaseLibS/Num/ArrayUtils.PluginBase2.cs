using System;
using System.Collections.Generic;

namespace BaseLibS.Num {
	public static partial class ArrayUtils {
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

	}
}
