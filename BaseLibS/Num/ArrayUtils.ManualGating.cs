using System;
using System.Collections.Generic;

namespace BaseLibS.Num{
	public static partial class ArrayUtils{
		/// <summary>An array of the given length whose element i is f(i).</summary>
		public static T[] FillArray<T>(Func<int, T> f, int length){
			T[] result = new T[length];
			for (int i = 0; i < length; i++){
				result[i] = f(i);
			}
			return result;
		}
	}
}
