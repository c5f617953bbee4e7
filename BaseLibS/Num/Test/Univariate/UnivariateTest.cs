using BaseLibS.Param;

namespace BaseLibS.Num.Test.Univariate {
	public abstract class UnivariateTest {
		public abstract string Name { get; }

		/// <summary>
		/// True when the test gives one-sided p-values besides the two-sided one.
		/// </summary>
		public abstract bool HasSides { get; }

		/// <summary>
		/// True when the test takes an s0 fudge factor added to the denominator of its statistic.
		/// </summary>
		public abstract bool HasS0 { get; }

		public abstract Parameters GetParameters();

		/// <summary>
		/// The cut-off curve of a volcano plot as two parallel arrays, x (difference) in [0] and
		/// -log10 p-value in [1]: the points where the s0-modified test just reaches the p-value p2.
		/// Null for tests that have no such curve.
		/// </summary>
		public abstract double[][] CalcCurve(double p2, double df, double s0, double maxD, TestSide side);
	}
}
