/*
 * Both measures use only the valid pairs xx and yy, and they compute the correlation and its
 * p-value through the shared base-class helpers Pearson and CorrelationPValue.
 */
using System.Collections.Generic;

namespace Utils.Num.Corr {
	public class PearsonCorrelation : CorrelationFormula {
		public override string Name => "Pearson correlation";

		public override double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display) {
			return Pearson(xx, yy);
		}
	}

	/// <summary>
	/// The two-sided p-value of the Pearson correlation.
	/// </summary>
	public class PearsonPval : CorrelationFormula {
		public override string Name => "Pearson correlation p-value";

		public override double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display) {
			// CorrelationPValue takes n from xx.Length, so fewer than 3 valid pairs give NaN.
			return CorrelationPValue(Pearson(xx, yy), xx.Length);
		}
	}
}
