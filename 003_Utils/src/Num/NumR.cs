using System;
using System.Collections.Generic;
using BaseLibS.Num;

namespace Utils.Num {
	/// <summary>
	/// Distribution functions of the chi-square distribution and of Tukey's studentized range, in
	/// the argument order (value, ranges, means, df, lower tail, log) used by statistics packages.
	/// </summary>
	public static class NumR {
		/// <summary>
		/// The largest binary exponent of a double.
		/// </summary>
		public const int DBL_MAX_EXP = 1024;

		/// <summary>
		/// Upper tail P(X &gt; x) of the chi-square distribution with df degrees of freedom, the
		/// regularized upper incomplete gamma function Q(df/2, x/2). Large x gives a small value.
		/// </summary>
		public static double Pchisq(double x, double df) {
			if (double.IsNaN(x) || double.IsNaN(df)) {
				return double.NaN;
			}
			if (x <= 0) {
				return 1;
			}
			return NumUtils.GammaQ(df / 2, x / 2);
		}

		/// <summary>
		/// The x with lower tail P(X &lt;= x) = p for the chi-square distribution with df degrees of
		/// freedom (by bisection on Pchisq).
		/// </summary>
		internal static double Qchisq(double p, double df) {
			double lo = 0, hi = Math.Max(1, df);
			while (1 - Pchisq(hi, df) < p) {
				hi *= 2;
			}
			for (int i = 0; i < 200 && hi - lo > 1e-12 * hi; i++) {
				double mid = 0.5 * (lo + hi);
				if (1 - Pchisq(mid, df) < p) {
					lo = mid;
				} else {
					hi = mid;
				}
			}
			return 0.5 * (lo + hi);
		}

		/// <summary>
		/// Distribution of the studentized range: for the largest of nranges independent ranges of
		/// nmeans standard normal means, each divided by an independent s with df degrees of freedom
		/// (df s² chi-square), P(Q &lt;= q) = ∫ f(s) W(q s)^nranges ds, where
		/// W(w) = nmeans ∫ φ(z) (Φ(z) - Φ(z - w))^(nmeans - 1) dz is the distribution of the range of
		/// nmeans standard normals and f the density of s. Gives the upper tail if lowerTail is false
		/// and the natural logarithm if logP is true.
		/// </summary>
		public static double Ptukey(double q, double nranges, double nmeans, double df, bool lowerTail, bool logP) {
			if (double.IsNaN(q) || double.IsNaN(nranges) || double.IsNaN(nmeans) || double.IsNaN(df)) {
				return double.NaN;
			}
			if (nmeans < 2 || nranges < 1 || df < 1) {
				return double.NaN;
			}
			double p;
			if (q <= 0) {
				p = 0;
			} else if (double.IsPositiveInfinity(q)) {
				p = 1;
			} else if (df > 25000) {
				p = Math.Pow(RangeCdf(q, nmeans), nranges);
			} else {
				double lnNorm = Math.Log(2) + (df / 2) * Math.Log(df / 2) - NumUtils.LnGamma(df / 2);
				double width = 9 / Math.Sqrt(2 * df);
				double lo = Math.Max(0, 1 - width);
				double hi = 1 + width;
				p = Integrate(s => {
					if (s <= 0) {
						return 0;
					}
					double dens = Math.Exp(lnNorm + (df - 1) * Math.Log(s) - df * s * s / 2);
					return dens * Math.Pow(RangeCdf(q * s, nmeans), nranges);
				}, lo, hi, 12);
				p = Math.Max(0, Math.Min(1, p));
			}
			if (!lowerTail) {
				p = 1 - p;
			}
			return logP ? Math.Log(p) : p;
		}

		private static readonly Dictionary<(double, double, double, double), double> qtukeyCache =
			new Dictionary<(double, double, double, double), double>();

		/// <summary>
		/// The quantile of the studentized range: the q with Ptukey(q) = p (p read as an upper tail if
		/// lowerTail is false, as a natural logarithm if logP is true). Found by bisection; results
		/// are kept, since the same quantile is asked for many rows.
		/// </summary>
		public static double Qtukey(double p, double nranges, double nmeans, double df, bool lowerTail, bool logP) {
			if (logP) {
				p = Math.Exp(p);
			}
			if (!lowerTail) {
				p = 1 - p;
			}
			if (double.IsNaN(p) || p < 0 || p > 1 || nmeans < 2 || nranges < 1 || df < 1) {
				return double.NaN;
			}
			if (p == 0) {
				return 0;
			}
			if (p == 1) {
				return double.PositiveInfinity;
			}
			var key = (p, nranges, nmeans, df);
			lock (qtukeyCache) {
				if (qtukeyCache.TryGetValue(key, out double cached)) {
					return cached;
				}
			}
			double lo = 0, hi = 2;
			while (Ptukey(hi, nranges, nmeans, df, true, false) < p) {
				lo = hi;
				hi *= 2;
			}
			for (int i = 0; i < 60 && hi - lo > 1e-9 * hi; i++) {
				double mid = 0.5 * (lo + hi);
				if (Ptukey(mid, nranges, nmeans, df, true, false) < p) {
					lo = mid;
				} else {
					hi = mid;
				}
			}
			double result = 0.5 * (lo + hi);
			lock (qtukeyCache) {
				qtukeyCache[key] = result;
			}
			return result;
		}

		/// <summary>
		/// P(range of k standard normals &lt;= w) = k ∫ φ(z) (Φ(z) - Φ(z - w))^(k - 1) dz.
		/// </summary>
		private static double RangeCdf(double w, double k) {
			if (w <= 0) {
				return 0;
			}
			double r = k * Integrate(z => {
				double diff = NormalCdf(z) - NormalCdf(z - w);
				return diff <= 0 ? 0 : Math.Exp(-0.5 * z * z) / Math.Sqrt(2 * Math.PI) * Math.Pow(diff, k - 1);
			}, -8.5, 8.5 + Math.Min(w, 8.5), 10);
			return Math.Min(1, r);
		}

		/// <summary>
		/// Φ(z) through erfc, with the Chebyshev approximation of erfc (fractional error below
		/// 1.2e-7).
		/// </summary>
		private static double NormalCdf(double z) {
			double x = -z / Math.Sqrt(2);
			double ax = Math.Abs(x);
			double t = 1 / (1 + 0.5 * ax);
			double erfc = t * Math.Exp(-ax * ax - 1.26551223 + t * (1.00002368 + t * (0.37409196 + t * (0.09678418 +
				t * (-0.18628806 + t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 + t * (-0.82215223 +
				t * 0.17087277)))))))));
			return 0.5 * (x >= 0 ? erfc : 2 - erfc);
		}

		private static readonly double[] glNodes = {
			-0.9894009349916499, -0.9445750230732326, -0.8656312023878318, -0.7554044083550030,
			-0.6178762444026438, -0.4580167776572274, -0.2816035507792589, -0.0950125098376374,
			0.0950125098376374, 0.2816035507792589, 0.4580167776572274, 0.6178762444026438,
			0.7554044083550030, 0.8656312023878318, 0.9445750230732326, 0.9894009349916499
		};

		private static readonly double[] glWeights = {
			0.0271524594117541, 0.0622535239386479, 0.0951585116824928, 0.1246289712555339,
			0.1495959888165767, 0.1691565193950025, 0.1826034150449236, 0.1894506104550685,
			0.1894506104550685, 0.1826034150449236, 0.1691565193950025, 0.1495959888165767,
			0.1246289712555339, 0.0951585116824928, 0.0622535239386479, 0.0271524594117541
		};

		/// <summary>
		/// ∫ f over [a, b] by 16-point Gauss-Legendre on each of the equal panels.
		/// </summary>
		private static double Integrate(Func<double, double> f, double a, double b, int panels) {
			double h = (b - a) / panels;
			double sum = 0;
			for (int i = 0; i < panels; i++) {
				double mid = a + (i + 0.5) * h;
				for (int j = 0; j < glNodes.Length; j++) {
					sum += glWeights[j] * f(mid + 0.5 * h * glNodes[j]);
				}
			}
			return sum * 0.5 * h;
		}
	}
}
