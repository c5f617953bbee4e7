namespace PluginBase.Ica.Calc.Classifiers {
	/// <summary>
	/// One data point: its numeric values, the category index of each categorical variable, and a
	/// weight.
	/// </summary>
	public class DataPoint {
		public double[] Numeric { get; set; }
		public int[] Categorical { get; set; }
		public double Weight { get; set; }

		public DataPoint(double[] numeric, int[] categorical, double weight = 1) {
			Numeric = numeric;
			Categorical = categorical ?? new int[0];
			Weight = weight;
		}
	}
}
