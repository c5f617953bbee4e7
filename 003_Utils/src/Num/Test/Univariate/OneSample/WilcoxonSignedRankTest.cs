using System;
using System.Collections.Generic;
using BaseLibS.Num;
using BaseLibS.Num.Test;
using BaseLibS.Num.Test.Univariate.OneSample;
using BaseLibS.Param;

namespace Utils.Num.Test.Univariate.OneSample {
	/// <summary>
	/// Wilcoxon's signed-rank test of a sample against a median of zero, with the normal
	/// approximation: zeros are dropped, tied absolute values get their average rank, W+ is the
	/// rank sum of the positive values, with mean n(n+1)/4 and variance
	/// n(n+1)(2n+1)/24 - sum(t^3 - t)/48 over the tied runs.
	/// </summary>
	public class WilcoxonSignedRankTest : OneSampleTest {
		public override string Name => "Wilcoxon signed-rank test";
		public override bool HasSides => true;
		public override bool HasS0 => true;

		public override Parameters GetParameters() {
			return new Parameters();
		}

		public override double[][] CalcCurve(double p2, double df, double s0, double maxD, TestSide side) {
			return null;
		}

		public override void Test(IList<double> data, out double statistic, out double statisticS0, out double bothTails,
			out double leftTail, out double rightTail, out double difference, double s0, out double bothTailsS0,
			out double leftTailS0, out double rightTailS0) {
			difference = ArrayUtils.Median(data);
			var nonZero = new List<double>();
			foreach (double x in data) {
				if (x != 0) {
					nonZero.Add(x);
				}
			}
			int n = nonZero.Count;
			if (n < 2) {
				statistic = statisticS0 = 0;
				bothTails = leftTail = rightTail = bothTailsS0 = leftTailS0 = rightTailS0 = 1;
				return;
			}
			var abs = new double[n];
			for (int i = 0; i < n; i++) {
				abs[i] = Math.Abs(nonZero[i]);
			}
			int[] order = new int[n];
			for (int i = 0; i < n; i++) {
				order[i] = i;
			}
			Array.Sort((double[]) abs.Clone(), order);
			double wPlus = 0;
			double tieCorrection = 0;
			for (int start = 0; start < n;) {
				int end = start + 1;
				while (end < n && abs[order[end]] == abs[order[start]]) {
					end++;
				}
				// 1-based ranks start+1 .. end share their average.
				double rank = 0.5 * (start + 1 + end);
				for (int k = start; k < end; k++) {
					if (nonZero[order[k]] > 0) {
						wPlus += rank;
					}
				}
				double t = end - start;
				tieCorrection += t * t * t - t;
				start = end;
			}
			double mu = n * (n + 1) / 4.0;
			double sigma = Math.Sqrt(n * (n + 1) * (2 * n + 1) / 24.0 - tieCorrection / 48.0);
			statistic = (wPlus - mu) / sigma;
			rightTail = NumUtils.Errfunc(statistic);
			leftTail = NumUtils.Errfunc(-statistic);
			bothTails = Math.Min(1, 2 * Math.Min(leftTail, rightTail));
			if (s0 <= 0) {
				statisticS0 = statistic;
			} else {
				// As in the u-test: 1/z and s0/|difference| add up, which shrinks z toward 0.
				statisticS0 = Math.Sign(statistic) / (1.0 / Math.Abs(statistic) + s0 / Math.Abs(difference));
			}
			rightTailS0 = NumUtils.Errfunc(statisticS0);
			leftTailS0 = NumUtils.Errfunc(-statisticS0);
			bothTailsS0 = Math.Min(1, 2 * Math.Min(leftTailS0, rightTailS0));
		}
	}
}
