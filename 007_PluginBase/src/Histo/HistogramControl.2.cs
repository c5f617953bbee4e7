/*
 * Shows a histogram panel beside two tables: a points table bound to result.pointsTable and a
 * categories table built from the matrix's category columns. Rows selected in the points table are
 * handed to the histogram panel as its selection. Selecting categories maps them to matrix rows,
 * which then become the points table's selection. Toolbar handlers write per-point fill and border
 * colors into the shared result, rebuild the panel's bins and redraw. Other handlers resize plots,
 * change the bin range or column count, and export bin fillings as a new matrix through the
 * newMatrix callback. Matrix row indices are used directly as points-table row indices, so the two
 * must line up row for row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Base;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLib.Query;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Graph.Base;
using BaseLibS.Graph.Scroll;
using BaseLibS.Num;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using PluginBase.Properties;

namespace PluginBase.Histo {
    public partial class HistogramControl : UserControl {
        /// <summary>
        /// Scrolling host whose Client is the histogram panel; every redraw goes through it with
        /// Invalidate(true) so its child controls repaint as well.
        /// </summary>
        private readonly SimpleScrollableControl histogramPanelControl;
        private readonly HistogramPanel histogramPanel;
        /// <summary>
        /// Given to the panel through Init and edited in place by the color handlers below (point
        /// colors in pointsTable, selection colors in its fields).
        /// </summary>
        internal readonly HistogramResult result;
        /// <summary>
        /// Receives the matrix built by the export handler.
        /// </summary>
        private readonly Action<IData> newMatrix;
        public bool pressbutton = true;

        /// <summary>
        /// Order matters here: result must be stored before InitTable reads result.matrixData, and
        /// the panel gets its back-reference to this control before Init(result). The combo box
        /// index is set before its SelectedIndexChanged handler is attached, so no rebinning runs
        /// during construction.
        /// </summary>
        public HistogramControl(HistogramResult result, Action<IData> newMatrix) {
            InitializeComponent();
            propertiesButton.Image = Resources.propertiesButton_Image;
            logarithmicButton.Image = Resources.logButton_Image;
            numberOfColumnsButton.Image = Resources.columnCountButton;
            fitWidthButton.Image = Resources.fitWidthButton;
            fitHeightButton.Image = Resources.fitHeightButton;
            exportMatrixButton.Image = Resources.exportToMatrixButton;
            exportImageButton.Image = Resources.pdf_icon_small;
            fillColorButton.Image = Resources.colorzc;
            borderColorButton.Image = Resources.colorzc;
            changeFillColorCategoriesButton.Image = Resources.colorzc;
            changeBorderColorCategoriesButton.Image = Resources.colorzc;
            multipleColorsButton.Image = Resources.multipleColors;
            imputationComboBox.Items.Add("Selection from table");
            imputationComboBox.Items.Add("Selection from imputation");
            imputationComboBox.SelectedIndex = 0;
            
            histogramPanelControl = FormUtil.CreateSimpleScrollableControl();
            histogramPanel = new HistogramPanel();
            histogramPanelControl.Client = histogramPanel;
            // The scrollable control's parent container, not the control itself, is what gets
            // docked into the left panel.
            leftPanel.Controls.Add(histogramPanelControl.Parent as Control);

            this.newMatrix = newMatrix;
            this.result = result;
            pointsTableView.TableModel = result.pointsTable;
            pointsTableView.SelectionChanged += PointsTableViewOnSelectionChanged;
            categoriesTableView.TableModel = InitTable();
            categoriesTableView.SelectionChanged += CategoriesTableSelectionChanged;
            histogramPanel.HistogramControl = this;
            histogramPanel.Init(result);
            selectionFillColorButton.BackColor = result.selectionFillColor.ToColor();
            selectionBorderColorButton.BackColor = result.selectionBorderColor.ToColor();

            propertiesButton.Click += PropertiesButton_OnClick;
            logarithmicButton.Click += LogarithmicButton_OnClick;
            numberOfColumnsButton.Click += NumberOfColumnsButton_OnClick;
            fitWidthButton.Click += FitWidthButton_OnClick;
            fitHeightButton.Click += FitHeightButton_OnClick;
            exportMatrixButton.Click += ExportMatrixButton_OnClick;
            exportImageButton.Click += ExportImageButton_OnClick;
            fillColorButton.Click += FillColorButton_OnClick;
            selectionFillColorButton.Click += SelectionFillColorButton_OnClick;
            selectionBorderColorButton.Click += SelectionBorderColorButton_OnClick;
            borderColorButton.Click += BorderColorButton_OnClick;
            changeFillColorCategoriesButton.Click += ChangeFillColorCategoriesButton_OnClick;
            changeBorderColorCategoriesButton.Click += ChangeBorderColorCategoriesButton_OnClick;
            multipleColorsButton.Click += MultipleColorsButton_OnClick;
            imputationComboBox.SelectedIndexChanged += ImputationComboBox_OnSelectionChanged;
        }

        /// <summary>
        /// The selected point rows become the panel's selection, and then the plot redraws.
        /// </summary>
        private void PointsTableViewOnSelectionChanged(object sender, EventArgs e) {
            int[] rows = pointsTableView.GetSelectedRows();
            histogramPanel.Selection = rows;
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Reflects the toggle state of the log button, which the designer sets to CheckOnClick.
        /// </summary>
        public bool Logarithmic => logarithmicButton.Checked;

        /// <summary>
        /// Category rows are turned into matrix row indices and applied as the points table's
        /// selection.
        /// </summary>
        private void CategoriesTableSelectionChanged(object sender, EventArgs e) {
            int[] rows = categoriesTableView.GetSelectedRows();
            pointsTableView.SetSelectedRows(GetPointIndices(rows));
        }

        /// <summary>
        /// Returns the sorted, duplicate-free matrix rows that carry any selected category value.
        /// An empty selection gives an empty array.
        /// </summary>
        private int[] GetPointIndices(IList<int> rows) {
            if (rows.Count == 0)
                return new int[0];
            ITableModel tableModel = categoriesTableView.TableModel;
            // A single selected row needs no grouping, so it takes one direct lookup.
            if (rows.Count == 1) {
                int i = rows[0];
                string type = (string) tableModel.GetEntry(i, tableModel.GetColumnIndex("Type"));
                string name = (string) tableModel.GetEntry(i, tableModel.GetColumnIndex("Name"));
                return PerseusPluginUtils.GetIndicesOf(result.matrixData, type, name);
            }
            // Names are grouped by their category column, so each column is searched once. For
            // example, (A,x), (A,y), (B,z) become {A:{x,y}, B:{z}}, which means two lookups.
            Dictionary<string, HashSet<string>> map = new Dictionary<string, HashSet<string>>();
            foreach (int i in rows) {
                string type = (string) tableModel.GetEntry(i, tableModel.GetColumnIndex("Type"));
                string name = (string) tableModel.GetEntry(i, tableModel.GetColumnIndex("Name"));
                if (!map.ContainsKey(type)) {
                    map.Add(type, new HashSet<string> ());
                }
                map[type].Add(name);
            }
            // The set unions the hits across columns, so a row matching both A:x and B:z is listed
            // once.
            HashSet<int> inds = new HashSet<int>();
            foreach (string type in map.Keys) {
                int[] curInds = PerseusPluginUtils.GetIndicesOf(result.matrixData, type, map[type]);
                foreach (int ind in curInds) {
                    inds.Add(ind);
                }
            }
            int[] ret = inds.ToArray();
            Array.Sort(ret);
            return ret;
        }

        /// <summary>
        /// Builds one row per distinct value of each category column, giving its column name, the
        /// value and how often it occurs. For example, a column "Org" with rows [a], [a,b], []
        /// concatenates to a,a,b and yields (Org,a,2) and (Org,b,1).
        /// </summary>
        private DataTable2 InitTable() {
            DataTable2 meansTable = new DataTable2("FileTable", "");
            meansTable.AddColumn("Type", 70, ColumnType.String, "");
            meansTable.AddColumn("Name", 250, ColumnType.String, "");
            meansTable.AddColumn("Size", 40, ColumnType.Int32, "");
            for (int i = 0; i < result.matrixData.CategoryColumnCount; i++) {
                string[][] vals = result.matrixData.GetCategoryColumnAt(i);
                int[] counts;
                // A row can hold several values, so all rows are flattened before counting; Size
                // therefore counts occurrences, not distinct rows.
                string[] vals2 = ArrayUtils.UniqueValuesAndCounts(ArrayUtils.Concat(vals), out counts);
                for (int j = 0; j < vals2.Length; j++) {
                    if (counts[j] < 1)
                        continue;
                    DataRow2 row = meansTable.NewRow();
                    row["Type"] = result.matrixData.CategoryColumnNames[i];
                    row["Name"] = vals2[j];
                    row["Size"] = counts[j];
                    meansTable.AddRow(row);
                }
            }
            return meansTable;
        }

        /// <summary>
        /// Returns one entry per point: the position in rows of the selected category row that the
        /// point matches, or -1 if it matches none. With no selection, every point gets -1.
        /// </summary>
        private int[] GetPointIndices2(IList<int> rows) {
            int n = result.pointsTable.RowCount;
            if (rows.Count == 0)
                return ArrayUtils.FillArray(-1, n);
            ITableModel tableModel = categoriesTableView.TableModel;
            int typeIndex = tableModel.GetColumnIndex("Type");
            int nameIndex = tableModel.GetColumnIndex("Name");
            string[] types = new string[rows.Count];
            string[] names = new string[rows.Count];
            for (int i = 0; i < rows.Count; i++) {
                int ind = rows[i];
                types[i] = (string) tableModel.GetEntry(ind, typeIndex);
                names[i] = (string) tableModel.GetEntry(ind, nameIndex);
            }
            // The parallel types and names arrays are paired index by index inside CreateMap.
            int[] inds = GetIndicesOf(result.matrixData, types, names);
            return inds;
        }
        
        /// <summary>
        /// Starts with every point at -1, then for each category column scans every matrix row and
        /// records the map position of the first value in that row's entry list that is in the map.
        /// When a row matches in several columns, the column handled later in the loop overwrites
        /// the earlier result. The result array is sized by the points table but filled by matrix
        /// row, so the two row counts must agree.
        /// </summary>
        private int[] GetIndicesOf(IMatrixData data, string[] categoryNames, string[] values) {
            Dictionary<string, Dictionary<string, int>> map = CreateMap(categoryNames, values);
            int count = result.pointsTable.RowCount;
            int[] inds = ArrayUtils.FillArray(-1, count);
            foreach (string cat in map.Keys) {
                int catInd = PerseusPluginUtils.GetIndexOf(data, cat);
                Dictionary<string, int> curMap = map[cat];
                for (int i = 0; i < data.RowCount; i++) {
                    string[] vals = data.GetCategoryColumnEntryAt(catInd, i);
                    foreach (string val in vals) {
                        // The break keeps the first listed value: a row holding [b, a] with a at
                        // position 0 and b at position 1 gets 1.
                        if (curMap.ContainsKey(val)) {
                            inds[i] = curMap[val];
                            break;
                        }
                    }
                }
            }
            return inds;
        }

        /// <summary>
        /// Maps category name to value to the index of its first occurrence in the parallel lists;
        /// later duplicates of the same pair are ignored. values must be at least as long as
        /// categoryNames.
        /// </summary>
        public static Dictionary<string, Dictionary<string, int>> CreateMap(IList<string> categoryNames, IList<string> values) {
            Dictionary<string, Dictionary<string, int>> map = new Dictionary<string, Dictionary<string, int>>();
            for (int i = 0; i < categoryNames.Count; i++) {
                if (!map.ContainsKey(categoryNames[i])) {
                    map.Add(categoryNames[i], new Dictionary<string, int>());
                }
                if (!map[categoryNames[i]].ContainsKey(values[i])) {
                    map[categoryNames[i]].Add(values[i], i);
                }
            }
            return map;
        }

        /// <summary>
        /// Groups point rows by their (fill, border) color pair. It returns the distinct pairs and,
        /// through rowInds, the rows of each pair at the same position.
        /// </summary>
        public Tuple<Color2, Color2>[] GetAllColors(out int[][] rowInds) {
            Dictionary<Tuple<Color2, Color2>, List<int>> map = new Dictionary<Tuple<Color2, Color2>, List<int>>();
            for (int row = 0; row < result.pointsTable.RowCount; row++) {
                Color2 fill = (Color2) result.pointsTable.GetEntry(row, result.fillColorIndex);
                Color2 border = (Color2)result.pointsTable.GetEntry(row, result.borderColorIndex);
                Tuple<Color2, Color2> col = new Tuple<Color2, Color2>(fill, border);
                if (!map.ContainsKey(col)) {
                    map.Add(col, new List<int>());
                }
                map[col].Add(row);
            }
            Tuple<Color2, Color2>[] cols = map.Keys.ToArray();
            rowInds = new int[cols.Length][];
            for (int i = 0; i < rowInds.Length; i++) {
                rowInds[i] = map[cols[i]].ToArray();
            }
            int[] lens = new int[cols.Length];
            for (int i = 0; i < lens.Length; i++)
                lens[i] = rowInds[i].Length;
            // Both arrays are permuted by the same order, taken from the group sizes, so each pair
            // stays aligned with its rows.
            int[] order = ArrayUtils.Order(lens);
            cols = ArrayUtils.SubArray(cols, order);
            rowInds = ArrayUtils.SubArray(rowInds, order);
            return cols;
        }
        
        /// <summary>
        /// Index 1 is "Selection from imputation"; index 0, the default, is "Selection from table".
        /// </summary>
        internal bool ShowImputation => imputationComboBox.SelectedIndex == 1;

        /// <summary>
        /// Plot size is applied on OK whatever the range. Bin count and range change only when both
        /// min and max are numbers. In that case the selected bins are refilled before ResetMinMax
        /// and the redraw.
        /// </summary>
        private void PropertiesButton_OnClick(object sender, EventArgs e) {
            int nbins = histogramPanel.nbins;
            double minVal = histogramPanel.minVal;
            double maxVal = histogramPanel.maxVal;
            HistogramPropertiesForm form = new HistogramPropertiesForm(histogramPanel.PlotWidth, histogramPanel.PlotHeight, minVal, maxVal, nbins);
            if (form.ShowDialog() == DialogResult.OK) {
                histogramPanel.PlotWidth = form.HistogramWidth;
                histogramPanel.PlotHeight = form.HistogramHeight;
                double min = form.Min;
                double max = form.Max;
                int n = form.Nbins;
                if (!double.IsNaN(min) && !double.IsNaN(max)) {
                    histogramPanel.nbins = n;
                    histogramPanel.minVal = min;
                    histogramPanel.maxVal = max;
                    histogramPanel.FillSelectedBins();
                    histogramPanel.ResetMinMax();
                    histogramPanelControl.Invalidate(true);
                }
            }
            // The form is disposed whether the dialog was accepted or cancelled.
            form.Dispose();
        }

        /// <summary>
        /// The button's checked state has already flipped by the time this runs, so the range is
        /// reset under the new mode before the redraw.
        /// </summary>
        private void LogarithmicButton_OnClick(object sender, EventArgs e) {
            histogramPanel.ResetMinMax();
            histogramPanelControl.Invalidate(true);
        }

        private void NumberOfColumnsButton_OnClick(object sender, EventArgs e) {
            // The query receives the current column count, 1 and result.HistCount.
            IntQueryForm form = new IntQueryForm(histogramPanel.ColumnCount, 1, result.HistCount);
            if (form.ShowDialog() == DialogResult.OK) {
                histogramPanel.ColumnCount = form.Value;
            }
            // The redraw happens even if the dialog was cancelled.
            histogramPanelControl.Invalidate(true);
        }

        private void FitWidthButton_OnClick(object sender, EventArgs e) {
            // Splits the host's width, less 24, evenly across the histogram columns and then takes
            // off 36. For example, Width1 500 with 2 columns gives floor(476 / 2) - 36 = 202.
            histogramPanel.PlotWidth = (int) Math.Floor((double) (histogramPanelControl.Width1 - 24)/histogramPanel.ColumnCount) - 36;
            histogramPanelControl.Invalidate(true);
        }

        private void FitHeightButton_OnClick(object sender, EventArgs e) {
            // Same as the width fit, but uses Height1 and the panel's row count. For example,
            // Height1 400 with 3 rows gives floor(376 / 3) - 36 = 89.
            histogramPanel.PlotHeight = (int) Math.Floor((double) (histogramPanelControl.Height1 - 24)/histogramPanel.RowCount) - 36;
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Clones the source matrix so the new one keeps its type, clears it, and fills it with one
        /// row per bin and one main column per histogram and filling layer, plus a numeric column x
        /// with each bin's x value.
        /// </summary>
        private void ExportMatrixButton_OnClick(object sender, EventArgs e) {
            IMatrixData matrixData = (IMatrixData) result.matrixData.Clone();
            matrixData.Clear();
            matrixData.ColumnNames = new List<string>();
            matrixData.ColumnDescriptions = new List<string>();
            matrixData.NumericColumnNames = new List<string> {"x"};
            matrixData.NumericColumnDescriptions = new List<string> {"x"};
            // This step needs at least one histogram, because the shape of fillings[0] sets the
            // row and column counts. Every histogram's filling must have that same shape.
            int n = result.colInds.Length;
            int[][,] fillings = new int[n][,];
            for (int i = 0; i < n; i++) {
                fillings[i] = histogramPanel.GetFillings(i);
            }
            // m is the number of layers in each filling and n2 the number of bins. fillings[s][j,
            // i] is layer j, bin i of histogram s.
            int m = fillings[0].GetLength(0);
            int n2 = fillings[0].GetLength(1);
            double[] x = new double[n2];
            for (int i = 0; i < n2; i++) {
                x[i] = histogramPanel.GetXValue(i);
            }
            double[,] values = new double[n2, n*m];
            int columnCount = 0;
            // The layer is the outer loop, so column index = j * n + s. For example, with n = 2
            // and m = 3 the columns are name0_0, name1_0, name0_1, name1_1, name0_2, name1_2.
            for (int j = 0; j < m; j++) {
                for (int s = 0; s < n; s++) {
                    string name = result.GetName(s) + "_" + j;
                    matrixData.ColumnNames.Add(name);
                    matrixData.ColumnDescriptions.Add(name);
                    for (int i = 0; i < n2; i++) {
                        values[i, columnCount] = fillings[s][j, i];
                    }
                    columnCount++;
                }
            }
            matrixData.Values.Set(values);
            matrixData.NumericColumns.Add(x);
            newMatrix(matrixData);
        }

        private void ExportImageButton_OnClick(object sender, EventArgs e) {
            Printing.PrintFullSize(histogramPanelControl, "Histogram");
        }

        /// <summary>
        /// Colors only the selected point rows. With no selection, it shows a message and stops
        /// before any dialog or redraw.
        /// </summary>
        private void FillColorButton_OnClick(object sender, EventArgs e) {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog dialog = new ColorDialog { AllowFullOpen = true };
            if (dialog.ShowDialog() == DialogResult.OK) {
                Color2 col = dialog.Color.ToColor2();
                foreach (int i in rows) {
                    result.pointsTable.SetEntry(i, result.fillColorIndex, col);
                }
            }
            // The refresh runs even when the color dialog was cancelled. Bins are rebuilt first
            // and the selected bins after.
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Same flow as the fill color handler, but writes the border color column.
        /// </summary>
        private void BorderColorButton_OnClick(object sender, EventArgs e) {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog dialog = new ColorDialog { AllowFullOpen = true };
            if (dialog.ShowDialog() == DialogResult.OK) {
                Color2 col = dialog.Color.ToColor2();
                foreach (int i in rows) {
                    result.pointsTable.SetEntry(i, result.borderColorIndex, col);
                }
            }
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// The dialog result is ignored. On cancel the dialog keeps the preset Color, so the stored
        /// color and the button color are rewritten unchanged.
        /// </summary>
        private void SelectionFillColorButton_OnClick(object sender, EventArgs e) {
            ColorDialog dialog = new ColorDialog { Color = result.selectionFillColor.ToColor(), AllowFullOpen = true };
            dialog.ShowDialog();
            // Only the stored color and a redraw change here; no bins are rebuilt.
            result.selectionFillColor = dialog.Color.ToColor2();
            selectionFillColorButton.BackColor = dialog.Color;
            dialog.Dispose();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Same flow as the selection fill color, applied to the selection border.
        /// </summary>
        private void SelectionBorderColorButton_OnClick(object sender, EventArgs e) {
            ColorDialog dialog = new ColorDialog { Color = result.selectionBorderColor.ToColor(), AllowFullOpen = true };
            dialog.ShowDialog();
            result.selectionBorderColor = dialog.Color.ToColor2();
            selectionBorderColorButton.BackColor = dialog.Color;
            dialog.Dispose();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Colors every point that carries any of the selected category values, using the same
        /// lookup that drives the category selection.
        /// </summary>
        private void ChangeFillColorCategoriesButton_OnClick(object sender, EventArgs e) {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog dialog = new ColorDialog { AllowFullOpen = true };
            if (dialog.ShowDialog() == DialogResult.OK) {
                Color2 col = dialog.Color.ToColor2();
                // The lookup runs only after OK, so a cancelled dialog leaves all points as they
                // were.
                int[] pointRows = GetPointIndices(rows);
                foreach (int i in pointRows) {
                    result.pointsTable.SetEntry(i, result.fillColorIndex, col);
                }
            }
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Same flow as the category fill color, but writes the border color column.
        /// </summary>
        private void ChangeBorderColorCategoriesButton_OnClick(object sender, EventArgs e) {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog dialog = new ColorDialog { AllowFullOpen = true };
            if (dialog.ShowDialog() == DialogResult.OK) {
                Color2 col = dialog.Color.ToColor2();
                int[] pointRows = GetPointIndices(rows);
                foreach (int i in pointRows) {
                    result.pointsTable.SetEntry(i, result.borderColorIndex, col);
                }
            }
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Gives each selected category its own predefined color, used for both fill and border of
        /// the matching points. Points that match none keep their colors.
        /// </summary>
        private void MultipleColorsButton_OnClick(object sender, EventArgs e) {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            // pointInds has one entry per point. Entries hold the position of the matched category
            // in the selection, so the first selected category maps to GetPredefinedColor(0), the
            // second to GetPredefinedColor(1), and so on.
            int[] pointInds = GetPointIndices2(rows);
            for (int i = 0; i < pointInds.Length; i++) {
                if(pointInds[i] < 0)
                    continue;
                Color2 col = GraphUtil.GetPredefinedColor(pointInds[i]);
                result.pointsTable.SetEntry(i, result.fillColorIndex, col);
                result.pointsTable.SetEntry(i, result.borderColorIndex, col);
            }
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Switching between table and imputation selection refills only the selected bins, then
        /// redraws.
        /// </summary>
        private void ImputationComboBox_OnSelectionChanged(object sender, EventArgs e) {
            if (histogramPanel != null) {
                histogramPanel.FillSelectedBins();
                histogramPanelControl.Invalidate(true);
            }
        }
    }
}
