using System;
using BaseLibS.Drawing;
using PluginBase.Scatter;

namespace PluginCyTOF.ManualGating{
	/// <summary>How a gate is drawn on the manual gating plot: the styles of PluginBase's scatter plot polygons.</summary>
	[Serializable]
	public class CyTOFPolygonProperties : PolygonProperties{
		public CyTOFPolygonProperties(Color2 lineColor, int lineWidth, DashStyle2 lineDashStyle, Color2 symbolColor, int symbolSize,
			int symbolType, bool showHorizErrorBars, bool showVertErrorBars, int errorBarLineWidth, int errorBarSize) : base(lineColor,
			lineWidth, lineDashStyle, symbolColor, symbolSize, symbolType, showHorizErrorBars, showVertErrorBars, errorBarLineWidth,
			errorBarSize){
		}
	}
}
