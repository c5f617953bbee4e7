using System.Collections.Generic;

namespace BaseLibS.Num.Test.Univariate.OneSample {
	/// <summary>
	/// A test of one sample against a location of zero (for example differences of paired values).
	/// </summary>
	public abstract class OneSampleTest : UnivariateTest {
		public abstract void Test(IList<double> data, out double statistic, out double statisticS0, out double bothTails,
			out double leftTail, out double rightTail, out double difference, double s0, out double bothTailsS0,
			out double leftTailS0, out double rightTailS0);
	}
}
