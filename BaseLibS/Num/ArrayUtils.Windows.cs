using System;
using System.Collections.Generic;

namespace BaseLibS.Num {
	public static partial class ArrayUtils {
		/// <summary>
		/// The quantiles of the values (each q between 0 and 1), linearly interpolated between the
		/// sorted values at position q * (n - 1). NaN for an empty array.
		/// </summary>
		public static float[] Quantiles(this float[] x, params double[] qs) {
			float[] sorted = (float[]) x.Clone();
			Array.Sort(sorted);
			float[] result = new float[qs.Length];
			for (int i = 0; i < qs.Length; i++) {
				if (sorted.Length == 0) {
					result[i] = float.NaN;
					continue;
				}
				double pos = qs[i] * (sorted.Length - 1);
				int lo = (int) Math.Floor(pos);
				int hi = Math.Min(lo + 1, sorted.Length - 1);
				result[i] = (float) (sorted[lo] + (pos - lo) * (sorted[hi] - sorted[lo]));
			}
			return result;
		}

		/// <summary>In an ascending array: the index of the smallest value not below the value, or -1 if all are below.</summary>
		public static int CeilIndex(float[] sorted, float value) {
			int lo = 0, hi = sorted.Length;
			while (lo < hi) {
				int mid = (lo + hi) / 2;
				if (sorted[mid] < value) {
					lo = mid + 1;
				} else {
					hi = mid;
				}
			}
			return lo < sorted.Length ? lo : -1;
		}

		/// <summary>In an ascending array: the index of the largest value not above the value, or -1 if all are above.</summary>
		public static int FloorIndex(float[] sorted, float value) {
			int lo = 0, hi = sorted.Length;
			while (lo < hi) {
				int mid = (lo + hi) / 2;
				if (sorted[mid] <= value) {
					lo = mid + 1;
				} else {
					hi = mid;
				}
			}
			return lo - 1;
		}

		/// <summary>The indices that put the values in ascending order; equal values keep their order.</summary>
		public static int[] Order<T>(IList<T> x) where T : IComparable<T> {
			int[] order = ConsecutiveInts(0, x.Count);
			T[] keys = new T[x.Count];
			x.CopyTo(keys, 0);
			Array.Sort(order, (i, j) => {
				int c = keys[i].CompareTo(keys[j]);
				return c != 0 ? c : i.CompareTo(j);
			});
			return order;
		}

		/// <summary>The integers from 'from' up to 'to', without 'to'.</summary>
		public static int[] ConsecutiveInts(int from, int to) {
			int[] result = new int[Math.Max(0, to - from)];
			for (int i = 0; i < result.Length; i++) {
				result[i] = from + i;
			}
			return result;
		}

		public static T[] FillArray<T>(T value, int length) {
			T[] result = new T[length];
			for (int i = 0; i < length; i++) {
				result[i] = value;
			}
			return result;
		}

		public static double[] ToDoubles(IList<double> x) {
			double[] result = new double[x.Count];
			x.CopyTo(result, 0);
			return result;
		}

		/// <summary>The distinct values in ascending order, with how often each occurs.</summary>
		public static T[] UniqueValuesAndCounts<T>(this IList<T> x, out int[] counts) {
			SortedDictionary<T, int> map = new SortedDictionary<T, int>();
			foreach (T v in x) {
				map.TryGetValue(v, out int c);
				map[v] = c + 1;
			}
			T[] result = new T[map.Count];
			map.Keys.CopyTo(result, 0);
			counts = new int[map.Count];
			map.Values.CopyTo(counts, 0);
			return result;
		}
	}
}
