using System;
using System.Collections.Generic;

namespace UtilsWf{
	/// <summary>
	/// The values of one axis of a scatter plot, one entry per point: a single value, or, for a
	/// multi-numeric column, several values per point (IsMulti). The transforms return new values
	/// and leave these unchanged; Revert works in place (on ranks, which Rank makes anew).
	/// </summary>
	[Serializable]
	public class ScatterPlotValues{
		public IList<double> SingleValues{ get; }
		public double[][] MultiValues{ get; }

		public ScatterPlotValues(IList<double> values){
			SingleValues = values;
		}

		public ScatterPlotValues(double[][] values){
			MultiValues = values;
		}

		public bool IsMulti => MultiValues != null;
		public int Length => IsMulti ? MultiValues.Length : SingleValues.Count;

		/// <summary>The value of a point; with several values a point, its first.</summary>
		public double this[int index] => IsMulti ? (MultiValues[index].Length > 0 ? MultiValues[index][0] : double.NaN) : SingleValues[index];

		private ScatterPlotValues Map(Func<double, double> f){
			if (!IsMulti){
				double[] result = new double[SingleValues.Count];
				for (int i = 0; i < result.Length; i++){
					result[i] = f(SingleValues[i]);
				}
				return new ScatterPlotValues(result);
			}
			return new ScatterPlotValues(Array.ConvertAll(MultiValues, vs => Array.ConvertAll(vs, v => f(v))));
		}

		/// <summary>Natural logarithm; values not above 0 give NaN.</summary>
		public ScatterPlotValues Log(){
			return Map(v => v > 0 ? Math.Log(v) : double.NaN);
		}

		/// <summary>ArcSinh(v / 5), the usual cofactor for mass cytometry intensities.</summary>
		public ScatterPlotValues ArcSinh(){
			return Map(v => AsinH(v / 5));
		}

		/// <summary>
		/// Biexponential display: linear around zero and logarithmic for large values of either
		/// sign, sign(v) * log10(1 + |v|).
		/// </summary>
		public ScatterPlotValues Biex(){
			return Map(v => Math.Sign(v) * Math.Log10(1 + Math.Abs(v)));
		}

		/// <summary>
		/// Hyperlog: the y with sign(y) * (10^|y| - 1 + |y|) = v, linear near zero and logarithmic
		/// for large |v|; solved by Newton's method.
		/// </summary>
		public ScatterPlotValues Hyperlog(){
			return Map(HyperlogValue);
		}

		public static double HyperlogValue(double v){
			if (double.IsNaN(v) || double.IsInfinity(v)){
				return v;
			}
			double a = Math.Abs(v);
			double y = Math.Log10(1 + a);
			for (int i = 0; i < 50; i++){
				double f = Math.Pow(10, y) - 1 + y - a;
				double d = Math.Log(10) * Math.Pow(10, y) + 1;
				double step = f / d;
				y -= step;
				if (Math.Abs(step) < 1e-12){
					break;
				}
			}
			return Math.Sign(v) * y;
		}

		private static double AsinH(double x){
			return Math.Log(x + Math.Sqrt(x * x + 1));
		}

		/// <summary>The rank of each value among the finite ones, from 0; others stay NaN.</summary>
		public ScatterPlotValues Rank(){
			List<int> valid = new List<int>();
			for (int i = 0; i < SingleValues.Count; i++){
				if (!double.IsNaN(SingleValues[i]) && !double.IsInfinity(SingleValues[i])){
					valid.Add(i);
				}
			}
			int[] order = valid.ToArray();
			Array.Sort(Array.ConvertAll(order, i => SingleValues[i]), order);
			double[] ranks = new double[SingleValues.Count];
			for (int i = 0; i < ranks.Length; i++){
				ranks[i] = double.NaN;
			}
			for (int r = 0; r < order.Length; r++){
				ranks[order[r]] = r;
			}
			return new ScatterPlotValues(ranks);
		}

		/// <summary>Turns ranks around: the highest rank becomes 0.</summary>
		public void Revert(){
			double max = double.MinValue;
			foreach (double v in SingleValues){
				if (!double.IsNaN(v)){
					max = Math.Max(max, v);
				}
			}
			for (int i = 0; i < SingleValues.Count; i++){
				SingleValues[i] = max - SingleValues[i];
			}
		}
	}
}
