using System;
using BaseLibS.Drawing;

namespace BaseLibS.Symbol{
	/// <summary>
	/// The shape of a point symbol in plots. A symbol is drawn centred on (x, y) with the given
	/// size in pixels; filled shapes use the brush, open ones the pen.
	/// </summary>
	public abstract class SymbolType{
		public static readonly SymbolType[] allSymbols = {
			new SquareSymbol(true), new CircleSymbol(true), new TriangleSymbol(true), new DiamondSymbol(true),
			new SquareSymbol(false), new CircleSymbol(false), new TriangleSymbol(false), new DiamondSymbol(false),
			new CrossSymbol(), new PlusSymbol()
		};

		public static readonly string[] allNames = Array.ConvertAll(allSymbols, s => s.Name);

		public abstract string Name{ get; }
		public abstract void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush);

		private static Point2[] Polygon(float x, float y, params float[] xy){
			Point2[] points = new Point2[xy.Length / 2];
			for (int i = 0; i < points.Length; i++){
				points[i] = new Point2(x + xy[2 * i], y + xy[2 * i + 1]);
			}
			return points;
		}

		private class SquareSymbol : SymbolType{
			private readonly bool filled;
			public SquareSymbol(bool filled) => this.filled = filled;
			public override string Name => filled ? "Square" : "Open square";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float h = size / 2f;
				if (filled){
					g.FillRectangle(brush, x - h, y - h, size, size);
				} else{
					g.DrawRectangle(pen, x - h, y - h, size, size);
				}
			}
		}

		private class CircleSymbol : SymbolType{
			private readonly bool filled;
			public CircleSymbol(bool filled) => this.filled = filled;
			public override string Name => filled ? "Circle" : "Open circle";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float h = size / 2f;
				if (filled){
					g.FillEllipse(brush, x - h, y - h, size, size);
				} else{
					g.DrawEllipse(pen, x - h, y - h, size, size);
				}
			}
		}

		private class TriangleSymbol : SymbolType{
			private readonly bool filled;
			public TriangleSymbol(bool filled) => this.filled = filled;
			public override string Name => filled ? "Triangle" : "Open triangle";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float h = size / 2f;
				Point2[] p = Polygon(x, y, 0, -h, h, h, -h, h);
				if (filled){
					g.FillPolygon(brush, p);
				} else{
					g.DrawPolygon(pen, p);
				}
			}
		}

		private class DiamondSymbol : SymbolType{
			private readonly bool filled;
			public DiamondSymbol(bool filled) => this.filled = filled;
			public override string Name => filled ? "Diamond" : "Open diamond";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float h = size / 2f;
				Point2[] p = Polygon(x, y, 0, -h, h, 0, 0, h, -h, 0);
				if (filled){
					g.FillPolygon(brush, p);
				} else{
					g.DrawPolygon(pen, p);
				}
			}
		}

		private class CrossSymbol : SymbolType{
			public override string Name => "Cross";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float h = size / 2f;
				g.DrawLine(pen, x - h, y - h, x + h, y + h);
				g.DrawLine(pen, x - h, y + h, x + h, y - h);
			}
		}

		private class PlusSymbol : SymbolType{
			public override string Name => "Plus";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float h = size / 2f;
				g.DrawLine(pen, x - h, y, x + h, y);
				g.DrawLine(pen, x, y - h, x, y + h);
			}
		}
	}
}
