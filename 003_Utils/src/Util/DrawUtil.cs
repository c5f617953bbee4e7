using System;
using BaseLibS.Calc;
using BaseLibS.Drawing;

namespace Utils.Util{
	/// <summary>
	/// Draws the curve of a function of one variable on a plot, given the plot's conversions between
	/// model values and pixels. A NaN bound leaves that side of the argument open; the line breaks
	/// where the function has no finite value.
	/// </summary>
	public static class DrawUtil{
		/// <summary>y = f(x), sampled at every pixel column.</summary>
		public static void DrawFunction(Function func, IGraphics g, int width, int height, Color2 color, int lineWidth,
			DashStyle2 dashStyle, double minX, double maxX, Func<double, int, int> modelToViewX,
			Func<double, int, int> modelToViewY, Func<int, int, double> viewToModelX){
			Pen2 pen = new Pen2(color, lineWidth){DashStyle = dashStyle};
			int prevX = 0;
			int prevY = 0;
			bool hasPrev = false;
			for (int px = 0; px <= width; px++){
				double x = viewToModelX(px, width);
				double y = InRange(x, minX, maxX) ? func.Evaluate(x) : double.NaN;
				if (double.IsNaN(y) || double.IsInfinity(y)){
					hasPrev = false;
					continue;
				}
				int py = modelToViewY(y, height);
				if (hasPrev){
					g.DrawLine(pen, prevX, prevY, px, py);
				}
				prevX = px;
				prevY = py;
				hasPrev = true;
			}
		}

		/// <summary>x = f(y), sampled at every pixel row; minX and maxX bound the argument y.</summary>
		public static void DrawFunctionInverse(Function func, IGraphics g, int width, int height, Color2 color,
			int lineWidth, DashStyle2 dashStyle, double minX, double maxX, Func<double, int, int> modelToViewX,
			Func<double, int, int> modelToViewY, Func<int, int, double> viewToModelY){
			Pen2 pen = new Pen2(color, lineWidth){DashStyle = dashStyle};
			int prevX = 0;
			int prevY = 0;
			bool hasPrev = false;
			for (int py = 0; py <= height; py++){
				double y = viewToModelY(py, height);
				double x = InRange(y, minX, maxX) ? func.Evaluate(y) : double.NaN;
				if (double.IsNaN(x) || double.IsInfinity(x)){
					hasPrev = false;
					continue;
				}
				int px = modelToViewX(x, width);
				if (hasPrev){
					g.DrawLine(pen, prevX, prevY, px, py);
				}
				prevX = px;
				prevY = py;
				hasPrev = true;
			}
		}

		private static bool InRange(double v, double min, double max){
			return (double.IsNaN(min) || v >= min) && (double.IsNaN(max) || v <= max);
		}
	}
}
