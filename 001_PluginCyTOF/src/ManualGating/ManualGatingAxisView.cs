using System;
using System.Collections.Generic;
using BaseLibS.Drawing;
using BaseLibS.Graph.Axis;
using BaseLibS.Graph.Base;
using PluginBase.Scatter;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// An axis of the manual gating plot. The plotted values are already transformed by the axis
	/// mode of their column (logarithm, arcsinh, hyperlog, biexponential); the tick labels show the
	/// original values, taken back through the inverse transform of the mode that GetMode gives.
	/// </summary>
	public class ManualGatingAxisView : ScatterPlotAxisView{
		private static readonly Font2 labelFont = new Font2("Arial", 7);
		public Func<CyTOFAxisMode> GetMode{ get; set; }

		/// <summary>The tick positions (in plotted values) over the shown range, about one per 50 pixels.</summary>
		public double[] GetTics(int length){
			List<double> result = new List<double>();
			double step = GetTickStep(ZoomMax - ZoomMin, Math.Max(1, length / 50));
			if (double.IsNaN(step)){
				return result.ToArray();
			}
			for (double v = Math.Ceiling(ZoomMin / step) * step; v <= ZoomMax; v += step){
				result.Add(Math.Abs(v) < step * 1e-6 ? 0 : v);
			}
			return result.ToArray();
		}

		/// <summary>The original value of a plotted value on an axis of the given mode.</summary>
		public static double Untransform(double v, CyTOFAxisMode mode){
			switch (mode){
				case CyTOFAxisMode.Logarithmic:
					return Math.Exp(v);
				case CyTOFAxisMode.ArcSinh:
					return 5 * Math.Sinh(v);
				case CyTOFAxisMode.Biex:
					return Math.Sign(v) * (Math.Pow(10, Math.Abs(v)) - 1);
				case CyTOFAxisMode.HyperLog:
					return Math.Sign(v) * (Math.Pow(10, Math.Abs(v)) - 1 + Math.Abs(v));
				default:
					return v;
			}
		}

		public override void OnPaint(IGraphics g, int width, int height){
			CyTOFAxisMode mode = GetMode?.Invoke() ?? CyTOFAxisMode.Linear;
			if (mode == CyTOFAxisMode.Linear || mode == CyTOFAxisMode.RankedAscending || mode == CyTOFAxisMode.RankedDescending){
				base.OnPaint(g, width, height);
				return;
			}
			g.FillRectangle(new Brush2(BackColor), 0, 0, width, height);
			bool vertical = Positioning == AxisPositioning.Left || Positioning == AxisPositioning.Right;
			int length = vertical ? height : width;
			if (double.IsNaN(ZoomMin) || double.IsNaN(ZoomMax) || ZoomMax <= ZoomMin){
				return;
			}
			Pen2 pen = new Pen2(ForeColor);
			Brush2 brush = new Brush2(ForeColor);
			int lineAt = Positioning == AxisPositioning.Left ? width - 1 : Positioning == AxisPositioning.Top ? height - 1 : 0;
			int dir = Positioning == AxisPositioning.Left || Positioning == AxisPositioning.Top ? -1 : 1;
			if (vertical){
				g.DrawLine(pen, lineAt, 0, lineAt, height);
			} else{
				g.DrawLine(pen, 0, lineAt, width, lineAt);
			}
			foreach (double v in GetTics(length)){
				float p = (float) ModelToView(v, length);
				string label = Untransform(v, mode).ToString("G3");
				Size2 size = g.MeasureString(label, labelFont);
				if (vertical){
					g.DrawLine(pen, lineAt, p, lineAt + dir * 5, p);
					g.DrawString(label, labelFont, brush, dir < 0 ? lineAt - 6 - size.Width : lineAt + 6, p - size.Height / 2);
				} else{
					g.DrawLine(pen, p, lineAt, p, lineAt + dir * 5);
					g.DrawString(label, labelFont, brush, p - size.Width / 2, dir < 0 ? lineAt - 6 - size.Height : lineAt + 6);
				}
			}
			if (!string.IsNullOrEmpty(Text)){
				g.DrawString(Text, labelFont, brush, 2, 2);
			}
		}
	}
}
