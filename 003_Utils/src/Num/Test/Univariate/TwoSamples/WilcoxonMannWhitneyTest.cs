namespace Utils.Num.Test.Univariate.TwoSamples {
	/// <summary>
	/// The Wilcoxon rank-sum test, which is the Mann-Whitney u-test under its other name: the same
	/// test, implemented once in MannWhitneyUTest.
	/// </summary>
	public class WilcoxonMannWhitneyTest : MannWhitneyUTest {
	}
}
