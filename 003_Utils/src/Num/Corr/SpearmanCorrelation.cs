using System;
using System.Collections.Generic;

namespace Utils.Num.Corr {
	/// <summary>
	/// Spearman's rank correlation: the Pearson correlation of the ranks, tied values getting their
	/// average rank.
	/// </summary>
	public class SpearmanCorrelation : CorrelationFormula {
		public override string Name => "Spearman rank correlation";

		public override double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display) {
			return Pearson(Ranks(xx), Ranks(yy));
		}

		internal static double[] Ranks(double[] v) {
			int n = v.Length;
			var order = new int[n];
			for (int i = 0; i < n; i++) {
				order[i] = i;
			}
			Array.Sort((double[]) v.Clone(), order);
			var ranks = new double[n];
			for (int start = 0; start < n;) {
				int end = start + 1;
				while (end < n && v[order[end]] == v[order[start]]) {
					end++;
				}
				double rank = 0.5 * (start + 1 + end);
				for (int k = start; k < end; k++) {
					ranks[order[k]] = rank;
				}
				start = end;
			}
			return ranks;
		}
	}

	/// <summary>
	/// The two-sided p-value of the Spearman correlation (t approximation).
	/// </summary>
	public class SpearmanPval : CorrelationFormula {
		public override string Name => "Spearman rank correlation p-value";

		public override double Calculate(IList<double> x, IList<double> y, double[] xx, double[] yy, bool display) {
			return CorrelationPValue(Pearson(SpearmanCorrelation.Ranks(xx), SpearmanCorrelation.Ranks(yy)), xx.Length);
		}
	}
}
