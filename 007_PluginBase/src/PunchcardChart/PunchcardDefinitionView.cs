/*
 * Draws an editable reference profile across evenly spaced columns and lets the user set its
 * values with the mouse. Painting uses two cached bitmaps, one for the column header and one for
 * the main area. Each is built on first paint and thrown away by InvalidateBackgroundImages
 * whenever zoom, scroll offset, size or the profile changes. Clicks and drags near a column's
 * center line turn the mouse y into a data value through the row axis zoom range, write it into
 * ProfilePlotControl and force a rebuild. Init must run after ProfilePlotControl is set, because
 * the column count and names come from its MatrixData.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BaseLib.Forms;
using BaseLib.Forms.Base;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Graph.Axis;
using BaseLibS.Graph.Base;
using BaseLibS.Symbol;

namespace PluginBase.PunchcardChart {
	public class PunchcardDefinitionView : UserControl {
		internal Profile.ProfileControlBase ProfilePlotControl { get; set; }
		private double HorizFactor { get { return columnCount == -1 ? 1 : (double)columnCount / columnCount; } }
		public int TotalWidth { get { return (int)Math.Round((Width - RowHeaderWidth) * HorizFactor); } }
		public int TotalHeight { get { return (int)Math.Round(1.0 * (Height - ColumnHeaderHeight)); } }


		private string[] columnNames;
		/// <summary>
		/// Stays -1 until Init runs; the grid and name painters return early while it holds this
		/// value.
		/// </summary>
		private int columnCount = -1;
		/// <summary>
		/// This one style is applied to every profile that PaintProfiles draws.
		/// </summary>
		public SymbolLineProperties defaultProperties = new SymbolLineProperties(new SymbolProperties(Color2.Red, 7, 9, false), new LineProperties(Color2.Orange, 2, DashStyle2.Solid));
		private Bitmap columnViewBuffer;
		private Bitmap mainViewBuffer;
		private int visibleX;
		private int visibleY;
		private TableLayoutPanel tableLayoutPanel2;
		private ScrollableControlMainControlAux2 mainView;
		public NumericAxisView rowView;
		private ScrollableControlColumnControlAux2 columnView;
		private Panel cornerView;
		
		public event EventHandler SelectionChanged;
		
		public PunchcardDefinitionView() {
			InitializeComponent();
			ResizeRedraw = true;
			// Zooming the axis changes the mapping from value to pixel, so the cached bitmaps must
			// be dropped.
			rowView.OnZoomChange += rowView_OnZoomChange;
		}

		private void rowView_OnZoomChange(object source, double min, double max) {
			InvalidateBackgroundImages();
			Invalidate(true);
		}

		internal void FireSelectionChanged() {
			if (SelectionChanged != null) {
				SelectionChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// A main-button click stores the value under the cursor for the hit column; any other
		/// button stores NaN, which removes that column's point.
		/// </summary>
		public void OnMouseClickMainView(BasicMouseEventArgs e) {
			int col = GetSingleColumnIndex(e.X);
			if (col >= 0) {
				ProfilePlotControl.SetReferenceProfileAt(col, e.IsMainButton ? ToModel(e.Y) : float.NaN);
				InvalidateBackgroundImages();
				Invalidate(true);
			}
		}

		public void OnMouseDraggedMainView(BasicMouseEventArgs e) {
			int col = GetSingleColumnIndex(e.X);
			if (col >= 0) {
				ProfilePlotControl.SetReferenceProfileAt(col, ToModel(e.Y));
				InvalidateBackgroundImages();
				Invalidate(true);
			}
		}

		/// <summary>
		/// Splits VisibleWidth evenly into columns and accepts x only within 4 pixels of the
		/// column's center. Example: width 400 and 4 columns give colWidth 100. x=148 falls in
		/// column 1, whose center is 150, so it returns 1. x=140 is 10 pixels away and returns -1.
		/// </summary>
		private int GetSingleColumnIndex(int x) {
			double colWidth = (double)VisibleWidth / columnCount;
			int col = (int)(x / colWidth);
			if (col < 0 || col >= columnCount) {
				return -1;
			}
			int center = (int)((col + 0.5) * colWidth);
			if (Math.Abs(center - x) > 4) {
				return -1;
			}
			return col;
		}

		public void PaintMainView(IGraphics g, int x, int y, int width, int height) {
			// The cached image is reused as it is until InvalidateBackgroundImages clears it;
			// CreateMainViewBitmap does not use x and y for drawing.
			if (mainViewBuffer == null) {
				CreateMainViewBitmap(x, y, width, height);
			}
			g.DrawImageUnscaled(mainViewBuffer.ToBitmap2(), 0, 0);
		}


		/// <summary>
		/// Only blanks the header area; y is not used.
		/// </summary>
		public void PaintRowView(IGraphics g, int y, int height) {
			Brush2 br = new Brush2(Color2.White);
			g.FillRectangle(br, 0, 0, RowHeaderWidth, height);
		}
		public void PaintColumnView(IGraphics g, int x, int width) {
			if (columnViewBuffer == null) {
				CreateColumnViewBitmap(x, width);
			}
			g.DrawImageUnscaled(columnViewBuffer.ToBitmap2(), 0, 0);
		}
		public void CreateMainViewBitmap(int x, int y, int width, int height) {
			if (mainViewBuffer != null) {
				mainViewBuffer.Dispose();
			}
			mainViewBuffer = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(mainViewBuffer);
			CGraphics gcol = new CGraphics(g);
			Brush2 br = new Brush2(Color2.White);
			gcol.FillRectangle(br, 0, 0, width, height);

			// Grid lines go first so that the profile is drawn on top of them.
			PaintGridLines(gcol, width, height);
			PaintProfiles(gcol, width);
		}

		/// <summary>
		/// Draws one segment between neighboring column centers. If exactly one end is NaN, only a
		/// short horizontal stub is drawn at the defined end. If both ends are NaN, nothing is
		/// drawn. Example: x1=50, x2=150 gives eps = min(8, 49) = 8.
		/// </summary>
		private void PaintProfile(IGraphics g, float p1, float p2, int x1, int x2, Pen2 p) {
			int eps;
			if (!float.IsNaN(p1) && !float.IsNaN(p2)) {
				int y1 = ToView(p1);
				int y2 = ToView(p2);
				g.DrawLine(p, x1, y1, x2, y2);
			} else {
				eps = Math.Min(8, (x2 - x1) / 2 - 1);
				if (!float.IsNaN(p1)) {
					int y = ToView(p1);
					g.DrawLine(p, x1, y, x1 + eps, y);
				} else if (!float.IsNaN(p2)) {
					int y = ToView(p2);
					g.DrawLine(p, x2 - eps, y, x2, y);
				}
			}
		}

		/// <summary>
		/// Maps a value to pixel y in the area below the column header, with Min at the bottom and
		/// Max at the top. Example: Height 440, header 40, range 0..10; p=2.5 gives 400 - 0.25*400
		/// = 300.
		/// </summary>
		private int ToView(float p) {
			return (int)(Height - ColumnHeaderHeight - (p - Min) / (Max - Min) * (Height - ColumnHeaderHeight));
		}

		/// <summary>
		/// Inverse of ToView. In the same example, y=300 gives 0 + 100/400*10 = 2.5.
		/// </summary>
		private float ToModel(int y) {
			return Min + (float)(Height - ColumnHeaderHeight - y) / (Height - ColumnHeaderHeight) * (Max - Min);
		}

		/// <summary>
		/// The mapping follows the axis zoom range, not its total range.
		/// </summary>
		private float Min { get { return (float)rowView.ZoomMin; } }
		private float Max { get { return (float)rowView.ZoomMax; } }

		/// <summary>
		/// Draws lines between each pair of neighboring columns, skipped when the line width is 0.
		/// It then draws symbols at each non-NaN column center; a negative symbol type draws none.
		/// </summary>
		private void PaintProfile(IGraphics g, int width, Color2 lineColor, Color2 symbolColor, SymbolLineProperties slp) {

			int w = slp.LineProperties.Width;
			Pen2 p = new Pen2(lineColor, w);
			Pen2 pe = new Pen2(symbolColor);
			Brush2 fi = new Brush2(symbolColor);

			double colWidth = (double)width / columnCount;
			if (w > 0) {
				for (int col = 0; col < columnCount - 1; col++) {
					int c1 = (int)((col + 0.5) * colWidth);
					int c2 = (int)((col + 1.5) * colWidth);
					PaintProfile(g, ProfilePlotControl.GetReferenceProfileAt(col), ProfilePlotControl.GetReferenceProfileAt(col + 1), c1, c2, p);
				}
			}
			for (int col = 0; col < columnCount; col++) {
				int center = (int)((col + 0.5) * colWidth);
				float v = ProfilePlotControl.GetReferenceProfileAt(col);
				if (float.IsNaN(v)) {
					continue;
				}
				int type = slp.SymbolProperties.Type;
				if (type < 0) {
					continue;
				}
				int y = ToView(v);
				SymbolType.allSymbols[type].Draw(slp.SymbolProperties.Size, center, y, g, pe, fi);
			}
		}

		/// <summary>
		/// Loops once per matrix row; each pass draws the reference profile from ProfilePlotControl
		/// with defaultProperties.
		/// </summary>
		private void PaintProfiles(IGraphics g, int width) {
			if (ProfilePlotControl == null) {
				return;
			}
			var mdata = ProfilePlotControl.MatrixData;
			for (int row = 0; row < mdata.RowCount; row++) {
				SymbolLineProperties slp = defaultProperties;
				PaintProfile(g, width, slp.LineProperties.Color, slp.SymbolProperties.Color, slp);
			}
		}

		private void PaintGridLines(IGraphics g, int width, int height) {
			Pen2 p = Pens2.LightGray;
			if (columnCount == -1) {
				return;
			}
			// Skips grid lines when columns are narrow. eps is the rounded column width minus 3,
			// capped at 10, and must be at least 2. Example: width 20 over 5 columns gives 4 - 3 =
			// 1, so no lines are drawn.
			int eps = (int)Math.Round(width / (double)columnCount) - 3;
			eps = Math.Min(eps, 10);
			if (eps < 2) {
				return;
			}
			double colWidth = (double)width / columnCount;
			for (int i = 0; i < columnCount; i++) {
				int c = (int)((i + 0.5) * colWidth);
				g.DrawLine(p, c, 0, c, height);
			}
		}

		public void CreateColumnViewBitmap(int x, int width) {
			if (columnViewBuffer != null) {
				columnViewBuffer.Dispose();
			}
			columnViewBuffer = new Bitmap(width, ColumnHeaderHeight);
			Graphics g = Graphics.FromImage(columnViewBuffer);
			CreateColumnViewBitmap(new CGraphics(g), x, width);
		}
		/// <summary>
		/// Shared by the bitmap path and PDF export, so it paints only through IGraphics;
		/// antialiasing is on just while names are drawn.
		/// </summary>
		public void CreateColumnViewBitmap(IGraphics g, int x, int width) {
			Brush2 br = new Brush2(Color2.White);
			g.FillRectangle(br, 0, 0, width, ColumnHeaderHeight);
			g.SmoothingMode = SmoothingMode2.AntiAlias;

			PaintColumnNames(g, width);

			g.SmoothingMode = SmoothingMode2.Default;
		}

		private void PaintColumnNames(IGraphics g, int width) {
			if (columnCount == -1 || ProfilePlotControl == null) {
				return;
			}
			// The font size is the rounded column width minus 3, capped at
			// ProfilePlotControl.fontSize; below 2, no names are drawn. Each name starts left of
			// its column center by 0.6 of the font height.
			int eps = (int)Math.Round(width / (double)columnCount) - 3;
			eps = Math.Min(eps, ProfilePlotControl.fontSize);
			if (eps < 2) {
				return;
			}
			StringFormat2 f = new StringFormat2(true);
			Font2 f2 = new Font2("Arial", eps, FontStyle2.Regular);
			double colWidth = (double)width / columnCount;
			for (int col = 0; col < columnCount; col++) {
				int c = (int)((col + 0.5) * colWidth) - (int)(0.6f * f2.Height);
				string s = columnNames[col];
				Brush2 b = new Brush2(ProfilePlotControl.GetColumnColor(col));
				g.DrawString(s, f2, b, new Point2(c, 0), f);
			}
		}

		/// <summary>
		/// Disposes and nulls both caches so the next paint rebuilds them from the current state.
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
		/// Paints corner-free row, column and main panels into the PDF, setting a clipping mask
		/// before each one.
		/// </summary>
		public void ExportPdf(string filename) {
			BaseLib.Graphic.PdfGraphics g = new BaseLib.Graphic.PdfGraphics(filename, Width, Height);
			g.SetClippingMask(Width - RowHeaderWidth, Height, RowHeaderWidth, 0);
			CreateColumnViewBitmap(g, VisibleX, Width - RowHeaderWidth);
			g.SetClippingMask(Height - ColumnHeaderHeight, ColumnHeaderHeight, 0, ColumnHeaderHeight);
			PaintRowView(g, VisibleY, Height);
			g.SetClippingMask(Width, Height, RowHeaderWidth, ColumnHeaderHeight);
			PaintMainView(g, VisibleX, VisibleY, Width, Height);
			g.Dispose();
		}

		/// <summary>
		/// Sets both the total and zoom axis ranges to min..max, so ToView and ToModel start
		/// unzoomed.
		/// </summary>
		public void Init(float min, float max) {
			var mdata = ProfilePlotControl.MatrixData;
			columnCount = mdata.ColumnCount;
			rowView.TotalMin = min;
			rowView.ZoomMin = min;
			rowView.TotalMax = max;
			rowView.ZoomMax = max;
			columnNames = mdata.ColumnNames.ToArray();
		}

		/// <summary>
		/// A new offset drops the caches and repaints the panels that scroll horizontally: the main
		/// view and the column header.
		/// </summary>
		public int VisibleX {
			get { return visibleX; }
			set {
				visibleX = value;
				InvalidateBackgroundImages();
				mainView.Invalidate(true);
				columnView.Invalidate(true);
			}
		}

		/// <summary>
		/// Repaints the main view and the row axis, which scroll vertically.
		/// </summary>
		public int VisibleY {
			get { return visibleY; }
			set {
				visibleY = value;
				InvalidateBackgroundImages();
				mainView.Invalidate(true);
				rowView.Invalidate();
			}
		}

		public int RowHeaderWidth {
			get { return rowHeaderWidth; }
			set {
				rowHeaderWidth = value;
				// Keeps the layout's first column as wide as the header.
				tableLayoutPanel2.ColumnStyles[0] = new ColumnStyle(SizeType.Absolute, rowHeaderWidth);
			}
		}

		private int rowHeaderWidth = 40;
		protected int columnHeaderHeight = 40;
		public virtual int ColumnHeaderHeight {
			get { return columnHeaderHeight; }
			set {
				columnHeaderHeight = value;
				// Keeps the layout's first row as tall as the header.
				tableLayoutPanel2.RowStyles[0] = new RowStyle(SizeType.Absolute, value);
			}
		}

		public int VisibleWidth { get { return mainView.Width; } }
		public int VisibleHeight { get { return mainView.Height; } }
		protected override void OnResize(EventArgs e) {
			// Clamps each offset to 0..(total - visible - 1); when the content fits, the upper
			// bound is negative and the offset becomes 0. Going through the setters also
			// invalidates and repaints.
			VisibleX = Math.Max(0, Math.Min(VisibleX, TotalWidth - VisibleWidth - 1));
			VisibleY = Math.Max(0, Math.Min(VisibleY, TotalHeight - VisibleHeight - 1));
			InvalidateBackgroundImages();
			base.OnResize(e);
		}

		public virtual void PaintCornerView(IGraphics g) {
			g.FillRectangle(Brushes2.White, 0, 0, RowHeaderWidth, ColumnHeaderHeight);
		}

		/// <summary>
		/// Builds a 2x2 table: corner at top left, column names at top right, row axis at bottom
		/// left and main view at bottom right. The first row and column take the header sizes, and
		/// the main cell fills the rest.
		/// </summary>
		private void InitializeComponent() {
			tableLayoutPanel2 = new TableLayoutPanel();
			mainView = new ScrollableControlMainControlAux2(this);
			rowView = new NumericAxisView();
			columnView = new ScrollableControlColumnControlAux2(this);
			cornerView = new Panel();
			tableLayoutPanel2.SuspendLayout();
			SuspendLayout();

			tableLayoutPanel2.ColumnCount = 2;
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, rowHeaderWidth));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel2.Controls.Add(mainView, 1, 1);
			tableLayoutPanel2.Controls.Add(BasicControl.CreateControl(rowView), 0, 1);
			tableLayoutPanel2.Controls.Add(columnView, 1, 0);
			tableLayoutPanel2.Controls.Add(cornerView, 0, 0);
			tableLayoutPanel2.Dock = DockStyle.Fill;
			tableLayoutPanel2.Location = new Point(0, 0);
			tableLayoutPanel2.Margin = new Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 2;
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, columnHeaderHeight));
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel2.Size = new Size(391, 372);
			tableLayoutPanel2.TabIndex = 0;

			mainView.Dock = DockStyle.Fill;
			mainView.Location = new Point(40, 40);
			mainView.Margin = new Padding(0);
			mainView.Name = "mainView";
			mainView.Size = new Size(351, 332);
			mainView.TabIndex = 0;
			mainView.Text = "scrollableControlView1";

			rowView.Text = "";
			rowView.Positioning = AxisPositioning.Left;
			rowView.Reverse = true;
			rowView.BackColor = Color2.White;
			rowView.Configurable = ConfigurableType.No;

			columnView.Dock = DockStyle.Fill;
			columnView.Location = new Point(40, 0);
			columnView.Margin = new Padding(0);
			columnView.Name = "columnView";
			columnView.Size = new Size(351, 40);
			columnView.TabIndex = 2;
			columnView.Text = "scrollableControlColumnView1";

			cornerView.Dock = DockStyle.Fill;
			cornerView.Location = new Point(0, 0);
			cornerView.Margin = new Padding(0);
			cornerView.Name = "cornerView";
			cornerView.Size = new Size(40, 40);
			cornerView.TabIndex = 3;
			cornerView.Text = "scrollableControlCornerView1";

			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(tableLayoutPanel2);
			Name = "ProfileDefinitionView";
			Size = new Size(409, 390);
			tableLayoutPanel2.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
