/*
 * Hosts a histogram panel beside two tables: a points table taken from the HistogramResult and a
 * categories table built from the matrix's category columns. The histogram shows the rows selected
 * in the points table. Selecting category rows selects the matching points. Toolbar handlers
 * change plot size, bins, scaling and colours in shared result.pointsTable, rebuild the panel's
 * bins and repaint through histogramPanelControl. The export handler builds a new matrix from the
 * bin fillings and hands it to the newMatrix callback supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Base;
using BaseLib.Forms.Scroll;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLib.Query;
using BaseLibS.Graph;
using BaseLibS.Math;
using BaseLibS.Num;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;

namespace PluginBase.Histo {
    public class HistogramControl : UserControl {
        /// <summary>
        /// Scrollable host for histogramPanel; handlers call Invalidate(true) on it so the hosted
        /// panel is redrawn too.
        /// </summary>
        private readonly SimpleScrollableControl histogramPanelControl;
        private readonly HistogramPanel histogramPanel;
        /// <summary>
        /// Shared with histogramPanel through Init, so colour edits to pointsTable and the
        /// selection colours stored here are read by the panel when it redraws.
        /// </summary>
        internal readonly HistogramResult result;
        /// <summary>
        /// Receives the matrix built by ExportMatrixButton_OnClick; this control never keeps that
        /// matrix.
        /// </summary>
        private readonly Action<PerseusApi.Generic.IData> newMatrix;

        private SplitContainer splitContainer1;
        private ToolStrip toolStrip1;
        private Panel leftPanel;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private ToolStrip toolStrip2;
        private TabPage tabPage2;
        private ToolStrip toolStrip3;
        private TableView pointsTableView;
        private TableView categoriesTableView;
        private ToolStripButton propertiesButton;
        private ToolStripButton logarithmicButton;
        private ToolStripButton numberOfColumnsButton;
        private ToolStripButton fitWidthButton;
        private ToolStripButton fitHeightButton;
        private ToolStripButton exportMatrixButton;
        private ToolStripButton exportImageButton;
        private ToolStripButton fillColorButton;
        private ToolStripButton borderColorButton;
        private ToolStripButton selectionFillColorButton;
        private ToolStripButton selectionBorderColorButton;
        private ToolStripComboBox imputationComboBox;
        private ToolStripButton changeFillColorCategoriesButton;
        private ToolStripButton changeBorderColorCategoriesButton;
        private ToolStripButton multipleColorsButton;
        public bool pressbutton=true;

        private System.ComponentModel.IContainer components = null;
        

        /// <summary>
        /// The images set here replace those loaded from resources in InitializeComponent, so that
        /// call must come first.
        /// </summary>
        public HistogramControl(HistogramResult result, Action<PerseusApi.Generic.IData> newMatrix) {
            InitializeComponent();
            propertiesButton.Image = Properties.Resources.propertiesButton_Image;
            logarithmicButton.Image = Properties.Resources.logButton_Image;
            numberOfColumnsButton.Image = Properties.Resources.columnCountButton;
            fitWidthButton.Image = Properties.Resources.fitWidthButton;
            fitHeightButton.Image = Properties.Resources.fitHeightButton;
            exportMatrixButton.Image = Properties.Resources.exportToMatrixButton;
            exportImageButton.Image = Properties.Resources.pdf_icon_small;
            fillColorButton.Image = Properties.Resources.colorzc;
            borderColorButton.Image = Properties.Resources.colorzc;
            changeFillColorCategoriesButton.Image = Properties.Resources.colorzc;
            changeBorderColorCategoriesButton.Image = Properties.Resources.colorzc;
            multipleColorsButton.Image = Properties.Resources.multipleColors;
            imputationComboBox.Items.Add("Selection from table");
            imputationComboBox.Items.Add("Selection from imputation");
            // No handler is attached to the combo box yet, so this initial selection does not
            // refill bins; handlers are wired only at the end of the constructor.
            imputationComboBox.SelectedIndex = 0;
            // The panel is docked to fill leftPanel; the fixed size is only a starting value
            // before docking lays it out.
            histogramPanelControl = new SimpleScrollableControl {Dock = DockStyle.Fill, Location = new System.Drawing.Point(0, 25), Name = "histogramPanel", Size = new System.Drawing.Size(474, 716), TabIndex = 1, VisibleX = 0, VisibleY = 0};
            histogramPanel = new HistogramPanel();
            histogramPanelControl.Client = histogramPanel;
            leftPanel.Controls.Add(histogramPanelControl);

            this.newMatrix = newMatrix;
            this.result = result;

            // The points table view edits result.pointsTable directly, so colour changes made
            // below appear in both the table and the histogram.
            pointsTableView.TableModel = result.pointsTable;
            pointsTableView.SelectionChanged += PointsTableViewOnSelectionChanged;
            // Built once from the matrix; later edits to category columns are not shown in this
            // table.
            categoriesTableView.TableModel = InitTable();
            categoriesTableView.SelectionChanged += CategoriesTableSelectionChanged;

            // The back-reference is set before Init so the panel can already reach this control
            // while it initialises.
            histogramPanel.HistogramControl = this;
            histogramPanel.Init(result);

            // The buttons show the current selection colours as their background instead of an
            // image.
            selectionFillColorButton.BackColor = result.selectionFillColor.ToColor();
            selectionBorderColorButton.BackColor = result.selectionBorderColor.ToColor();

            //Fill matrix events.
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
        /// The panel keeps the selected points-table rows and draws them in the selection colours
        /// on the next paint.
        /// </summary>
        private void PointsTableViewOnSelectionChanged(object sender, EventArgs e) {
            var selectedRows = pointsTableView.GetSelectedRows();
            histogramPanel.Selection = selectedRows;
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// CheckOnClick makes the button flip its Checked state on each click, so this reflects the
        /// state after the latest click.
        /// </summary>
        public bool Logarithmic => logarithmicButton.Checked;

        /// <summary>
        /// Category selection is turned into point indices and pushed into the points table; the
        /// histogram follows the points table's own selection.
        /// </summary>
        private void CategoriesTableSelectionChanged(object sender, EventArgs e)
        {
            var selectedRows = categoriesTableView.GetSelectedRows();
            pointsTableView.SetSelectedRows(GetPointIndices(selectedRows));
        }

        /// <summary>
        /// Maps selected category-table rows to matrix row indices. One row is looked up directly.
        /// Several rows are grouped by category column so each column is queried once with a set of
        /// names. The union is then sorted and has no duplicates. Example: rows (A,"x"), (A,"y"),
        /// (B,"z") give sel = {A:{x,y}, B:{z}}, two GetIndicesOf calls, and their merged ascending
        /// indices.
        /// </summary>
        private int[] GetPointIndices(IList<int> rows)
        {
            if (rows.Count == 0)
            {
                // No category rows selected means no points, which clears the points table
                // selection.
                return new int[0];    
            }
            ITableModel data = categoriesTableView.TableModel;
            if (rows.Count == 1)
            {
                int row = rows[0];
                // Reads the cells by column name, so the "Type" and "Name" columns created in
                // InitTable must keep those names.
                string type = (string)data.GetEntry(row, data.GetColumnIndex("Type"));
                string value = (string) data.GetEntry(row, data.GetColumnIndex("Name"));
                return result.matrixData.GetIndicesOf(type, value);
            }
            else
            {
                Dictionary<string, HashSet<string>> sel = new Dictionary<string, HashSet<string>>();
                foreach (int row in rows)
                {
                    string type = (string)data.GetEntry(row, data.GetColumnIndex("Type"));
                    string value = (string)data.GetEntry(row, data.GetColumnIndex("Name"));
                    if (!sel.ContainsKey(type))
                    {
                        sel.Add(type, new HashSet<string>());
                    }
                    sel[type].Add(value);
                }
                HashSet<int> selectedRows = new HashSet<int>();
                foreach (string type in sel.Keys)
                {
                    int[] selectedIndices = result.matrixData.GetIndicesOf(type, sel[type]);
                    foreach (int selectedRow in selectedIndices)
                    {
                        selectedRows.Add(selectedRow);
                    }
                }
                // HashSet removes rows matched by more than one category; sorting restores
                // ascending order after the unordered set.
                int[] inds = selectedRows.ToArray();
                Array.Sort(inds);
                return inds;
            }
        }

        
        /// <summary>
        /// Builds one row per distinct value of each category column. Size counts occurrences
        /// across all matrix rows, with every value in a multi-valued cell counted. Example: a
        /// column with cells ["a","b"], ["a"], [] yields rows a with size 2 and b with size 1.
        /// </summary>
        private DataTable2 InitTable() {
            DataTable2 table = new DataTable2("FileTable", "");
            table.AddColumn("Type", 70, ColumnType.String, "");
            table.AddColumn("Name", 250, ColumnType.String, "");
            table.AddColumn("Size", 40, ColumnType.Number, "");
            for (int i = 0; i < result.matrixData.CategoryColumnCount; i++) {
                string[][] cats = result.matrixData.GetCategoryColumnAt(i);
                int[] cnts;
                // Concat flattens the per-row value arrays so values from multi-valued cells are
                // counted individually.
                string[] unique = cats.Concat().UniqueValuesAndCounts(out cnts);
                for (int j = 0; j < unique.Length; j++) {
                    if (cnts[j] >= 1) {
                        DataRow2 row = table.NewRow();
                        row["Type"] = result.matrixData.CategoryColumnNames[i];
                        row["Name"] = unique[j];
                        row["Size"] = cnts[j];
                        table.AddRow(row);
                    }
                }
            }
            return table;
        }   
        
        /// <summary>
        /// Returns one entry per points-table row: the position within rows of the category entry
        /// that row matched, or -1 when it matched none. With no rows selected every entry is -1.
        /// MultipleColorsButton_OnClick turns these positions into colours.
        /// </summary>
        private int[] GetPointIndices2(IList<int> rows) {
            int nrow = (int) result.pointsTable.RowCount;
            if (rows.Count == 0) {
                return ArrayUtils.FillArray(-1, nrow);
            }
            ITableModel data = categoriesTableView.TableModel;
            int typeIndex = data.GetColumnIndex("Type");
            int nameIndex = data.GetColumnIndex("Name");
            string[] types = new string[rows.Count];
            string[] names = new string[rows.Count];
            for (int i = 0; i < rows.Count; i++) {
                int row = rows[i];
                types[i] = (string) data.GetEntry(row, typeIndex);
                names[i] = (string) data.GetEntry(row, nameIndex);
            }
            int[] indices = GetIndicesOf(result.matrixData, types, names);
            return indices;
        }

        /// <summary>
        /// For each category column in the map, each matrix row takes the position of the first
        /// value in its cell, in cell order, that appears among the selected names for that column.
        /// Example: map {A:{x:0,y:1}} and a cell ["y","x"] gives 1. A row matching in several
        /// columns keeps the result of the column processed last, because later columns overwrite
        /// indices[i].
        /// </summary>
        private int[] GetIndicesOf(IMatrixData data, string[] categoryNames, string[] values) {
            Dictionary<string, Dictionary<string, int>> map = CreateMap(categoryNames, values);
            int n = (int) result.pointsTable.RowCount;
            int[] indices = ArrayUtils.FillArray(-1, n);
            foreach (string categoryName in map.Keys) {
                int categoryIndex = data.GetIndexOf(categoryName);
                Dictionary<string, int> dict = map[categoryName];
                for (int i = 0; i < data.RowCount; i++) {
                    foreach (string d in data.GetCategoryColumnEntryAt(categoryIndex, i)) {
                        if (dict.ContainsKey(d)) {
                            indices[i] = dict[d];
                            break;
                        }
                    }
                }
            }
            return indices;
        }

        /// <summary>
        /// Groups parallel lists into column → (value → first position). A repeated (column, value)
        /// pair keeps its first position, so duplicates in the selection get one shared index. Both
        /// lists must have at least categoryNames.Count entries.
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
        /// Groups points-table rows by their (fill, border) colour pair. It returns the distinct
        /// pairs and, through rowInds, the rows using each pair. Both arrays are reordered by the
        /// same permutation, computed by ArrayUtils.Order from the group sizes, so rowInds[i]
        /// always belongs to the colours[i] that is returned.
        /// </summary>
        public Tuple<Color2, Color2>[] GetAllColors(out int[][] rowInds) {
            Dictionary<Tuple<Color2, Color2>, List<int>> dict = new Dictionary<Tuple<Color2, Color2>, List<int>>();
            for (int i = 0; i < result.pointsTable.RowCount; i++) {
                Color2 color1 = (Color2) result.pointsTable.GetEntry(i, result.fillColorIndex);
                Color2 color2 = (Color2) result.pointsTable.GetEntry(i, result.borderColorIndex);
                Tuple<Color2, Color2> tuple = new Tuple<Color2, Color2>(color1, color2);
                // Pairs are dictionary keys, so rows whose colour pairs compare equal land in the
                // same group.
                if (!dict.ContainsKey(tuple)) {
                    dict.Add(tuple, new List<int>());
                }
                dict[tuple].Add(i);
            }
            Tuple<Color2, Color2>[] colors = dict.Keys.ToArray();
            rowInds = new int[colors.Length][];
            for (int i = 0; i < rowInds.Length; i++) {
                rowInds[i] = dict[colors[i]].ToArray();
            }
            int[] numbers = new int[colors.Length];
            for (int i = 0; i < numbers.Length; i++) {
                numbers[i] = rowInds[i].Length;
            }
            int[] order = ArrayUtils.Order(numbers);
            colors = colors.SubArray(order);
            rowInds = rowInds.SubArray(order);
            return colors;
        }

        /// <summary>
        /// Index 1 is the "Selection from imputation" entry added in the constructor.
        /// </summary>
        internal bool ShowImputation => imputationComboBox.SelectedIndex == 1;

        /// <summary>
        /// Seeds the dialog with the current plot size, bins and range. Width and height are
        /// applied on OK without further checks. Bin count and range are applied only when neither
        /// Min nor Max is NaN. The selected bins are then refilled and the range reset before
        /// repainting.
        /// </summary>
        private void PropertiesButton_OnClick(Object sender, EventArgs e) {
            int nbins = histogramPanel.nbins;
            double min = histogramPanel.minVal;
            double max = histogramPanel.maxVal;
            HistogramPropertiesForm hpf = new HistogramPropertiesForm(histogramPanel.PlotWidth, histogramPanel.PlotHeight, min, max, nbins);
            if (hpf.ShowDialog() == DialogResult.OK) {
                histogramPanel.PlotWidth = hpf.HistogramWidth;
                histogramPanel.PlotHeight = hpf.HistogramHeight;
                double newm = hpf.Min;
                double newM = hpf.Max;
                int newn = hpf.Nbins;
                if (!double.IsNaN(newm) && !double.IsNaN(newM)) {
                    histogramPanel.nbins = newn;
                    histogramPanel.minVal = newm;
                    histogramPanel.maxVal = newM;
                    histogramPanel.FillSelectedBins();
                    histogramPanel.ResetMinMax();
                    histogramPanelControl.Invalidate(true);
                }
            }
            hpf.Dispose();
        }

        /// <summary>
        /// The scale is read from Logarithmic when needed, so this only recomputes the range and
        /// repaints.
        /// </summary>
        private void LogarithmicButton_OnClick(Object sender, EventArgs e) {
            histogramPanel.ResetMinMax();
            histogramPanelControl.Invalidate(true);
        }   

        private void NumberOfColumnsButton_OnClick(Object sender, EventArgs e) {
                // Repainting below runs whether the dialog was confirmed or cancelled.
                IntQueryForm numberOfColumnsForm = new IntQueryForm(histogramPanel.ColumnCount, 1, result.HistCount);
                if (numberOfColumnsForm.ShowDialog() == DialogResult.OK) {
                    histogramPanel.ColumnCount = numberOfColumnsForm.Value;
                }
                histogramPanelControl.Invalidate(true);
        }

        private void FitWidthButton_OnClick(Object sender, EventArgs e) {
            // Splits the visible width, minus 24 pixels, among the columns and leaves 36 pixels
            // per plot. Example: width 1000 with 3 columns gives floor(976/3) - 36 = 325 - 36 =
            // 289.
            histogramPanel.PlotWidth = (int) Math.Floor((histogramPanelControl.Width - 24d)/histogramPanel.ColumnCount) - 36;
            histogramPanelControl.Invalidate(true);
        }

        private void FitHeightButton_OnClick(Object sender, EventArgs e) {
            // Same split as FitWidth, applied to the height and the panel's row count.
            histogramPanel.PlotHeight = (int) Math.Floor((histogramPanelControl.Height - 24d)/histogramPanel.RowCount) - 36;
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Builds a matrix with one row per bin. It takes one main column per (filling layer p,
        /// chart i) pair, named GetName(i)_p, plus a numeric column "x" holding each bin's x value.
        /// The loop runs over p on the outside and i on the inside, so two charts with two layers
        /// give A_0, B_0, A_1, B_1.
        /// </summary>
        private void ExportMatrixButton_OnClick(Object sender, EventArgs e) {
            // Starts from a clone so the exported matrix is separate from result.matrixData; the
            // column metadata is then replaced to match the bin layout.
            IMatrixData data = (IMatrixData) result.matrixData.Clone();
            data.Clear();
            data.ColumnNames = new List<string>();
            data.ColumnDescriptions = new List<string>();
            data.NumericColumnNames = new List<string> { "x" };
            data.NumericColumnDescriptions = new List<string> { "x" };
            int nStripcharts = result.colInds.Length;
            int[][,] fill = new int[nStripcharts][,];
            for (int i = 0; i < nStripcharts; i++) {
                fill[i] = histogramPanel.GetFillings(i);
            }
            // Layer and bin counts come from the first chart's filling array and are used for
            // every chart.
            int na = fill[0].GetLength(0);
            int nx = fill[0].GetLength(1);
            double[] x = new double[nx];
            for (int j = 0; j < nx; j++) {
                x[j] = histogramPanel.GetXValue(j);
            }
            double[,] a = new double[nx,nStripcharts * na];
            int index = 0;
            for (int p = 0; p < na; p++) {
                for (int i = 0; i < nStripcharts; i++) {
                    string name = result.GetName(i) + "_" + p;
                    data.ColumnNames.Add(name);
                    data.ColumnDescriptions.Add(name);
                    for (int k = 0; k < nx; k++) {
                        a[k, index] = fill[i][p, k];
                    }
                    index++;
                }
            }
            data.Values.Set(a);
            data.NumericColumns.Add(x);
            newMatrix(data);
        }

        private void ExportImageButton_OnClick(Object sender, EventArgs e) {
            Printing.PrintFullSize(histogramPanelControl, "Histogram");
        }

        /// <summary>
        /// Requires a points selection. The new fill colour is written into the points table for
        /// each selected row only when the dialog is confirmed. Bins are rebuilt either way.
        /// </summary>
        private void FillColorButton_OnClick(Object sender, EventArgs e) {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog cd = new ColorDialog {AllowFullOpen = true};
            if (cd.ShowDialog() == DialogResult.OK) {
                Color2 newcol = cd.Color.ToColor2();
                foreach (int row in rows) {
                    result.pointsTable.SetEntry(row, result.fillColorIndex, newcol);
                }
            }                
            pointsTableView.Invalidate(true);
            // Bins are rebuilt from the table colours, then the selected bins, so the histogram
            // shows the new colours.
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Same flow as FillColorButton_OnClick but writes the border colour column.
        /// </summary>
        private void BorderColorButton_OnClick(Object sender, EventArgs e) {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog cd = new ColorDialog {AllowFullOpen = true};
            if (cd.ShowDialog() == DialogResult.OK) {
                Color2 newcol = cd.Color.ToColor2();
                foreach (int row in rows) {
                    result.pointsTable.SetEntry(row, result.borderColorIndex, newcol);
                }
            }
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// The dialog result is not checked. The stored colour is read back from the dialog, which
        /// starts at the current selection colour.
        /// </summary>
        private void SelectionFillColorButton_OnClick(Object sender, EventArgs e) {
            ColorDialog cd = new ColorDialog {Color = result.selectionFillColor.ToColor(), AllowFullOpen = true};
            cd.ShowDialog();
            result.selectionFillColor = cd.Color.ToColor2();
            selectionFillColorButton.BackColor = cd.Color;
            cd.Dispose();
            histogramPanelControl.Invalidate(true);
        }

        private void SelectionBorderColorButton_OnClick(Object sender, EventArgs e) {
            ColorDialog cd = new ColorDialog {Color = result.selectionBorderColor.ToColor(), AllowFullOpen = true};
            cd.ShowDialog();
            result.selectionBorderColor = cd.Color.ToColor2();
            selectionBorderColorButton.BackColor = cd.Color;
            cd.Dispose();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Applies one fill colour to every point that matches the selected category rows, using
        /// the same mapping as category selection.
        /// </summary>
        private void ChangeFillColorCategoriesButton_OnClick(Object sender, EventArgs e) {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog cd = new ColorDialog {AllowFullOpen = true};
            if (cd.ShowDialog() == DialogResult.OK) {
                Color2 newcol = cd.Color.ToColor2();
                int[] pointIndices = GetPointIndices(rows);
                foreach (int row in pointIndices) {
                    result.pointsTable.SetEntry(row, result.fillColorIndex, newcol);
                }
            }
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Same as ChangeFillColorCategoriesButton_OnClick but writes the border colour column.
        /// </summary>
        private void ChangeBorderColorCategoriesButton_OnClick(Object sender, EventArgs e) {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            ColorDialog cd = new ColorDialog {AllowFullOpen = true};
            if (cd.ShowDialog() == DialogResult.OK) {
                Color2 newcol = cd.Color.ToColor2();
                int[] pointIndices = GetPointIndices(rows);
                foreach (int row in pointIndices) {
                    result.pointsTable.SetEntry(row, result.borderColorIndex, newcol);
                }
            }
            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Gives each selected category its own predefined colour, chosen by its position in the
        /// selection. That colour becomes both fill and border of the points matching it. Points
        /// matching no selected category keep their colours.
        /// </summary>
        private void MultipleColorsButton_OnClick(Object sender, EventArgs e) {
            
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] catInds = GetPointIndices2(rows);

            for (int i = 0; i < catInds.Length; i++) {
                if (catInds[i] < 0) {
                    continue;
                }
                Color2 newcol = GraphUtil.GetPredefinedColor(catInds[i]);
                // Index i runs over points-table rows while catInds came from matrix rows, so the
                // two tables' rows are treated as lining up.
                result.pointsTable.SetEntry(i, result.fillColorIndex, newcol);
                result.pointsTable.SetEntry(i, result.borderColorIndex, newcol);
            }
            

            pointsTableView.Invalidate(true);
            histogramPanel.FillBins();
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// The null check guards against the event arriving before the histogram panel has been
        /// created.
        /// </summary>
        private void ImputationComboBox_OnSelectionChanged(Object sender, EventArgs e)
        {
            if (histogramPanel == null)
            {
                return;
            }
            // Only the selected bins depend on the selection source, so the full bins are not
            // rebuilt.
            histogramPanel.FillSelectedBins();
            histogramPanelControl.Invalidate(true);
        }

        /// <summary>
        /// Disposes designer components; the dialogs created in handlers are not tracked here.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated layout: the histogram toolbar and panel on the left, and tabs for the
        /// points and categories tables with their colour toolbars on the right.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistogramControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.propertiesButton = new System.Windows.Forms.ToolStripButton();
            this.logarithmicButton = new System.Windows.Forms.ToolStripButton();
            this.numberOfColumnsButton = new System.Windows.Forms.ToolStripButton();
            this.fitWidthButton = new System.Windows.Forms.ToolStripButton();
            this.fitHeightButton = new System.Windows.Forms.ToolStripButton();
            this.exportMatrixButton = new System.Windows.Forms.ToolStripButton();
            this.exportImageButton = new System.Windows.Forms.ToolStripButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pointsTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.fillColorButton = new System.Windows.Forms.ToolStripButton();
            this.borderColorButton = new System.Windows.Forms.ToolStripButton();
            this.selectionFillColorButton = new System.Windows.Forms.ToolStripButton();
            this.selectionBorderColorButton = new System.Windows.Forms.ToolStripButton();
            this.imputationComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.categoriesTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.changeFillColorCategoriesButton = new System.Windows.Forms.ToolStripButton();
            this.changeBorderColorCategoriesButton = new System.Windows.Forms.ToolStripButton();
            this.multipleColorsButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.leftPanel);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1723, 885);
            this.splitContainer1.SplitterDistance = 1018;
            this.splitContainer1.SplitterWidth = 11;
            this.splitContainer1.TabIndex = 0;
            // 
            // leftPanel
            // 
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftPanel.Location = new System.Drawing.Point(0, 62);
            this.leftPanel.Margin = new System.Windows.Forms.Padding(0);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(1018, 823);
            this.leftPanel.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesButton,
            this.logarithmicButton,
            this.numberOfColumnsButton,
            this.fitWidthButton,
            this.fitHeightButton,
            this.exportMatrixButton,
            this.exportImageButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip1.Size = new System.Drawing.Size(1018, 62);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // propertiesButton
            // 
            this.propertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.propertiesButton.Image = ((System.Drawing.Image)(resources.GetObject("propertiesButton.Image")));
            this.propertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.Size = new System.Drawing.Size(58, 55);
            this.propertiesButton.ToolTipText = "Properties";
            // 
            // logarithmicButton
            // 
            this.logarithmicButton.CheckOnClick = true;
            this.logarithmicButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.logarithmicButton.Image = ((System.Drawing.Image)(resources.GetObject("logarithmicButton.Image")));
            this.logarithmicButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.logarithmicButton.Name = "logarithmicButton";
            this.logarithmicButton.Size = new System.Drawing.Size(58, 55);
            this.logarithmicButton.ToolTipText = "Logarithmic";
            // 
            // numberOfColumnsButton
            // 
            this.numberOfColumnsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.numberOfColumnsButton.Image = ((System.Drawing.Image)(resources.GetObject("numberOfColumnsButton.Image")));
            this.numberOfColumnsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.numberOfColumnsButton.Name = "numberOfColumnsButton";
            this.numberOfColumnsButton.Size = new System.Drawing.Size(58, 55);
            this.numberOfColumnsButton.ToolTipText = "Number of columns";
            // 
            // fitWidthButton
            // 
            this.fitWidthButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fitWidthButton.Image = ((System.Drawing.Image)(resources.GetObject("fitWidthButton.Image")));
            this.fitWidthButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fitWidthButton.Name = "fitWidthButton";
            this.fitWidthButton.Size = new System.Drawing.Size(58, 55);
            this.fitWidthButton.ToolTipText = "Fit width";
            // 
            // fitHeightButton
            // 
            this.fitHeightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fitHeightButton.Image = ((System.Drawing.Image)(resources.GetObject("fitHeightButton.Image")));
            this.fitHeightButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fitHeightButton.Name = "fitHeightButton";
            this.fitHeightButton.Size = new System.Drawing.Size(58, 55);
            this.fitHeightButton.ToolTipText = "Fit height";
            // 
            // exportMatrixButton
            // 
            this.exportMatrixButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportMatrixButton.Image = ((System.Drawing.Image)(resources.GetObject("exportMatrixButton.Image")));
            this.exportMatrixButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportMatrixButton.Name = "exportMatrixButton";
            this.exportMatrixButton.Size = new System.Drawing.Size(58, 55);
            this.exportMatrixButton.ToolTipText = "Export to matrix";
            // 
            // exportImageButton
            // 
            this.exportImageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportImageButton.Image = ((System.Drawing.Image)(resources.GetObject("exportImageButton.Image")));
            this.exportImageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportImageButton.Name = "exportImageButton";
            this.exportImageButton.Size = new System.Drawing.Size(58, 55);
            this.exportImageButton.ToolTipText = "Export image";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(694, 885);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pointsTableView);
            this.tabPage1.Controls.Add(this.toolStrip2);
            this.tabPage1.Location = new System.Drawing.Point(10, 48);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage1.Size = new System.Drawing.Size(674, 827);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Points";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // pointsTableView
            // 
            this.pointsTableView.ColumnHeaderHeight = 26;
            this.pointsTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointsTableView.HasSelectionAgent = false;
            this.pointsTableView.Location = new System.Drawing.Point(8, 69);
            this.pointsTableView.Margin = new System.Windows.Forms.Padding(0);
            this.pointsTableView.MultiSelect = true;
            this.pointsTableView.Name = "pointsTableView";
            this.pointsTableView.RowHeaderWidth = 70;
            this.pointsTableView.Size = new System.Drawing.Size(658, 751);
            this.pointsTableView.Sortable = true;
            this.pointsTableView.TabIndex = 4;
            this.pointsTableView.TableModel = null;
            this.pointsTableView.VisibleX = 0;
            this.pointsTableView.VisibleY = 0;
            // 
            // toolStrip2
            // 
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fillColorButton,
            this.borderColorButton,
            this.selectionFillColorButton,
            this.selectionBorderColorButton,
            this.imputationComboBox});
            this.toolStrip2.Location = new System.Drawing.Point(8, 7);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip2.Size = new System.Drawing.Size(658, 62);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // fillColorButton
            // 
            this.fillColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fillColorButton.Image = ((System.Drawing.Image)(resources.GetObject("fillColorButton.Image")));
            this.fillColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fillColorButton.Name = "fillColorButton";
            this.fillColorButton.Size = new System.Drawing.Size(58, 55);
            this.fillColorButton.ToolTipText = "Fill color";
            // 
            // borderColorButton
            // 
            this.borderColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.borderColorButton.Image = ((System.Drawing.Image)(resources.GetObject("borderColorButton.Image")));
            this.borderColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.borderColorButton.Name = "borderColorButton";
            this.borderColorButton.Size = new System.Drawing.Size(58, 55);
            this.borderColorButton.ToolTipText = "Border color";
            // 
            // selectionFillColorButton
            // 
            this.selectionFillColorButton.BackColor = System.Drawing.Color.Red;
            this.selectionFillColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectionFillColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectionFillColorButton.Name = "selectionFillColorButton";
            this.selectionFillColorButton.Size = new System.Drawing.Size(58, 55);
            this.selectionFillColorButton.ToolTipText = "Selection fill color";
            // 
            // selectionBorderColorButton
            // 
            this.selectionBorderColorButton.BackColor = System.Drawing.Color.Orange;
            this.selectionBorderColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectionBorderColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectionBorderColorButton.Name = "selectionBorderColorButton";
            this.selectionBorderColorButton.Size = new System.Drawing.Size(58, 55);
            this.selectionBorderColorButton.ToolTipText = "Selection border color";
            // 
            // imputationComboBox
            // 
            this.imputationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.imputationComboBox.Name = "imputationComboBox";
            this.imputationComboBox.Size = new System.Drawing.Size(121, 62);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.categoriesTableView);
            this.tabPage2.Controls.Add(this.toolStrip3);
            this.tabPage2.Location = new System.Drawing.Point(10, 48);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage2.Size = new System.Drawing.Size(673, 827);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Categories";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // categoriesTableView
            // 
            this.categoriesTableView.ColumnHeaderHeight = 26;
            this.categoriesTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoriesTableView.HasSelectionAgent = false;
            this.categoriesTableView.Location = new System.Drawing.Point(8, 58);
            this.categoriesTableView.Margin = new System.Windows.Forms.Padding(0);
            this.categoriesTableView.MultiSelect = true;
            this.categoriesTableView.Name = "categoriesTableView";
            this.categoriesTableView.RowHeaderWidth = 70;
            this.categoriesTableView.Size = new System.Drawing.Size(657, 762);
            this.categoriesTableView.Sortable = true;
            this.categoriesTableView.TabIndex = 4;
            this.categoriesTableView.TableModel = null;
            this.categoriesTableView.VisibleX = 0;
            this.categoriesTableView.VisibleY = 0;
            // 
            // toolStrip3
            // 
            this.toolStrip3.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeFillColorCategoriesButton,
            this.changeBorderColorCategoriesButton,
            this.multipleColorsButton});
            this.toolStrip3.Location = new System.Drawing.Point(8, 7);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip3.Size = new System.Drawing.Size(657, 51);
            this.toolStrip3.TabIndex = 0;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // changeFillColorCategoriesButton
            // 
            this.changeFillColorCategoriesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeFillColorCategoriesButton.Image = ((System.Drawing.Image)(resources.GetObject("changeFillColorCategoriesButton.Image")));
            this.changeFillColorCategoriesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.changeFillColorCategoriesButton.Name = "changeFillColorCategoriesButton";
            this.changeFillColorCategoriesButton.Size = new System.Drawing.Size(58, 44);
            this.changeFillColorCategoriesButton.ToolTipText = "Fill color";
            // 
            // changeBorderColorCategoriesButton
            // 
            this.changeBorderColorCategoriesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeBorderColorCategoriesButton.Image = ((System.Drawing.Image)(resources.GetObject("changeBorderColorCategoriesButton.Image")));
            this.changeBorderColorCategoriesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.changeBorderColorCategoriesButton.Name = "changeBorderColorCategoriesButton";
            this.changeBorderColorCategoriesButton.Size = new System.Drawing.Size(58, 44);
            this.changeBorderColorCategoriesButton.ToolTipText = "Border color";
            // 
            // multipleColorsButton
            // 
            this.multipleColorsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.multipleColorsButton.Image = ((System.Drawing.Image)(resources.GetObject("multipleColorsButton.Image")));
            this.multipleColorsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.multipleColorsButton.Name = "multipleColorsButton";
            this.multipleColorsButton.Size = new System.Drawing.Size(58, 44);
            this.multipleColorsButton.ToolTipText = "Multiple colors";
            // 
            // HistogramControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "HistogramControl";
            this.Size = new System.Drawing.Size(1723, 885);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
