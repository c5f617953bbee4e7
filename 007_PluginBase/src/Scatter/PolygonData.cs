namespace PluginBase.Scatter{
	/// <summary>
	/// The vertices of a polygon of a scatter plot, joined in order; a NaN coordinate breaks the
	/// line. The error arrays may be null when the polygon has no error bars.
	/// </summary>
	public class PolygonData{
		public double[] x;
		public double[] y;
		public double[] xErrUp;
		public double[] xErrDown;
		public double[] yErrUp;
		public double[] yErrDown;
	}
}
