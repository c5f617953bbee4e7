using System;
using System.Collections.Generic;

namespace BaseLibS.Num.Test.Univariate.TwoSample {
	/// <summary>
	/// Welch's t-test for unequal variances: se = sqrt(v1/n1 + v2/n2), degrees of freedom by the
	/// Welch-Satterthwaite formula.
	/// </summary>
	public class WelchsTTest : TwoSampleTTest {
		public override string Name => "Welch's t-test";

		protected override void CalcStandardError(IList<double> data1, IList<double> data2, out double diff,
			out double se, out double df) {
			int n1 = data1.Count;
			int n2 = data2.Count;
			MeanVar(data1, out double m1, out double v1);
			MeanVar(data2, out double m2, out double v2);
			diff = m1 - m2;
			double a = v1 / n1;
			double b = v2 / n2;
			se = Math.Sqrt(a + b);
			df = (a + b) * (a + b) / (a * a / (n1 - 1) + b * b / (n2 - 1));
		}
	}
}
