/*
 * Draws point markers of fixed shapes centred on a position. Each nested class keeps only flags
 * chosen at construction: filled shapes are filled with the brush and then outlined with the pen,
 * and crosses use only the pen. allSymbols makes each variant once, and allNames is built from it
 * in the same order, so one index picks a symbol and its name.
 */
using System;
using BaseLibS.Drawing;

namespace BaseLibS.Symbol{
	/// <summary>
	/// A point symbol, drawn centred on a position. allSymbols holds every symbol in the order of
	/// the symbol-type indices that tables and properties store; allNames holds their names.
	/// </summary>
	public abstract class SymbolType{
		/// <summary>
		/// New symbols belong at the end, because an insertion earlier in the list would shift
		/// every stored index after it.
		/// </summary>
		public static readonly SymbolType[] allSymbols ={
			new CircleSymbol(false), new CircleSymbol(true), new SquareSymbol(false), new SquareSymbol(true),
			new DiamondSymbol(false), new DiamondSymbol(true), new TriangleSymbol(false, true),
			new TriangleSymbol(true, true), new TriangleSymbol(false, false), new TriangleSymbol(true, false),
			new CrossSymbol(false), new CrossSymbol(true)
		};

		/// <summary>
		/// Static initializers run in textual order, so this field must stay below allSymbols, or
		/// ConvertAll would receive null and throw.
		/// </summary>
		public static readonly string[] allNames = Array.ConvertAll(allSymbols, s => s.Name);

		public abstract string Name{ get; }

		/// <summary>Draws the symbol of the given size (pixels) centred on (x, y).</summary>
		public abstract void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush);

		private class CircleSymbol : SymbolType{
			private readonly bool filled;

			public CircleSymbol(bool filled){
				this.filled = filled;
			}

			public override string Name => filled ? "Filled circle" : "Circle";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				// Half the size as a float keeps odd sizes centred: size 9 gives 4.5, so the box
				// spans x - 4.5 to x + 4.5 instead of losing half a pixel to integer division.
				float s2 = size / 2f;
				if (filled){
					g.FillEllipse(brush, x - s2, y - s2, size, size);
				}
				// The outline is drawn after the fill so that it stays on top.
				g.DrawEllipse(pen, x - s2, y - s2, size, size);
			}
		}

		private class SquareSymbol : SymbolType{
			private readonly bool filled;

			public SquareSymbol(bool filled){
				this.filled = filled;
			}

			public override string Name => filled ? "Filled square" : "Square";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float s2 = size / 2f;
				if (filled){
					g.FillRectangle(brush, x - s2, y - s2, size, size);
				}
				g.DrawRectangle(pen, x - s2, y - s2, size, size);
			}
		}

		private class DiamondSymbol : SymbolType{
			private readonly bool filled;

			public DiamondSymbol(bool filled){
				this.filled = filled;
			}

			public override string Name => filled ? "Filled diamond" : "Diamond";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float s2 = size / 2f;
				// The vertices sit top, right, bottom and left, each s2 from the centre, so the
				// width and height equal size: size 10 at (0, 0) gives (0, -5), (5, 0), (0, 5),
				// (-5, 0).
				Point2[] p ={new Point2(x, y - s2), new Point2(x + s2, y), new Point2(x, y + s2), new Point2(x - s2, y)};
				if (filled){
					g.FillPolygon(brush, p);
				}
				g.DrawPolygon(pen, p);
			}
		}

		private class TriangleSymbol : SymbolType{
			private readonly bool filled;
			private readonly bool up;

			public TriangleSymbol(bool filled, bool up){
				this.filled = filled;
				this.up = up;
			}

			public override string Name => (filled ? "Filled triangle" : "Triangle") + (up ? " up" : " down");

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float s2 = size / 2f;
				// The tip and the base swap with up: size 10 at y = 20 gives tip 15 and base 25
				// when up, and tip 25 and base 15 otherwise; the base runs from x - s2 to x + s2.
				float tip = up ? y - s2 : y + s2;
				float bas = up ? y + s2 : y - s2;
				Point2[] p ={new Point2(x, tip), new Point2(x + s2, bas), new Point2(x - s2, bas)};
				if (filled){
					g.FillPolygon(brush, p);
				}
				g.DrawPolygon(pen, p);
			}
		}

		private class CrossSymbol : SymbolType{
			private readonly bool diagonal;

			public CrossSymbol(bool diagonal){
				this.diagonal = diagonal;
			}

			public override string Name => diagonal ? "Cross" : "Plus";

			public override void Draw(int size, float x, float y, IGraphics g, Pen2 pen, Brush2 brush){
				float s2 = size / 2f;
				// Diagonal strokes join the corners of the box, so each is about 1.41 times size
				// long, while the plus arms are exactly size long.
				if (diagonal){
					g.DrawLine(pen, x - s2, y - s2, x + s2, y + s2);
					g.DrawLine(pen, x - s2, y + s2, x + s2, y - s2);
				} else{
					g.DrawLine(pen, x - s2, y, x + s2, y);
					g.DrawLine(pen, x, y - s2, x, y + s2);
				}
			}
		}
	}
}
