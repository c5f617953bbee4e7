using System;
using System.Collections.Generic;
using BaseLibS.Num.Test.Univariate.TwoSample;

namespace Utils.Num.Corr {
	/// <summary>
	/// How much higher x is where y is present (not NaN) than where y is absent: log2 of the ratio
	/// of the two means of x. NaN when either group is empty.
	/// </summary>
	public class AbsencePresenceEnrichment : CorrelationFormula {
		public override string Name => "Log2(Absence-presence enrichment factor)";

		public override double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display) {
			Split(x, y, out List<double> present, out List<double> absent);
			if (present.Count == 0 || absent.Count == 0) {
				return double.NaN;
			}
			return Math.Log(Mean(present) / Mean(absent), 2);
		}

		/// <summary>
		/// The valid values of x split by whether y is present there.
		/// </summary>
		internal static void Split(IList<double> x, IList<double> y, out List<double> present, out List<double> absent) {
			present = new List<double>();
			absent = new List<double>();
			for (int i = 0; i < Math.Min(x.Count, y.Count); i++) {
				if (double.IsNaN(x[i]) || double.IsInfinity(x[i])) {
					continue;
				}
				(double.IsNaN(y[i]) ? absent : present).Add(x[i]);
			}
		}

		private static double Mean(List<double> v) {
			double sum = 0;
			foreach (double d in v) {
				sum += d;
			}
			return sum / v.Count;
		}
	}

	/// <summary>
	/// The two-sided p-value of Student's t-test between x where y is present and x where y is
	/// absent.
	/// </summary>
	public class AbsencePresencePval : CorrelationFormula {
		public override string Name => "Absence-presence enrichment p-value";

		public override double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display) {
			AbsencePresenceEnrichment.Split(x, y, out List<double> present, out List<double> absent);
			new TwoSampleTTest().Test(present, absent, out _, out _, out _, out _, out double p, out _, out _, out _, 0,
				out _, out _, out _);
			return p;
		}
	}
}
