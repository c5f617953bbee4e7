using System;

namespace BaseLibS.Num {
	public static partial class NumUtils {
		/// <summary>
		/// Upper tail of the standard normal distribution, P(Z &gt; z) = erfc(z/√2)/2.
		/// </summary>
		public static double Errfunc(double z) {
			return Erffc(z / Math.Sqrt(2)) / 2;
		}

		/// <summary>
		/// Complementary error function erfc(x) = 1 - erf(x), through the regularized incomplete gamma
		/// function: erfc(x) = Q(1/2, x²) for x &gt;= 0.
		/// </summary>
		public static double Erffc(double x) {
			if (double.IsNaN(x)) {
				return double.NaN;
			}
			return x < 0 ? 1 + GammaP(0.5, x * x) : GammaQ(0.5, x * x);
		}

		/// <summary>
		/// Lower tail P(T &lt;= t) of Student's t distribution with df degrees of freedom.
		/// </summary>
		public static double StudentTCdf(double t, double df) {
			if (double.IsNaN(t) || double.IsNaN(df)) {
				return double.NaN;
			}
			if (double.IsInfinity(t)) {
				return t > 0 ? 1 : 0;
			}
			double tail = 0.5 * IncompleteBeta(df / 2, 0.5, df / (df + t * t));
			return t > 0 ? 1 - tail : tail;
		}

		/// <summary>
		/// Sample covariance matrix of the variables data[0], data[1], ... (divisor n - 1). An
		/// observation with a NaN in any variable is left out.
		/// </summary>
		public static double[,] CalcCovariance(double[][] data) {
			int nvar = data.Length;
			int n = data[0].Length;
			var valid = new bool[n];
			var means = new double[nvar];
			int count = 0;
			for (int k = 0; k < n; k++) {
				valid[k] = true;
				for (int i = 0; i < nvar; i++) {
					if (double.IsNaN(data[i][k])) {
						valid[k] = false;
						break;
					}
				}
				if (!valid[k]) {
					continue;
				}
				count++;
				for (int i = 0; i < nvar; i++) {
					means[i] += data[i][k];
				}
			}
			for (int i = 0; i < nvar; i++) {
				means[i] /= count;
			}
			var cov = new double[nvar, nvar];
			for (int i = 0; i < nvar; i++) {
				for (int j = 0; j <= i; j++) {
					double sum = 0;
					for (int k = 0; k < n; k++) {
						if (valid[k]) {
							sum += (data[i][k] - means[i]) * (data[j][k] - means[j]);
						}
					}
					cov[i, j] = sum / (count - 1);
					cov[j, i] = cov[i, j];
				}
			}
			return cov;
		}

		public static double[,] ApplyFunction(double[,] m, Func<double, double> f) {
			var result = new double[m.GetLength(0), m.GetLength(1)];
			for (int i = 0; i < m.GetLength(0); i++) {
				for (int j = 0; j < m.GetLength(1); j++) {
					result[i, j] = f(m[i, j]);
				}
			}
			return result;
		}

		public static double[] MatrixTimesVector(double[,] m, double[] v) {
			var result = new double[m.GetLength(0)];
			for (int i = 0; i < result.Length; i++) {
				double sum = 0;
				for (int j = 0; j < v.Length; j++) {
					sum += m[i, j] * v[j];
				}
				result[i] = sum;
			}
			return result;
		}

		/// <summary>
		/// Density of the standard multivariate normal distribution in as many dimensions as u has.
		/// </summary>
		public static double StandardGaussian(double[] u) {
			double sq = 0;
			foreach (double x in u) {
				sq += x * x;
			}
			return Math.Exp(-0.5 * sq) / Math.Pow(2 * Math.PI, u.Length / 2.0);
		}

		/// <summary>
		/// Logarithm of the gamma function (Lanczos approximation, g = 7).
		/// </summary>
		public static double LnGamma(double x) {
			double[] c = {
				0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313, -176.61502916214059,
				12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7
			};
			if (x < 0.5) {
				return Math.Log(Math.PI / Math.Abs(Math.Sin(Math.PI * x))) - LnGamma(1 - x);
			}
			x -= 1;
			double a = c[0];
			double t = x + 7.5;
			for (int i = 1; i < 9; i++) {
				a += c[i] / (x + i);
			}
			return 0.5 * Math.Log(2 * Math.PI) + (x + 0.5) * Math.Log(t) - t + Math.Log(a);
		}

		/// <summary>
		/// Regularized lower incomplete gamma function P(a, x), by its series for x &lt; a + 1 and as
		/// 1 - Q otherwise.
		/// </summary>
		private static double GammaP(double a, double x) {
			if (x <= 0) {
				return 0;
			}
			if (x >= a + 1) {
				return 1 - GammaQ(a, x);
			}
			double term = 1 / a;
			double sum = term;
			for (int n = 1; n < 1000; n++) {
				term *= x / (a + n);
				sum += term;
				if (Math.Abs(term) < Math.Abs(sum) * 1e-16) {
					break;
				}
			}
			return sum * Math.Exp(-x + a * Math.Log(x) - LnGamma(a));
		}

		/// <summary>
		/// Regularized upper incomplete gamma function Q(a, x), by Legendre's continued fraction
		/// (modified Lentz) for x &gt;= a + 1 and as 1 - P otherwise.
		/// </summary>
		public static double GammaQ(double a, double x) {
			if (x <= 0) {
				return 1;
			}
			if (x < a + 1) {
				return 1 - GammaP(a, x);
			}
			const double tiny = 1e-300;
			double b = x + 1 - a;
			double c = 1 / tiny;
			double d = 1 / b;
			double h = d;
			for (int i = 1; i < 1000; i++) {
				double an = -i * (i - a);
				b += 2;
				d = an * d + b;
				if (Math.Abs(d) < tiny) {
					d = tiny;
				}
				c = b + an / c;
				if (Math.Abs(c) < tiny) {
					c = tiny;
				}
				d = 1 / d;
				double del = d * c;
				h *= del;
				if (Math.Abs(del - 1) < 1e-16) {
					break;
				}
			}
			return Math.Exp(-x + a * Math.Log(x) - LnGamma(a)) * h;
		}

		/// <summary>
		/// Regularized incomplete beta function I_x(a, b), by its continued fraction (modified Lentz),
		/// using the symmetry I_x(a, b) = 1 - I_(1-x)(b, a) where that converges faster.
		/// </summary>
		private static double IncompleteBeta(double a, double b, double x) {
			if (x <= 0) {
				return 0;
			}
			if (x >= 1) {
				return 1;
			}
			double front = Math.Exp(LnGamma(a + b) - LnGamma(a) - LnGamma(b) + a * Math.Log(x) + b * Math.Log(1 - x));
			if (x > (a + 1) / (a + b + 2)) {
				return 1 - front * BetaContinuedFraction(b, a, 1 - x) / b;
			}
			return front * BetaContinuedFraction(a, b, x) / a;
		}

		private static double BetaContinuedFraction(double a, double b, double x) {
			const double tiny = 1e-300;
			double c = 1;
			double d = 1 - (a + b) * x / (a + 1);
			if (Math.Abs(d) < tiny) {
				d = tiny;
			}
			d = 1 / d;
			double h = d;
			for (int m = 1; m < 1000; m++) {
				int m2 = 2 * m;
				double aa = m * (b - m) * x / ((a + m2 - 1) * (a + m2));
				d = 1 + aa * d;
				if (Math.Abs(d) < tiny) {
					d = tiny;
				}
				c = 1 + aa / c;
				if (Math.Abs(c) < tiny) {
					c = tiny;
				}
				d = 1 / d;
				h *= d * c;
				aa = -(a + m) * (a + b + m) * x / ((a + m2) * (a + m2 + 1));
				d = 1 + aa * d;
				if (Math.Abs(d) < tiny) {
					d = tiny;
				}
				c = 1 + aa / c;
				if (Math.Abs(c) < tiny) {
					c = tiny;
				}
				d = 1 / d;
				double del = d * c;
				h *= del;
				if (Math.Abs(del - 1) < 1e-16) {
					break;
				}
			}
			return h;
		}
	}
}
