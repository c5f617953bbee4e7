namespace BaseLibS.Num.Test.Univariate.NSample {
	/// <summary>
	/// The one-way analysis of variance of several samples. Its one caller
	/// (SequenceWindowToVector) creates it and calls no member of it, so it has none yet.
	/// </summary>
	public class OneWayAnovaTest {
	}
}
