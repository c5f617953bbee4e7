using System.Collections.Generic;
using Utils.Num.Test.Univariate.TwoSamples;

namespace Utils.Num.Test.Bivariate.TwoSamples {
	/// <summary>
	/// Mann-Whitney U statistic of two samples, for callers testing values along one direction of
	/// a multi-dimensional space (such as a component).
	/// </summary>
	public static class TwoDimMannWhitneyTest {
		/// <summary>
		/// u from the rank sum of x, its mean mu under the null hypothesis and its tie-corrected
		/// standard deviation sigma (the same computation as the u-test).
		/// </summary>
		public static void CalcU(IList<double> x, IList<double> y, out double u, out double mu, out double sigma) {
			MannWhitneyUTest.CalcU(x, y, out u, out mu, out sigma);
		}
	}
}
