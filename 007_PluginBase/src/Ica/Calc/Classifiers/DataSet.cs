using System.Collections.Generic;

namespace PluginBase.Ica.Calc.Classifiers {
	/// <summary>
	/// A list of data points sharing the same categorical variables.
	/// </summary>
	public class DataSet {
		private readonly List<DataPoint> points = new List<DataPoint>();
		public CategoricalData[] CategoricalInfo { get; }

		public DataSet(CategoricalData[] categoricalInfo) {
			CategoricalInfo = categoricalInfo ?? new CategoricalData[0];
		}

		public int Count => points.Count;

		public void Add(DataPoint dp) {
			points.Add(dp);
		}

		public DataPoint this[int i] => points[i];
	}
}
