/*
 * Compares two samples by their ranks and reports normal-approximation p-values through the
 * TwoSampleTest interface. Test calls CalcU for the U statistic with its mean and tie-corrected
 * standard deviation, turns it into a z score, and derives left, right and two-sided values. With
 * a positive s0, a second set comes from a z shrunk by the median difference.
 */
using System;
using System.Collections.Generic;
using BaseLibS.Num;
using BaseLibS.Num.Test;
using BaseLibS.Num.Test.Univariate;
using BaseLibS.Num.Test.Univariate.OneSample;
using BaseLibS.Num.Test.Univariate.TwoSample;
using BaseLibS.Param;
using Utils.Num.Test.Univariate.OneSample;

namespace Utils.Num.Test.Univariate.TwoSamples {
	public class MannWhitneyUTest : TwoSampleTest {
		public override string Name {
			get {
				return "u-test";
			}
		}

		public override bool HasSides {
			get {
				return true;
			}
		}

		public override bool HasS0 {
			get {
				return true;
			}
		}

		public override Parameters GetParameters() {
			return new Parameters(new BoolParam("Normal approximation", true));
		}

		public override OneSampleTest GetOneSampleTest() {
			return new WilcoxonSignedRankTest();
		}

	

		public override void Test(IList<double> data1, IList<double> data2, out double statisticTwoSided, out double statisticLess, out double statisticGreater, out double statisticS0, out double bothTails, out double leftTail, out double rightTail, out double diff, double s0, out double bothTailsS0, out double leftTailS0, out double rightTailS0) {
			double u;
			double mu;
			double sigma;
			CalcU(data1, data2, out u, out mu, out sigma);
			diff = ArrayUtils.Median(data1) - ArrayUtils.Median(data2);
			statisticLess = 0;
			statisticGreater = 0;
			// Samples with fewer than two values give all p-values 1 and statistics 0; the
			// one-sided statistics are always 0.
			if (data1.Count < 2 || data2.Count < 2) {
				leftTail = 1;
				rightTail = 1;
				bothTails = 1;
				statisticTwoSided = 0;
				leftTailS0 = 1;
				rightTailS0 = 1;
				bothTailsS0 = 1;
				statisticS0 = 0;
			} else {
				NormalApprox(u, mu, sigma, out leftTail, out bothTails, out rightTail, out statisticTwoSided);
				// An s0 at or below 0 makes the S0 outputs copies of the plain ones.
				if (s0 <= 0) {
					leftTailS0 = leftTail;
					rightTailS0 = rightTail;
					bothTailsS0 = bothTails;
					statisticS0 = statisticTwoSided;
				} else {
					NormalApproxS0(u, mu, sigma, out leftTailS0, out bothTailsS0, out rightTailS0, s0, Math.Abs(diff), out statisticS0);
				}
			}
		}


		public override double[][] CalcCurve(double p2, double df, double s0, double maxD, TestSide side) {
			return null;
		}



		/// <summary>
		/// Computes the greatest common divisor of the absolute values by Euclid's method. For 12
		/// and -18 the remainders run 6 then 0, giving 6, and a zero argument returns the other's
		/// absolute value.
		/// </summary>
		public static int Gcf(int n1, int n2) {
			if (n1 < 0) {
				n1 = -n1;
			}
			if (n2 < 0) {
				n2 = -n2;
			}
			int i;
			if (n1 > n2) {
				i = n2;
			} else {
				i = n1;
				n1 = n2;
			}
			while (i > 0) {
				n2 = n1 % i;
				n1 = i;
				i = n2;
			}
			return n1;
		}

		static void NormalApprox(double u, double mu, double sigma, out double pl, out double pe, out double pu, out double z) {
			z = (u - mu) / sigma;
			pu = NumUtils.Errfunc(-z);
			pl = NumUtils.Errfunc(z);
			// Twice the smaller of the two Errfunc values.
			pe = Math.Min(pl, pu) * 2;
		}

		static void NormalApproxS0(double u, double mu, double sigma, out double pl, out double pe, out double pu, double s0, double absDiff, out double z) {
			z = (u - mu) / sigma;
			var sign = Math.Sign(z);
			z = Math.Abs(z);
			// Shrinks the z score using the effect size. For |z| = 2, s0 = 0.1 and |diff| = 0.2,
			// it gives 1/(0.5 + 0.5) = 1 before the sign is restored.
			z = (1.0 / (1.0 / z + s0 / absDiff));
			z = z * sign;
			pu = NumUtils.Errfunc(-z);
			pl = NumUtils.Errfunc(z);
			pe = Math.Min(pl, pu) * 2;

		}

		/// <summary>
		/// Pools both samples with codes 0 for x and 1 for y, sorts them, ranks them with ties
		/// averaged, and computes U from the rank sum of x.
		/// </summary>
		internal static void CalcU(IList<double> x, IList<double> y, out double u, out double mu, out double sigma) {
			var n1 = x.Count;
			var n2 = y.Count;
			var i = n1 + n2;
			var temp = new double[i - 1 + 1];
			var codes = new int[i - 1 + 1];
			int j;
			for (j = 0; j <= n1 - 1; j++) {
				temp[j] = x[j];
				codes[j] = 0;
			}
			for (j = 0; j <= n2 - 1; j++) {
				temp[n1 + j] = y[j];
				codes[n1 + j] = 1;
			}
			int jj;
			int jj2;
			// Runs a heap sort on 1-based positions: build a max-heap by sifting up, then
			// repeatedly swap the maximum to the end and sift the root down. Every swap moves the
			// matching code too, so origins stay paired with values.
			if (i != 1) {
				var l = 2;
				do {
					var ii = l;

					while (ii != 1) {
						var ij = ii / 2;
						if (temp[ij - 1] >= temp[ii - 1]) {
							ii = 1;
						} else {
							var rtemp = temp[ij - 1];
							temp[ij - 1] = temp[ii - 1];
							temp[ii - 1] = rtemp;
							var k = codes[ij - 1];
							codes[ij - 1] = codes[ii - 1];
							codes[ii - 1] = k;
							ii = ij;
						}
					}
					l++;
				} while (l <= i);
				var l2 = i - 1;
				do {
					var rtemp = temp[l2];
					temp[l2] = temp[0];
					temp[0] = rtemp;
					var k = codes[l2];
					codes[l2] = codes[0];
					codes[0] = k;
					var ii = 1;
					while (ii != 0) {
						var ij = 2 * ii;
						if (ij > l2) {
							ii = 0;
						} else {
							if (ij < l2) {
								if (temp[ij] > temp[ij - 1]) {
									ij++;
								}
							}
							if (temp[ii - 1] >= temp[ij - 1]) {
								ii = 0;
							} else {
								rtemp = temp[ij - 1];
								temp[ij - 1] = temp[ii - 1];
								temp[ii - 1] = rtemp;
								k = codes[ij - 1];
								codes[ij - 1] = codes[ii - 1];
								codes[ii - 1] = k;
								ii = ij;
							}
						}
					}
					l2 -= 1;
				} while (l2 >= 1);
			}
			var ms = 0;
			jj = 0;
			var nties = new int[i - 1 + 1];
			// Each run of equal values gets the mean of its ranks. A run at positions 2 to 4 has
			// ms = 2 and jj2 = 5, giving 1 + 6/2 = 4. nties stores run lengths and jj counts the
			// runs.
			while (ms <= i - 1) {
				jj2 = ms + 1;
				while (jj2 <= i - 1) {
					if (temp[jj2] != temp[ms]) {
						break;
					}
					jj2++;
				}
				var kk = ms;
				while (kk <= jj2 - 1) {
					temp[kk] = 1d + ((ms + jj2 - 1) / 2d);
					kk++;
				}
				nties[jj] = jj2 - ms;
				jj++;
				ms = jj2;
			}
			var rankSumX = 0.0;
			for (j = 0; j <= i - 1; j++) {
				if (codes[j] == 0) {
					rankSumX += temp[j];
				}
			}
			u = n1 * n2 + n1 * (n1 + 1) / 2d - rankSumX;
			mu = n1 * n2 / 2d;
			// Each run of t ties removes (t^3 - t)/12 from (N^3 - N)/12 before scaling by n1 n2 /
			// (N (N - 1)).
			var ksi = i * (double)(i * i - 1) / 12.0;
			for (j = 0; j <= jj - 1; j++) {
				ksi -= nties[j] * (nties[j] * (double)nties[j] - 1.0) / 12.0;
			}
			sigma = Math.Sqrt((n2 * (double)n1) / i / (i - 1) * ksi);
		}
	}
}
