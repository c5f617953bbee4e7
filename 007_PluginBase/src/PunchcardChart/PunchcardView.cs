/*
 * Draws a punchcard-style profile plot: each row of the matrix data in
 * ProfilePlotControl.plotResult is drawn as a polyline across the columns, with optional symbols,
 * per-column box plots and column labels. The control lays out four areas in a 2×2 grid: a corner,
 * a header of column names, a numeric value axis (rowView) whose zoom range sets the vertical
 * scale, and the main plot. Init must run before painting or selecting, because it sets the row
 * and column counts, the visible column window and the axis range. For screen painting, the static
 * parts of the header and plot are cached in bitmaps that are thrown away on zoom, resize or
 * column-range changes, while any other IGraphics target is drawn directly. Clicks in the plot
 * select the nearest row, and dragging in the header narrows the visible column window through
 * ScrollableControlColumnViewAux.
 */
using BaseLib.Forms;
using BaseLib.Forms.Base;
using BaseLib.Graphic;
using PerseusApi.Matrix;
using BaseLibS.Drawing;
using BaseLibS.Graph.Base;
using BaseLibS.Num;
using BaseLibS.Num.Vector;
using BaseLibS.Symbol;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace PluginBase.PunchcardChart {
    /// <summary>
    /// User control that implements IMainView so that the auxiliary header and main-view models can
    /// call back into it for painting, invalidation and the visible column window.
    /// </summary>
    public class PunchcardView : UserControl, IMainView {

        private string[] columnNames;
        /// <summary>
        /// Cached renderings of the header and of the grid, profiles and boxes. Null means the
        /// buffer must be rebuilt on the next screen paint.
        /// </summary>
        private Bitmap columnViewBuffer;
        private Bitmap mainViewBuffer;

        /// <summary>
        /// Per-row and per-column selection flags, indexed by row or column number. Null means
        /// nothing has been selected since Init or since the last reset.
        /// </summary>
        private bool[] selection;
        private bool[] columnSelection;

        private static readonly Brush2 selectColBrush = Brushes2.Chocolate;

        /// <summary>
        /// Optional per-row style lookup. When it is null, every row falls back to
        /// defaultProperties.
        /// </summary>
        public GetSymbolLineProperties getPointProperties;

        /// <summary>
        /// Visible column window [StartCol, EndColExclusive). All x positions divide the available
        /// width by its length, so it must hold at least one column.
        /// </summary>
        public int StartCol { get; set; }

        public int EndColExclusive { get; set; }

        public int StartColGene { get; set; }

        public int EndColExclusiveGene { get; set; }

        internal PunchcardControl ProfilePlotControl { get; set; }

        public Color2 SelectionColor => ProfilePlotControl.SelectionColor;

        /// <summary>
        /// Exposes the column selection as ascending column indices and accepts it back in the same
        /// form.
        /// </summary>
        public int[] ColumnSelection {
            get {
                if (columnSelection == null) {
                    return new int[0];
                } else {
                    List<int> list = new List<int>();
                    for (int i = 0; i < columnSelection.Length; i++) {
                        if (columnSelection[i]) {
                            list.Add(i);
                        }
                    }
                    return list.ToArray();
                }
            }
            set {
                // Before Init, ColumnCount is still -1 and assignments are ignored. Afterwards,
                // each index must lie in [0, ColumnCount). Unlike SetSelection, this setter
                // neither repaints nor raises SelectionChanged.
                if (ColumnCount < 0) {
                    return;
                }
                columnSelection = new bool[ColumnCount];
                foreach (int ind in value) {
                    columnSelection[ind] = true;
                }
            }
        }


        /// <summary>
        /// Row selection as ascending row indices. The getter returns an empty array until
        /// something has been selected.
        /// </summary>
        public int[] Selection {
            get {
                if (selection == null) {
                    return new int[0];
                } else {
                    List<int> list = new List<int>();
                    for (int i = 0; i < selection.Length; i++) {
                        if (selection[i]) {
                            list.Add(i);
                        }
                    }
                    return list.ToArray();
                }
            }
            set {
                // Ignored until Init has set rowCount. This setter replaces the whole selection
                // and, like ColumnSelection, does not fire SelectionChanged or invalidate.
                if (rowCount < 0) {
                    return;
                }
                selection = new bool[rowCount];
                foreach (int ind in value) {
                    selection[ind] = true;
                }
            }
        }

        /// <summary>
        /// -1 marks the state before Init. Selection code and several painters check for this value
        /// and do nothing while it holds.
        /// </summary>
        private int rowCount = -1;
        public int ColumnCount { get; private set; } = -1;

        public SymbolLineProperties defaultProperties = new SymbolLineProperties(
            new SymbolProperties(Color2.DarkGray, 7, 0, false), new LineProperties(Color2.DarkGray, 1, DashStyle2.Solid));
        #region user interface

        public event EventHandler SelectionChanged;


        private int rowHeaderWidth = 40;

        protected int columnHeaderHeight = 80;

        #endregion

        #region initialization

        public PunchcardView() {
            InitializeComponent2();
            ResizeRedraw = true;
            rowView.OnZoomChange += new ZoomChangeHandler(rowView_OnZoomChange);
        }

        /// <summary>
        /// A change of the value-axis zoom changes every y position, so both cached bitmaps are
        /// discarded before the repaint.
        /// </summary>
        private void rowView_OnZoomChange(object source, double min, double max) {
            InvalidateBackgroundImages();
            Invalidate(true);
        }



        internal void FireSelectionChanged() {
            SelectionChanged?.Invoke(this, new EventArgs());
        }

        #endregion
        #region mouse events
        /// <summary>
        /// Hit tests in a fixed order. First a dot within 2 pixels of a column centre, then a line
        /// segment between two neighbouring columns. If neither hits a row, the selection is
        /// cleared unless Ctrl is held.
        /// </summary>
        public void OnMouseClickMainView(BasicMouseEventArgs e) {
            int ind = GetSingleColumnIndex(e.X, e.Width);
            if (ind >= 0) {
                SelectSingleColumn(ind, e.Y);
                return;
            }
            ind = GetPairColumnIndex(e.X, e.Width);
            if (ind >= 0) {
                if (SelectPairColumn(ind, e.X, e.Y, e.Width)) {
                    return;
                }
            }
            bool add = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            if (!add) {
                ProfilePlotControl.ClearSelectionButtonClick();
            }
        }

        /// <summary>
        /// Finds the row whose segment between columns index and index+1 passes closest to the
        /// click vertically. A row is selected only if that distance is at most 2 pixels. Returns
        /// false when nothing is that close, so the caller goes on to clear the selection.
        /// </summary>
        private bool SelectPairColumn(int index, int x, int y, int width) {
            double w = (double)width / (EndColExclusive - StartCol);
            IMatrixData mdata = ProfilePlotControl.plotResult.matrixData;
            int minValue = int.MaxValue;
            int minInd = -1;
            for (int i = 0; i < rowCount; i++) {
                double v1 = mdata.Values.Get(i, index);
                double v2 = mdata.Values.Get(i, index + 1);
                if (double.IsNaN(v1) || double.IsNaN(v2)) {
                    continue;

                }
                // Segment end points are the centres of the two columns. With w = 100 and StartCol
                // = 0, index 1 gives x1 = 150 and x2 = 250.
                int x1 = (int)((index - StartCol + 0.5) * w);
                int x2 = (int)((index - StartCol + 1.5) * w);

                // Linear interpolation of the row's value at the click x. A click at x = 200
                // between x1 = 150 and x2 = 250 gives 0.5·v1 + 0.5·v2.
                double valueAtY = ((float)(x - x1) / (x2 - x1)) * v2 + ((float)(x2 - x) / (x2 - x1)) * v1;
                int curY = ToView(valueAtY);

                int curDist = Math.Abs(curY - y);
                if (curDist < minValue) {
                    minValue = curDist;
                    minInd = i;
                }
            }
            if (minValue <= 2 && minInd >= 0) {
                SelectIndex(minInd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Among rows with a value in this column, picks the one whose dot lies vertically nearest
        /// to y. It selects that row only when the distance is at most 2 pixels.
        /// </summary>
        private void SelectSingleColumn(int index, int y) {
            IMatrixData mdata = ProfilePlotControl.plotResult.matrixData;
            int minValue = int.MaxValue;
            int minInd = -1;
            for (int i = 0; i < rowCount; i++) {
                double v = mdata.Values.Get(i, index);
                if (double.IsNaN(v)) {
                    continue;
                }
                int curY = ToView(v);
                int curDist = Math.Abs(curY - y);
                if (curDist < minValue) {
                    minValue = curDist;
                    minInd = i;
                }
            }
            if (minValue <= 2 && minInd >= 0) {
                SelectIndex(minInd);
            }
        }

        /// <summary>
        /// Holding Ctrl adds the row to the current selection. Otherwise the row replaces it.
        /// </summary>
        private void SelectIndex(int minInd) {
            bool add = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            SetSelection(new[] { minInd }, add);

        }

        /// <summary>
        /// Returns the visible column whose centre lies within 2 pixels of x, or -1. With width 400
        /// and 4 visible columns from 0, w = 100. x = 152 gives index 1, dot at 150, distance 2, so
        /// the result is 1. x = 155 gives -1.
        /// </summary>
        private int GetSingleColumnIndex(int x, int width) {
            double w = (double)width / (EndColExclusive - StartCol);
            int index = (int)(x / w) + StartCol;
            if (index < StartCol || index >= EndColExclusive) {
                return -1;
            }
            int dotPos = (int)((index - StartCol + 0.5) * w);
            if (Math.Abs(dotPos - x) <= 2) {
                return index;
            }
            return -1;
        }

        /// <summary>
        /// Returns the left column of the segment under x by shifting x half a column left. With w
        /// = 100, x = 210 gives (210 − 50) / 100 = 1.6, truncated to 1, which is the segment from
        /// column 1 to column 2. The last visible column has no right neighbour, so it is excluded.
        /// </summary>
        private int GetPairColumnIndex(int x, int width) {
            double w = (double)width / (EndColExclusive - StartCol);
            int index = (int)((x - 0.5 * w) / w) + StartCol;
            if (index < StartCol || index >= EndColExclusive - 1) {
                return -1;
            }
            return index;
        }
        #endregion

        public void PaintMainView(IGraphics g, int x, int y, int width, int height) {
            if (width <= 0 || height <= 0) {
                return;
            }
            // Anything other than CGraphics, such as an export target, is drawn as vectors without
            // the bitmap cache.
            bool pdf = !(g is CGraphics);
            if (pdf) {
                CreateMainViewVector(g, x, y, width, height);
            } else {
                if (mainViewBuffer == null) {
                    CreateMainViewBitmap(x, y, width, height);
                }
                // Layering order: white background, column highlights, the cached bitmap, then the
                // selected rows. The new Bitmap is transparent where nothing was drawn, so
                // highlights show through. Selected rows are drawn on top each time, so a
                // selection change needs no rebuild.
                g.FillRectangle(Brushes2.White, 0, 0, width, height);
                PaintColSelection(g, width, height);
                g.DrawImageUnscaled(mainViewBuffer.ToBitmap2(), 0, 0);
                PaintProfilesSelection(g, width);
            }
        }

        public void PaintRowView(IGraphics g, int y, int height) {
            if (height <= 0) {
                return;
            }
            // The row header only gets a white background. The value axis itself is drawn by
            // rowView.
            Brush2 gray = new Brush2(Color2.White);
            g.FillRectangle(gray, 0, 0, RowHeaderWidth, height);
        }

        public void PaintColumnView(IGraphics g, int x, int width) {
            if (width <= 0) {
                return;
            }
            bool pdf = !(g is CGraphics);
            if (pdf) {
                CreateColumnViewVector(g, x, width);
            } else {
                if (columnViewBuffer == null) {
                    CreateColumnViewBitmap(x, width);
                }
                g.DrawImageUnscaled(columnViewBuffer.ToBitmap2(), 0, 0);
            }
        }

        /// <summary>
        /// Paints the same layers as the cached screen path, but directly onto g.
        /// </summary>
        public void CreateMainViewVector(IGraphics g, int x, int y, int width, int height) {
            Brush2 gray = new Brush2(Color2.White);
            g.FillRectangle(gray, 0, 0, width, height);
            PaintColSelection(g, width, height);
            PaintGridLines(g, width, height);
            PaintProfiles(g, width);
            if (ProfilePlotControl != null && ProfilePlotControl.ShowBoxPlots) {
                PaintBoxes(g, width);
            }
            PaintProfilesSelection(g, width);
        }


        /// <summary>
        /// Rebuilds the main-view cache with grid lines, all profiles and, if enabled, box plots.
        /// Column highlights and the selection are left out because PaintMainView draws them
        /// separately.
        /// </summary>
        public void CreateMainViewBitmap(int x, int y, int width, int height) {
            mainViewBuffer?.Dispose();
            mainViewBuffer = new Bitmap(width, height);
            Graphics ggg = Graphics.FromImage(mainViewBuffer);
            ggg.SmoothingMode = SmoothingMode.AntiAlias;
            CGraphics g = new CGraphics(ggg);
            PaintGridLines(g, width, height);
            PaintProfiles(g, width);
            if (ProfilePlotControl != null && ProfilePlotControl.ShowBoxPlots) {
                PaintBoxes(g, width);
            }
            ggg.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Draws one segment between two neighbouring column values. If exactly one value is NaN,
        /// it draws a short horizontal stub at the known end, pointing toward the missing one. If
        /// both are NaN, it draws nothing.
        /// </summary>
        private void PaintProfile(IGraphics g, double p1, double p2, int x1, int x2, int row1, int row2, Pen2 p) {
            if (!(double.IsNaN(p1) || double.IsNaN(p2))) {
                int y1 = ToView(p1);
                int y2 = ToView(p2);
                g.DrawLine(p, x1, y1, x2, y2);
            } else {
                // The stub is at most 8 pixels and never reaches the middle of the gap. With x1 =
                // 150 and x2 = 250, len = min(8, 49) = 8.
                int len = Math.Min(8, (x2 - x1) / 2 - 1);

                if (!double.IsNaN(p1)) {
                    int y = ToView(p1);
                    g.DrawLine(p, x1, y, x1 + len, y);
                } else if (!double.IsNaN(p2)) {
                    int y = ToView(p2);
                    g.DrawLine(p, x2 - len, y, x2, y);
                }
            }
        }

        /// <summary>
        /// Maps a data value to a y pixel over the area below the column header, with Min at the
        /// bottom and Max at the top. With Height 400, header 80, Min 0 and Max 10, p = 5 gives 400
        /// − 80 − 160 = 160. It uses the control's full Height, not the main view's own height.
        /// </summary>
        private int ToView(double p) {
            return (int)(Height - ColumnHeaderHeight - ((p - Min) / (Max - Min) * (Height - ColumnHeaderHeight)));
        }

        /// <summary>
        /// The vertical scale follows the current zoom of the value axis, not the full data range.
        /// </summary>
        public float Min => (float)rowView.ZoomMin;

        public float Max => (float)rowView.ZoomMax;

        /// <summary>
        /// Draws one row: line segments between neighbouring visible columns when the line width is
        /// positive, then a symbol at each non-NaN value. A negative symbol type or a non-positive
        /// size suppresses the symbols.
        /// </summary>
        private void PaintProfile(IGraphics g, int width, BaseVector profile, Color2 lineColor, Color2 symbolColor, SymbolLineProperties slp) {
            int w = slp.LineProperties.Width;
            Pen2 linePen = new Pen2(lineColor, w);
            Pen2 symbolPen = new Pen2(symbolColor);
            Brush2 symbolBrush = new Brush2(symbolColor);
            double x = (double)width / (EndColExclusive - StartCol);
            double xGene = (double)width / (EndColExclusiveGene - StartColGene);
            if (w > 0) {
                for (int i = StartCol; i < EndColExclusive - 1; i++) {
                    for (int c = StartCol; c < EndColExclusive - 1; c++) {
                        int x1 = (int)((i - StartCol + 0.5) * x);
                        int x2 = (int)((i - StartCol + 1.5) * x);
                        int xgene1 = (int)((c - StartCol + 0.5) * xGene);
                        int xgene2 = (int)((c - StartCol + 1.5) * xGene);
                        PaintProfile(g, profile[i], profile[i + 1], x1, x2, xgene1, xgene2, linePen);
                    }
                }
            }
            for (int i = StartCol; i < EndColExclusive; i++) {
                int x1 = (int)((i - StartCol + 0.5) * x);
                double y1 = profile[i];
                if (double.IsNaN(y1)) {
                    continue;
                }
                int symbolType = slp.SymbolProperties.Type;
                if (symbolType < 0) {
                    continue;
                }

                int p1 = ToView(y1);
                SymbolType st = SymbolType.allSymbols[symbolType];
                int symbolSize = slp.SymbolProperties.Size;
                if (symbolSize > 0) {
                    st.Draw(symbolSize, x1, p1, g, symbolPen, symbolBrush);
                }
            }
        }

        /// <summary>
        /// Draws a box plot per visible column from the five values in plotResult.boxValues, in the
        /// column's colour. Columns whose first value is NaN are skipped.
        /// </summary>
        private void PaintBoxes(IGraphics g, int width) {
            if (ProfilePlotControl == null) {
                return;
            }
            int x = ColumnCount;
            if (x == -1) {
                return;
            }
            // Boxes are skipped entirely when a column is narrower than about 5 pixels. The size
            // is the rounded column width minus 3, capped at fontSize, and must be at least 2. The
            // size serves only as this gate.
            int size = (int)Math.Round((double)width / (EndColExclusive - StartCol)) - 3;
            size = Math.Min(size, ProfilePlotControl.fontSize);
            if (size < 2) {
                return;
            }
            double w = (double)width / (EndColExclusive - StartCol);
            float[][] boxData = ProfilePlotControl.plotResult.boxValues;
            for (int i = StartCol; i < EndColExclusive; i++) {
                Pen2 pen = new Pen2(ProfilePlotControl.GetColumnColor(i), (float)ProfilePlotControl.plotResult.boxPlotLineWidth);
                float[] values = boxData[i];
                if (float.IsNaN(values[0])) {
                    continue;
                }
                float[] valuesView = ToView(values);
                // The box spans 0.3 to 0.7 of the column width, and the vertical strokes sit at
                // the column centre.
                int x1 = (int)((i - StartCol + 0.3) * w);
                int x2 = (int)((i - StartCol + 0.5) * w);
                int x3 = (int)((i - StartCol + 0.7) * w);
                // In view coordinates, values 3 and 1 bound the rectangle, value 2 is a crossbar,
                // values 0 and 4 are end caps, and vertical lines join 0 to 1 and 3 to 4.
                g.DrawRectangle(pen, x1, valuesView[3], x3 - x1, valuesView[1] - valuesView[3]);
                g.DrawLine(pen, x1, valuesView[2], x3, valuesView[2]);

                g.DrawLine(pen, x1, valuesView[0], x3, valuesView[0]);
                g.DrawLine(pen, x1, valuesView[4], x3, valuesView[4]);


                g.DrawLine(pen, x2, valuesView[0], x2, valuesView[1]);
                g.DrawLine(pen, x2, valuesView[3], x2, valuesView[4]);
            }
        }

        private float[] ToView(IList<float> x) {
            float[] result = new float[x.Count];
            for (int i = 0; i < x.Count; i++) {
                result[i] = ToView(x[i]);
            }
            return result;
        }


        /// <summary>
        /// Paints every row in the order set by GetPaintIndices, so that rows sharing a style are
        /// drawn together.
        /// </summary>
        private void PaintProfiles(IGraphics g, int width) {
            
            if (ProfilePlotControl == null) {
                return;
            }
            IMatrixData mdata = ProfilePlotControl.plotResult.matrixData;


            var paintIndices = GetPaintIndices(mdata);
            foreach (var curIndices in paintIndices) {
                foreach (var i in curIndices) {
                var slp = getPointProperties?.Invoke(i) ?? defaultProperties;
                PaintProfile(g, width, mdata.Values.GetRow(i), slp.LineProperties.Color, slp.SymbolProperties.Color, slp);
            }
            
        }

        }

        /// <summary>
        /// Groups row indices by their (line colour, symbol colour) pair and returns the groups
        /// largest first. Smaller groups are therefore drawn later and end up on top of the
        /// dominant colours.
        /// </summary>
        private IEnumerable<int[]> GetPaintIndices(IMatrixData mdata) {
            var indexSets = new Dictionary<Tuple<Color2,Color2>,List<int>>();
            for (int i = 0; i < mdata.RowCount; i++) {
                SymbolLineProperties slp = getPointProperties?.Invoke(i) ?? defaultProperties;
                var lc = slp.LineProperties.Color;
                var sc = slp.SymbolProperties.Color;
                var key = new Tuple<Color2, Color2>(lc, sc);
                if (!indexSets.ContainsKey(key)) {
                    indexSets.Add(key, new List<int>());
                }
                indexSets[key].Add(i);
            }
            var indexLsts = indexSets.Values.ToArray();
            int[] lens = new int[indexLsts.Length]; // plot larger sets first
            for (int i = 0; i < lens.Length; i++) {
                lens[i] = indexLsts[i].Count;
            }
            // Reversing the size order puts the largest group first. Groups keep their row indices
            // in ascending order.
            var inds = ArrayUtils.Order(lens);
            Array.Reverse(inds);
            var result = new int[inds.Length][];
            for (int i =0; i < result.Length; i++) {
                result[i] = indexLsts[inds[i]].ToArray();
            }
            return result;
        }

        /// <summary>
        /// Redraws each selected row in SelectionColor while keeping its own line width and symbol.
        /// The selection array is indexed by plotResult row, so it assumes Init was run on the same
        /// data.
        /// </summary>
        private void PaintProfilesSelection(IGraphics g, int width) {
            if (ProfilePlotControl == null) {
                return;
            }
            if (selection == null) {
                return;
            }
            IMatrixData mdata = ProfilePlotControl.plotResult.matrixData;
            for (int i = 0; i < mdata.RowCount; i++) {
                if (selection[i]) {
                    var slp = getPointProperties?.Invoke(i) ?? defaultProperties;
                    PaintProfile(g, width, mdata.Values.GetRow(i), SelectionColor, SelectionColor, slp);
                }
            }
        }

        /// <summary>
        /// Fills the full height of each selected visible column in chocolate, at least 1 pixel
        /// wide. It is drawn before the profiles so they stay visible over it.
        /// </summary>
        private void PaintColSelection(IGraphics g, int width, int height) {
            if (ColumnCount == -1) {
                return;
            }
            if (columnSelection == null) {
                return;
            }
            double w = (double)width / (EndColExclusive - StartCol);
            for (int i = StartCol; i < EndColExclusive; i++) {
                if (columnSelection[i]) {
                    int x = (int)((i - StartCol) * w);
                    g.FillRectangle(selectColBrush, x, 0, Math.Max(1, (int)w), height);
                }
            }
        }

        /// <summary>
        /// One light-gray vertical line through each visible column centre. The lines are omitted
        /// under the same narrowness test as the boxes, here capped at 10.
        /// </summary>
        private void PaintGridLines(IGraphics g, int width, int height) {
            Pen2 gray = Pens2.LightGray;
            int x = ColumnCount;
            if (x == -1) {
                return;
            }
            int size = (int)Math.Round((double)width / (EndColExclusive - StartCol)) - 3;
            size = Math.Min(size, 10);
            if (size < 2) {
                return;
            }
            double w = (double)width / (EndColExclusive - StartCol);
            for (int i = StartCol; i < EndColExclusive; i++) {
                int x1 = (int)((i - StartCol + 0.5) * w);
                g.DrawLine(gray, x1, 0, x1, height);
            }
        }

        /// <summary>
        /// Rebuilds the header cache at the current width and ColumnHeaderHeight, then paints the
        /// names into it through a CGraphics wrapper.
        /// </summary>
        public void CreateColumnViewBitmap(int x, int width) {
            columnViewBuffer?.Dispose();
            columnViewBuffer = new Bitmap(width, ColumnHeaderHeight);
            Graphics ggg = Graphics.FromImage(columnViewBuffer);
            CreateColumnViewBitmap(new CGraphics(ggg), x, width);
        }
        public void CreateColumnViewBitmap(IGraphics g, int x, int width) {
            g.FillRectangle(Brushes2.White, 0, 0, width, ColumnHeaderHeight);
            g.SmoothingMode = SmoothingMode2.AntiAlias;
            PaintColumnNames(g, width);
            g.SmoothingMode = SmoothingMode2.Default;
        }

        public void CreateColumnViewVector(IGraphics g, int x, int width) {
            g.FillRectangle(Brushes2.White, 0, 0, width, ColumnHeaderHeight);
            PaintColumnNames(g, width);
        }

        /// <summary>
        /// Writes each visible column name in that column's colour. The font size is the column
        /// width minus 3, capped at fontSize. When this falls below 2, no names are drawn.
        /// </summary>
        private void PaintColumnNames(IGraphics g, int width) {
            var ppc = ProfilePlotControl;
            if (ColumnCount == -1 || ppc == null) {
                return;
            }
            int size = (int)Math.Round((double)width / (EndColExclusive - StartCol)) - 3;
            size = Math.Min(size, ppc.fontSize);
            if (size < 2) {
                return;
            }
            StringFormat2 sf = new StringFormat2(true);
            Font2 f = new Font2("Arial", size, FontStyle2.Regular);
            double w = (double)width / (EndColExclusive - StartCol);
            for (int i = StartCol; i < EndColExclusive; i++) {
                // Shifts the text start left from the column centre by 0.6 of the font height, and
                // then right by 5 pixels when drawing. The y position is fixed at 30.
                int xx = (int)((i - StartCol + 0.5) * w) - (int)(0.6f * f.Height);
                string str = columnNames[i];
                Brush2 b = new Brush2(ppc.GetColumnColor(i));
                g.DrawString(str, f, b, new Point2(xx + 5, 30), sf);
            }
        }

        /// <summary>
        /// Disposes both cached bitmaps so that the next screen paint rebuilds them at the current
        /// size, zoom and column window.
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
        /// Replaces the row selection with sel, or adds to it when add is true and a selection
        /// already exists. It then repaints and raises SelectionChanged. It does nothing before
        /// Init.
        /// </summary>
        private void SetSelection(int[] sel, bool add) {
            if (rowCount < 0) {
                return;
            }
            if (!add || selection == null) {
                selection = new bool[rowCount];
            }
            foreach (int ind in sel) {
                selection[ind] = true;
            }
            Invalidate(true);
            FireSelectionChanged();
        }

        internal void Print() {
            BaseLib.Forms.Base.Printing.Print(tableLayoutView, "ProfilePlot", this.tableLayoutControl.Width,
                this.tableLayoutControl.Height);
        }

        /// <summary>
        /// Reads the matrix from ProfilePlotControl, resets the column window to all columns and
        /// sets both the full and zoomed axis ranges to the data range.
        /// </summary>
        public void Init() {
            IMatrixData mdata = ProfilePlotControl.plotResult.matrixData;
            ColumnCount = mdata.ColumnCount;
            StartCol = 0;
            EndColExclusive = ColumnCount;

            rowCount = mdata.RowCount;

            // NaN values fail both comparisons, so they do not affect the range.
            double min = double.MaxValue, max = double.MinValue;
            for (int i = 0; i < mdata.RowCount; i++) {
                for (int c = 0; c < mdata.ColumnCount; c++) {
                    double v = mdata.Values.Get(i, c);
                    if (v < min) {
                        min = v;
                    }
                    if (v > max) {
                        max = v;
                    }
                }
            }
            // Pads the range by 2% on each side so extreme points are not on the edge. With min 0
            // and max 10, the range becomes −0.2 to 10.2.
            double w = max - min;
            max += 0.02f * w;
            min -= 0.02f * w;

            rowView.TotalMin = min;
            rowView.ZoomMin = min;
            rowView.TotalMax = max;
            rowView.ZoomMax = max;

            columnNames = mdata.ColumnNames.ToArray();
        }

        /// <summary>
        /// Changing the width also resizes layout column 0, where the value axis sits.
        /// </summary>
        public int RowHeaderWidth {
            get => rowHeaderWidth;
            set {
                rowHeaderWidth = value;
                tableLayoutView.ColumnStyles[0] = new BasicColumnStyle(BasicSizeType.ABSOLUTE, rowHeaderWidth);
            }
        }

        /// <summary>
        /// Changing the height also resizes layout row 0, which holds the column-name header and
        /// the corner.
        /// </summary>
        public virtual int ColumnHeaderHeight {
            get => columnHeaderHeight;
            set {
                columnHeaderHeight = value;
                tableLayoutView.RowStyles[0] = new BasicRowStyle(BasicSizeType.ABSOLUTE, value);
            }
        }

        /// <summary>
        /// Any size change invalidates the cached bitmaps, which were built for the old width and
        /// height.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            InvalidateBackgroundImages();
            base.OnResize(e);
        }

        private TableLayoutModel tableLayoutView;
        private BasicControl tableLayoutControl;
        private ScrollableControlMainViewAux mainView;
        // row view
        public NumericAxisView rowView;


        private ScrollableControlColumnViewAux columnView;


        private BasicControlModel cornerView;

        /// <summary>
        /// Builds the layout grid with Add(view, column, row). The corner is at (0,0), the header
        /// at (1,0), the value axis at (0,1) and the plot at (1,1). The first row and column have
        /// absolute sizes, and the plot takes the remaining space.
        /// </summary>
        private void InitializeComponent2() {
            tableLayoutView = new TableLayoutModel();
            mainView = new ScrollableControlMainViewAux(this);
            rowView = new NumericAxisView();
            columnView = new ScrollableControlColumnViewAux(this);

            cornerView = new BasicControlModel();
            SuspendLayout();


            tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.ABSOLUTE, rowHeaderWidth));
            tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.RELATIVE, 100));
            tableLayoutView.Add(mainView, 1, 1);
            tableLayoutView.Add(rowView, 0, 1);
            tableLayoutView.Add(columnView, 1, 0);
            tableLayoutView.Add(cornerView, 0, 0); 
            tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.ABSOLUTE, columnHeaderHeight));
            tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.RELATIVE, 100));


            rowView.Text = "";
            rowView.Positioning = BaseLibS.Graph.Axis.AxisPositioning.RIGHT;
            // The value axis is reversed so that larger values appear higher, matching ToView.
            rowView.Reverse = true;
            rowView.BackColor = Color2.White;
            rowView.Configurable = ConfigurableType.BOTH;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Inherit;
            tableLayoutControl = BasicControl.CreateControl(tableLayoutView);
            Controls.Add(tableLayoutControl);
            Name = "ProfilePlotView";
            Size = new Size(409, 390);
            ResumeLayout(false);
        }

        void IMainView.Invalidate() => Invalidate();

        void IMainView.Invalidate(bool b) => Invalidate(b);
        public virtual void PaintCornerView(IGraphics g) {
            g.FillRectangle(Brushes2.White, 0, 0, RowHeaderWidth, ColumnHeaderHeight);
        }



        #region not in use

        private void InitializeComponent() {
            SuspendLayout();
            Name = "ProfilePlotView";
            Size = new System.Drawing.Size(918, 737);
            ResumeLayout(false);
        }

        #endregion
    }


    /// <summary>
    /// Control that hosts a ScrollableControlColumnViewAux2 model built for the given
    /// PunchcardDefinitionView.
    /// </summary>
    public sealed class ScrollableControlColumnControlAux2 : BasicControl {
        public ScrollableControlColumnControlAux2(PunchcardDefinitionView main) {
            view = new ScrollableControlColumnViewAux2(main);
            Activate(view);
        }
    }


    /// <summary>
    /// Column-header model that paints through IMainView and lets a drag pick a new visible column
    /// window. While the button is down it shows a translucent band. A double click resets the
    /// window to all columns.
    /// </summary>
    public sealed class ScrollableControlColumnViewAux : BasicControlModel {
        private readonly IMainView main;
        public Color2 IndicatorColor { get; set; } = Color2.FromArgb(100, 251, 173, 73);
        /// <summary>
        /// Pixel x positions where the drag started and where it is now. -1 means no drag is in
        /// progress.
        /// </summary>
        private int indicator1 = -1;
        private int indicator2 = -1;
        public ScrollableControlColumnViewAux(IMainView main) {
            this.main = main;
        }

        public override void OnPaint(IGraphics g, int width, int height) {
            main.PaintColumnView(g, 0, width);
            if (indicator1 == -1 || indicator2 == -1) {
                return;
            }
            PaintIndicator(g, height);
        }

        /// <summary>
        /// Draws the band between the two drag positions. A band narrower than 1 pixel is drawn as
        /// a single vertical line.
        /// </summary>
        private void PaintIndicator(IGraphics g, int height) {
            Brush2 b = new Brush2(IndicatorColor);
            Pen2 borderPen = new Pen2(base.ForeColor);
            float wi = GetDeltaIndicator();
            if (wi >= 1) {
                g.FillRectangle(b, GetMinIndicator(), 0, wi, height - 1);
                g.DrawRectangle(borderPen, GetMinIndicator(), 0, wi, height - 1);
            } else {
                g.DrawLine(borderPen, GetMinIndicator(), 0, GetMinIndicator(), height - 1);
            }
        }

        private float GetDeltaIndicator() {
            if (indicator1 != -1 && indicator2 != -1) {
                return Math.Abs(indicator1 - indicator2);
            } else {
                return 0;
            }
        }

        public override void OnMouseDoubleClick(BasicMouseEventArgs e) {
            if (!Visible) {
                return;
            }
            if (!e.IsMainButton) {
                return;
            }
            // Restores the full column range and drops any pending drag, then forces both cached
            // bitmaps to rebuild.
            main.StartCol = 0;
            main.EndColExclusive = main.ColumnCount;
            indicator1 = -1;
            indicator2 = -1;
            main.InvalidateBackgroundImages();
            main.Invalidate(true);
        }


        public override void OnMouseIsDown(BasicMouseEventArgs e) {
            if (!Visible) {
                return;
            }
            if (!e.IsMainButton) {
                return;
            }
            indicator1 = e.X;
            indicator2 = indicator1;
        }

        public override void OnMouseDragged(BasicMouseEventArgs e) {
            if (!Visible) {
                return;
            }
            if (!e.IsMainButton) {
                return;
            }
            indicator2 = e.X;
            indicator2 = Math.Max(0, indicator2);
            // Keeps the drag end within the header, from 0 to one pixel past its width.
            indicator2 = Math.Min(e.Width + 1, indicator2);
            Invalidate();
        }

        public override void OnMouseIsUp(BasicMouseEventArgs e) {
            if (!Visible) {
                return;
            }
            if (indicator1 == -1) {
                return;
            }
            // Only a drag wider than 2 pixels changes the window. A shorter one is treated as a
            // click and just clears the band.
            if (e.IsMainButton && GetDeltaIndicator() > 2) {
                // The end column is computed before StartCol is overwritten, because ViewToModel
                // reads the current StartCol and window length. Reversing the order would map the
                // end using the new start.
                int endCol = ViewToModel(GetMaxIndicator(e.Width), e.Width);
                main.StartCol = ViewToModel(GetMinIndicator(), e.Width);
                // Converts the pixel range into a column range relative to the range currently
                // shown. The range always keeps at least one column.
                main.EndColExclusive = Math.Min(main.EndColExclusive, Math.Max(main.StartCol + 1, endCol));
                indicator1 = -1;
                indicator2 = -1;
                main.InvalidateBackgroundImages();
                main.Invalidate(true);
            } else {
                indicator1 = -1;
                indicator2 = -1;
                Invalidate();
            }
        }

        /// <summary>
        /// Maps a header pixel to a column in the current window. With StartCol 0, EndColExclusive
        /// 10 and width 500, pixel 100 maps to round(0 + 0.2 × 10) = 2. A drag from 100 to 300
        /// therefore selects columns 2 through 5.
        /// </summary>
        private int ViewToModel(float indi, int width) {
            return (int)Math.Round(main.StartCol + indi / width * (main.EndColExclusive - main.StartCol));
        }

        private float GetMinIndicator() {
            if (indicator1 != -1 && indicator2 != -1) {
                return Math.Min(indicator1, indicator2);
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Without an active drag, this falls back to the last pixel of the given length.
        /// </summary>
        private float GetMaxIndicator(int length) {
            if (indicator1 != -1 && indicator2 != -1) {
                return Math.Max(indicator1, indicator2);
            } else {
                return length - 1;
            }
        }
    }
}
