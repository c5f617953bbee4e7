/*
 * Measures how far a sample departs from a single mode by computing the dip, the largest gap
 * between the empirical distribution function and a greatest convex minorant and least concave
 * majorant fitted to it. Calc sorts a copy of the data and builds both hulls once, as linked
 * predecessor and successor arrays of 1-based positions. It then repeatedly narrows a window [mn,
 * mx] until the gap between the hulls inside it stops growing. CalcDipFromDensity first turns a
 * binned density into a jittered sample and passes it to Calc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num;

namespace Utils.Num.Test.Univariate {
	public static class HartigansDipTest {

		public static (double, int) CalcDipFromDensity(double[] density) {
			return CalcDipFromDensity(density, 10000);
		}

		/// <summary>
		/// Draws n values from the bins of density and returns their dip together with their mean
		/// position. The generator gets the fixed seed 7 on each call rather than a fresh one.
		/// </summary>
		public static (double, int) CalcDipFromDensity(double[] density, int n) {
			density = Normalize(density);
			var resampler = new List<double>();
			var rand = new Random2(7);

			// c holds cumulative sums with c[0] = 0, so for non-negative input it is sorted, which
			// Array.BinarySearch needs.
			var c = new double[density.Length + 1];
			for (var i = 0; i < density.Length; i++) {
				c[i + 1] = c[i] + density[i];
			}
			for (var i = 0; i < n; i++) {
				var x = rand.NextDouble();
				var j = Array.BinarySearch(c, x);
				int newIndex;
				// A negative result is the bitwise complement of the position of the first
				// cumulative sum larger than x, and -1 - j recovers that position.
				if (j < 0) {
					newIndex = -1 - j;
				} else {
					// On an exact hit on a boundary, the first boundary maps to bin 0 and
					// boundaries at or past the last bin are clamped to the last bin. Any inner
					// boundary goes at random to one of its two neighbouring bins.
					if (j == 0) {
						newIndex = j;
					} else if (j >= density.Length - 1) {
						newIndex = density.Length - 1;
					} else {
						if (rand.NextBoolean()) {
							newIndex = j - 1;
						} else {
							newIndex = j;
						}
					}
				}
				// Jitters each index with a NextGaussian value so that points from one bin are
				// spread out rather than stacked.
				resampler.Add(newIndex + rand.NextGaussian());
			}

			var dip = Calc(resampler).Item1;

			// The second value is the sample mean cast to int, which truncates toward zero.
			return (dip, (int)resampler.Average());
		}

		/// <summary>
		/// Returns a new array scaled to sum to 1; the input is not changed.
		/// </summary>
		private static double[] Normalize(double[] x) {
			var sum = ArrayUtils.Sum(x);
			var normX = new double[x.Length];
			for (var i = 0; i < normX.Length; i++) {
				normX[i] = x[i] / sum;
			}
			return normX;
		}


		/// <summary>
		/// Returns the dip, the ends xl and xu of the final window, and a code. The code is 0 for a
		/// full run, 1 for no data (dip and bounds NaN), 2 for one value, 4 for fewer than four or
		/// all-equal values, and 5 when the shape check ends early.
		/// </summary>
		public static (double, double, double, int) Calc(IList<double> xpdf) {
			var x = xpdf.ToArray();
			Array.Sort(x);
			var n = x.Length;
			int ifault = 0, mn = 0, mx = 0;
			var dip = double.NaN; var xl = double.NaN; var xu = double.NaN;
			var gcm = new int[n];
			var lcm = new int[n];
			var mnr = new int[n];
			var mjr = new int[n];
			if (n == 0) {
				ifault = 1;
				return (dip, xl, xu, ifault);
			}
			if (n == 1) {
				xl = x[0];
				xu = x[0];
				dip = 0;
				ifault = 2;
				return (dip, xl, xu, ifault);
			}
			// Since x is sorted, x[n-1] <= x[0] means all values are equal.
			if (x[n - 1] <= x[0] || n < 4) {
				xl = x[0];
				xu = x[n - 1];
				dip = 0;
				ifault = 4;
				return (dip, xl, xu, ifault);
			}
			// The negated sign of the second differences is positive where consecutive gaps shrink
			// and negative where they grow.
			var isConvex = Minus(Sign(Diff(Diff(x))));  // -sign(diff(diff(x)))
            var minIndices = new List<int>();
			var maxIndices = new List<int>();
			for (var i = 0; i < isConvex.Length; i++) {
				if (isConvex[i] > 0) {
					minIndices.Add(i);
				}
				if (isConvex[i] < 0) {
					maxIndices.Add(i);
				}
			}
			// Ends early when gaps never change in one of the directions, or when every shrinking
			// gap precedes the first growing one. For 1, 2, 3, 4 all second differences are 0, so
			// both lists are empty and the result is dip 0 with code 5.
			if (minIndices.Count == 0 || maxIndices.Count == 0 || AllLess(minIndices, maxIndices.Min())) {
				xl = x[0];
				xu = x[n - 1];
				dip = 0.0;
				ifault = 5;
				return (dip, xl, xu, ifault);
			}
			// From here positions held in mn, mx, mjr, lcm, mnr and gcm are 1-based and are read
			// with an offset of -1.
			double fn = n;
			mn = 1;
			mx = n;
			dip = 1.0 / fn;
			xl = x[mn - 1];
			xu = x[mx - 1];
			mjr[0] = 1;
			// mjr[j-1] becomes the previous vertex of the lower convex hull of points (x[k], k)
			// for k up to j. Earlier vertices are dropped while the slope does not rise, compared
			// by cross-multiplying so that tied x values cause no division.
			for (var j = 2; j <= n; j++) {
				mjr[j - 1] = j - 1;
				var jj = mjr[j - 1];
				var j2 = mjr[jj - 1];
				var triangleInterval = jj - j2;
				var inum = j - jj;
				while (jj != 1) {
					if ((x[j - 1] - x[jj - 1]) * triangleInterval < (x[jj - 1] - x[j2 - 1]) * inum) {
						break;
					}
					mjr[j - 1] = j2;
					jj = mjr[j - 1];
					j2 = mjr[jj - 1];
					triangleInterval = jj - j2;
					inum = j - jj;
				}
			}
			// This is the mirror pass from the right: lcm[j-1] becomes the next vertex of the
			// upper concave hull of points j to n, and n ends each chain.
			lcm[n - 1] = n;
			for (var j1 = 1; j1 <= (n - 1); j1++) {
				var j = n - j1;
				lcm[j - 1] = j + 1;
				var cmj = lcm[j - 1];
				var cmcmj = lcm[cmj - 1];
				var triangleInterval = cmj - cmcmj;
				var inum = j - cmj;
				while (cmj != n && !((x[j - 1] - x[cmj - 1]) * triangleInterval < (x[cmj - 1] - x[cmcmj - 1]) * inum)) {
					lcm[j - 1] = cmcmj;
					cmj = lcm[j - 1];
					cmcmj = lcm[cmj - 1];
					triangleInterval = cmj - cmcmj;
					inum = j - cmj;
				}
			}

			var isConvexCase = true;
			// Each round finds where the two hulls within the window are furthest apart, measures
			// deviations in the parts left outside, and shrinks the window. It stops once that
			// distance d falls below dip.
			while (isConvexCase) {
				var jjj = 1;
				// mnr lists convex-hull vertices from mx back to mn by following mjr, and m is
				// their count.
				mnr[0] = mx;
				var mnrMx = mnr[jjj - 1];
				jjj = jjj + 1;
				mnr[jjj - 1] = mjr[mnrMx - 1];
				while (mnr[jjj - 1] > mn) {
					mnrMx = mnr[jjj - 1];
					jjj = jjj + 1;
					mnr[jjj - 1] = mjr[mnrMx - 1];
				}
				var m = jjj;
				jjj = 1;
				// gcm lists concave-hull vertices from mn up to mx by following lcm, and l is
				// their count.
				gcm[0] = mn;
				var gcmMn = gcm[jjj - 1];
				jjj = jjj + 1;
				gcm[jjj - 1] = lcm[gcmMn - 1];
				while (gcm[jjj - 1] < mx) {
					gcmMn = gcm[jjj - 1];
					jjj = jjj + 1;
					gcm[jjj - 1] = lcm[gcmMn - 1];
				}
				var l = jjj;
				var l_max = m;
				var l_gcm = l;
				var ig = m - 1;
				var ih = 2;
				double d = 0;
				if (m == 2 && l == 2) {
					d = 1.0 / fn;
				} else {
					var isStandard = true;
					// Merges both vertex lists in position order and compares each vertex with the
					// other hull's interpolated value. It keeps the largest difference in d and
					// where it occurred in l_max and l_gcm, and stops when both lists point at the
					// same position.
					while (isStandard) {
						var a = mnr[ig - 1];
						var h = gcm[ih - 1];
						var ix = 0;
						if (a <= h) {
							var gcmih2 = gcm[ih - 2];
							var aGcmIh2 = h - gcmih2;
							var aMnr = a - gcmih2 - 1;

							var ra = (x[a - 1] - x[gcmih2 - 1]) * aGcmIh2 / (fn * (x[h - 1] - x[gcmih2 - 1])) - aMnr / fn;
							ig = ig - 1;
							if (ra < d) {
								ix = 1;
							} else {
								d = ra;
								l_max = ig + 1;
								l_gcm = ih;
								ix = 1;
							}
						} else {
							h = gcm[ih - 1];
							a = mnr[ig - 1];
							var mnrNext = mnr[ig];
							var aMnr = h - mnrNext + 1;
							var mnrMnr = a - mnrNext;
							var ra = aMnr / fn - (x[h - 1] - x[mnrNext - 1]) * mnrMnr / (fn * (x[a - 1] - x[mnrNext - 1]));
							ih = ih + 1;
							if (ra >= d) {
								d = ra;
								l_max = ig + 1;
								l_gcm = ih - 1;
							}
							ix = 1;
						}
						if (ix != 0) {
							if (ig < 1) {
								ig = 1;
							}
							if (ih > l) {
								ih = l;
							}
							isStandard = mnr[ig - 1] != gcm[ih - 1];
						}
					}
				}
				isConvexCase = d >= dip;
				if (isConvexCase) {
					double dip_1 = 0;
					// For each convex-hull segment down to l_max, finds the largest rise of the
					// count above the segment's chord, starting from 1/n. Segments with adjacent
					// ends or equal x keep 1/n.
					if (l_max != m) {
						for (var k = m - 1; k >= l_max; k--) {
							var dk = 1.0 / fn;
							int start = mnr[k], a = mnr[k - 1];
							if (a - start > 1) {
								if (x[a - 1] != x[start - 1]) {
									var triangleInterval = a - start;
									var gk = triangleInterval / (fn * (x[a - 1] - x[start - 1]));
									for (var j = start; j <= a; j++) {
										var jb = j - start + 1;
										var ax = jb / fn - (x[j - 1] - x[start - 1]) * gk;
										if (ax > dk) {
											dk = ax;
										}
									}
								}
							}
							if (dip_1 < dk) {
								dip_1 = dk;
							}
						}
					}
					var dip_b_der = 0.0;
					// Does the same for concave-hull segments down to l_gcm, measuring how far the
					// count falls below the chord.
					if ((l_gcm != l)) {
						for (var k = l - 1; k >= l_gcm; k--) {
							var dkl = 1.0 / fn;
							int a = gcm[k - 1], start = gcm[k];
							if (start - a > 1) {
								if (x[start - 1] != x[a - 1]) {
									var triangleInterval = start - a;
									var gk = triangleInterval / (fn * (x[start - 1] - x[a - 1]));
									for (var j = a; j <= start; j++) {
										var jb = j - a - 1;
										var ax = (x[j - 1] - x[a - 1]) * gk - jb / fn;
										if (ax > dkl) {
											dkl = ax;
										}
									}
								}
							}
							if (dip_b_der < dkl) {
								dip_b_der = dkl;
							}
						}
					}
					var dip_2 = dip_1;
					if (dip_b_der > dip_1) {
						dip_2 = dip_b_der;
					}
					if (dip < dip_2) {
						dip = dip_2;
					}
					mn = mnr[l_max - 1];
					mx = gcm[l_gcm - 1];
				}
			}
			// The distances above are halved to give the returned dip.
			dip = 0.5 * dip;
			xl = x[mn - 1];
			xu = x[mx - 1];
			return (dip, xl, xu, ifault);
		}

		/// <summary>
		/// True when every element is below min, and also for an empty list.
		/// </summary>
		private static bool AllLess(IList<int> posi, int min) {
			foreach (var i in posi) {
				if (i >= min) {
					return false;
				}
			}
			return true;
		}

		private static double[] Sign(double[] x) {
			var res = new double[x.Length];
			for (var i = 0; i < res.Length; i++) {
				res[i] = Math.Sign(x[i]);
			}
			return res;
		}

		private static double[] Minus(double[] x) {
			var res = new double[x.Length];
			for (var i = 0; i < res.Length; i++) {
				res[i] = -x[i];
			}
			return res;
		}

		/// <summary>
		/// Computes adjacent differences: one element gives an empty result, and no elements
		/// throws.
		/// </summary>
		private static double[] Diff(double[] x) {
			if (x.Length == 0) {
				throw new ArgumentException("Invalid length.");
			}
			var res = new double[x.Length - 1];
			for (var i = 0; i < res.Length; i++) {
				res[i] = x[i + 1] - x[i];
			}
			return res;
		}

	}
}
