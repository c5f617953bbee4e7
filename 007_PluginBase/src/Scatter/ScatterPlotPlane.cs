/*
 * Draws a scatter plot's points, polygons and selection on a plane whose coordinates come from the
 * two axes, and turns mouse drags and clicks into selections. XValues, YValues and Labels are set
 * from outside and read at paint time. Point styles come through GetPointProperties and are cached
 * until InvalidateData, and polygons come through the three polygon delegates. Every coordinate
 * passes through ToView, so a value that is not finite after its axis transform is neither drawn
 * nor hit. The selection set is shared by painting and the mouse handlers, and SelectionChanged
 * follows each completed click or drag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Drawing;
using BaseLibS.Graph.Base;
using BaseLibS.Symbol;
using UtilsWf;

namespace PluginBase.Scatter{
	/// <summary>
	/// The drawing area of a scatter plot: the points with their symbols and labels, the polygons
	/// and the selection, on the ranges of the two axes. A drag selects the points inside its
	/// rectangle, a click the nearest point within 5 pixels; Ctrl adds to the selection.
	/// </summary>
	public class ScatterPlotPlane : BasicControlModel{
		private readonly ScatterPlotAxisView xAxis;
		private readonly ScatterPlotAxisView yAxis;
		/// <summary>
		/// Unordered and free of duplicates. It may hold indices at or beyond PointCount, which
		/// painting skips.
		/// </summary>
		private readonly HashSet<int> selection = new HashSet<int>();
		private SymbolProperties[] pointProperties;
		private static readonly Font2 labelFont = new Font2("Arial", 8);
		/// <summary>
		/// A dragX of -1 means no press is in progress. dragX2 and dragY2 follow the mouse while
		/// the button is held.
		/// </summary>
		private int dragX = -1;
		private int dragY = -1;
		private int dragX2;
		private int dragY2;
		public ScatterPlotValues XValues{ get; set; }
		public ScatterPlotValues YValues{ get; set; }
		public string[] Labels{ get; set; }
		public Color2 SelectionColor{ get; set; } = Color2.Red;
		public Func<int, SymbolProperties> GetPointProperties{ get; set; }
		public Func<int, PolygonProperties> GetPolygonProperties{ get; set; }
		public Func<int> GetPolygonCount{ get; set; }
		public Func<int, PolygonData> GetPolygon{ get; set; }

		/// <summary>Raised when the user changed the selection with the mouse.</summary>
		public event EventHandler SelectionChanged;

		public ScatterPlotPlane(ScatterPlotAxisView xAxis, ScatterPlotAxisView yAxis){
			this.xAxis = xAxis;
			this.yAxis = yAxis;
		}

		/// <summary>
		/// Zero when either series is missing; otherwise the shorter series sets the count, e.g.
		/// 100 x values and 90 y values give 90.
		/// </summary>
		public int PointCount => XValues == null || YValues == null ? 0 : Math.Min(XValues.Length, YValues.Length);

		public int[] Selection{
			get{
				// A sorted copy, so changes made by callers do not reach the set.
				int[] s = selection.ToArray();
				Array.Sort(s);
				return s;
			}
			set{
				selection.Clear();
				selection.UnionWith(value);
			}
		}

		public bool IsSelected(int index){
			return selection.Contains(index);
		}

		/// <summary>The point styles are read again from GetPointProperties at the next paint.</summary>
		public void InvalidateData(){
			pointProperties = null;
		}

		private SymbolProperties PointProperties(int i){
			if (GetPointProperties == null){
				// Without a style delegate, every point gets this fixed default and nothing is
				// cached.
				return new SymbolProperties(Color2.DarkGray, 4, 1, false);
			}
			// The cache is reallocated whenever the point count changes and is filled lazily, so
			// the delegate is asked about each point once, as long as it returns a value, until
			// InvalidateData.
			if (pointProperties == null || pointProperties.Length != PointCount){
				pointProperties = new SymbolProperties[PointCount];
			}
			return pointProperties[i] ?? (pointProperties[i] = GetPointProperties(i));
		}

		/// <summary>The pixel of a point (NaN when a coordinate is not finite on its axis).</summary>
		public Point2 ToView(double x, double y, int width, int height){
			// On a logarithmic axis, 0 becomes negative infinity and a negative value NaN, so such
			// points get a NaN pixel.
			double tx = xAxis.Transform(x);
			double ty = yAxis.Transform(y);
			if (double.IsNaN(tx) || double.IsInfinity(tx) || double.IsNaN(ty) || double.IsInfinity(ty)){
				return new Point2(float.NaN, float.NaN);
			}
			return new Point2((float) xAxis.ModelToView(tx, width), (float) yAxis.ModelToView(ty, height));
		}

		public override void OnPaint(IGraphics g, int width, int height){
			g.FillRectangle(Brushes2.White, 0, 0, width, height);
			// Until both axes have a zoom range, only the white background is drawn.
			if (double.IsNaN(xAxis.ZoomMin) || double.IsNaN(yAxis.ZoomMin)){
				return;
			}
			g.SetClippingMask(width, height, 0, 0);
			int n = PointCount;
			// Unselected points come first, then polygons, then the selection, so selected points
			// are painted in the selection colour on top of everything else.
			for (int i = 0; i < n; i++){
				if (!selection.Contains(i)){
					PaintPoint(g, i, PointProperties(i).Color, width, height);
				}
			}
			int polygonCount = GetPolygonCount?.Invoke() ?? 0;
			for (int i = 0; i < polygonCount; i++){
				PaintPolygon(g, GetPolygon(i), GetPolygonProperties(i), width, height);
			}
			foreach (int i in selection){
				if (i < n){
					PaintPoint(g, i, SelectionColor, width, height);
				}
			}
			if (dragX >= 0){
				g.DrawRectangle(Pens2.Black, Math.Min(dragX, dragX2), Math.Min(dragY, dragY2), Math.Abs(dragX2 - dragX),
					Math.Abs(dragY2 - dragY));
			}
			g.ResetClippingMask();
		}

		private void PaintPoint(IGraphics g, int i, Color2 color, int width, int height){
			Point2 p = ToView(XValues[i], YValues[i], width, height);
			if (float.IsNaN(p.X)){
				return;
			}
			SymbolProperties sp = PointProperties(i);
			Brush2 brush = new Brush2(color);
			SymbolType.allSymbols[sp.Type].Draw(sp.Size, p.X, p.Y, g, new Pen2(color), brush);
			// The label starts half a symbol plus 2 pixels to the right of the point, e.g. 6
			// pixels for size 8, and 6 pixels above it.
			if (sp.ShowLabel && Labels != null && i < Labels.Length){
				g.DrawString(Labels[i], labelFont, brush, p.X + sp.Size / 2f + 2, p.Y - 6);
			}
		}

		/// <summary>Joins consecutive vertices; a vertex that cannot be plotted breaks the line.</summary>
		private void PaintPolygon(IGraphics g, PolygonData d, PolygonProperties pp, int width, int height){
			Pen2 line = new Pen2(pp.LineColor, pp.LineWidth){DashStyle = pp.LineDashStyle};
			Pen2 err = new Pen2(pp.LineColor, pp.ErrorBarLineWidth);
			Pen2 symbolPen = new Pen2(pp.SymbolColor);
			Brush2 symbolBrush = new Brush2(pp.SymbolColor);
			Point2 prev = new Point2(float.NaN, float.NaN);
			// prev is updated even for a vertex that cannot be plotted, so the segments into and
			// out of it are both left out and the line breaks there.
			for (int i = 0; i < d.x.Length; i++){
				Point2 p = ToView(d.x[i], d.y[i], width, height);
				// A line width of 0 leaves only the symbols and error bars.
				if (pp.LineWidth > 0 && !float.IsNaN(p.X) && !float.IsNaN(prev.X)){
					g.DrawLine(line, prev.X, prev.Y, p.X, p.Y);
				}
				prev = p;
				if (float.IsNaN(p.X)){
					continue;
				}
				// Error bars are drawn only when both the up and the down array are present.
				if (pp.ShowHorizErrorBars && d.xErrUp != null && d.xErrDown != null){
					PaintErrorBar(g, err, ToView(d.x[i] - d.xErrDown[i], d.y[i], width, height), ToView(d.x[i] + d.xErrUp[i], d.y[i], width, height),
						pp.ErrorBarSize, true);
				}
				if (pp.ShowVertErrorBars && d.yErrUp != null && d.yErrDown != null){
					PaintErrorBar(g, err, ToView(d.x[i], d.y[i] - d.yErrDown[i], width, height), ToView(d.x[i], d.y[i] + d.yErrUp[i], width, height),
						pp.ErrorBarSize, false);
				}
				if (pp.SymbolSize > 0){
					SymbolType.allSymbols[pp.SymbolType].Draw(pp.SymbolSize, p.X, p.Y, g, symbolPen, symbolBrush);
				}
			}
		}

		/// <summary>The bar from a to b with a cross line of the given size at each end.</summary>
		private static void PaintErrorBar(IGraphics g, Pen2 pen, Point2 a, Point2 b, int size, bool horizontal){
			// The bar is left out if either end cannot be plotted. The end caps run across the
			// bar, size pixels long, e.g. 3 pixels to each side for size 6.
			if (float.IsNaN(a.X) || float.IsNaN(b.X)){
				return;
			}
			float h = size / 2f;
			g.DrawLine(pen, a.X, a.Y, b.X, b.Y);
			foreach (Point2 e in new[]{a, b}){
				if (horizontal){
					g.DrawLine(pen, e.X, e.Y - h, e.X, e.Y + h);
				} else{
					g.DrawLine(pen, e.X - h, e.Y, e.X + h, e.Y);
				}
			}
		}

		public override void OnMouseIsDown(BasicMouseEventArgs e){
			if (!e.IsMainButton){
				return;
			}
			dragX = dragX2 = e.X;
			dragY = dragY2 = e.Y;
		}

		public override void OnMouseDragged(BasicMouseEventArgs e){
			if (dragX < 0){
				return;
			}
			dragX2 = e.X;
			dragY2 = e.Y;
			Invalidate();
		}

		public override void OnMouseIsUp(BasicMouseEventArgs e){
			if (dragX < 0){
				return;
			}
			// A move of more than 2 pixels in either direction counts as a drag and selects by
			// rectangle. Otherwise it is a click that picks the nearest point within 5 pixels,
			// e.g. a press at (100, 100) released at (101, 102) is a click.
			int[] hits = Math.Abs(dragX2 - dragX) > 2 || Math.Abs(dragY2 - dragY) > 2
				? PointsIn(Math.Min(dragX, dragX2), Math.Min(dragY, dragY2), Math.Max(dragX, dragX2), Math.Max(dragY, dragY2), e.Width, e.Height)
				: NearestPoint(e.X, e.Y, 5, e.Width, e.Height);
			dragX = -1;
			// Ctrl keeps the earlier selection and adds the hits to it.
			if (!e.ControlPressed){
				selection.Clear();
			}
			selection.UnionWith(hits);
			Invalidate();
			// Raised after every release that ends a press, even when the selection did not
			// change.
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The points whose pixel lies in the rectangle from (x1, y1) to (x2, y2).</summary>
		public int[] PointsIn(int x1, int y1, int x2, int y2, int width, int height){
			List<int> result = new List<int>();
			for (int i = 0; i < PointCount; i++){
				Point2 p = ToView(XValues[i], YValues[i], width, height);
				// A NaN pixel fails every comparison, so points that cannot be plotted never fall
				// inside the rectangle.
				if (p.X >= x1 && p.X <= x2 && p.Y >= y1 && p.Y <= y2){
					result.Add(i);
				}
			}
			return result.ToArray();
		}

		/// <summary>The point nearest to (x, y) if it is at most maxDist pixels away, else none.</summary>
		public int[] NearestPoint(int x, int y, double maxDist, int width, int height){
			int best = -1;
			double bestDist = maxDist;
			for (int i = 0; i < PointCount; i++){
				Point2 p = ToView(XValues[i], YValues[i], width, height);
				double dist = Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y));
				// Because the test is <=, a later point at an equal distance wins. A NaN distance
				// never passes, and starting from maxDist keeps anything farther away out.
				if (dist <= bestDist){
					best = i;
					bestDist = dist;
				}
			}
			return best < 0 ? new int[0] : new[]{best};
		}
	}
}
