using PluginBase.Scatter;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// The vertices of a gate on the manual gating plot, as PluginBase's scatter plot keeps its
	/// polygons: joined in order and closed back to the first vertex.
	/// </summary>
	public class CyTOFPolygonData : PolygonData{
	}
}
