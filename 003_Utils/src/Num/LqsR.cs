using System;
using System.Collections.Generic;
using BaseLibS.Calc;

namespace Utils.Num {
	/// <summary>
	/// How CovRob finds its robust estimate: the minimum volume ellipsoid covering h points, or the
	/// h points whose covariance has minimum determinant.
	/// </summary>
	public enum CovRobMethod {
		Mve,
		MinDet
	}

	/// <summary>
	/// Robust (outlier-resistant) centre and covariance of multivariate data.
	/// </summary>
	public static class LqsR {
		/// <summary>
		/// Robust centre and covariance of the rows of x (n points, p columns). h, the number of points
		/// the fit must cover, is quantile(n, p) (default floor((n + p + 1) / 2)), kept between p + 1
		/// and n. Candidate fits start from subsets of p + 1 points: all of them for nsamp "exact",
		/// or for "best" when there are at most 5000, else nsamp (3000 for "best") random subsets
		/// drawn with the seed.
		/// Mve: each subset's ellipsoid is blown up to cover h points; the one of least volume wins.
		/// MinDet: from each subset, concentration steps (mean and covariance of the h points nearest
		/// in Mahalanobis distance, repeated) lower the determinant; the least determinant wins.
		/// The winner is scaled to be consistent at the normal distribution, and the final centre
		/// and covariance are the plain mean and covariance of the points within the 97.5% chi-square
		/// quantile of it. With cor, cov is returned as the correlation matrix. Throws when every
		/// subset is singular.
		/// </summary>
		public static void CovRob(ref double[] center, ref double[,] cov, double[,] x, CovRobMethod method, Function quantile,
			bool cor, string nsamp, int seed) {
			int n = x.GetLength(0);
			int p = x.GetLength(1);
			if (n < p + 1) {
				throw new ArgumentException("At least " + (p + 1) + " points are needed.");
			}
			int h = quantile != null ? (int) Math.Floor(quantile.Evaluate(n, p)) : (n + p + 1) / 2;
			h = Math.Max(p + 1, Math.Min(n, h));
			List<int[]> subsets = GetSubsets(n, p + 1, nsamp, seed);
			double[] m = null;
			double[,] c = null;
			double factor;
			if (method == CovRobMethod.Mve) {
				double best = double.PositiveInfinity;
				foreach (int[] subset in subsets) {
					MeanCov(x, subset, out double[] m1, out double[,] c1);
					double[,] inv = Inverse(c1, out double logDet);
					if (inv == null) {
						continue;
					}
					double dh = Select(Distances(x, m1, inv), h - 1);
					if (dh <= 0) {
						continue;
					}
					double crit = logDet + p * Math.Log(dh);
					if (crit < best) {
						best = crit;
						m = m1;
						c = Scale(c1, dh);
					}
				}
				factor = 1 / NumR.Qchisq((double) h / n, p);
			} else {
				var candidates = new List<(double, int[])>();
				foreach (int[] subset in subsets) {
					MeanCov(x, subset, out double[] m1, out double[,] c1);
					int[] hs = ConcentrationSteps(x, m1, c1, h, 2, out double logDet);
					if (hs != null) {
						candidates.Add((logDet, hs));
					}
				}
				candidates.Sort((a, b) => a.Item1.CompareTo(b.Item1));
				double best = double.PositiveInfinity;
				for (int i = 0; i < Math.Min(10, candidates.Count); i++) {
					MeanCov(x, candidates[i].Item2, out double[] m1, out double[,] c1);
					int[] hs = ConcentrationSteps(x, m1, c1, h, 100, out double logDet);
					if (hs != null && logDet < best) {
						best = logDet;
						MeanCov(x, hs, out m, out c);
					}
				}
				factor = 0;
				if (m != null) {
					double[,] inv = Inverse(c, out _);
					factor = Select(Distances(x, m, inv), (n - 1) / 2) / NumR.Qchisq(0.5, p);
				}
			}
			if (m == null) {
				throw new ArgumentException("The data are singular: no subset of " + (p + 1) + " points spans them.");
			}
			c = Scale(c, factor);
			center = m;
			cov = c;
			double[,] invRaw = Inverse(c, out _);
			double cut = NumR.Qchisq(0.975, p);
			var kept = new List<int>();
			double[] d = Distances(x, m, invRaw);
			for (int i = 0; i < n; i++) {
				if (d[i] <= cut) {
					kept.Add(i);
				}
			}
			if (kept.Count > p) {
				MeanCov(x, kept.ToArray(), out double[] m2, out double[,] c2);
				if (Inverse(c2, out _) != null) {
					center = m2;
					cov = c2;
				}
			}
			if (cor) {
				var r = new double[p, p];
				for (int i = 0; i < p; i++) {
					for (int j = 0; j < p; j++) {
						r[i, j] = cov[i, j] / Math.Sqrt(cov[i, i] * cov[j, j]);
					}
				}
				cov = r;
			}
		}

		/// <summary>
		/// Squared Mahalanobis distance (x_i - center)' cov⁻¹ (x_i - center) of each row of x. Throws
		/// for a singular covariance.
		/// </summary>
		public static double[] Mahalanobis(double[,] x, double[] center, double[,] cov) {
			double[,] inv = Inverse(cov, out _);
			if (inv == null) {
				throw new ArgumentException("The covariance matrix is singular.");
			}
			return Distances(x, center, inv);
		}

		/// <summary>
		/// Concentration: the h points nearest to (m, c), their mean and covariance, and so on, for at
		/// most maxSteps steps or until the determinant stops falling. Null if a covariance is
		/// singular.
		/// </summary>
		private static int[] ConcentrationSteps(double[,] x, double[] m, double[,] c, int h, int maxSteps, out double logDet) {
			logDet = double.PositiveInfinity;
			int[] hs = null;
			for (int step = 0; step < maxSteps; step++) {
				double[,] inv = Inverse(c, out double ld);
				if (inv == null) {
					return null;
				}
				if (hs != null && ld >= logDet - 1e-12) {
					logDet = Math.Min(ld, logDet);
					break;
				}
				logDet = ld;
				double[] d = Distances(x, m, inv);
				int[] order = new int[d.Length];
				for (int i = 0; i < order.Length; i++) {
					order[i] = i;
				}
				Array.Sort(d, order);
				hs = new int[h];
				Array.Copy(order, hs, h);
				MeanCov(x, hs, out m, out c);
			}
			if (Inverse(c, out double last) == null) {
				return null;
			}
			logDet = Math.Min(logDet, last);
			return hs;
		}

		private static List<int[]> GetSubsets(int n, int k, string nsamp, int seed) {
			double combinations = 1;
			for (int i = 0; i < k; i++) {
				combinations = combinations * (n - i) / (i + 1);
			}
			bool exhaustive = nsamp == "exact" || (nsamp == "best" && combinations <= 5000);
			var result = new List<int[]>();
			if (exhaustive) {
				int[] comb = new int[k];
				for (int i = 0; i < k; i++) {
					comb[i] = i;
				}
				while (true) {
					result.Add((int[]) comb.Clone());
					int j = k - 1;
					while (j >= 0 && comb[j] == n - k + j) {
						j--;
					}
					if (j < 0) {
						return result;
					}
					comb[j]++;
					for (int i = j + 1; i < k; i++) {
						comb[i] = comb[i - 1] + 1;
					}
				}
			}
			int count = nsamp == "best" || !int.TryParse(nsamp, out int c) ? 3000 : c;
			var random = new Random(seed);
			for (int s = 0; s < count; s++) {
				var chosen = new HashSet<int>();
				while (chosen.Count < k) {
					chosen.Add(random.Next(n));
				}
				var subset = new int[k];
				chosen.CopyTo(subset);
				result.Add(subset);
			}
			return result;
		}

		private static void MeanCov(double[,] x, int[] rows, out double[] m, out double[,] c) {
			int p = x.GetLength(1);
			m = new double[p];
			foreach (int r in rows) {
				for (int j = 0; j < p; j++) {
					m[j] += x[r, j];
				}
			}
			for (int j = 0; j < p; j++) {
				m[j] /= rows.Length;
			}
			c = new double[p, p];
			foreach (int r in rows) {
				for (int i = 0; i < p; i++) {
					for (int j = 0; j < p; j++) {
						c[i, j] += (x[r, i] - m[i]) * (x[r, j] - m[j]);
					}
				}
			}
			for (int i = 0; i < p; i++) {
				for (int j = 0; j < p; j++) {
					c[i, j] /= rows.Length - 1;
				}
			}
		}

		private static double[] Distances(double[,] x, double[] m, double[,] inv) {
			int n = x.GetLength(0);
			int p = x.GetLength(1);
			var d = new double[n];
			var diff = new double[p];
			for (int r = 0; r < n; r++) {
				for (int j = 0; j < p; j++) {
					diff[j] = x[r, j] - m[j];
				}
				double sum = 0;
				for (int i = 0; i < p; i++) {
					for (int j = 0; j < p; j++) {
						sum += diff[i] * inv[i, j] * diff[j];
					}
				}
				d[r] = sum;
			}
			return d;
		}

		/// <summary>
		/// The k-th smallest value (0-based) of d.
		/// </summary>
		private static double Select(double[] d, int k) {
			var copy = (double[]) d.Clone();
			Array.Sort(copy);
			return copy[k];
		}

		private static double[,] Scale(double[,] c, double f) {
			int p = c.GetLength(0);
			var result = new double[p, p];
			for (int i = 0; i < p; i++) {
				for (int j = 0; j < p; j++) {
					result[i, j] = c[i, j] * f;
				}
			}
			return result;
		}

		/// <summary>
		/// Inverse by Gauss-Jordan elimination with partial pivoting, and the log of the determinant.
		/// Null when a pivot is negligible against the matrix scale (singular matrix).
		/// </summary>
		private static double[,] Inverse(double[,] a, out double logDet) {
			int p = a.GetLength(0);
			var w = (double[,]) a.Clone();
			var inv = new double[p, p];
			double scale = 0;
			for (int i = 0; i < p; i++) {
				inv[i, i] = 1;
				scale = Math.Max(scale, Math.Abs(a[i, i]));
			}
			logDet = 0;
			for (int col = 0; col < p; col++) {
				int piv = col;
				for (int r = col + 1; r < p; r++) {
					if (Math.Abs(w[r, col]) > Math.Abs(w[piv, col])) {
						piv = r;
					}
				}
				double pv = w[piv, col];
				if (double.IsNaN(pv) || Math.Abs(pv) <= 1e-12 * scale || scale == 0) {
					return null;
				}
				if (piv != col) {
					for (int j = 0; j < p; j++) {
						(w[piv, j], w[col, j]) = (w[col, j], w[piv, j]);
						(inv[piv, j], inv[col, j]) = (inv[col, j], inv[piv, j]);
					}
				}
				logDet += Math.Log(Math.Abs(pv));
				for (int j = 0; j < p; j++) {
					w[col, j] /= pv;
					inv[col, j] /= pv;
				}
				for (int r = 0; r < p; r++) {
					if (r == col) {
						continue;
					}
					double f = w[r, col];
					if (f == 0) {
						continue;
					}
					for (int j = 0; j < p; j++) {
						w[r, j] -= f * w[col, j];
						inv[r, j] -= f * inv[col, j];
					}
				}
			}
			return inv;
		}
	}
}
