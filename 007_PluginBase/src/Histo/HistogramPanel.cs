/*
 * Draws a grid of histograms, one for each column of a HistogramResult. Init finds one shared
 * value range over the finite values of all columns and picks a near-square grid. It then counts
 * every colour layer per bin (FillBins), counts the selected or imputed rows per bin
 * (FillSelectedBins) and sets the count axis (ResetMinMax). Register connects the panel to a
 * scrollable control, which calls Paint with its scroll offsets. After changing nbins, minVal or
 * maxVal, call both ResetMinMax and FillSelectedBins, because Paint indexes fillings and
 * selectedFillings by the same bins.
 */
using System;
using System.Collections.Generic;
using BaseLibS.Drawing;
using BaseLibS.Graph.Base;
using BaseLibS.Graph.Scroll;

namespace PluginBase.Histo {
    /// <summary>
    /// Draws the histograms of a HistogramResult in a grid inside a simple scrollable control. All
    /// histograms share nbins bins over [minVal, maxVal]. Each bin is filled per colour layer (one
    /// layer per distinct fill/border colour pair of the points table, stacked), and the selected
    /// rows (or, with ShowImputation, the imputed ones) are drawn over them in the selection
    /// colours.
    /// </summary>
    public class HistogramPanel : ISimpleScrollableControlModel {
        /// <summary>
        /// Pixel layout: margin surrounds the whole grid, leftSpace leaves room for the count
        /// labels and topSpace for each title.
        /// </summary>
        private const int margin = 12;
        private const int leftSpace = 30;
        private const int topSpace = 14;
        private ISimpleScrollableControl control;
        private HistogramResult result;
        private int[] selection = new int[0];
        // Per histogram: [colour layer, bin] counts, and the counts of selected rows per bin.
        private int[][,] fillings;
        private int[][] selectedFillings;
        private Tuple<Color2, Color2>[] layerColors;
        /// <summary>
        /// Starts at 1 and never drops below it, so ToHeight never divides by zero.
        /// </summary>
        private int yMax = 1;
        private int columnCount = 1;
        /// <summary>
        /// Read by FillBins, FillSelectedBins and Paint. Assigning to them changes nothing until
        /// the bins are refilled.
        /// </summary>
        public int nbins = 50;
        public double minVal = double.NaN;
        public double maxVal = double.NaN;
        public int PlotWidth { get; set; } = 220;
        public int PlotHeight { get; set; } = 150;
        internal HistogramControl HistogramControl { get; set; }

        public void Init(HistogramResult result1) {
            result = result1;
            // Uses ceil(sqrt(n)) columns. With 10 histograms that gives 4 columns and RowCount
            // (10+3)/4 = 3 rows. With 0 histograms, Math.Max keeps it at 1.
            columnCount = Math.Max(1, (int) Math.Ceiling(Math.Sqrt(result.HistCount)));
            double min = double.MaxValue;
            double max = double.MinValue;
            for (int i = 0; i < result.HistCount; i++) {
                foreach (double v in result.GetValuesInColumn(i)) {
                    if (double.IsNaN(v) || double.IsInfinity(v)) {
                        continue;
                    }
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
            }
            // If no value is finite, min is still MaxValue and larger than max, so the range falls
            // back to [0, 1]. If every value is 5, the range widens to [4.5, 5.5], which keeps
            // GetBin's max > min test true.
            if (min > max) {
                min = 0;
                max = 1;
            } else if (min == max) {
                min -= 0.5;
                max += 0.5;
            }
            minVal = min;
            maxVal = max;
            // FillBins runs here and again inside ResetMinMax. The second run matters only if the
            // layers changed in between.
            FillBins();
            FillSelectedBins();
            ResetMinMax();
        }

        /// <summary>The bin of a value, or -1 for NaN and values outside [min, max]. The maximum
        /// falls into the last bin.</summary>
        public static int GetBin(double value, double min, double max, int nbins) {
            // Infinities fall outside [min, max] and are dropped. Example with min 0, max 10 and 5
            // bins: 3 gives floor(1.5) = 1; 10 gives floor(5) = 5, which is clamped to bin 4.
            if (double.IsNaN(value) || value < min || value > max || nbins < 1 || !(max > min)) {
                return -1;
            }
            int bin = (int) Math.Floor((value - min) / (max - min) * nbins);
            return Math.Min(bin, nbins - 1);
        }

        /// <summary>How many of the rows fall into each bin.</summary>
        public static int[] Count(IList<double> values, IEnumerable<int> rows, double min, double max, int nbins) {
            // Each row is an index into values. A nonpositive nbins gives an empty array, because
            // GetBin then returns -1 for every value.
            int[] counts = new int[Math.Max(0, nbins)];
            foreach (int row in rows) {
                int bin = GetBin(values[row], min, max, nbins);
                if (bin >= 0) {
                    counts[bin]++;
                }
            }
            return counts;
        }

        public int ColumnCount {
            get => columnCount;
            set {
                // Below 1 is clamped to 1. Invalidate repaints with the new layout, since
                // TotalWidth and TotalHeight read columnCount.
                columnCount = Math.Max(1, value);
                control?.Invalidate(true);
            }
        }

        /// <summary>
        /// Ceiling division: the last row may be only partly filled.
        /// </summary>
        public int RowCount => result == null ? 0 : (result.HistCount + columnCount - 1) / columnCount;

        public int[] Selection {
            set {
                // A null selection becomes empty, and the selected counts are recomputed right
                // away. They are not read back, so the setter has no getter.
                selection = value ?? new int[0];
                FillSelectedBins();
            }
        }

        /// <summary>Counts the rows of every colour layer per bin, for every histogram.</summary>
        public void FillBins() {
            if (result == null) {
                return;
            }
            // Without a HistogramControl, all rows go into one default layer. Otherwise rowInds[k]
            // holds the rows drawn in layerColors[k], and Paint indexes both by the same layer
            // number.
            layerColors = HistogramControl != null ? HistogramControl.GetAllColors(out int[][] rowInds) : DefaultLayer(out rowInds);
            fillings = new int[result.HistCount][,];
            for (int i = 0; i < fillings.Length; i++) {
                double[] values = result.GetValuesInColumn(i);
                // Allocated anew on each call, so a changed layer count or nbins never mixes with
                // old counts.
                fillings[i] = new int[rowInds.Length, nbins];
                for (int layer = 0; layer < rowInds.Length; layer++) {
                    int[] counts = Count(values, rowInds[layer], minVal, maxVal, nbins);
                    for (int bin = 0; bin < nbins; bin++) {
                        fillings[i][layer, bin] = counts[bin];
                    }
                }
            }
        }

        /// <summary>All rows in one layer of the result's default colours, before a control is set.</summary>
        private Tuple<Color2, Color2>[] DefaultLayer(out int[][] rowInds) {
            // One layer made of every row index of the matrix, filled blue with a light-blue
            // border. Item1 is the fill and Item2 the border, as PaintHistogram reads them.
            int[] all = new int[result.matrixData.RowCount];
            for (int i = 0; i < all.Length; i++) {
                all[i] = i;
            }
            rowInds = new[] {all};
            return new[] {new Tuple<Color2, Color2>(Color2.Blue, Color2.LightBlue)};
        }

        /// <summary>Counts the selected rows per bin (the imputed ones when the control shows imputation).</summary>
        public void FillSelectedBins() {
            if (result == null) {
                return;
            }
            // With ShowImputation on, each histogram counts its own imputed rows, GetImputed()[i],
            // and the current selection is ignored until the flag is turned off and the bins are
            // refilled.
            bool imputed = HistogramControl != null && HistogramControl.ShowImputation;
            int[][] imputedRows = imputed ? result.GetImputed() : null;
            selectedFillings = new int[result.HistCount][];
            for (int i = 0; i < selectedFillings.Length; i++) {
                selectedFillings[i] = Count(result.GetValuesInColumn(i), imputed ? imputedRows[i] : selection, minVal, maxVal, nbins);
            }
        }

        /// <summary>Refills the bins for the current bin settings and sets the count axis to the
        /// highest stacked bin.</summary>
        public void ResetMinMax() {
            // yMax becomes the tallest stacked bin over all histograms. For example, if layers
            // holding 3 and 4 rows share a bin, that bin counts as 7. Selected counts are not
            // included.
            FillBins();
            yMax = 1;
            if (fillings == null) {
                return;
            }
            foreach (int[,] f in fillings) {
                for (int bin = 0; bin < f.GetLength(1); bin++) {
                    int sum = 0;
                    for (int layer = 0; layer < f.GetLength(0); layer++) {
                        sum += f[layer, bin];
                    }
                    yMax = Math.Max(yMax, sum);
                }
            }
        }

        /// <summary>
        /// Valid only after Init has run FillBins. Before that, fillings is null.
        /// </summary>
        public int[,] GetFillings(int index) {
            return fillings[index];
        }

        /// <summary>The centre of a bin.</summary>
        public double GetXValue(int bin) {
            // With min 0, max 10 and 5 bins, bin 1 spans [2, 4] and its centre is 0 + 1.5 * 2 = 3.
            return minVal + (bin + 0.5) * (maxVal - minVal) / nbins;
        }

        private bool Logarithmic => HistogramControl != null && HistogramControl.Logarithmic;

        /// <summary>The height in pixels of a count; log10(1 + count) when logarithmic.</summary>
        private float ToHeight(int count) {
            if (Logarithmic) {
                // Using 1 + count keeps 0 at zero height. With yMax 99, a count of 9 gives
                // log10(10) / log10(100) = half the plot height.
                return (float) (Math.Log10(1 + count) / Math.Log10(1 + yMax) * PlotHeight);
            }
            return (float) count / yMax * PlotHeight;
        }

        /// <summary>
        /// The 36 extra pixels in each cell hold the axis ticks, labels and title around the plot.
        /// </summary>
        private int CellWidth => PlotWidth + 36;
        private int CellHeight => PlotHeight + 36;

        public void Register(ISimpleScrollableControl control1) {
            control = control1;
            // The size and overview arguments are ignored. Paint lays out every histogram in full
            // and shifts it by the scroll offsets.
            control.OnPaintMainView = (g, x, y, width, height, isOverview) => Paint(g, x, y);
            control.TotalWidth = () => 2 * margin + columnCount * CellWidth;
            control.TotalHeight = () => 2 * margin + RowCount * CellHeight;
        }

        private void Paint(IGraphics g, int offX, int offY) {
            if (result == null || fillings == null) {
                return;
            }
            for (int i = 0; i < result.HistCount; i++) {
                // Histogram i sits in column i % columnCount and row i / columnCount. With 4
                // columns, i = 5 goes to column 1, row 1.
                int x0 = margin + (i % columnCount) * CellWidth + leftSpace - offX;
                int y0 = margin + (i / columnCount) * CellHeight + topSpace - offY;
                PaintHistogram(g, i, x0, y0);
            }
        }

        private void PaintHistogram(IGraphics g, int index, int x0, int y0) {
            Font2 font = new Font2("Arial", 7);
            g.DrawString(result.GetName(index), font, Brushes2.Black, x0, y0 - topSpace);
            float binWidth = (float) PlotWidth / nbins;
            int[,] f = fillings[index];
            for (int bin = 0; bin < nbins; bin++) {
                float x = x0 + bin * binWidth;
                int sum = 0;
                for (int layer = 0; layer < f.GetLength(0); layer++) {
                    // Empty layers are skipped. Each filled layer is drawn from the height of the
                    // sum below it up to the height of the new sum, so layers stack in layer
                    // order. On a log scale each segment's height is a difference of log heights.
                    if (f[layer, bin] == 0) {
                        continue;
                    }
                    float bottom = y0 + PlotHeight - ToHeight(sum);
                    sum += f[layer, bin];
                    float top = y0 + PlotHeight - ToHeight(sum);
                    g.FillRectangle(new Brush2(layerColors[layer].Item1), x, top, binWidth, bottom - top);
                    g.DrawRectangle(new Pen2(layerColors[layer].Item2), x, top, binWidth, bottom - top);
                }
                // The selection is drawn from the baseline over the stack rather than stacked on
                // it, so it shows how much of each bin is selected.
                int sel = selectedFillings[index][bin];
                if (sel > 0) {
                    float h = ToHeight(sel);
                    g.FillRectangle(new Brush2(result.selectionFillColor), x, y0 + PlotHeight - h, binWidth, h);
                    g.DrawRectangle(new Pen2(result.selectionBorderColor), x, y0 + PlotHeight - h, binWidth, h);
                }
            }
            g.DrawRectangle(Pens2.Black, x0, y0, PlotWidth, PlotHeight);
            // Asks for about one tick every 60 pixels. If the step comes back NaN, no x axis ticks
            // are drawn.
            double xStep = NumericAxisView.GetTickStep(maxVal - minVal, Math.Max(1, PlotWidth / 60));
            if (!double.IsNaN(xStep)) {
                // Starts at the first multiple of the step at or above minVal, so ticks land on
                // round values.
                for (double v = Math.Ceiling(minVal / xStep) * xStep; v <= maxVal; v += xStep) {
                    float x = (float) (x0 + (v - minVal) / (maxVal - minVal) * PlotWidth);
                    g.DrawLine(Pens2.Black, x, y0 + PlotHeight, x, y0 + PlotHeight + 3);
                    // A value within a millionth of a step of zero prints as "0", so accumulated
                    // rounding such as 1E-17 does not show.
                    string s = Math.Abs(v) < xStep * 1e-6 ? "0" : v.ToString("G4");
                    g.DrawString(s, font, Brushes2.Black, x - g.MeasureString(s, font).Width / 2, y0 + PlotHeight + 4);
                }
            }
            int[] yTicks = Logarithmic ? LogTicks() : LinearTicks();
            foreach (int count in yTicks) {
                float y = y0 + PlotHeight - ToHeight(count);
                g.DrawLine(Pens2.Black, x0 - 3, y, x0, y);
                string s = count.ToString();
                Size2 size = g.MeasureString(s, font);
                g.DrawString(s, font, Brushes2.Black, x0 - 4 - size.Width, y - size.Height / 2);
            }
        }

        private int[] LinearTicks() {
            // Counts are whole numbers, so the step is kept at 1 or more. That aims at about one
            // tick every 40 pixels of plot height.
            double step = Math.Max(1, NumericAxisView.GetTickStep(yMax, Math.Max(1, PlotHeight / 40)));
            List<int> ticks = new List<int>();
            for (double v = 0; v <= yMax; v += step) {
                ticks.Add((int) Math.Round(v));
            }
            return ticks.ToArray();
        }

        private int[] LogTicks() {
            List<int> ticks = new List<int> {0};
            // Powers of ten up to yMax. With yMax 250, the ticks are 0, 1, 10 and 100.
            for (int v = 1; v <= yMax; v *= 10) {
                ticks.Add(v);
            }
            return ticks.ToArray();
        }

        /// <summary>The histograms take no keys.</summary>
        public void ProcessCmdKey(Keys2 keyData, int keyboardId) {
        }

        /// <summary>Nothing is cached: every paint draws from the fillings.</summary>
        public void InvalidateBackgroundImages() {
        }

        /// <summary>
        /// The content size depends on PlotWidth, PlotHeight and the grid, not on the control's
        /// size, so a resize only needs a repaint.
        /// </summary>
        public void OnSizeChanged() {
            control?.Invalidate(true);
        }
    }
}
