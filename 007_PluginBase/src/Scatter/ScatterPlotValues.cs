namespace PluginBase.Scatter{
	/// <summary>The values of one axis of a scatter plot, one per point.</summary>
	public class ScatterPlotValues{
		private readonly double[] values;

		public ScatterPlotValues(double[] values){
			this.values = values;
		}

		public int Length => values.Length;

		public double this[int index] => values[index];
	}
}
