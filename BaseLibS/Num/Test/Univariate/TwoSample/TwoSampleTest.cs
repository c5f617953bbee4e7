using System;
using System.Collections.Generic;
using BaseLibS.Num.Test.Univariate.OneSample;

namespace BaseLibS.Num.Test.Univariate.TwoSample {
	/// <summary>
	/// A test of two independent samples. One-sided results read 'left' as data1 lower than data2
	/// and 'right' as data1 higher.
	/// </summary>
	public abstract class TwoSampleTest : UnivariateTest {
		public abstract void Test(IList<double> data1, IList<double> data2, out double statisticTwoSided,
			out double statisticLess, out double statisticGreater, out double statisticS0, out double bothTails,
			out double leftTail, out double rightTail, out double difference, double s0, out double bothTailsS0,
			out double leftTailS0, out double rightTailS0);

		/// <summary>
		/// The matching test for a single sample (for example paired differences), or null.
		/// </summary>
		public abstract OneSampleTest GetOneSampleTest();

		/// <summary>
		/// Degrees of freedom of the test's reference distribution for these samples; NaN for tests
		/// that have none.
		/// </summary>
		public virtual double GetDegreesOfFreedom(IList<double> data1, IList<double> data2) {
			return double.NaN;
		}

		/// <summary>
		/// The test without s0, together with its degrees of freedom and Levene's p-value for equal
		/// variances of the two samples.
		/// </summary>
		public void Test(IList<double> data1, IList<double> data2, ref double statistic, ref double df,
			ref double leveneP, ref double p, ref double pLeft, ref double pRight, ref double meanDiff) {
			Test(data1, data2, out statistic, out _, out _, out _, out p, out pLeft, out pRight, out meanDiff, 0, out _,
				out _, out _);
			df = GetDegreesOfFreedom(data1, data2);
			leveneP = LeveneTest(data1, data2);
		}

		/// <summary>
		/// Levene's test of equal variances: for two groups its F statistic is the square of the
		/// pooled t statistic of the absolute deviations from the group means, with n1 + n2 - 2
		/// degrees of freedom. Returns the p-value, or 1 when it can not be computed.
		/// </summary>
		public static double LeveneTest(IList<double> data1, IList<double> data2) {
			double[] z1 = AbsoluteDeviations(data1);
			double[] z2 = AbsoluteDeviations(data2);
			TwoSampleTTest.CalcStudent(z1, z2, out double diff, out double se, out double df);
			double t = diff / se;
			if (double.IsNaN(t) || double.IsInfinity(t)) {
				return 1;
			}
			return 2 * NumUtils.StudentTCdf(-Math.Abs(t), df);
		}

		private static double[] AbsoluteDeviations(IList<double> x) {
			double mean = ArrayUtils.Sum(x) / x.Count;
			var z = new double[x.Count];
			for (int i = 0; i < z.Length; i++) {
				z[i] = Math.Abs(x[i] - mean);
			}
			return z;
		}
	}
}
