using System;
using System.Collections.Generic;

namespace Utils.Num.Corr {
	/// <summary>
	/// A measure of association between two rows or columns of values, NaN marking a missing value.
	/// </summary>
	public abstract class CorrelationFormula {
		/// <summary>
		/// The measures offered next to plots, in the order of their columns.
		/// </summary>
		public static CorrelationFormula[] allTypes = {new PearsonCorrelation(), new SpearmanCorrelation()};

		public static string[] allNames = Array.ConvertAll(allTypes, t => t.Name);

		public abstract string Name { get; }

		/// <summary>
		/// x and y are the full values, xx and yy the pairs of them where both are valid, as given by
		/// CalcIntersect. display tells whether the value is shown beside a plot (true) or written
		/// into a matrix (false); the measures here give the same value either way.
		/// </summary>
		public abstract double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display);

		/// <summary>
		/// The pairs (x[i], y[i]) in which neither value is NaN or infinite.
		/// </summary>
		public static void CalcIntersect(IList<double> x, IList<double> y, out double[] xx, out double[] yy) {
			xx = null;
			yy = null;
			Intersect(x, y, ref xx, ref yy);
		}

		/// <summary>
		/// As the other overload, but keeps the given arrays when they already have the right length.
		/// </summary>
		public static void CalcIntersect(double[] x, double[] y, ref double[] xx, ref double[] yy) {
			Intersect(x, y, ref xx, ref yy);
		}

		private static void Intersect(IList<double> x, IList<double> y, ref double[] xx, ref double[] yy) {
			int n = Math.Min(x.Count, y.Count);
			int count = 0;
			for (int i = 0; i < n; i++) {
				if (IsValid(x[i]) && IsValid(y[i])) {
					count++;
				}
			}
			if (xx == null || xx.Length != count) {
				xx = new double[count];
			}
			if (yy == null || yy.Length != count) {
				yy = new double[count];
			}
			int k = 0;
			for (int i = 0; i < n; i++) {
				if (IsValid(x[i]) && IsValid(y[i])) {
					xx[k] = x[i];
					yy[k] = y[i];
					k++;
				}
			}
		}

		private static bool IsValid(double v) {
			return !double.IsNaN(v) && !double.IsInfinity(v);
		}

		/// <summary>
		/// Pearson's product-moment correlation of the pairs; NaN for fewer than 3 pairs or a
		/// constant sequence.
		/// </summary>
		internal static double Pearson(double[] xx, double[] yy) {
			int n = xx.Length;
			if (n < 3) {
				return double.NaN;
			}
			double mx = 0, my = 0;
			for (int i = 0; i < n; i++) {
				mx += xx[i];
				my += yy[i];
			}
			mx /= n;
			my /= n;
			double sxy = 0, sxx = 0, syy = 0;
			for (int i = 0; i < n; i++) {
				double dx = xx[i] - mx;
				double dy = yy[i] - my;
				sxy += dx * dy;
				sxx += dx * dx;
				syy += dy * dy;
			}
			return sxy / Math.Sqrt(sxx * syy);
		}

		/// <summary>
		/// Two-sided p-value of a correlation r of n pairs against zero, from
		/// t = r sqrt((n - 2) / (1 - r²)) with n - 2 degrees of freedom.
		/// </summary>
		internal static double CorrelationPValue(double r, int n) {
			if (double.IsNaN(r) || n < 3) {
				return double.NaN;
			}
			if (Math.Abs(r) >= 1) {
				return 0;
			}
			double t = r * Math.Sqrt((n - 2) / (1 - r * r));
			return 2 * BaseLibS.Num.NumUtils.StudentTCdf(-Math.Abs(t), n - 2);
		}
	}
}
