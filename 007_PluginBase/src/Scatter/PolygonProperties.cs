using System;
using BaseLibS.Drawing;

namespace PluginBase.Scatter{
	/// <summary>
	/// How a polygon of a scatter plot is drawn: its connecting line, the symbol at each vertex
	/// (symbolType indexes SymbolType.allSymbols, size 0 draws none) and the error bars.
	/// </summary>
	[Serializable]
	public class PolygonProperties{
		public Color2 LineColor{ get; }
		public int LineWidth{ get; }
		public DashStyle2 LineDashStyle{ get; }
		public Color2 SymbolColor{ get; }
		public int SymbolSize{ get; }
		public int SymbolType{ get; }
		public bool ShowHorizErrorBars{ get; }
		public bool ShowVertErrorBars{ get; }
		public int ErrorBarLineWidth{ get; }
		public int ErrorBarSize{ get; }

		public PolygonProperties(Color2 lineColor, int lineWidth, DashStyle2 lineDashStyle, Color2 symbolColor, int symbolSize,
			int symbolType, bool showHorizErrorBars, bool showVertErrorBars, int errorBarLineWidth, int errorBarSize){
			LineColor = lineColor;
			LineWidth = lineWidth;
			LineDashStyle = lineDashStyle;
			SymbolColor = symbolColor;
			SymbolSize = symbolSize;
			SymbolType = symbolType;
			ShowHorizErrorBars = showHorizErrorBars;
			ShowVertErrorBars = showVertErrorBars;
			ErrorBarLineWidth = errorBarLineWidth;
			ErrorBarSize = errorBarSize;
		}
	}
}
