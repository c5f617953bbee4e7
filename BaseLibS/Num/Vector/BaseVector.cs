using System;
using System.Collections.Generic;

namespace BaseLibS.Num.Vector{
	/// <summary>A read-only vector of numbers; a double or float array converts into one.</summary>
	[Serializable]
	public class BaseVector{
		private readonly IList<double> values;

		public BaseVector(IList<double> values){
			this.values = values;
		}

		public double this[int i] => values[i];
		public int Length => values.Count;

		public static implicit operator BaseVector(double[] values){
			return new BaseVector(values);
		}

		public static implicit operator BaseVector(float[] values){
			return new BaseVector(Array.ConvertAll(values, f => (double) f));
		}
	}
}
