using System.Collections.Generic;

namespace BaseLibS.Num {
	public static partial class ArrayUtils {
		/// <summary>
		/// The elements at the given indices, in the order of the indices; an index may repeat.
		/// </summary>
		public static T[] SubArray<T>(this IList<T> array, IList<int> indices) {
			T[] result = new T[indices.Count];
			for (int i = 0; i < result.Length; i++) {
				result[i] = array[indices[i]];
			}
			return result;
		}
	}
}
