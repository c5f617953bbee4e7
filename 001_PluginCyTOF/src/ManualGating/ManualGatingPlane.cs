/*
 * Paints the view's events inside the current zoom window and turns mouse gestures into zooms,
 * selections or gate outlines. ModelToView and ViewToModel map the Zoom ranges onto the control's
 * pixels with y growing upwards, and drawFunctions gets the same converters for its curves.
 * Painting runs grid, events, gates, curves, then the shape in progress, so later layers lie on
 * top. A gesture runs OnMouseIsDown, OnMouseDragged, OnMouseIsUp, and the release acts by
 * mouseMode: it writes the shape fields, the view's selection or wf's zoom.
 */
using System;
using System.Collections.Generic;
using BaseLibS.Drawing;
using BaseLibS.Graph.Base;
using BaseLibS.Symbol;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// The drawing area of the manual gating plot: the events of the view (coloured by their colour
	/// values through getColor when the view has some, else by their point style), the gates as
	/// closed polygons, the curves of drawFunctions and the shape being drawn. What a mouse drag or
	/// click does depends on MouseMode: zoom into a rectangle, select the events in a rectangle or
	/// a freehand shape (Ctrl adds to the selection), or draw a gate: a polygon click by click, a
	/// rectangle, the crossing point of a quadrant gate or the two x bounds of a vertical band. The
	/// shape drawn is kept in poliX/poliY (with errx, erry and labels of the same length) or
	/// indx/indy until the host turns it into a gate.
	/// </summary>
	public class ManualGatingPlane : BasicControlModel{
		private readonly ManualGatingView view;
		private readonly ManualGatingViewWf wf;
		private static readonly Font2 labelFont = new Font2("Arial", 8);
		private static readonly Pen2 gridPen = new Pen2(Color2.FromArgb(230, 230, 230));
		private ScatterPlotMouseMode mouseMode = ScatterPlotMouseMode.SelectRectangle;
		/// <summary>
		/// Per-event style cache filled lazily by PointProperties; setting it to null forces it to
		/// be read again.
		/// </summary>
		private SymbolProperties[] pointProperties;
		/// <summary>
		/// Set on a data change and cleared once the colour range has been handed on, so the range
		/// is computed once per change, not on every paint.
		/// </summary>
		private bool colorRangePending;
		/// <summary>
		/// -1 means no gesture is running, and drags and releases are then ignored. dragX/dragY
		/// hold the press pixel, dragX2/dragY2 the latest one.
		/// </summary>
		private int dragX = -1;
		private int dragY;
		private int dragX2;
		private int dragY2;
		private readonly List<double> freehandX = new List<double>();
		private readonly List<double> freehandY = new List<double>();
		public Func<int, SymbolProperties> GetPointProperties{ get; set; }
		public Func<int, CyTOFPolygonProperties> GetPolygonProperties{ get; set; }
		public Func<int> GetPolygonCount{ get; set; }
		public Func<int, CyTOFPolygonData> GetPolygon{ get; set; }
		/// <summary>
		/// Receives the graphics, the size and the x/y model-to-view and view-to-model converters,
		/// so curves use the same mapping as the points.
		/// </summary>
		public Action<IGraphics, int, int, Func<double, int, int>, Func<double, int, int>, Func<int, int, double>, Func<int, int, double>> drawFunctions;
		public Func<double, Color2> getColor;
		public Action<double, double> setMinMax;
		public Color2 SelectionColor{ get; set; } = Color2.Red;
		public double TotalXMin{ get; set; } = double.NaN;
		public double TotalXMax{ get; set; } = double.NaN;
		public double TotalYMin{ get; set; } = double.NaN;
		public double TotalYMax{ get; set; } = double.NaN;
		public double ZoomXMin{ get; set; } = double.NaN;
		public double ZoomXMax{ get; set; } = double.NaN;
		public double ZoomYMin{ get; set; } = double.NaN;
		public double ZoomYMax{ get; set; } = double.NaN;
		public double[] XTics{ get; set; } = new double[0];
		public double[] YTics{ get; set; } = new double[0];
		public double[] poliX = new double[0];
		public double[] poliY = new double[0];
		public double[] errx = new double[0];
		public double[] erry = new double[0];
		public string[] labels = new string[0];
		/// <summary>
		/// In the quadrant modes indx/indy hold the crossing point. In DrawSelection they hold the
		/// lower and upper x bounds of the band. NaN means nothing is set.
		/// </summary>
		public double indx = double.NaN;
		public double indy = double.NaN;

		public ManualGatingPlane(ManualGatingView view, ManualGatingViewWf wf){
			this.view = view;
			this.wf = wf;
		}

		/// <summary>Setting a mode drops the shape drawn so far.</summary>
		internal ScatterPlotMouseMode MouseMode{
			get => mouseMode;
			set{
				mouseMode = value;
				SetShape(new double[0], new double[0]);
				indx = double.NaN;
				indy = double.NaN;
				Invalidate();
			}
		}

		/// <summary>
		/// Every vertex gets NaN errors and an empty label, so errx, erry and labels match the
		/// vertex count.
		/// </summary>
		private void SetShape(double[] x, double[] y){
			poliX = x;
			poliY = y;
			errx = Fill(double.NaN, x.Length);
			erry = Fill(double.NaN, x.Length);
			labels = Fill("", x.Length);
		}

		private static T[] Fill<T>(T value, int n){
			T[] result = new T[n];
			for (int i = 0; i < n; i++){
				result[i] = value;
			}
			return result;
		}

		/// <summary>
		/// Called when the plotted values changed: the point styles are read again and the colour
		/// scale gets the range of the finite colour values, through setMinMax once it is set (the
		/// host may set it after the first data).
		/// </summary>
		public void SetScatterPlotData(int width, int height){
			pointProperties = null;
			colorRangePending = true;
			SetColorRange();
			Invalidate();
		}

		private void SetColorRange(){
			// If setMinMax is still null, the request stays pending. OnPaint calls this again, so
			// the range is applied on the first paint after the host assigns it.
			if (!colorRangePending || setMinMax == null){
				return;
			}
			colorRangePending = false;
			ScatterPlotValuesRange(out double min, out double max);
			// min starts at double.MaxValue and max at double.MinValue. With no finite colour
			// values min > max, so setMinMax is skipped, yet the request is still used up.
			if (min <= max){
				setMinMax(min, max);
			}
		}

		private void ScatterPlotValuesRange(out double min, out double max){
			min = double.MaxValue;
			max = double.MinValue;
			if (view.ColorValues == null){
				return;
			}
			if (view.ColorValues.IsMulti){
				foreach (double[] vs in view.ColorValues.MultiValues){
					foreach (double v in vs){
						Update(v, ref min, ref max);
					}
				}
			} else{
				foreach (double v in view.ColorValues.SingleValues){
					Update(v, ref min, ref max);
				}
			}
		}

		private static void Update(double v, ref double min, ref double max){
			// Skipping NaN and infinite values keeps one bad value from stretching the colour
			// scale.
			if (double.IsNaN(v) || double.IsInfinity(v)){
				return;
			}
			min = Math.Min(min, v);
			max = Math.Max(max, v);
		}

		public void InvalidateData(){
			pointProperties = null;
		}

		/// <summary>Repaints with the colours of the colour scale.</summary>
		public void UpdateColor(){
			Invalidate();
		}

		private SymbolProperties PointProperties(int i){
			if (GetPointProperties == null){
				// Without a provider, every call returns a new dark gray default and nothing is
				// cached.
				return new SymbolProperties(Color2.DarkGray, 4, 1, false);
			}
			int n = view.XValues?.Length ?? 0;
			// The cache is rebuilt whenever its length no longer matches view.XValues, so a change
			// in event count never indexes a stale array.
			if (pointProperties == null || pointProperties.Length != n){
				pointProperties = new SymbolProperties[n];
			}
			return pointProperties[i] ?? (pointProperties[i] = GetPointProperties(i));
		}

		public int ModelToViewX(double x, int width){
			// Maps [ZoomXMin, ZoomXMax] linearly onto [0, width]; with a zoom of 0..10 and width
			// 200, x = 2.5 gives 50.
			return (int) Math.Round((x - ZoomXMin) / (ZoomXMax - ZoomXMin) * width);
		}

		public int ModelToViewY(double y, int height){
			// y is flipped because pixel rows grow downwards; with a zoom of 0..10 and height 100,
			// y = 2.5 gives 100 - 25 = 75.
			return (int) Math.Round(height - (y - ZoomYMin) / (ZoomYMax - ZoomYMin) * height);
		}

		public double ViewToModelX(int x, int width){
			// Inverse of ModelToViewX without rounding; pixel 50 of 200 over 0..10 gives 2.5.
			return ZoomXMin + x / (double) width * (ZoomXMax - ZoomXMin);
		}

		public double ViewToModelY(int y, int height){
			return ZoomYMin + (height - y) / (double) height * (ZoomYMax - ZoomYMin);
		}

		private static bool Finite(double v){
			return !double.IsNaN(v) && !double.IsInfinity(v);
		}

		public override void OnPaint(IGraphics g, int width, int height){
			g.FillRectangle(Brushes2.White, 0, 0, width, height);
			// The negated comparisons are also true for NaN, so an unset or empty zoom range
			// paints only the white background.
			if (!(ZoomXMax > ZoomXMin) || !(ZoomYMax > ZoomYMin)){
				return;
			}
			SetColorRange();
			g.SetClippingMask(width, height, 0, 0);
			foreach (double t in XTics){
				int p = ModelToViewX(t, width);
				g.DrawLine(gridPen, p, 0, p, height);
			}
			foreach (double t in YTics){
				int p = ModelToViewY(t, height);
				g.DrawLine(gridPen, 0, p, width, p);
			}
			PaintPoints(g, width, height);
			int polygonCount = GetPolygonCount?.Invoke() ?? 0;
			for (int i = 0; i < polygonCount; i++){
				PaintPolygon(g, GetPolygon(i), GetPolygonProperties(i), width, height);
			}
			drawFunctions?.Invoke(g, width, height, ModelToViewX, ModelToViewY, ViewToModelX, ViewToModelY);
			PaintShape(g, width, height);
			g.ResetClippingMask();
		}

		/// <summary>The events; the selected ones last, in the selection colour.</summary>
		private void PaintPoints(IGraphics g, int width, int height){
			List<Tuple<int, double, double>> selected = new List<Tuple<int, double, double>>();
			// Reset restarts the view's GetData sequence, and the loop ends when x or y comes back
			// null. The second Reset leaves the sequence at its start for the next reader.
			view.Reset();
			while (true){
				view.GetData(out double[] x, out double[] y, out double[] z, out string[] label, out int index);
				if (x == null || y == null){
					break;
				}
				SymbolProperties sp = PointProperties(index);
				for (int k = 0; k < x.Length; k++){
					if (!Finite(x[k]) || !Finite(y[k])){
						continue;
					}
					// Selected events are held back and painted after all others, so they lie on
					// top in SelectionColor.
					if (view.IsSelected(index)){
						selected.Add(new Tuple<int, double, double>(index, x[k], y[k]));
						continue;
					}
					// The colour scale is used only when there are colour values, a getColor and a
					// finite value; otherwise the symbol's own colour is used.
					Color2 color = z != null && getColor != null && Finite(z[k]) ? getColor(z[k]) : sp.Color;
					PaintPoint(g, sp, color, x[k], y[k], label?[k], width, height);
				}
			}
			view.Reset();
			foreach (Tuple<int, double, double> s in selected){
				// Selected events take their labels from view.Labels, or none when the index lies
				// beyond it.
				PaintPoint(g, PointProperties(s.Item1), SelectionColor, s.Item2, s.Item3,
					view.Labels != null && s.Item1 < view.Labels.Count ? view.Labels[s.Item1] : null, width, height);
			}
		}

		private void PaintPoint(IGraphics g, SymbolProperties sp, Color2 color, double x, double y, string label, int width, int height){
			int px = ModelToViewX(x, width);
			int py = ModelToViewY(y, height);
			Brush2 brush = new Brush2(color);
			// sp.Type indexes SymbolType.allSymbols, and the label starts half the symbol size
			// plus 2 pixels right of the centre.
			SymbolType.allSymbols[sp.Type].Draw(sp.Size, px, py, g, new Pen2(color), brush);
			if (sp.ShowLabel && !string.IsNullOrEmpty(label)){
				g.DrawString(label, labelFont, Brushes2.Black, px + sp.Size / 2f + 2, py - 6);
			}
		}

		/// <summary>A gate is closed: its last vertex joins the first.</summary>
		private void PaintPolygon(IGraphics g, CyTOFPolygonData d, CyTOFPolygonProperties pp, int width, int height){
			Pen2 line = new Pen2(pp.LineColor, pp.LineWidth){DashStyle = pp.LineDashStyle};
			Pen2 symbolPen = new Pen2(pp.SymbolColor);
			Brush2 symbolBrush = new Brush2(pp.SymbolColor);
			int n = d.x.Length;
			for (int i = 0; i < n; i++){
				// The modulo closes the polygon, so for n = 4 vertex 3 joins vertex 0. A single
				// vertex draws no line because n > 1 fails.
				int j = (i + 1) % n;
				// A segment is skipped when either end has a non-finite coordinate, which leaves a
				// gap.
				if (pp.LineWidth > 0 && n > 1 && Finite(d.x[i]) && Finite(d.y[i]) && Finite(d.x[j]) && Finite(d.y[j])){
					g.DrawLine(line, ModelToViewX(d.x[i], width), ModelToViewY(d.y[i], height), ModelToViewX(d.x[j], width),
						ModelToViewY(d.y[j], height));
				}
				if (pp.SymbolSize > 0 && Finite(d.x[i]) && Finite(d.y[i])){
					SymbolType.allSymbols[pp.SymbolType].Draw(pp.SymbolSize, ModelToViewX(d.x[i], width), ModelToViewY(d.y[i], height), g,
						symbolPen, symbolBrush);
				}
			}
		}

		/// <summary>The shape being drawn or dragged, in blue.</summary>
		private void PaintShape(IGraphics g, int width, int height){
			Pen2 pen = new Pen2(Color2.Blue, 1);
			for (int i = 0; i + 1 < poliX.Length; i++){
				g.DrawLine(pen, ModelToViewX(poliX[i], width), ModelToViewY(poliY[i], height), ModelToViewX(poliX[i + 1], width),
					ModelToViewY(poliY[i + 1], height));
			}
			// The closing edge is added only from three vertices on, since two vertices form a
			// single line.
			if (poliX.Length > 2){
				int last = poliX.Length - 1;
				g.DrawLine(pen, ModelToViewX(poliX[last], width), ModelToViewY(poliY[last], height), ModelToViewX(poliX[0], width),
					ModelToViewY(poliY[0], height));
			}
			// In both quadrant modes the crossing point shows as one full-height and one
			// full-width line.
			bool quad = mouseMode == ScatterPlotMouseMode.PolygonQuad || mouseMode == ScatterPlotMouseMode.DrawSelectionQuad;
			if (quad && Finite(indx)){
				int px = ModelToViewX(indx, width);
				int py = ModelToViewY(indy, height);
				g.DrawLine(pen, px, 0, px, height);
				g.DrawLine(pen, 0, py, width, py);
			}
			if (mouseMode == ScatterPlotMouseMode.DrawSelection && Finite(indx)){
				// Both values are x positions, so the band shows as two vertical lines.
				g.DrawLine(pen, ModelToViewX(indx, width), 0, ModelToViewX(indx, width), height);
				g.DrawLine(pen, ModelToViewX(indy, width), 0, ModelToViewX(indy, width), height);
			}
			for (int i = 0; i + 1 < freehandX.Count; i++){
				g.DrawLine(pen, ModelToViewX(freehandX[i], width), ModelToViewY(freehandY[i], height), ModelToViewX(freehandX[i + 1], width),
					ModelToViewY(freehandY[i + 1], height));
			}
			// The drag rectangle is in pixels and is drawn in every mode but freehand, which shows
			// its path instead.
			if (dragX >= 0 && mouseMode != ScatterPlotMouseMode.SelectFreehand){
				g.DrawRectangle(Pens2.Black, Math.Min(dragX, dragX2), Math.Min(dragY, dragY2), Math.Abs(dragX2 - dragX), Math.Abs(dragY2 - dragY));
			}
		}

		public override void OnMouseIsDown(BasicMouseEventArgs e){
			// Only the main button starts a gesture, and only over a valid zoom range, since the
			// pixel-to-model mapping needs one.
			if (!e.IsMainButton || !(ZoomXMax > ZoomXMin) || !(ZoomYMax > ZoomYMin)){
				return;
			}
			dragX = dragX2 = e.X;
			dragY = dragY2 = e.Y;
			freehandX.Clear();
			freehandY.Clear();
			if (mouseMode == ScatterPlotMouseMode.SelectFreehand){
				freehandX.Add(ViewToModelX(e.X, e.Width));
				freehandY.Add(ViewToModelY(e.Y, e.Height));
			}
		}

		public override void OnMouseDragged(BasicMouseEventArgs e){
			if (dragX < 0){
				return;
			}
			dragX2 = e.X;
			dragY2 = e.Y;
			if (mouseMode == ScatterPlotMouseMode.SelectFreehand){
				freehandX.Add(ViewToModelX(e.X, e.Width));
				freehandY.Add(ViewToModelY(e.Y, e.Height));
			}
			Invalidate();
		}

		public override void OnMouseIsUp(BasicMouseEventArgs e){
			if (dragX < 0){
				return;
			}
			dragX2 = e.X;
			dragY2 = e.Y;
			// The corners are sorted, and the larger pixel y is the lower model y, so y1 <= y2. A
			// press at (10, 80) and release at (50, 20) on 100x100 pixels over 0..10 gives x 1..5
			// and y 2..8.
			double x1 = ViewToModelX(Math.Min(dragX, dragX2), e.Width);
			double x2 = ViewToModelX(Math.Max(dragX, dragX2), e.Width);
			double y1 = ViewToModelY(Math.Max(dragY, dragY2), e.Height);
			double y2 = ViewToModelY(Math.Min(dragY, dragY2), e.Height);
			// A move of more than 2 pixels in either direction counts as a drag; anything smaller
			// is a click.
			bool dragged = Math.Abs(dragX2 - dragX) > 2 || Math.Abs(dragY2 - dragY) > 2;
			double clickX = ViewToModelX(e.X, e.Width);
			double clickY = ViewToModelY(e.Y, e.Height);
			double startX = ViewToModelX(dragX, e.Width);
			// Clearing dragX ends the gesture before the mode acts, so the drag rectangle is no
			// longer painted.
			dragX = -1;
			switch (mouseMode){
				case ScatterPlotMouseMode.Zoom:
					if (dragged){
						wf.SetXZoom(x1, x2);
						wf.SetYZoom(y1, y2);
					}
					break;
				case ScatterPlotMouseMode.SelectRectangle:
					// Ctrl adds to the current selection; a plain click selects within a near-zero
					// rectangle.
					view.Select(x1, x2, y1, y2, e.ControlPressed, false);
					break;
				case ScatterPlotMouseMode.SelectFreehand:
					view.Select(freehandX.ToArray(), freehandY.ToArray(), e.ControlPressed, false);
					freehandX.Clear();
					freehandY.Clear();
					break;
				case ScatterPlotMouseMode.Polygon:
					// Each release, whether drag or click, appends one vertex at the release
					// point, and SetShape resets errors and labels for all vertices.
					List<double> px = new List<double>(poliX){clickX};
					List<double> py = new List<double>(poliY){clickY};
					SetShape(px.ToArray(), py.ToArray());
					break;
				case ScatterPlotMouseMode.PolygonRectangle:
					if (dragged){
						// The corners run (x1,y1), (x1,y2), (x2,y2), (x2,y1) around the rectangle.
						// A click without drag keeps the previous shape.
						SetShape(new[]{x1, x1, x2, x2}, new[]{y1, y2, y2, y1});
					}
					break;
				case ScatterPlotMouseMode.PolygonQuad:
				case ScatterPlotMouseMode.DrawSelectionQuad:
					// The crossing point is the release point. poliX is emptied, while errx, erry
					// and labels get four NaN or empty entries.
					indx = clickX;
					indy = clickY;
					SetShape(new double[0], new double[0]);
					errx = Fill(double.NaN, 4);
					erry = Fill(double.NaN, 4);
					labels = Fill("", 4);
					break;
				case ScatterPlotMouseMode.DrawSelection:
					if (dragged){
						// The band spans press and release x in either drag direction; y plays no
						// part.
						indx = Math.Min(startX, clickX);
						indy = Math.Max(startX, clickX);
						errx = Fill(double.NaN, 4);
						erry = Fill(double.NaN, 4);
						labels = Fill("", 4);
					}
					break;
			}
			Invalidate();
		}
	}
}
