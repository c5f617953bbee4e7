using System.Collections.Generic;

namespace Utils.Num.Corr {
	/// <summary>
	/// The slope b of the least-squares line y = a + b x through the pairs: cov(x, y) / var(x). NaN
	/// for fewer than 2 pairs or constant x.
	/// </summary>
	public class LinearRegressionFormula : CorrelationFormula {
		public override string Name => "Linear regression";

		public override double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display) {
			int n = xx.Length;
			if (n < 2) {
				return double.NaN;
			}
			double mx = 0, my = 0;
			for (int i = 0; i < n; i++) {
				mx += xx[i];
				my += yy[i];
			}
			mx /= n;
			my /= n;
			double sxy = 0, sxx = 0;
			for (int i = 0; i < n; i++) {
				sxy += (xx[i] - mx) * (yy[i] - my);
				sxx += (xx[i] - mx) * (xx[i] - mx);
			}
			return sxx == 0 ? double.NaN : sxy / sxx;
		}
	}
}
