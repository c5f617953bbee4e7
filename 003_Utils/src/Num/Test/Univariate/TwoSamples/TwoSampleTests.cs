/*
 * Holds the available two-sample tests, built once in the static constructor, with a build flag
 * deciding whether rank and Kolmogorov-Smirnov tests join the two t-tests; allNames keeps their
 * names in the same order.
 */
using BaseLibS.Num.Test.Univariate;
using BaseLibS.Num.Test.Univariate.TwoSample;

namespace Utils.Num.Test.Univariate.TwoSamples {
	public static class TwoSampleTests {

		public static TwoSampleTest[] allTests;
		public static string[] allNames;

		static TwoSampleTests() {
			allTests = BuildType.advancedPerseusFeatures ? new TwoSampleTest[] { new TwoSampleTTest(), new WelchsTTest(), new WilcoxonMannWhitneyTest(),
				new KolmogorovSmirnovTest()} :
				new TwoSampleTest[] { new TwoSampleTTest(), new WelchsTTest() };

			allNames = new string[allTests.Length];
			for (var i = 0; i < allNames.Length; i++) {
				allNames[i] = allTests[i].Name;
			}
		}

		/// <summary>
		/// Returns the first test whose Name matches exactly, or null.
		/// </summary>
		public static TwoSampleTest GetTestByName(string testName) {
			foreach (var test in allTests) {
				if (test.Name.Equals(testName)) {
					return test;
				}
			}
			return null;
		}
	}
}
