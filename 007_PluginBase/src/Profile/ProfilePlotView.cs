/*
 * A Windows Forms control that plots each matrix row as a line profile across a window of columns
 * from StartCol up to EndColExclusive. It can also draw a box plot per column, a header strip of
 * coloured column names and a vertical numeric axis whose zoom range maps values to pixels. When
 * painting into a CGraphics, the main and header views reuse cached bitmaps that are rebuilt
 * lazily after InvalidateBackgroundImages; other IGraphics targets are drawn as vectors on every
 * call. Init must run once ProfilePlotControl.plotResult holds data, because painting and
 * selection rely on the counts, axis range and names it sets. A click in the main view selects the
 * row drawn nearest to the cursor, while dragging in the header narrows the column window and
 * double-clicking restores it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms;
using BaseLib.Forms.Base;
using Printing = BaseLib.Forms.Base.Printing;
using BaseLib.Graphic;
using BaseLib.Param;
using BaseLibS.Drawing;
using BaseLibS.Graph.Axis;
using BaseLibS.Num;
using BaseLibS.Num.Vector;
using BaseLibS.Symbol;
using PerseusApi.Matrix;
using IGraphics = BaseLibS.Drawing.IGraphics;
using BasicMouseEventArgs = BaseLibS.Drawing.BasicMouseEventArgs;
using BaseLibS.Graph.Base;

namespace PluginBase.Profile {
	public class ProfilePlotView : UserControl
	{
		public event EventHandler SelectionChanged;
		public int StartCol { get; set; }
		public int EndColExclusive { get; set; }
		/// <summary>
		/// Stays -1 until Init runs; painting and the ColumnSelection setter treat -1 as "no data
		/// yet".
		/// </summary>
		public int ColumnCount { get; private set; } = -1;
		/// <summary>
		/// Set by Init; while it is -1, the Selection setter and SetSelection do nothing.
		/// </summary>
		private int rowCount = -1;
		private string[] columnNames;
		/// <summary>
		/// Cached header rendering for CGraphics targets; null means it is rebuilt on the next
		/// paint.
		/// </summary>
		private Bitmap columnViewBuffer;
		/// <summary>
		/// Cached rendering of the grid lines, profiles and boxes; selection layers are drawn over
		/// it on each paint.
		/// </summary>
		private Bitmap mainViewBuffer;
		internal ProfilePlotControl ProfilePlotControl { get; set; }
		public Color2 SelectionColor { get { return ProfilePlotControl.SelectionColor; } }
		private bool[] selection;
		private bool[] columnSelection;
		/// <summary>
		/// Optional style lookup per row index; when it is null, every row uses defaultProperties.
		/// </summary>
		public GetSymbolLineProperties getPointProperties;
		public SymbolLineProperties defaultProperties = new SymbolLineProperties(new SymbolProperties(Color2.DarkGray, 7, 0, false), new LineProperties(Color2.DarkGray, 1, DashStyle2.Solid));
		private static readonly Brush2 selectColBrush = Brushes2.Chocolate;

		/// <summary>
		/// The getter turns the flag array into the ascending indices of the selected columns, or
		/// an empty array before any selection. The setter replaces all flags with an array of
		/// ColumnCount entries, so an index outside that range throws. It neither repaints nor
		/// raises SelectionChanged.
		/// </summary>
		public int[] ColumnSelection {
			get {
				if (columnSelection == null)
					return new int[0];
				var res = new List<int>();
				for (var i = 0; i < columnSelection.Length; i++)
					if (columnSelection[i])
						res.Add(i);
				return res.ToArray();
			}
			set {
				if (ColumnCount < 0)
					return;
				columnSelection = new bool[ColumnCount];
				foreach (var i in value)
					columnSelection[i] = true;
			}
		}

		/// <summary>
		/// Row counterpart of ColumnSelection, sized by rowCount. Setting it raises no
		/// SelectionChanged event, unlike a click, which goes through SetSelection.
		/// </summary>
		public int[] Selection
		{
			get
			{
				if (selection == null)
					return new int[0];
				var res = new List<int>();
				for (var i = 0; i < selection.Length; i++)
					if (selection[i])
						res.Add(i);
				return res.ToArray();
			}
			set
			{
				if (rowCount < 0)
					return;
				selection = new bool[rowCount];
				foreach (var i in value)
					selection[i] = true;
			}
		}

		private TableLayoutModel tableLayoutView;
		private BasicControl tableLayoutControl;
		private ScrollableControlMainViewAux mainView;
		public NumericAxisView rowView;
		private int rowHeaderWidth = 40;
		private ScrollableControlColumnViewAux columnView;
		protected int columnHeaderHeight = 80;
		private BasicControlModel cornerView;

		public ProfilePlotView() {
			InitializeComponent2();
			ResizeRedraw = true;
			// ToView depends on the axis zoom, so every cached pixel goes stale when the zoom
			// changes.
			rowView.OnZoomChange += rowView_OnZoomChange;
		}

		private void rowView_OnZoomChange(object source, double min, double max)
		{
			InvalidateBackgroundImages();
			Invalidate(true);
		}

		internal void FireSelectionChanged() {
			SelectionChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Tries a hit on a column's points first and then a hit on the segment between two
		/// columns. Only when neither path returns does a click without Ctrl clear the selection. A
		/// click within 2 px of a column centre returns early even when no point is near, so it
		/// never clears.
		/// </summary>
		public void OnMouseClickMainView(BasicMouseEventArgs e) {
			var index = GetSingleColumnIndex(e.X, e.Width);
			if (index >= 0) {
				SelectSingleColumn(index, e.Y);
				return;
			}
			index = GetPairColumnIndex(e.X, e.Width);
			if (index >= 0) {
				if (SelectPairColumn(index, e.X, e.Y, e.Width))
					return;
			}

			var extend = ModifierKeys.HasFlag(Keys.Control);
			if (!extend) {
				ProfilePlotControl.ClearSelectionButtonClick();
			}
		}

		private bool SelectPairColumn(int index, int x, int y, int width) {
			// Pixels per visible column; for example, a width of 400 with 10 visible columns gives
			// 40.
			var factor = (double)width / (EndColExclusive - StartCol);
			var mdata = ProfilePlotControl.plotResult.matrixData;
			var minDist = int.MaxValue;
			var minInd = -1;
			for (var i = 0; i < rowCount; i++) {
				double left = mdata.Values.Get(i, index);
				double right = mdata.Values.Get(i, index + 1);
				if (double.IsNaN(left) || double.IsNaN(right))
					continue;
				// Column centres sit at half-column offsets, so the segment runs from x1 to x2
				// relative to the visible window.
				var x1 = (int)((index - StartCol + 0.5) * factor);
				var x2 = (int)((index - StartCol + 1.5) * factor);
				// Linearly interpolates the segment at x. With x1=20, x2=60 and x=30, the weights
				// are 0.25 for the right value and 0.75 for the left value.
				double pos = (float)(x - x1) / (float)(x2 - x1) * right + (float)(x2 - x) / (float)(x2 - x1) * left;
				var curr = ToView(pos);
				var dist = Math.Abs(curr - y);
				if (dist < minDist) {
					minDist = dist;
					minInd = i;
				}
			}
			// A row counts as hit only when its line passes within 2 pixels of the cursor
			// vertically.
			if (minDist <= 2 && minInd >= 0) {
				SelectIndex(minInd);
				return true;
			}
			return false;
		}

		private void SelectSingleColumn(int index, int y) {
			var mdata = ProfilePlotControl.plotResult.matrixData;
			var minDist = int.MaxValue;
			var minInd = -1;
			for (var i = 0; i < rowCount; i++) {
				double v = mdata.Values.Get(i, index);
				if (double.IsNaN(v))
					continue;
				var pos = ToView(v);
				var dist = Math.Abs(pos - y);
				if (dist < minDist) {
					minDist = dist;
					minInd = i;
				}
			}
			if (minDist <= 2 && minInd >= 0)
				SelectIndex(minInd);
		}

		private void SelectIndex(int minInd) {
			var extend = ModifierKeys.HasFlag(Keys.Control);
			SetSelection(new[] { minInd }, extend);
		}

		/// <summary>
		/// Maps x to a visible column slot and accepts it only within 2 px of the slot centre. With
		/// factor 40, x=61 gives slot 1, whose centre is 60, so the result is StartCol+1; x=70
		/// gives -1.
		/// </summary>
		private int GetSingleColumnIndex(int x, int width) {
			var factor = (double)width / (EndColExclusive - StartCol);
			var index = (int)(x / factor) + StartCol;
			if (index < StartCol || index >= EndColExclusive)
				return -1;
			var curr = (int)((index - StartCol + 0.5) * factor);
			if (Math.Abs(curr - x) > 2)
				return -1;
			return index;
		}

		private int GetPairColumnIndex(int x, int width) {
			var factor = (double)width / (EndColExclusive - StartCol);
			// Subtracting half a column lines the slots up with the gaps between centres. With
			// factor 40, x=61 gives (61-20)/40=1.02, which selects the segment from StartCol+1 to
			// StartCol+2.
			var index = (int) ((x - 0.5 * factor) / factor) + StartCol;
			// The upper bound leaves room for index+1, which SelectPairColumn reads.
			if (index < StartCol || index >= EndColExclusive - 1)
				return -1;
			return index;
		}

		/// <summary>
		/// Layers are painted as white, then the column highlight, then the cached plot, then the
		/// selected profiles. Because selection sits outside the cache, a selection change needs
		/// only Invalidate and not a bitmap rebuild.
		/// </summary>
		public void PaintMainView(IGraphics g, int x, int y, int width, int height) {
			if (width <= 0 || height <= 0)
				return;
			if (!(g is CGraphics)) {
				CreateMainViewVector(g, x, y, width, height);
			} else {
				if (mainViewBuffer == null)
					CreateMainViewBitmap(x, y, width, height);
				g.FillRectangle(Brushes2.White, 0, 0, width, height);
				PaintColSelection(g, width, height);
				g.DrawImageUnscaled(mainViewBuffer.ToBitmap2(), 0, 0);
				PaintProfilesSelection(g, width);
			}
		}

		/// <summary>
		/// Only clears the header column; the axis itself is drawn by rowView.
		/// </summary>
		public void PaintRowView(IGraphics g, int y, int height) {
			if (height <= 0)
				return;
			var brush = new Brush2(Color2.White);
			g.FillRectangle(brush, 0, 0, RowHeaderWidth, height);
		}

		public void PaintColumnView(IGraphics g, int x, int width) {
			if (width <= 0)
				return;
			if (!(g is CGraphics))
				CreateColumnViewVector(g, x, width);
			else {
				if (columnViewBuffer == null)
					CreateColumnViewBitmap(x, width);
				g.DrawImageUnscaled(columnViewBuffer.ToBitmap2(), 0, 0);
			}
		}

		public void CreateMainViewVector(IGraphics g, int x, int y, int width, int height) {
			var brush = new Brush2(Color2.White);
			g.FillRectangle(brush, 0, 0, width, height);

			PaintColSelection(g, width, height);
			PaintGridLines(g, width, height);
			PaintProfiles(g, width);
			if (ProfilePlotControl != null && ProfilePlotControl.ShowBoxPlots)
				PaintBoxes(g, width);
			PaintProfilesSelection(g, width);
		}

		/// <summary>
		/// The new bitmap starts transparent and is not filled white, so the column highlight that
		/// PaintMainView draws beneath it stays visible.
		/// </summary>
		public void CreateMainViewBitmap(int x, int y, int width, int height) {
			mainViewBuffer?.Dispose();
			mainViewBuffer = new Bitmap(width, height);
			var bg = Graphics.FromImage(mainViewBuffer);
			bg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			IGraphics ig = new CGraphics(bg);
			PaintGridLines(ig, width, height);
			PaintProfiles(ig, width);
			if (ProfilePlotControl != null && ProfilePlotControl.ShowBoxPlots)
				PaintBoxes(ig, width);

			bg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
		}

		/// <summary>
		/// When both values exist, the full segment is drawn. When only one exists, a flat stub up
		/// to 8 px long is drawn from that end. With x1=20 and x2=60 the stub is 8 px; with
		/// 10-pixel columns it is 10/2-1=4 px. When both values are NaN, nothing is drawn.
		/// </summary>
		private void PaintProfile(IGraphics g, double p1, double p2, int x1, int x2, Pen2 p) {
			if (!double.IsNaN(p1) && !double.IsNaN(p2)) {
				var y1 = ToView(p1);
				var y2 = ToView(p2);
				g.DrawLine(p, x1, y1, x2, y2);
			}
			else {
				var lineLength = Math.Min(8, (x2 - x1) / 2 - 1);
				if (!double.IsNaN(p1)) {
					var y = ToView(p1);
					g.DrawLine(p, x1, y, x1 + lineLength, y);
				}
				else if (!double.IsNaN(p2)) {
					var y = ToView(p2);
					g.DrawLine(p, x2 - lineLength, y, x2, y);
				}
			}
		}

		/// <summary>
		/// Maps Min to the bottom of the plot area (Height minus ColumnHeaderHeight) and Max to 0.
		/// For example, Height 390, header 80, range 0..10 and p=5 give 155.
		/// </summary>
		private int ToView(double p) {
			return (int)(Height - ColumnHeaderHeight - (p - Min) / (Max - Min) * (Height - ColumnHeaderHeight));
		}

		public float Min => (float)rowView.ZoomMin;

		public float Max => (float)rowView.ZoomMax;

		/// <summary>
		/// Lines between adjacent visible columns come first and symbols come second, so symbols
		/// sit on top. A line width of 0 skips the lines, and a negative symbol type or a size of 0
		/// skips the symbols.
		/// </summary>
		private void PaintProfile(IGraphics g, int width, BaseVector profile, Color2 lineColor, Color2 symbolColor, SymbolLineProperties slp) {
			var lineWidth = slp.LineProperties.Width;
			var p = new Pen2(lineColor, lineWidth);
			var pS = new Pen2(symbolColor);
			var b = new Brush2(symbolColor);
			var factor = (double)width / (EndColExclusive - StartCol);
			if (lineWidth > 0) {
				for (var i = StartCol; i < EndColExclusive - 1; i++) {
					var x1 = (int)((i - StartCol + 0.5) * factor);
					var x2 = (int)((i - StartCol + 1.5) * factor);
					PaintProfile(g, profile[i], profile[i + 1], x1, x2, p);
				}
			}
			for (var j = StartCol; j < EndColExclusive; j++) {
				var pos = (int)((j - StartCol + 0.5) * factor);
				var q = profile[j];
				if (double.IsNaN(q))
					continue;
				var t = slp.SymbolProperties.Type;
				if (t < 0)
					continue;
				var y = ToView(q);
				var pointType = SymbolType.allSymbols[t];
				var s = slp.SymbolProperties.Size;
				if (s > 0)
					pointType.Draw(s, pos, y, g, pS, b);
			}
		}

		/// <summary>
		/// Reads five values per visible column. The rectangle spans the 2nd to the 4th value,
		/// cross lines mark the 3rd, 1st and 5th, and vertical stems join the 1st to the 2nd and
		/// the 4th to the 5th. Each box covers 0.3 to 0.7 of its column, and a column whose first
		/// value is NaN is skipped.
		/// </summary>
		private void PaintBoxes(IGraphics g, int width) {
			if (ProfilePlotControl == null)
				return;
			if (ColumnCount == -1)
				return;
			var size = (int)Math.Round((double)width / (EndColExclusive - StartCol)) - 3;
			size = Math.Min(size, ProfilePlotControl.fontSize);
			var factor = (double)width / (EndColExclusive - StartCol);
			var boxValues = ProfilePlotControl.plotResult.boxValues;
			for (var i = StartCol; i < EndColExclusive; i++) {
				var p = new Pen2(ProfilePlotControl.GetColumnColor(i), ProfilePlotControl.plotResult.boxPlotLineWidth);
				var v = boxValues[i];
				if (float.IsNaN(v[0]))
					continue;
				var d = ToView(v);
				var x1 = (int)((i - StartCol + 0.3) * factor);
				var x2 = (int)((i - StartCol + 0.5) * factor);
				var x3 = (int)((i - StartCol + 0.7) * factor);
				g.DrawRectangle(p, x1, d[3], x3 - x1, d[1] - d[3]);
				g.DrawLine(p, x1, d[2], x3, d[2]);
				g.DrawLine(p, x1, d[0], x3, d[0]);
				g.DrawLine(p, x1, d[4], x3, d[4]);
				g.DrawLine(p, x2, d[0], x2, d[1]);
				g.DrawLine(p, x2, d[3], x2, d[4]);
			}
		}

		private float[] ToView(IList<float> x) {
			var res = new float[x.Count];
			for (var i = 0; i < x.Count; i++)
				res[i] = ToView(x[i]);
			return res;
		}

		/// <summary>
		/// Draws the rows group by group in the order GetPaintIndices returns, so later groups
		/// overdraw earlier ones.
		/// </summary>
		private void PaintProfiles(IGraphics g, int width) {
			if (ProfilePlotControl == null)
				return;

			var mdata = ProfilePlotControl.plotResult.matrixData;
			var paintIndices = GetPaintIndices(mdata);
			foreach (var part in paintIndices) {
				foreach (var i in part) {
					var slp = getPointProperties != null ? getPointProperties(i) : defaultProperties;
					PaintProfile(g, width, mdata.Values.GetRow(i), slp.LineProperties.Color, slp.SymbolProperties.Color, slp);
				}
			}
		}

		/// <summary>
		/// Buckets row indices by their (line colour, symbol colour) pair. ArrayUtils.Order ranks
		/// the buckets by size and Array.Reverse flips that ranking. With an ascending ranking, 900
		/// grey rows are painted before 20 red ones, so the smaller group stays visible on top.
		/// </summary>
		private IEnumerable<int[]> GetPaintIndices(IMatrixData mdata)
		{
			var dict = new Dictionary<Tuple<Color2, Color2>, List<int>>();
			for (var i = 0; i < mdata.RowCount; i++)
			{
				var slp = getPointProperties != null ? getPointProperties(i) : defaultProperties;
				var lineColor = slp.LineProperties.Color;
				var symbolColor = slp.SymbolProperties.Color;
				var t = new Tuple<Color2, Color2>(lineColor, symbolColor);
				if (!dict.ContainsKey(t))
					dict.Add(t, new List<int>());
				dict[t].Add(i);
			}
			var parts = dict.Values.ToArray();
			var counts = new int[parts.Length];
			for (var i = 0; i < counts.Length; i++)
				counts[i] = parts[i].Count;
			var order = ArrayUtils.Order(counts);
			Array.Reverse(order);
			var indPaintOrder = new int[order.Length][];
			for (var i = 0; i < indPaintOrder.Length; i++)
				indPaintOrder[i] = parts[order[i]].ToArray();
			return indPaintOrder;
		}

		/// <summary>
		/// Repaints each selected row in SelectionColor with its own widths and symbols. The flag
		/// array has rowCount entries, so the matrix row count must still match the one Init saw.
		/// </summary>
		private void PaintProfilesSelection(IGraphics g, int width) {
			if (ProfilePlotControl == null)
				return;

			if (selection == null)
				return;
			var mdata = ProfilePlotControl.plotResult.matrixData;
			for (var i = 0; i < mdata.RowCount; i++) {
				if (selection[i]) {
					var slp = getPointProperties != null ? getPointProperties(i) : defaultProperties;
					PaintProfile(g, width, mdata.Values.GetRow(i), SelectionColor, SelectionColor, slp);
				}
			}
		}

		/// <summary>
		/// Fills the whole slot of each flagged visible column, at least 1 px wide, before the
		/// profiles are drawn over it.
		/// </summary>
		private void PaintColSelection(IGraphics g, int width, int height) {
			if (ColumnCount == -1)
				return;
			if (columnSelection == null)
				return;
			var factor = (double)width / (EndColExclusive - StartCol);
			for (var i = StartCol; i < EndColExclusive; i++) {
				if (!columnSelection[i]) continue;
				var x1 = (int)((i - StartCol) * factor);
				g.FillRectangle(selectColBrush, x1, 0, Math.Max(1, (int)factor), height);
			}
		}

		private void PaintGridLines(IGraphics g, int width, int height) {
			var p = Pens2.LightGray;
			if (ColumnCount == -1)
				return;
			// Grid lines are skipped when columns are narrower than about 4.5 px. For example, 400
			// px across 100 columns gives round(4)-3=1, which is below 2.
			var size = (int)Math.Round((double)width / (EndColExclusive - StartCol)) - 3;
			size = Math.Min(size, 10);
			if (size < 2)
				return;
			var factor = (double)width / (EndColExclusive - StartCol);
			for (var i = StartCol; i < EndColExclusive; i++) {
				var x = (int)((i - StartCol + 0.5) * factor);
				g.DrawLine(p, x, 0, x, height);
			}
		}

		/// <summary>
		/// Allocates the header buffer at the current width and header height, then paints into it
		/// through the IGraphics overload.
		/// </summary>
		public void CreateColumnViewBitmap(int x, int width) {
			columnViewBuffer?.Dispose();
			columnViewBuffer = new Bitmap(width, ColumnHeaderHeight);
			var bg = Graphics.FromImage(columnViewBuffer);
			CreateColumnViewBitmap(new CGraphics(bg), x, width);
		}

		public void CreateColumnViewBitmap(IGraphics g, int x, int width) {
			g.FillRectangle(Brushes2.White, 0, 0, width, ColumnHeaderHeight);
			g.SmoothingMode = SmoothingMode2.AntiAlias;
			PaintColumnNames(g, width);
			g.SmoothingMode = SmoothingMode2.Default;
		}

		public void CreateColumnViewVector(IGraphics g, int x, int width)
		{
			g.FillRectangle(Brushes2.White, 0, 0, width, ColumnHeaderHeight);
			PaintColumnNames(g, width);
		}

		private void PaintColumnNames(IGraphics g, int width) {
			if (ColumnCount == -1 || ProfilePlotControl == null)
				return;
			// The font size follows the column width minus 3, is capped by fontSize and is skipped
			// below 2. Narrow columns therefore lose their labels rather than overlap.
			var size = (int)Math.Round((double)width / (EndColExclusive - StartCol)) - 3;
			size = Math.Min(size, ProfilePlotControl.fontSize);
			if (size < 2)
				return;
			var sf = new StringFormat2(true);
			var f = new Font2("Arial", size);
			var factor = (double)width / (EndColExclusive - StartCol);
			for (var i = StartCol; i < EndColExclusive; i++) {
				// Shifts each label left by 0.6 font heights from the column centre, then draws it
				// 5 px right of that point at a fixed y of 30.
				var x1 = (int)((i - StartCol + 0.5) * factor) - (int) (0.6f * f.Height);
				var name = columnNames[i];
				var brush = new Brush2(ProfilePlotControl.GetColumnColor(i));
				g.DrawString(name, f, brush, new Point2(x1 + 5, 30), sf);
			}
		}

		/// <summary>
		/// Must be called whenever size, zoom, column window or data change, since the paint
		/// methods rebuild the bitmaps only when they are null.
		/// </summary>
		public void InvalidateBackgroundImages() {
			if (columnViewBuffer != null) {
				columnViewBuffer.Dispose();
				columnViewBuffer = null;
			}
			if (mainViewBuffer != null) {
				mainViewBuffer.Dispose();
				mainViewBuffer = null;
			}
		}

		/// <summary>
		/// With add false, or with no prior selection, the new indices replace the old flags;
		/// otherwise they are merged in. The control then repaints and notifies listeners.
		/// </summary>
		private void SetSelection(int[] sel, bool add) {
			if(rowCount < 0)
				return;
			if (!add || selection == null)
				selection = new bool[rowCount];
			foreach (var s in sel)
				selection[s] = true;
			Invalidate(true);
			FireSelectionChanged();
		}

		internal void Print() {
			Printing.Print(tableLayoutView, "ProfilePlot", tableLayoutControl.Width, tableLayoutControl.Height);
		}

		/// <summary>
		/// Scans every value for the range; comparisons with NaN are false, so NaN cells are
		/// ignored. The range is padded by 2% on each side, so 0..10 becomes -0.2..10.2. Setting
		/// both the total and the zoom bounds resets any zoom. The column window is reset to all
		/// columns.
		/// </summary>
		public  void Init() {
			var mdata = ProfilePlotControl.plotResult.matrixData;
			ColumnCount = mdata.ColumnCount;
			StartCol = 0;
			EndColExclusive = ColumnCount;
			rowCount = mdata.RowCount;
			var min = double.MaxValue;
			var max = double.MinValue;
			for (var i = 0; i < mdata.RowCount; i++) {
				for (var j = 0; j < mdata.ColumnCount; j++) {
					double v = mdata.Values.Get(i, j);
					if (v < min)
						min = v;
					if (v > max)
						max = v;
				}
			}
			var range = max - min;
			max += 0.02f * range;
			min -= 0.02f * range;
			rowView.TotalMin = min;
			rowView.ZoomMin = min;
			rowView.TotalMax = max;
			rowView.ZoomMax = max;
			columnNames = mdata.ColumnNames.ToArray();
		}

		/// <summary>
		/// Besides storing the width, the setter resizes the first layout column, where the axis
		/// sits.
		/// </summary>
		public int RowHeaderWidth {
			get { return rowHeaderWidth; }
			set {
				rowHeaderWidth = value;
				tableLayoutView.ColumnStyles[0] = new BasicColumnStyle(BasicSizeType.Absolute, rowHeaderWidth);
			}
		}

		/// <summary>
		/// Besides storing the height, the setter resizes the first layout row, which holds the
		/// header. ToView and the header bitmap also read this value.
		/// </summary>
		public virtual int ColumnHeaderHeight {
			get { return columnHeaderHeight; }
			set {
				columnHeaderHeight = value;
				tableLayoutView.RowStyles[0] = new BasicRowStyle(BasicSizeType.Absolute, value);
			}
		}

		/// <summary>
		/// The cached bitmaps have the old size, so they are dropped before the resize repaints.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			InvalidateBackgroundImages();
			base.OnResize(e);
		}

		/// <summary>
		/// Builds a 2×2 grid with the corner at (0,0), the header at (1,0), the axis at (0,1) and
		/// the plot at (1,1). The first row and column have fixed sizes, and the rest fills the
		/// remaining space.
		/// </summary>
		private void InitializeComponent2()
		{
			tableLayoutView = new TableLayoutModel();
			mainView = new ScrollableControlMainViewAux(this);
			rowView = new NumericAxisView();
			columnView = new ScrollableControlColumnViewAux(this);
			cornerView = new BasicControlModel();
			SuspendLayout();
			// 
			// tableLayoutView
			// 
			tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.Absolute, rowHeaderWidth));
			tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.Percent, 100));
			tableLayoutView.Add(mainView, 1, 1);
			tableLayoutView.Add(rowView, 0, 1);
			tableLayoutView.Add(columnView, 1, 0);
			tableLayoutView.Add(cornerView, 0, 0);
			tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.Absolute, columnHeaderHeight));
			tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.Percent, 100));
			// 
			// rowView
			// 
			rowView.Text = "";
			rowView.Positioning = AxisPositioning.Right;
			rowView.Reverse = true;
			rowView.BackColor = Color2.White;
			rowView.Configurable = ConfigurableType.NotConfigurableViaDoubleClickAndContextMenu;
			// 
			// ProfilePlotView
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Inherit;
			tableLayoutControl = BasicControl.CreateControl(tableLayoutView);
			Controls.Add(tableLayoutControl);
			Name = "ProfilePlotView";
			Size = new Size(409, 390);
			ResumeLayout(false);
		}

		public virtual void PaintCornerView(IGraphics g) {
			g.FillRectangle(Brushes2.White, 0, 0, RowHeaderWidth, ColumnHeaderHeight);
		}

		private void InitializeComponent() {
			SuspendLayout();
			// 
			// ProfilePlotView
			// 
			Name = "ProfilePlotView";
			Size = new Size(918, 737);
			ResumeLayout(false);
		}
	}

	/// <summary>
	/// Hosts a ScrollableControlColumnViewAux2 model inside a BasicControl for a
	/// ProfileDefinitionView.
	/// </summary>
	public sealed class ScrollableControlColumnControlAux2 : BasicControl
	{
		public ScrollableControlColumnControlAux2(ProfileDefinitionView main)
		{
			view = new ScrollableControlColumnViewAux2(main);
			Activate(view);
		}
	}

	/// <summary>
	/// Header model that paints the column names and a drag band. Releasing a drag narrows the
	/// parent's column window, and a double-click restores it.
	/// </summary>
	public sealed class ScrollableControlColumnViewAux : BasicControlModel
	{
		private readonly ProfilePlotView main;
		/// <summary>
		/// Partly transparent fill, so names under the band stay readable.
		/// </summary>
		public Color2 IndicatorColor { get; set; } = Color2.FromArgb(100, 251, 173, 73);
		private int indicator1 = -1;
		private int indicator2 = -1;

		public ScrollableControlColumnViewAux(ProfilePlotView main) {
			this.main = main;
		}

		public override void OnPaint(IGraphics g, int width, int height) {
			main.PaintColumnView(g, 0, width);
			if (indicator1 == -1 || indicator2 == -1)
				return;
			PaintIndicator(g, height);
		}

		private void PaintIndicator(IGraphics g, int height) {
			var brush = new Brush2(IndicatorColor);
			var pen = new Pen2(ForeColor);
			var delta = GetDeltaIndicator();
			// A band under 1 px wide is drawn as a single vertical line instead of a rectangle.
			if (delta >= 1) {
				g.FillRectangle(brush, GetMinIndicator(), 0, delta, height - 1);
				g.DrawRectangle(pen, GetMinIndicator(), 0, delta, height - 1);
			}
			else
				g.DrawLine(pen, GetMinIndicator(), 0, GetMinIndicator(), height - 1);
		}

		private float GetDeltaIndicator() {
			if (indicator1 != -1 && indicator2 != -1)
				return Math.Abs(indicator1 - indicator2);
			return 0;
		}

		/// <summary>
		/// Restores the full column range, drops any pending drag and forces both cached views to
		/// rebuild.
		/// </summary>
		public override void OnMouseDoubleClick(BasicMouseEventArgs e) {
			if (!Visible)
				return;
			if (e.IsMainButton) {
				main.StartCol = 0;
				main.EndColExclusive = main.ColumnCount;
				indicator1 = -1;
				indicator2 = -1;
				main.InvalidateBackgroundImages();
				main.Invalidate(true);
			}
		}

		/// <summary>
		/// Both ends start at the press point, so the band has zero width until the mouse moves.
		/// </summary>
		public override void OnMouseIsDown(BasicMouseEventArgs e) {
			if (!Visible)
				return;
			if (e.IsMainButton) {
				indicator1 = e.X;
				indicator2 = indicator1;
			}
		}

		/// <summary>
		/// Clamps the moving end to the range 0 to width+1.
		/// </summary>
		public override void OnMouseDragged(BasicMouseEventArgs e) {
			if (!Visible)
				return;
			if (e.IsMainButton) {
				indicator2 = e.X;
				indicator2 = Math.Max(0, indicator2);
				indicator2 = Math.Min(e.Width + 1, indicator2);
				Invalidate();
			}
		}

		/// <summary>
		/// A main-button drag wider than 2 px converts the band's pixel ends into columns of the
		/// current window. For example, a window of 0..20 at 400 px and a drag from 100 to 300
		/// gives 5..15. The end column is kept at least start+1 and at most the current end. Any
		/// other release only clears the band.
		/// </summary>
		public override void OnMouseIsUp(BasicMouseEventArgs e) {
			if (!Visible)
				return;
			if (indicator1 == -1)
				return;
			if (e.IsMainButton && GetDeltaIndicator() > 2)
			{
				var startCol = ViewToModel(GetMinIndicator(), e.Width);
				var endCol = ViewToModel(GetMaxIndicator(e.Width), e.Width);
				main.StartCol = startCol;
				main.EndColExclusive = Math.Min(main.EndColExclusive, Math.Max(startCol + 1, endCol));
				indicator1 = -1;
				indicator2 = -1;

				main.InvalidateBackgroundImages();
				main.Invalidate(true);
			}
			else {
				indicator1 = -1;
				indicator2 = -1;
				Invalidate();
			}
		}

		/// <summary>
		/// Linear pixel-to-column mapping within the current window, rounded to the nearest column
		/// boundary.
		/// </summary>
		private int ViewToModel(float indi, int width) {
			return (int)Math.Round(main.StartCol + indi / width * (main.EndColExclusive - main.StartCol));
		}

		private float GetMinIndicator() {
			if (indicator1 != -1 && indicator2 != -1)
				return Math.Min(indicator1, indicator2);
			return 0;
		}

		/// <summary>
		/// Without an active drag, this falls back to the last pixel of the given length.
		/// </summary>
		private float GetMaxIndicator(int length) {
			if (indicator1 != -1 && indicator2 != -1)
				return Math.Max(indicator1, indicator2);
			return length - 1;
		}
	}

	/// <summary>
	/// Header model for a ProfileDefinitionView that passes the view's VisibleX offset into its
	/// PaintColumnView.
	/// </summary>
	public sealed class ScrollableControlColumnViewAux2 : BasicControlModel
	{
		private readonly ProfileDefinitionView main;
		public ScrollableControlColumnViewAux2(ProfileDefinitionView main) {
			this.main = main;
		}

		public override void OnPaint(IGraphics g, int width, int height) {
			main.PaintColumnView(g, main.VisibleX, width);
		}
	}
}
