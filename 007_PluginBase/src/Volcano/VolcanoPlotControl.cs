/*
 * Shows a volcano plot of group differences against -log p values held in a VolcanoPlotResult,
 * next to a table of points and a table of category values built from the matrix's category
 * columns. The constructor must run first: it fills both tables, hands the plot its values and the
 * result's property delegates, and hooks every event. Selection moves from the plot to the points
 * table and back, and a category selection is turned into point rows. Edit buttons write color,
 * symbol type, size or label flags into result.pointsTable and then redraw the table and the plot.
 * Export buttons build a new matrix and pass it to the createNewMatrix callback.
 */
using BaseLib.Graphic;
using BaseLib.Query;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using PluginBase.Scatter;
using PluginBase.Histo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PluginBase.Properties;
using UtilsWf;

namespace PluginBase.Volcano
{
    public partial class VolcanoPlotControl : UserControl
    {
        /// <summary>
        /// The shared state of this control: every handler reads or writes this object, and the
        /// plot draws from it through the delegates set in the constructor.
        /// </summary>
        private readonly VolcanoPlotResult result;
        /// <summary>
        /// Receives each matrix built by the export buttons; this control keeps no reference to
        /// what it passes on.
        /// </summary>
        private readonly Action<IData> createNewMatrix;

        /// <summary>
        /// InitializeComponent has to run before anything else here, because it creates every
        /// control that the rest of the constructor touches.
        /// </summary>
        public VolcanoPlotControl(VolcanoPlotResult result, Action<IData> createNewMatrix, string firstGroup, string secondGroup)
        {
            InitializeComponent();
            // These assignments replace the images the designer loaded from the resource file with
            // images from the project's Resources class.
            refreshButton.Image = Resources.relayoutButton_Image;
            exportCurveButton.Image = Resources.exportToMatrixButton;
            pointsSymbolColorButton.Image = Resources.colorzc;
            pointsSymbolTypeButton.Image = Resources.type;
            pointsSymbolSizeButton.Image = Resources.size;
            pointsShowLabelsButton.Image = Resources.label;
            exportSelectionIndicateButton.Image = Resources.exportSelection;
            exportSelectionReduceButton.Image = Resources.exportSelection;
            categoriesSymbolColorButton.Image = Resources.colorzc;
            categoriesSymbolTypeButton.Image = Resources.type;
            categoriesSymbolSizeButton.Image = Resources.size;
            categoriesShowLabelsButton.Image = Resources.label;
            multipleColorsButton.Image = Resources.multipleColors;
            multipleSymbolsButton.Image = Resources.type;

            // Both fields are set before the tables are built and the events hooked, because every
            // handler and GetPointIndices read result.
            this.result = result;
            this.createNewMatrix = createNewMatrix;
            // One row per category value, built by InitCategoriesTable; GetPointIndices later
            // reads its Type and Name columns by header name.
            categoriesTableView.TableModel = InitCategoriesTable(result.matrixData);
            
            categoriesTableView.SelectionChanged += CategoriesTableViewOnSelectionChanged;
            
            // The points table model is the result's own pointsTable, so SetEntry calls made by
            // the handlers show up in this view without copying.
            pointsTableView.TableModel = result.pointsTable;
            pointsTableView.SelectionChanged += PointsTableViewOnSelectionChanged;
            scatterPlot.mainView.SelectionChanged += PlotDataSelectionChanged;

            scatterPlot.XLabel = "Difference (" + firstGroup + " - " + secondGroup + ")";
            scatterPlot.XValues = new ScatterPlotValues(result.diffs);
            scatterPlot.YLabel = "-Log p";
            scatterPlot.YValues = new ScatterPlotValues(result.lgPvals);
            // The two text boxes show the current thresholds; RefreshButton_OnClick parses them
            // back into result.
            fdrTextBox.Text = result.fdr + "";
            s0TextBox.Text = result.s0 + "";
            
            // Called once the X and Y values are assigned; after this the plot asks result for
            // each point's properties and polygons through the delegates.
            scatterPlot.InitScatterPlotData();
            scatterPlot.GetPointProperties = result.GetPointProperties;
            scatterPlot.GetPolygonProperties = result.GetPolygonProperties;
            scatterPlot.GetPolygonCount = result.GetPolygonCount;
            scatterPlot.GetPolygon = result.GetPolygon;
            // UpdateLabels is called back with the chosen name column index, so a label column
            // picked in the plot goes through result.nameInfo.
            scatterPlot.SetLabelOptions(result.nameColumns, result.nameInfo.NameColumnIndex, UpdateLabels);
            scatterPlot.SetLabels(result.nameInfo.GetRowNames());
            
            pointsSymbolColorButton.Click += PointsSymbolColorButton_OnClick;
            pointsSymbolSizeButton.Click += PointsSymbolSizeButton_OnClick;
            pointsSymbolTypeButton.Click += PointsSymbolTypeButton_OnClick;
            
            categoriesSymbolColorButton.Click += CategoriesSymbolColorButton_OnClick;
            categoriesSymbolSizeButton.Click += CategoriesSymbolSizeButton_OnClick;
            categoriesSymbolTypeButton.Click += CategoriesSymbolTypeButton_OnClick;
            
            exportSelectionIndicateButton.Click += ExportSelectionIndicateButton_OnClick;
            exportSelectionReduceButton.Click += ExportSelectionReduceButton_OnClick;
            
            pointsShowLabelsButton.Click += PointsShowLabelsButton_OnClick;
            categoriesShowLabelsButton.Click += CategoriesShowLabelsButton_OnClick;
            
            multipleColorsButton.Click += MultipleColorsButton_OnClick;
            multipleSymbolsButton.Click += MultipleSymbolsButton_OnClick;
            
            refreshButton.Click += RefreshButton_OnClick;
            exportCurveButton.Click += ExportCurveButton_OnClick;
            // Mirrors the plot's axis labels into the labels beside the Edit Scale buttons.
            xlabel.Text = scatterPlot.mainView.XLabel;
            ylabel.Text = scatterPlot.mainView.YLabel;
            // A stored axis range is applied only when a flag equals 1; Button1_Click sets both X
            // flags and Button2_Click both Y flags. Either flag alone applies both the stored
            // minimum and the stored maximum.
            if (result.XmaxValueCheck == 1 || result.XminValueCheck == 1)
            {
                scatterPlot.mainView.scatterPlotWf.ConfigureXAxisfromSession(result.XMinValue, result.XMaxValue);
                scatterPlot.mainView.scatterPlotWf.UpdateXAxis(result.XMinValue, result.XMaxValue);
                scatterPlot.mainView.scatterPlotWf.setXAxis(result.XMinValue, result.XMaxValue);
            }
            if (result.YmaxValueCheck == 1 || result.YminValueCheck == 1)
            {
                scatterPlot.mainView.scatterPlotWf.ConfigureYAxisfromSession(result.YMinValue, result.YMaxValue);
                scatterPlot.mainView.scatterPlotWf.UpdateYAxis(result.YMinValue, result.YMaxValue); 
                scatterPlot.mainView.scatterPlotWf.setYAxis(result.YMinValue, result.YMaxValue);
            }
        }

        /// <summary>
        /// Switches the name column used for point labels and pushes the new row names to the plot;
        /// without matrix data or name info nothing changes.
        /// </summary>
        private void UpdateLabels(int index)
        {
            if (result?.matrixData == null)
            {
                return;
            }

            if (result?.nameInfo == null)
            {
                return;
            }

            result.nameInfo.NameColumnIndex = index;
            scatterPlot?.SetLabels(result.nameInfo.GetRowNames());
        }


        /// <summary>
        /// Plot to table: selecting points in the plot selects the same row indices in the points
        /// table and scrolls to them.
        /// </summary>
        private void PlotDataSelectionChanged(object sender, EventArgs e)
        {
            pointsTableView.SetSelectedRowsAndMove(scatterPlot.Selection);
        }

        /// <summary>
        /// Table to plot: the plot takes the selected row indices, and Invalidate(true) repaints
        /// the plot and its child controls.
        /// </summary>
        private void PointsTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] indices = pointsTableView.GetSelectedRows();
            scatterPlot.Selection = indices;
            scatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Each selected category row is expanded to the matrix rows holding that value, and those
        /// rows are then selected in the points table.
        /// </summary>
        private void CategoriesTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] selectedRows = categoriesTableView.GetSelectedRows();
            pointsTableView.SetSelectedRows(GetPointIndices(selectedRows));
        }

        /// <summary>
        /// Turns category table rows into sorted point row indices. No rows gives an empty array,
        /// and one row returns the lookup as it comes back. With several rows the results are
        /// joined in a HashSet, which drops points that match more than one category, and then
        /// sorted; for example {3, 7} and {7, 9} become {3, 7, 9}.
        /// </summary>
        private int[] GetPointIndices(IList<int> rows)
        {
            if (rows.Count == 0)
            {
                return new int[0];
            }

            if (rows.Count == 1)
            {
                int index = rows[0];
                ITableModel model = categoriesTableView.TableModel;
                string type = (string) model.GetEntry(index, model.GetColumnIndex("Type"));
                string name = (string) model.GetEntry(index, model.GetColumnIndex("Name"));
                return PerseusPluginUtils.GetIndicesOf(result.matrixData, type, name);
            }

            var indicesSet = new HashSet<int>();
            foreach (int index in rows)
            {
                ITableModel model = categoriesTableView.TableModel;
                string type = (string) model.GetEntry(index, model.GetColumnIndex("Type"));
                string name = (string) model.GetEntry(index, model.GetColumnIndex("Name"));
                int[] indices = PerseusPluginUtils.GetIndicesOf(result.matrixData, type, name);
                foreach (int i in indices)
                {
                    indicesSet.Add(i);
                }
            }

            int[] ii = indicesSet.ToArray();
            Array.Sort(ii);
            return ii;
        }

        /// <summary>
        /// Builds one row per distinct value of each category column, with Size holding the count
        /// returned by UniqueValuesAndCounts. Concat flattens the column first, because a matrix
        /// row can hold several values; rows {a}, {a, b} and {} give (a, 2) and (b, 1). Values
        /// counted below 1 are skipped.
        /// </summary>
        public static DataTable2 InitCategoriesTable(IMatrixData mdata)
        {
            var table = new DataTable2("FileTable");
            table.AddColumn("Type", 70, ColumnType.String);
            table.AddColumn("Name", 250, ColumnType.String);
            table.AddColumn("Size", 40, ColumnType.Int);
            for (int j = 0; j < mdata.CategoryColumnCount; j++)
            {
                string[][] categoryColumnAt = mdata.GetCategoryColumnAt(j);
                string[] names = ArrayUtils.UniqueValuesAndCounts(ArrayUtils.Concat(categoryColumnAt), out var counts);
                for (int i = 0; i < names.Length; i++)
                {
                    if (counts[i] < 1)
                    {
                        continue;
                    }

                    DataRow2 row = table.NewRow();
                    row["Type"] = mdata.CategoryColumnNames[j];
                    row["Name"] = names[i];
                    row["Size"] = counts[i];
                    table.AddRow(row);
                }
            }

            return table;
        }

        /// <summary>
        /// Colors the selected points. With no selection a message is shown and nothing changes.
        /// The chosen color is written into the colorIndex column of each selected row.
        /// </summary>
        private void PointsSymbolColorButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            var d = new ColorDialog { AllowFullOpen = true };
            if (d.ShowDialog() == DialogResult.OK)
            {
                Color2 color2 = d.Color.ToColor2();
                foreach (var i in rows)
                {
                    result.pointsTable.SetEntry(i, result.colorIndex, color2);
                }
            }
            // Runs even when the dialog is cancelled. InvalidateData comes before the repaint so
            // the plot fetches the edited point properties again.
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        private void PointsSymbolTypeButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            // The chosen symbol index goes into the typeIndex column of each selected row.
            var f = new SymbolTypeQueryForm();
            if (f.ShowDialog() == DialogResult.OK)
            {
                int symbolType = f.SymbolTypeIndex;
                foreach (int i in rows)
                {
                    result.pointsTable.SetEntry(i, result.typeIndex, symbolType);
                }
            }
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        private void PointsSymbolSizeButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            // The value from the integer dialog goes into the sizeIndex column of each selected
            // row.
            var f = new IntQueryForm(4, 0, 100);
            if (f.ShowDialog() == DialogResult.OK)
            {
                int newSize = f.Value;
                foreach (int i in rows)
                {
                    result.pointsTable.SetEntry(i, result.sizeIndex, newSize);
                }
            }
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Keeps every row of a cloned matrix and adds a "Selection" category column marking the
        /// rows selected in the plot with "+". The plot's point index i is used directly as the
        /// matrix row index.
        /// </summary>
        private void ExportSelectionIndicateButton_OnClick(object sender, EventArgs e)
        {
            var newMatrixData = (IMatrixData) result.matrixData.Clone();
            var categories = new string[newMatrixData.RowCount][];
            // Every row first gets an empty category array, so unselected rows carry no value
            // rather than null.
            for (int i = 0; i < categories.Length; i++)
            {
                categories[i] = new string[0];
            }

            for (int i = 0; i < categories.Length; i++)
            {
                if (scatterPlot.IsSelected(i))
                {
                    categories[i] = new[] {"+"};
                }
            }

            newMatrixData.AddCategoryColumn("Selection",
                "This column indicates which data points were selected in the scatter plot.", categories);
            createNewMatrix(newMatrixData);
        }

        /// <summary>
        /// Copies the matrix and keeps only the rows selected in the plot, in their original order;
        /// an empty selection gives a matrix with no rows.
        /// </summary>
        private void ExportSelectionReduceButton_OnClick(object sender, EventArgs e)
        {
            var newMatrixData = (IMatrixData) result.matrixData.Clone();
            var indices = new List<int>();
            for (int i = 0; i < newMatrixData.RowCount; i++)
            {
                if (scatterPlot.IsSelected(i))
                {
                    indices.Add(i);
                }
            }

            newMatrixData.ExtractRows(indices.ToArray());
            createNewMatrix(newMatrixData);
        }

        /// <summary>
        /// Like the points color button, but the selected category rows are first expanded through
        /// GetPointIndices, so each matching point is written once.
        /// </summary>
        private void CategoriesSymbolColorButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            var d = new ColorDialog { AllowFullOpen = true };
            if (d.ShowDialog() == DialogResult.OK)
            {
                Color2 color2 = d.Color.ToColor2();
                int[] indices = GetPointIndices(rows);
                foreach (var i in indices)
                {
                    result.pointsTable.SetEntry(i, result.colorIndex, color2);
                }
            }
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        private void CategoriesSymbolTypeButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            var f = new SymbolTypeQueryForm();
            if (f.ShowDialog() == DialogResult.OK)
            {
                int symbolType = f.SymbolTypeIndex;
                int[] indices = GetPointIndices(rows);
                foreach (int i in indices)
                {
                    result.pointsTable.SetEntry(i, result.typeIndex, symbolType);
                }
            }
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        private void CategoriesSymbolSizeButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            // Same as the points size button, but the selected categories are first expanded to
            // point rows.
            var f = new IntQueryForm(4, 1, 100);
            if (f.ShowDialog() == DialogResult.OK)
            {
                int newSize = f.Value;
                int[] indices = GetPointIndices(rows);
                foreach (int i in indices)
                {
                    result.pointsTable.SetEntry(i, result.sizeIndex, newSize);
                }
            }
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Gives each point that matches a selected category value a predefined color picked by the
        /// number GetPointIndices2 returns for it. Points without a match (-1) keep their color.
        /// The entry is written at the point row i, not at the returned number.
        /// </summary>
        private void MultipleColorsButton_OnClick(object sender, EventArgs e)
        {
            int[] selectedRows = categoriesTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            int[] indices = GetPointIndices2(selectedRows);
            for (int i = 0; i < indices.Length; i++)
            {
                int index = indices[i];
                if (index < 0)
                {
                    continue;
                }

                Color2 color = GraphUtil.GetPredefinedColor(index);
                result.pointsTable.SetEntry(i, result.colorIndex, color);
            }

            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        private void MultipleSymbolsButton_OnClick(object sender, EventArgs e)
        {
            int[] selectedRows = categoriesTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            int[] indices = GetPointIndices2(selectedRows);
            for (int i = 0; i < indices.Length; i++)
            {
                int index = indices[i];
                if (index < 0)
                {
                    continue;
                }

                // The modulo keeps the index inside the symbol list; with 10 symbol names, index
                // 12 would give symbol 2.
                int st = index % SymbolType.allNames.Length;
                result.pointsTable.SetEntry(i, result.typeIndex, st);
            }

            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Returns one entry per row of the points table: -1 where no selected category value
        /// matches, otherwise the number GetIndicesOf finds. The selected Type and Name entries are
        /// gathered into two arrays with the same index for each category row.
        /// </summary>
        private int[] GetPointIndices2(IList<int> rows)
        {
            int n = result.pointsTable.RowCount;
            if (rows.Count == 0)
            {
                return ArrayUtils.FillArray(-1, n);
            }

            ITableModel model = categoriesTableView.TableModel;
            int column = model.GetColumnIndex("Type");
            int column2 = model.GetColumnIndex("Name");
            string[] catNames = new string[rows.Count];
            string[] values = new string[rows.Count];
            for (var i = 0; i < rows.Count; i++)
            {
                int index = rows[i];
                catNames[i] = (string) model.GetEntry(index, column);
                values[i] = (string) model.GetEntry(index, column2);
            }

            return GetIndicesOf(result.matrixData, catNames, values);
        }

        /// <summary>
        /// For each category column named in the map, scans every matrix row and stores the mapped
        /// number of the first value in that row found in the map, then stops for that row. A
        /// column visited later overwrites an earlier match for the same row. Rows with no match
        /// stay -1.
        /// </summary>
        public int[] GetIndicesOf(IMatrixData data, string[] categoryNames, string[] values)
        {
            Dictionary<string, Dictionary<string, int>> map = HistogramControl.CreateMap(categoryNames, values);
            var n = result.pointsTable.RowCount;
            int[] res = ArrayUtils.FillArray(-1, n);
            foreach (var cn in map.Keys)
            {
                int ci = PerseusPluginUtils.GetIndexOf(data, cn);
                Dictionary<string, int> map2 = map[cn];
                for (int r = 0; r < data.RowCount; r++)
                {
                    foreach (var c in data.GetCategoryColumnEntryAt(ci, r))
                    {
                        if (!map2.ContainsKey(c))
                        {
                            continue;
                        }

                        res[r] = map2[c];
                        break;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Reads s0 and FDR straight into result; unparsable text falls back to 0 for s0 and 0.01
        /// for FDR. The curve is then recalculated and the plot data rebuilt.
        /// </summary>
        private void RefreshButton_OnClick(object sender, EventArgs e)
        {
            if (!Parser.TryDouble(s0TextBox.Text, out result.s0))
            {
                result.s0 = 0;
            }

            if (!Parser.TryDouble(fdrTextBox.Text, out result.fdr))
            {
                result.fdr = 0.01;
            }

            S0Data s0 = result.GetS0Data();
            result.CalcCurve(out var s, s0);
            scatterPlot.InitScatterPlotData();
            for (int i = 0; i < s.Length; i++)
            {
                // Column 0 of each point row gets "+" where CalcCurve flagged the point and an
                // empty string otherwise.
                result.pointsTable.SetEntry(i, 0, s[i] ? "+" : "");
            }

            pointsTableView.Invalidate(true);
        }

        /// <summary>
        /// Writes the current curve as a two-column matrix, one row per curve point, into a new
        /// empty instance of the matrix type. curve[0] gives x and curve[1] gives y.
        /// </summary>
        private void ExportCurveButton_OnClick(object sender, EventArgs e)
        {
            var t = (IMatrixData) result.matrixData.CreateNewInstance();
            var m = new double[result.curve[0].Length, 2];
            for (int i = 0; i < result.curve[0].Length; i++)
            {
                m[i, 0] = result.curve[0][i];
                m[i, 1] = result.curve[1][i];
            }

            t.Values.Set(m);
            t.ColumnNames = new List<string>(new[] {"x", "y"});
            t.ColumnDescriptions = new List<string>(new[] {"x", "y"});
            createNewMatrix(t);
        }

        /// <summary>
        /// Toggles labels on the selected points. If every one is already "+", all are cleared;
        /// otherwise all are set to "+". With three rows "+", "+" and "", the first click gives
        /// three "+" and the next clears them.
        /// </summary>
        private void PointsShowLabelsButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            string flag = GetAllVisible(rows) ? "" : "+";
            foreach (int i in rows)
            {
                result.pointsTable.SetEntry(i, result.showLabelIndex, flag);
            }
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Same toggle, applied to the points matching the selected categories; if they match no
        /// points, nothing is written.
        /// </summary>
        private void CategoriesShowLabelsButton_OnClick(object sender, EventArgs e)
        {
            int[] rows = categoriesTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] indices = GetPointIndices(rows);
            string flag = GetAllVisible(indices)? "" : "+";
            foreach (int i in indices)
            {
                result.pointsTable.SetEntry(i, result.showLabelIndex, flag);
            }
            pointsTableView.Invalidate(true);
            scatterPlot.InvalidateData();
            scatterPlot.Invalidate(true);
        }

        /// <summary>
        /// True when every given row's label flag is "+", and also for an empty sequence. Each
        /// entry is cast to string, so the column must hold strings.
        /// </summary>
        private bool GetAllVisible(IEnumerable<int> rows)
        {
            foreach (int i in rows)
            {
                var s = (string) result.pointsTable.GetEntry(i, result.showLabelIndex);
                if (!s.Equals("+"))
                {
                    return false;
                }
            }
            return true;
        }

        private void ScatterPlot_Load(object sender, EventArgs e)
        {

        }




        /// <summary>
        /// Opens the scale dialog with the current X session range. On OK a logarithmic bottom axis
        /// gets the natural log of the entered values (10 becomes about 2.303), which are stored on
        /// result and applied to the axis.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            string label = scatterPlot.XLabel;
            using (var transform = new Transform(label, scatterPlot.mainView.scatterPlotWf.XMinSession(), scatterPlot.mainView.scatterPlotWf.XMaxSession()))
            {
                var fin = transform.ShowDialog();

                if (fin == DialogResult.OK)
                {
                    double MinValueTransformed = scatterPlot.mainView.scatterPlotWf.bottomAxis.IsLogarithmic ? Math.Log(transform.MinValue) : transform.MinValue;
                    double MaxValueTransformed = scatterPlot.mainView.scatterPlotWf.bottomAxis.IsLogarithmic ? Math.Log(transform.MaxValue) : transform.MaxValue;

                    result.XMinValue = MinValueTransformed;
                    result.XMaxValue = MaxValueTransformed;

                    scatterPlot.mainView.scatterPlotWf.ConfigureXAxisfromSession(MinValueTransformed, MaxValueTransformed);
                    scatterPlot.mainView.scatterPlotWf.UpdateXAxis(MinValueTransformed, MaxValueTransformed);
                    scatterPlot.mainView.scatterPlotWf.setXAxis(MinValueTransformed, MaxValueTransformed);
                }


                if (fin == DialogResult.Cancel)
                {
                    transform.Close();
                }
            }

            // These flags are set whatever the dialog returned, so the constructor applies the
            // stored X range again whenever it runs with this result.
            result.XmaxValueCheck = 1;
            result.XminValueCheck = 1;
        }

        /// <summary>
        /// The Y version of Button1_Click, using the left axis and the Y values and flags on
        /// result.
        /// </summary>
        private void Button2_Click(object sender, EventArgs e)
        {
            string label = scatterPlot.YLabel;
            using (var transform = new Transform(label, scatterPlot.mainView.scatterPlotWf.YMinSession(), scatterPlot.mainView.scatterPlotWf.YMaxSession()))
            {
                var fin = transform.ShowDialog();

                if (fin == DialogResult.OK)
                {
                    double MinValueTransformed = scatterPlot.mainView.scatterPlotWf.leftAxis.IsLogarithmic ? Math.Log(transform.MinValue) : transform.MinValue;
                    double MaxValueTransformed = scatterPlot.mainView.scatterPlotWf.leftAxis.IsLogarithmic ? Math.Log(transform.MaxValue) : transform.MaxValue;


                    result.YMinValue = MinValueTransformed;
                    result.YMaxValue = MaxValueTransformed;

                    scatterPlot.mainView.scatterPlotWf.ConfigureYAxisfromSession(MinValueTransformed, MaxValueTransformed);
                    scatterPlot.mainView.scatterPlotWf.UpdateYAxis(MinValueTransformed, MaxValueTransformed);
                    scatterPlot.mainView.scatterPlotWf.setYAxis(MinValueTransformed, MaxValueTransformed);

                }

                if (fin == DialogResult.Cancel)
                {
                    transform.Close();
                }
            }

            result.YmaxValueCheck = 1;
            result.YminValueCheck = 1;
        }


        /// <summary>
        /// Clicking the X label copies the plot's current X axis label into it again.
        /// </summary>
        private void Label1_Click(object sender, EventArgs e)
        {
            xlabel.Text = scatterPlot.mainView.XLabel;

        }

        /// <summary>
        /// Clicking the Y label copies the plot's current Y axis label into it again.
        /// </summary>
        private void Ylabel_Click(object sender, EventArgs e)
        {
            ylabel.Text = scatterPlot.mainView.YLabel;
        }
    }
}
