using System;

namespace PluginBase.Ica.Calc.Maths {
	/// <summary>
	/// Mean and variance of a stream of values, updated one value at a time (Welford's method).
	/// </summary>
	public class OnLineStatistics {
		private double mean;
		private double m2;
		public double Count { get; private set; }

		public void Add(double x) {
			Count++;
			double delta = x - mean;
			mean += delta / Count;
			m2 += delta * (x - mean);
		}

		public double Mean => Count > 0 ? mean : double.NaN;

		/// <summary>
		/// The sample variance (n - 1 in the denominator).
		/// </summary>
		public double Variance => Count > 1 ? m2 / (Count - 1) : double.NaN;

		public double StandardDeviation => Math.Sqrt(Variance);
	}
}
