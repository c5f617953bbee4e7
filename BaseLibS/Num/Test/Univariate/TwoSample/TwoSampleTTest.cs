using System;
using System.Collections.Generic;
using BaseLibS.Num.Test.Univariate.OneSample;
using BaseLibS.Param;

namespace BaseLibS.Num.Test.Univariate.TwoSample {
	/// <summary>
	/// Student's two-sample t-test with pooled variance: t = (m1 - m2) / (sp * sqrt(1/n1 + 1/n2)),
	/// n1 + n2 - 2 degrees of freedom. With s0 the statistic is (m1 - m2) / (se + s0).
	/// </summary>
	public class TwoSampleTTest : TwoSampleTest {
		public override string Name => "t-test";
		public override bool HasSides => true;
		public override bool HasS0 => true;

		public override Parameters GetParameters() {
			return new Parameters();
		}

		public override OneSampleTest GetOneSampleTest() {
			return null;
		}

		/// <summary>
		/// Difference of the means, its standard error and the degrees of freedom.
		/// </summary>
		protected virtual void CalcStandardError(IList<double> data1, IList<double> data2, out double diff,
			out double se, out double df) {
			CalcStudent(data1, data2, out diff, out se, out df);
		}

		public override double GetDegreesOfFreedom(IList<double> data1, IList<double> data2) {
			CalcStandardError(data1, data2, out _, out _, out double df);
			return df;
		}

		internal static void CalcStudent(IList<double> data1, IList<double> data2, out double diff, out double se,
			out double df) {
			int n1 = data1.Count;
			int n2 = data2.Count;
			MeanVar(data1, out double m1, out double v1);
			MeanVar(data2, out double m2, out double v2);
			diff = m1 - m2;
			df = n1 + n2 - 2;
			double pooled = ((n1 - 1) * v1 + (n2 - 1) * v2) / df;
			se = Math.Sqrt(pooled * (1.0 / n1 + 1.0 / n2));
		}

		/// <summary>
		/// Mean and sample variance (divisor n - 1).
		/// </summary>
		internal static void MeanVar(IList<double> x, out double mean, out double var) {
			mean = ArrayUtils.Sum(x) / x.Count;
			double sq = 0;
			foreach (double v in x) {
				sq += (v - mean) * (v - mean);
			}
			var = sq / (x.Count - 1);
		}

		public override void Test(IList<double> data1, IList<double> data2, out double statisticTwoSided,
			out double statisticLess, out double statisticGreater, out double statisticS0, out double bothTails,
			out double leftTail, out double rightTail, out double difference, double s0, out double bothTailsS0,
			out double leftTailS0, out double rightTailS0) {
			// With fewer than 2 values in either sample there is no variance: no test, every p-value 1.
			if (data1.Count < 2 || data2.Count < 2) {
				difference = data1.Count > 0 && data2.Count > 0
					? ArrayUtils.Sum(data1) / data1.Count - ArrayUtils.Sum(data2) / data2.Count
					: 0;
				statisticTwoSided = statisticLess = statisticGreater = statisticS0 = 0;
				bothTails = leftTail = rightTail = bothTailsS0 = leftTailS0 = rightTailS0 = 1;
				return;
			}
			CalcStandardError(data1, data2, out difference, out double se, out double df);
			double t = difference / se;
			statisticTwoSided = t;
			statisticLess = t;
			statisticGreater = t;
			TailsOfT(t, df, out bothTails, out leftTail, out rightTail);
			statisticS0 = s0 > 0 ? difference / (se + s0) : t;
			TailsOfT(statisticS0, df, out bothTailsS0, out leftTailS0, out rightTailS0);
		}

		/// <summary>
		/// A statistic that is NaN (both samples constant and equal) gives p-values of 1.
		/// </summary>
		private static void TailsOfT(double t, double df, out double both, out double left, out double right) {
			if (double.IsNaN(t)) {
				both = left = right = 1;
				return;
			}
			left = NumUtils.StudentTCdf(t, df);
			right = NumUtils.StudentTCdf(-t, df);
			both = Math.Min(1, 2 * Math.Min(left, right));
		}

		/// <summary>
		/// For a difference d the s0-statistic d / (se + s0) reaches the critical value t0 when
		/// se = |d| / t0 - s0, so the plain statistic there is t0 |d| / (|d| - s0 t0); the curve gives
		/// its -log10 p-value for |d| from s0 t0 up to maxD, on the side(s) tested.
		/// </summary>
		public override double[][] CalcCurve(double p2, double df, double s0, double maxD, TestSide side) {
			const int npoints = 200;
			double t0 = QuantileOfT(1 - (side == TestSide.Both ? p2 / 2 : p2), df);
			double d0 = s0 * t0;
			var right = new List<double>();
			var rightY = new List<double>();
			for (int i = 0; i <= npoints; i++) {
				double d = d0 + (maxD - d0) * i / npoints;
				if (d <= d0 && s0 > 0) {
					continue;
				}
				double t = s0 > 0 ? t0 * d / (d - d0) : t0;
				double p = NumUtils.StudentTCdf(-t, df);
				if (side == TestSide.Both) {
					p *= 2;
				}
				right.Add(d);
				rightY.Add(-Math.Log10(p));
			}
			var x = new List<double>();
			var y = new List<double>();
			if (side != TestSide.Right) {
				for (int i = right.Count - 1; i >= 0; i--) {
					x.Add(-right[i]);
					y.Add(rightY[i]);
				}
			}
			if (side != TestSide.Left) {
				x.AddRange(right);
				y.AddRange(rightY);
			}
			return new[] {x.ToArray(), y.ToArray()};
		}

		/// <summary>
		/// The t with P(T &lt;= t) = p, by bisection.
		/// </summary>
		private static double QuantileOfT(double p, double df) {
			double lo = -1e3;
			double hi = 1e3;
			for (int i = 0; i < 200; i++) {
				double mid = 0.5 * (lo + hi);
				if (NumUtils.StudentTCdf(mid, df) < p) {
					lo = mid;
				} else {
					hi = mid;
				}
			}
			return 0.5 * (lo + hi);
		}
	}
}
