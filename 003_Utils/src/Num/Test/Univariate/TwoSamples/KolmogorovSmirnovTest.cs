/*
 * Runs a two-sample Kolmogorov-Smirnov comparison through the TwoSampleTest interface. TestImpl
 * merges the sorted samples into the running difference of their empirical distribution functions
 * and takes its largest absolute, negative and positive excursions. It turns these into p-values:
 * exactly with PSmirnov for small samples, through KolmogorovDistributionApprox otherwise, and
 * with an exponential formula for the one-sided cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num.Test;
using BaseLibS.Num.Test.Univariate;
using BaseLibS.Num.Test.Univariate.OneSample;
using BaseLibS.Num.Test.Univariate.TwoSample;
using BaseLibS.Param;

namespace Utils.Num.Test.Univariate.TwoSamples {
	public class KolmogorovSmirnovTest : TwoSampleTest {
		public override void Test(IList<double> data1, IList<double> data2, out double statisticTwoSided, out double statisticLess, out double statisticGreater, out double statisticS0, out double bothTails, out double leftTail, out double rightTail, out double difference, double s0, out double bothTailsS0, out double leftTailS0, out double rightTailS0) {
			TestImpl(data1, data2, out statisticTwoSided, out statisticLess, out statisticGreater, out bothTails, out leftTail, out rightTail);
			statisticS0 = 0;
			difference = 0;
			bothTailsS0 = 0;
			leftTailS0 = 0;
			rightTailS0 = 0;
		}


		public override double[][] CalcCurve(double p2, double df, double s0, double maxD, TestSide side) {
			return null;
		}


		public override string Name { get { return "Kolmogorov-Smirnov test"; } }
		public override bool HasSides { get { return true; } }
		public override bool HasS0 { get { return false; } }



		/// <summary>
		/// Sorting copies leaves the caller's lists untouched. z[k] is the difference between the
		/// two distribution functions after k merged values.
		/// </summary>
		public static void TestImpl(IList<double> a, IList<double> b, out double twoSidedStat, out double lessStat, out double greaterStat, out double twoSided, out double less, out double greater) {
			var na = a.Count;
			var nb = b.Count;
			var x = new double[a.Count]; a.CopyTo(x, 0);
			var y = new double[b.Count]; b.CopyTo(y, 0);
			Array.Sort(x);
			Array.Sort(y);
			var i = 0;
			var j = 0;
			var n = 1.0 * nb * na / (na + nb);
			var z = new double[na + nb + 1];
			z[i + j] = 0.0;
			// Equal values advance both samples and fill two slots. Slots left after one sample
			// runs out stay 0, which cannot raise the extremes, since the difference only moves
			// toward 0 from there.
			while (i < na && j < nb) {
				if (x[i] < y[j]) {
					z[i + j + 1] = z[i + j] + 1.0 / na;
					i++;
				} else if (x[i] > y[j]) {
					z[i + j + 1] = z[i + j] - 1.0 / nb;
					j++;
				} else {
					z[i + j + 1] = z[i + j] + 1.0 / na - 1.0 / nb;
					z[i + j + 2] = z[i + j + 1];
					i++;
					j++;
				}
			}
			twoSidedStat = z.Max(element => Math.Abs(element));
			lessStat = Math.Abs(z.Min());
			// Both branches yield the largest positive value of z.
			greaterStat = twoSidedStat == lessStat ? z.Max() : twoSidedStat;
			// Uses the exact path count when na*nb is below 10000, otherwise the series at sqrt(n)
			// times the statistic with n = na*nb/(na+nb).
			twoSided = 1 - (na * nb < 1e4 ? PSmirnov(twoSidedStat, na, nb) : KolmogorovDistributionApprox(Math.Sqrt(n) * twoSidedStat, 1e-6));
            less = Math.Exp(-2 * n * lessStat * lessStat);
            greater = Math.Exp(-2 * n * greaterStat * greaterStat);
		}

		/// <summary>
		/// Counts monotone lattice paths to (m, n) that stay within d of the diagonal; n is made
		/// the larger size so z needs n + 1 slots.
		/// </summary>
		private static double PSmirnov(double stat, int n, int m) {
			if (m > n) {
				var i = n;
				n = m;
				m = i;
			}
			int j;
			double md = m;
			double nd = n;
			var z = new double[n + 1];
			// Places the threshold halfway between attainable values k/(m n), so band checks do
			// not hinge on floating-point equality.
			var d = (0.5 + Math.Floor(stat * md * nd - 1e-7)) / (md * nd);
			j = 0;
			while (j <= n) {
				z[j] = j / nd > d ? 0 : 1;
				j++;
			}
			var i2 = 1;
			while (i2 <= m) {
				var f = 1.0 * i2 / (1.0 * (i2 + n));
				if (i2 / md > d) {
					z[0] = 0;
				} else {
					z[0] = f * z[0];
				}
				j = 1;
				while (j <= n) {
					if (Math.Abs(i2 / md - 1.0 * j / nd) > d) {
						z[j] = 0;
					} else {
						z[j] = f * z[j] + z[j - 1];
					}
					j++;
				}
				i2++;
			}
			return z[n];
		}

		/// <summary>
		/// Below 1, sums odd terms up to k_max. At 1 or above, adds alternating terms until
		/// successive totals differ by at most tol.
		/// </summary>
		private static double KolmogorovDistributionApprox(double stat, double tol) {
			int k;
			double logwtol; double wc;
			var k_max = (int)Math.Sqrt(2 - Math.Log(tol));
			if (stat < 1) {
				logwtol = -1.2337005501361697 / (stat * stat);
				var q = Math.Log(stat);
				wc = 0;
				k = 1;
				while (k < k_max) {
					wc += Math.Exp(k * k * logwtol - q);
					k = k + 2;
				}
				stat = wc / 0.3989422804014327;
			} else {
				logwtol = -2 * stat * stat;
				wc = -1;
				k = 1;
				double oldtotal = 0;
				var total = 1.0;
				while (Math.Abs(oldtotal - total) > tol) {
					oldtotal = total;
					total = total + 2 * wc * Math.Exp((logwtol) * k * k);
					wc *= -1;
					k++;
				}
				stat = total;
			}
			return stat;
		}

		
		public override Parameters GetParameters() {
			return new Parameters();
		}

		public override OneSampleTest GetOneSampleTest() {
			return null;
		}
	}
}
