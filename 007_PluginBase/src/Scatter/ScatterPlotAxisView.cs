using BaseLibS.Graph.Base;

namespace PluginBase.Scatter{
	/// <summary>
	/// An axis of the scatter plane. On a logarithmic axis the plane plots the natural logarithm of
	/// the values, and the axis range is in those units.
	/// </summary>
	public class ScatterPlotAxisView : NumericAxisView{
		public bool IsLogarithmic{ get; set; }

		/// <summary>The value as plotted on this axis.</summary>
		public double Transform(double value){
			return IsLogarithmic ? System.Math.Log(value) : value;
		}
	}
}
