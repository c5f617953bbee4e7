using System;
using BaseLibS.Drawing;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// How the curve of an equation is drawn: its line, the range of its argument (NaN leaves a
	/// side open) and whether the formula gives x as a function of y (Inverse).
	/// </summary>
	[Serializable]
	public class CyTOFEquationProperties{
		public Color2 LineColor{ get; }
		public int LineWidth{ get; }
		public DashStyle2 LineDashStyle{ get; }
		public double MinX{ get; }
		public double MaxX{ get; }
		public bool Inverse{ get; }

		public CyTOFEquationProperties(Color2 lineColor, int lineWidth, DashStyle2 lineDashStyle, double minX, double maxX, bool inverse){
			LineColor = lineColor;
			LineWidth = lineWidth;
			LineDashStyle = lineDashStyle;
			MinX = minX;
			MaxX = maxX;
			Inverse = inverse;
		}
	}
}
