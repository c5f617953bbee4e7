using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num.Test;
using BaseLibS.Num.Test.Univariate.TwoSample;
using PerseusApi.Matrix;

namespace PerseusPluginLib.Utils{
	/// <summary>
	/// The s0-modified p-values of a two-sample test on every row, observed and after randomizing
	/// the columns, from which the permutation-based FDR of a volcano plot is estimated.
	/// </summary>
	[Serializable]
	public class S0Data{
		/// <summary>The s0-modified p-value of each row on the observed columns; NaN for rows without values.</summary>
		public double[] pvalsS0;
		/// <summary>The s0-modified p-values of all rows over all randomizations, sorted ascending.</summary>
		public double[] randPvalsS0;
	}

	/// <summary>
	/// The volcano plot's test and its cut-off curve: a row is significant when its s0-modified
	/// p-value is at most the largest p-value at which the estimated FDR (the mean number of
	/// randomized p-values below it over the number of observed ones below it) is within the given
	/// FDR.
	/// </summary>
	public static class VolcanoPlotAnalysis{
		/// <summary>
		/// The observed and randomized s0-modified p-values. Each randomization shuffles the columns of
		/// both groups and deals them to the first group up to its size, the rest to the second.
		/// Columns listed together in colIndsPreserve1/2 stay together; without these lists every
		/// column moves on its own. The randomizations are seeded, so repeated calls agree.
		/// </summary>
		public static S0Data GetS0Data(int nrand, IList<int[]> colIndsPreserve1, IList<int[]> colIndsPreserve2,
			int[] colInds1, int[] colInds2, IMatrixData mdata, TwoSampleTest test, TestSide side, double s0){
			TestRows(mdata, colInds1, colInds2, test, side, s0, out _, out double[] observed, out _);
			int[][] blocks = colIndsPreserve1 != null && colIndsPreserve1.Count > 0 && colIndsPreserve2 != null &&
				colIndsPreserve2.Count > 0
					? colIndsPreserve1.Concat(colIndsPreserve2).ToArray()
					: colInds1.Concat(colInds2).Select(j => new[]{j}).ToArray();
			Random random = new Random(17);
			List<double> rand = new List<double>();
			for (int r = 0; r < nrand; r++){
				int[][] shuffled = blocks.OrderBy(b => random.Next()).ToArray();
				List<int> group1 = new List<int>();
				List<int> group2 = new List<int>();
				foreach (int[] block in shuffled){
					(group1.Count < colInds1.Length ? group1 : group2).AddRange(block);
				}
				TestRows(mdata, group1, group2, test, side, s0, out _, out double[] pvals, out _);
				rand.AddRange(pvals.Where(p => !double.IsNaN(p)));
			}
			rand.Sort();
			return new S0Data{pvalsS0 = observed, randPvalsS0 = rand.ToArray()};
		}

		/// <summary>
		/// The cut-off curve (x in [0], -log10 p-value in [1], differences up to maxD) of the s0
		/// test at the FDR threshold, and which rows are significant at it. When no threshold reaches
		/// the FDR, none is significant and the curve lies above all points.
		/// </summary>
		public static double[][] GetCurve(S0Data s0Data, int nrand, double fdr, TwoSampleTest test, double df, double s0,
			TestSide side, double maxD, out bool[] isSignificant){
			double threshold = FdrThreshold(s0Data.pvalsS0, s0Data.randPvalsS0, nrand, fdr);
			isSignificant = s0Data.pvalsS0.Select(p => p <= threshold).ToArray();
			return test.CalcCurve(threshold, df, s0, maxD, side);
		}

		/// <summary>
		/// The largest observed p-value whose estimated FDR is at most fdr; half the smallest observed
		/// p-value when there is none.
		/// </summary>
		private static double FdrThreshold(double[] pvals, double[] randSorted, int nrand, double fdr){
			double[] obs = pvals.Where(p => !double.IsNaN(p)).OrderBy(p => p).ToArray();
			if (obs.Length == 0){
				return 0;
			}
			double threshold = obs[0] / 2;
			int randAtOrBelow = 0;
			for (int k = 0; k < obs.Length; k++){
				if (k + 1 < obs.Length && obs[k + 1] == obs[k]){
					continue;
				}
				while (randAtOrBelow < randSorted.Length && randSorted[randAtOrBelow] <= obs[k]){
					randAtOrBelow++;
				}
				if ((double) randAtOrBelow / Math.Max(nrand, 1) / (k + 1) <= fdr){
					threshold = obs[k];
				}
			}
			return threshold;
		}

		/// <summary>
		/// The test of every row, group 1 against group 2 (NaN values left out): its p-value and its
		/// s0-modified p-value on the given side, and the difference of the group means. Rows
		/// without a value in either group get NaN.
		/// </summary>
		public static void TestRows(IMatrixData mdata, IList<int> colInds1, IList<int> colInds2, TwoSampleTest test,
			TestSide side, double s0, out double[] pvals, out double[] pvalsS0, out double[] diffs){
			int n = mdata.RowCount;
			pvals = new double[n];
			pvalsS0 = new double[n];
			diffs = new double[n];
			for (int i = 0; i < n; i++){
				double[] x1 = Valid(mdata, i, colInds1);
				double[] x2 = Valid(mdata, i, colInds2);
				if (x1.Length == 0 || x2.Length == 0){
					pvals[i] = pvalsS0[i] = diffs[i] = double.NaN;
					continue;
				}
				test.Test(x1, x2, out _, out _, out _, out _, out double both, out double left, out double right,
					out diffs[i], s0, out double bothS0, out double leftS0, out double rightS0);
				pvals[i] = side == TestSide.Both ? both : side == TestSide.Left ? left : right;
				pvalsS0[i] = side == TestSide.Both ? bothS0 : side == TestSide.Left ? leftS0 : rightS0;
			}
		}

		private static double[] Valid(IMatrixData mdata, int row, IList<int> cols){
			return cols.Select(j => mdata.Values[row, j]).Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToArray();
		}
	}
}
