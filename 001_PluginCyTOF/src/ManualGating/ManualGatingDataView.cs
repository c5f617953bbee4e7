/*
 * Manages the side panel next to a manual-gating scatter plot: the axis and color pickers, the
 * graph-type chooser, and the tabs that list gates ("polygons") and their vertices. Both the plot
 * view and the shared result object are reached through ScatterPlotControl, so that property must
 * be set before Init or any handler runs. Init fills the pickers, restores the saved session
 * choices from Result and then draws a density-colored plot. From then on, combo-box and button
 * events read or write the tables in Result (points, polygons, correlations) and invalidate the
 * plot so it redraws. Gates are made from drawn shapes, the clipboard, a file or matrix columns,
 * and every path goes through the AddPolygon family, which drops unusable vertices, names the gate
 * and selects it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLib.Param;
using BaseLib.Query;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Parse;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Basic;
using PerseusPluginLib.Utils;
using PluginBase.Histo;
using PluginCyTOF.Properties;
using BaseLib.Forms;
using BaseLibS.Num;

namespace PluginCyTOF.ManualGating
{
    public partial class ManualGatingDataView : UserControl
    {
        /// <summary>
        /// Backing field for ScatterPlotControl. Both Result and ScatterPlot are read through it,
        /// so everything stays null until it is set.
        /// </summary>
        public ManualGatingControl scatterPlotControl;
        private Action<int> labelTypeChange;

        /// <summary>
        /// Builds the designer controls, hides three tabs, sets the button images from the project
        /// resources and wires every event handler. Because the handlers are attached here, any
        /// later change to a combo box's SelectedIndex (Init does several) runs its handler at
        /// once.
        /// </summary>
        public ManualGatingDataView()
        {
            InitializeComponent();
            // The Points, Categories and Correlations tabs are only taken out of the tab strip.
            // Their table views still exist, and Init and the plot-type methods keep reading and
            // filling them.
            tabControl1.TabPages.Remove(tabPage1);
            tabControl1.TabPages.Remove(tabPage2);
            tabControl1.TabPages.Remove(tabPage3);
            level_color_button.Image = Resources.colorzc;
            buttongraphrefresh.Image = Resources.refresh_button;
            pointsSymbolColorButton.Image = Resources.colorzc;
            pointsSymbolTypeButton.Image = Resources.type;
            pointsSymbolSizeButton.Image = Resources.size;
            pointsShowLabelsButton.Image = Resources.label;
            drawselection.Image = Resources.poli;
            drawPolygon.Image = Resources.poli;
            drawquad.Image = Resources.quad;
            drawrectangle.Image = Resources.rectangle;
            exportSelectionIndicateButton.Image = Resources.exportSelection;
            exportSelectionReduceButton.Image = Resources.exportSelection;
            exportCommonReduceMatrixButton.Image = Resources.exportSelection;
            categoriesSymbolColorButton.Image = Resources.colorzc;
            categoriesSymbolTypeButton.Image = Resources.type;
            categoriesSymbolSizeButton.Image = Resources.size;
            categoriesShowLabelsButton.Image = Resources.label;
            multipleColorsButton.Image = Resources.multipleColors;
            multipleSymbolsButton.Image = Resources.type;
            calculateButton.Image = Resources.calculate;
            definePolygon.Image = Resources.definepolygon;
            exportPolygonFromListButton.Image = Resources.exportpolygon;
            loadPolygonFromFileButton.Image = Resources.loadFromFileButton;
            getPolygonFromClipboardButton.Image = Resources.fromClipboardButton;
            deletePolygonButton.Image = Resources.deleteButton;
            polygonPropertiesButton.Image = Resources.propertiesButton_Image;
            appendPointButton.Image = Resources.appendPointButton;
            insertPointButton.Image = Resources.insertPointButton;
            editPointButton.Image = Resources.editPointButton;
            deleteSelectedPointsButton.Image = Resources.deleteButton;
            // From here on the handlers are attached. Some buttons are routed to methods whose
            // names don't match the button, for example drawquad to EllipseSelectMenuItem_OnClick
            // and prova to ExportSelectionReduceButtonProva_OnClick.
            exportPolygonFromListButton.Click += ExportPolygonFromListButton_OnClick;
            xBox.SelectedIndexChanged += XBox_OnSelectionChanged;
            yBox.SelectedIndexChanged += YBox_OnSelectionChanged;
            colorBox.SelectedIndexChanged += ColorBox_OnSelectionChanged;
            colorButton.Click += ColorButton_OnClick;
            level_color_button.Click += LevelColorButton_OnClick;
            color_pattern.Click += ColorPatternButton_OnClick;
            pointsSymbolColorButton.Click += PointsSymbolColorButton_OnClick;
            pointsSymbolSizeButton.Click += PointsSymbolSizeButton_OnClick;
            pointsSymbolTypeButton.Click += PointsSymbolTypeButton_OnClick;
            pointsShowLabelsButton.Click += PointsShowLabelsButton_OnClick;
            exportSelectionIndicateButton.Click += ExportSelectionIndicateButton_OnClick;
            exportSelectionReduceButton.Click += ExportSelectionReduceButton_OnClick;
            exportCommonReduceMatrixButton.Click += ExportCommonReduceButton_OnClick;
            categoriesSymbolColorButton.Click += CategoriesSymbolColorButton_OnClick;
            categoriesSymbolSizeButton.Click += CategoriesSymbolSizeButton_OnClick;
            categoriesSymbolTypeButton.Click += CategoriesSymbolTypeButton_OnClick;
            multipleColorsButton.Click += MultipleColorsButton_OnClick;
            multipleSymbolsButton.Click += MultipleSymbolsButton_OnClick;
            calculateButton.Click += CalculateButton_OnClick;
            categoriesShowLabelsButton.Click += CategoriesShowLabelsButton_OnClick;
            comboBoxgraph.SelectedIndexChanged += comboBoxgraph_SelectedIndexChanged;
            drawPolygon.Click += PolygonSelectMenuItem_OnClick;
            drawrectangle.Click += RectangleSelectMenuItem_OnClick;
            drawquad.Click += EllipseSelectMenuItem_OnClick;
            definePolygon.Click += DefinePolygon_OnClick;
            polygonPropertiesButton.Click += PolygonPropertiesButton_OnClick;
            loadPolygonFromFileButton.Click += LoadPolygonFromFileButton_OnClick;
            getPolygonFromClipboardButton.Click += GetPolygonFromClipboardButton_OnClick;
            deletePolygonButton.Click += DeletePolygonButton_OnClick;
            appendPointButton.Click += AppendPointButton_OnClick;
            insertPointButton.Click += InsertPointButton_OnClick;
            editPointButton.Click += EditPointButton_OnClick;
            deleteSelectedPointsButton.Click += DeleteSelectedPointsButton_OnClick;
            selectfromPolygon.Click += SelectfromPolygon_OnClick;
            prova.Click += ExportSelectionReduceButtonProva_OnClick;
            ScaleX.SelectedIndexChanged += ScaleX_SelectedIndexChanged;
            ScaleY.SelectedIndexChanged += ScaleY_SelectedIndexChanged;
            drawselection.Click += DrawSelection_SelectedIndexChanged;
            drawquadreal.Click += DrawQuad_SelectedIndexChanged;
        }

        /// <summary>
        /// Click handler for the hidden drawselection button. It puts the plot plane into the mode
        /// that DefinePolygon_OnClick later turns into a full-height band.
        /// </summary>
        private void DrawSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetMouseMode(ScatterPlotMouseMode.DrawSelection);
        }

        /// <summary>
        /// Click handler for the hidden drawquadreal button. It only switches the plane's mouse
        /// mode; DefinePolygon_OnClick has no branch for this mode.
        /// </summary>
        private void DrawQuad_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetMouseMode(ScatterPlotMouseMode.DrawSelectionQuad);
        }

        /// <summary>
        /// Opens a dialog for one vertex of the polygon shown in the Polygon tab and writes the
        /// edited x, y and label back into that polygon's table.
        /// </summary>
        private void EditPointButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = selectedPolygonTableView.GetSelectedRows();
            if (selected.Length != 1)
            {
                MessageBox.Show("Please select exactl one row.");
                return;
            }
            int ind = selected[0];
            // The polygon table is read by column name but written by position. This relies on x
            // being column 0, y column 1 and labels column 6 in the tables that Result builds.
            DataTable2 table = (DataTable2)selectedPolygonTableView.TableModel;
            DataRow2 row = table.Rows[ind];
            double x = (double)row["x"];
            double y = (double)row["y"];
            string label = (string)row["labels"];
            var form = new CyTOFPolygonPointPropertiesForm(x, y, label);
            if (form.ShowDialog() == DialogResult.OK)
            {
                table.SetEntry(ind, 0, form.X);
                table.SetEntry(ind, 1, form.Y);
                table.SetEntry(ind, 6, form.Label);
            }
            // Both views are invalidated even when the dialog is cancelled. The plot redraws the
            // gate from the same table object, so the new coordinates show up without copying
            // anything.
            selectedPolygonTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Uses the vertices of the polygon now shown in the Polygon tab (columns 0 and 1) as a
        /// selection outline on the plot. It does nothing when no polygon is shown.
        /// </summary>
        private void SelectfromPolygon_OnClick(object sender, EventArgs e)
        {
            DataTable2 table = (DataTable2)selectedPolygonTableView.TableModel;
            if (table == null)
            {
                return;
            }
            double[] x = table.GetValuesInColumn(0);
            double[] y = table.GetValuesInColumn(1);
            ScatterPlot.Select(x, y, false, false);
        }

        /// <summary>
        /// Removes the selected vertex rows from the displayed polygon. If the table is empty it
        /// returns silently; if it has rows but none are selected, it asks for a selection.
        /// </summary>
        private void DeleteSelectedPointsButton_OnClick(object sender, EventArgs e)
        {
            if (selectedPolygonTableView.RowCount < 1)
            {
                return;
            }
            int[] selected = selectedPolygonTableView.GetSelectedRows();
            if (selected.Length < 1)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            DataTable2 table = (DataTable2)selectedPolygonTableView.TableModel;
            // The rows are removed from the same table object the plot draws from, so invalidating
            // the plot is enough to show the smaller gate.
            table.RemoveRows(selected);
            selectedPolygonTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Adds a blank vertex at the end of the displayed polygon. Its coordinates are NaN until
        /// the user edits them, and the plot gets no position from such a row until then.
        /// </summary>
        private void AppendPointButton_OnClick(object sender, EventArgs e)
        {
            DataTable2 table = (DataTable2)selectedPolygonTableView.TableModel;
            if (table == null)
            {
                return;
            }
            DataRow2 row = table.NewRow();
            row["x"] = double.NaN;
            row["x err up"] = double.NaN;
            row["x err down"] = double.NaN;
            row["y"] = double.NaN;
            row["y err up"] = double.NaN;
            row["y err down"] = double.NaN;
            row["labels"] = "";
            table.AddRow(row);
            polygonSummaryTableView.Invalidate(true);
        }

        /// <summary>
        /// Like AppendPointButton_OnClick, but the blank vertex is inserted at the selected row's
        /// position, pushing that row and the ones after it down by one.
        /// </summary>
        private void InsertPointButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = selectedPolygonTableView.GetSelectedRows();
            if (selected.Length != 1)
            {
                MessageBox.Show("Please select exactl one row.");
                return;
            }
            int ind = selected[0];
            DataTable2 table = (DataTable2)selectedPolygonTableView.TableModel;
            DataRow2 row = table.NewRow();
            row["x"] = double.NaN;
            row["x err up"] = double.NaN;
            row["x err down"] = double.NaN;
            row["y"] = double.NaN;
            row["y err up"] = double.NaN;
            row["y err down"] = double.NaN;
            row["labels"] = "";
            table.InsertRow(ind, row);
            selectedPolygonTableView.Invalidate(true);
        }

        /// <summary>
        /// Deletes the gate in the first selected summary row. Afterwards the first remaining gate
        /// is selected, or, if none is left, the vertex table and name label are cleared.
        /// </summary>
        private void DeletePolygonButton_OnClick(object sender, EventArgs e)
        {
            if (polygonSummaryTableView.RowCount < 1)
            {
                return;
            }
            int[] selected = polygonSummaryTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show("Please select a row.");
                return;
            }
            int ind = selected[0];
            // Result removes the gate. The summary view shares Result's table, so its RowCount
            // below already reflects the deletion.
            Result.DeletePolygon(ind);
            if (polygonSummaryTableView.RowCount > 0)
            {
                // Selecting row 0 raises PolygonSummaryTableViewOnSelectionChanged, which loads
                // that gate's vertices and name into the Polygon tab.
                polygonSummaryTableView.SetSelectedRows(new[] { 0 });
            }
            else
            {
                selectedPolygonTableView.TableModel = null;
                polygonNameLabel.Text = "";
                selectedPolygonTableView.Invalidate(true);
            }
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Builds a gate from two columns of the loaded matrix. The user picks x, y and optional
        /// error columns, and each row of the matrix becomes one vertex.
        /// </summary>
        private void NewPolygonFromMatrixButton_OnClick(object sender, EventArgs e)
        {
            // The choice list puts expression columns first and numeric columns after them.
            // Result.GetCol is given indices into this combined list, so with 3 expression and 2
            // numeric columns, choice index 4 is the second numeric column.
            string[] choice = ArrayUtils.Concat(Result.mdata.ColumnNames, Result.mdata.NumericColumnNames);
            if (choice.Length == 0)
            {
                MessageBox.Show("There are no expression or numerical columns available.");
                return;
            }
            Parameters parameters = GetParameters(choice);
            ParameterForm form = new ParameterForm(parameters, "Select columns...", "", "", new string[0], null);
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            double[] x = Result.GetCol(parameters.GetParam<int>("x values").Value);
            double[] y = Result.GetCol(parameters.GetParam<int>("y values").Value);
            // Error arrays default to NaN and labels to empty strings. They are only replaced when
            // the user picks an error mode; the Labels parameter is never read here.
            double[] xErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] xErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            string[] labels = ArrayUtils.FillArray("", x.Length);
            ParameterWithSubParams<int> xErrors = parameters.GetParamWithSubParams<int>("x errors");
            // Error mode 0 (None) keeps the NaN arrays. Mode 1 (Symmetrical) uses one column for
            // both the up and down arrays, which then share one array object. Mode 2
            // (Asymmetrical) reads two columns.
            switch (xErrors.Value)
            {
                case 1:
                    xErrUp = Result.GetCol(xErrors.GetSubParameters().GetParam<int>("Error").Value);
                    xErrDown = xErrUp;
                    break;
                case 2:
                    xErrUp = Result.GetCol(xErrors.GetSubParameters().GetParam<int>("Error up").Value);
                    xErrDown = Result.GetCol(xErrors.GetSubParameters().GetParam<int>("Error down").Value);
                    break;
            }
            ParameterWithSubParams<int> yErrors = parameters.GetParamWithSubParams<int>("y errors");
            switch (yErrors.Value)
            {
                case 1:
                    yErrUp = Result.GetCol(yErrors.GetSubParameters().GetParam<int>("Error").Value);
                    yErrDown = yErrUp;
                    break;
                case 2:
                    yErrUp = Result.GetCol(yErrors.GetSubParameters().GetParam<int>("Error up").Value);
                    yErrDown = Result.GetCol(yErrors.GetSubParameters().GetParam<int>("Error down").Value);
                    break;
            }
            AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels);
        }

        /// <summary>
        /// Builds a gate from tab-separated clipboard text. The first line is the header, and each
        /// later line is one vertex.
        /// </summary>
        private void GetPolygonFromClipboardButton_OnClick(object sender, EventArgs e)
        {
            string text = Clipboard.GetText();
            if (text.Length == 0)
            {
                MessageBox.Show("Clipboard is empty.");
                return;
            }
            // Lines are split on '\n' only, so a trailing "\r" stays in the last field of each
            // line. Header names are trimmed below; a number that can't be parsed becomes NaN.
            string[] lines = text.Split('\n');
            if (lines.Length < 2)
            {
                MessageBox.Show("Clipboard contains no data.");
                return;
            }
            string[] header = lines[0].Split('\t');
            for (int i = 0; i < header.Length; i++)
            {
                header[i] = header[i].Trim();
            }
            // One double column per header field, pre-filled with NaN. Missing or unparsable cells
            // stay NaN. For example, "x\ty\n1\t2\n" gives 3 lines, so 2 data rows, and the second
            // row, from the empty final line, is all NaN.
            double[][] columns = new double[header.Length][];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = ArrayUtils.FillArray(double.NaN, lines.Length - 1);
            }
            for (int i = 0; i < lines.Length - 1; i++)
            {
                string[] words = lines[i + 1].Split('\t');
                // Fields beyond the header width are ignored, and short lines leave the rest of
                // their row as NaN.
                for (int j = 0; j < Math.Min(words.Length, header.Length); j++)
                {
                    double val;
                    if (Parser.TryDouble(words[j], out val))
                    {
                        columns[j][i] = val;
                    }
                }
            }
            Parameters parameters = GetParameters(header);
            ParameterForm form = new ParameterForm(parameters, "Select columns...", "", "", new string[0], null);
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The parameter values are indices into the header array, so they index the parsed
            // columns directly. AddPolygon later drops every row whose x or y is NaN or infinite,
            // including the empty-trailing-line row.
            double[] x = columns[parameters.GetParam<int>("x values").Value];
            double[] y = columns[parameters.GetParam<int>("y values").Value];
            double[] xErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] xErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            string[] labels = ArrayUtils.FillArray("", x.Length);
            ParameterWithSubParams<int> xErrors = parameters.GetParamWithSubParams<int>("x errors");
            switch (xErrors.Value)
            {
                case 1:
                    xErrUp = columns[xErrors.GetSubParameters().GetParam<int>("Error").Value];
                    xErrDown = xErrUp;
                    break;
                case 2:
                    xErrUp = columns[xErrors.GetSubParameters().GetParam<int>("Error up").Value];
                    xErrDown = columns[xErrors.GetSubParameters().GetParam<int>("Error down").Value];
                    break;
            }
            ParameterWithSubParams<int> yErrors = parameters.GetParamWithSubParams<int>("y errors");
            switch (yErrors.Value)
            {
                case 1:
                    yErrUp = columns[yErrors.GetSubParameters().GetParam<int>("Error").Value];
                    yErrDown = yErrUp;
                    break;
                case 2:
                    yErrUp = columns[yErrors.GetSubParameters().GetParam<int>("Error up").Value];
                    yErrDown = columns[yErrors.GetSubParameters().GetParam<int>("Error down").Value];
                    break;
            }
            AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels);
        }

        /// <summary>
        /// Sets how mouse drags on the plot plane are read (zoom, freehand, rectangle, polygon,
        /// quad and so on). DefinePolygon_OnClick later reads this same mode to decide how to turn
        /// the drawn shape into a gate.
        /// </summary>
        internal void SetMouseMode(ScatterPlotMouseMode mode)
        {
            ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode = mode;
        }

        /// <summary>
        /// Builds a gate from two columns of a tab-separated file chosen by the user. Only the
        /// header is read first; it supplies the choice lists for the column dialog.
        /// </summary>
        private void LoadPolygonFromFileButton_OnClick(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string fileName = dialog.FileName;
            string[] colNames;
            try
            {
                // Any failure to read the header, such as the file being locked by another
                // program, is reported and aborts the import.
                colNames = TabSep.GetColumnNames(fileName, '\t');
            }
            catch (Exception)
            {
                MessageBox.Show("The File cannot be opened. It might be open in another software.");
                return;
            }
            Parameters parameters = GetParameters(colNames);
            ParameterForm form = new ParameterForm(parameters, "Select columns...", "", "", new string[0], null);
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Each chosen column is read from the file by its name in its own TabSep call, so the
            // file is read again for x, y and each error column.
            double[] x = TabSep.GetDoubleColumn(colNames[parameters.GetParam<int>("x values").Value], fileName, '\t');
            double[] y = TabSep.GetDoubleColumn(colNames[parameters.GetParam<int>("y values").Value], fileName, '\t');
            double[] xErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] xErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            string[] labels = ArrayUtils.FillArray("", x.Length);
            ParameterWithSubParams<int> xErrors = parameters.GetParamWithSubParams<int>("x errors");
            switch (xErrors.Value)
            {
                case 1:
                    xErrUp = TabSep.GetDoubleColumn(colNames[xErrors.GetSubParameters().GetParam<int>("Error").Value], fileName, '\t');
                    xErrDown = xErrUp;
                    break;
                case 2:
                    xErrUp = TabSep.GetDoubleColumn(colNames[xErrors.GetSubParameters().GetParam<int>("Error up").Value], fileName, '\t');
                    xErrDown = TabSep.GetDoubleColumn(colNames[xErrors.GetSubParameters().GetParam<int>("Error down").Value], fileName, '\t');
                    break;
            }
            ParameterWithSubParams<int> yErrors = parameters.GetParamWithSubParams<int>("y errors");
            switch (yErrors.Value)
            {
                case 1:
                    yErrUp = TabSep.GetDoubleColumn(colNames[yErrors.GetSubParameters().GetParam<int>("Error").Value], fileName, '\t');
                    yErrDown = yErrUp;
                    break;
                case 2:
                    yErrUp = TabSep.GetDoubleColumn(colNames[yErrors.GetSubParameters().GetParam<int>("Error up").Value], fileName, '\t');
                    yErrDown = TabSep.GetDoubleColumn(colNames[yErrors.GetSubParameters().GetParam<int>("Error down").Value], fileName, '\t');
                    break;
            }
            AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels);
        }

        /// <summary>
        /// Shows the display settings of the first selected gate (name, line, symbol and error-bar
        /// settings) in a dialog. On OK it writes them back into the summary table row that the
        /// plot draws from.
        /// </summary>
        private void PolygonPropertiesButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = polygonSummaryTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show("Please select a row.");
                return;
            }
            int ind = selected[0];
            // Each value is read through a column index held by Result. The casts assume those
            // columns hold exactly the types shown (string, Color2, int, bool).
            var table = Result.polygonSummaryTable;
            string name = (string)table.GetEntry(ind, Result.polygonNameIndex);
            Color2 lineColor = (Color2)table.GetEntry(ind, Result.polygonLineColorIndex);
            int lineWidth = (int)table.GetEntry(ind, Result.polygonLineWidthIndex);
            int lineStyle = (int)table.GetEntry(ind, Result.polygonLineStyleIndex);
            Color2 symbolColor = (Color2)table.GetEntry(ind, Result.polygonSymbolColorIndex);
            int symbolType = (int)table.GetEntry(ind, Result.polygonSymbolTypeIndex);
            int symbolSize = (int)table.GetEntry(ind, Result.polygonSymbolSizeIndex);
            bool horizErr = (bool)table.GetEntry(ind, Result.polygonHorizErrIndex);
            bool vertErr = (bool)table.GetEntry(ind, Result.polygonVertErrIndex);
            int errLineWidth = (int)table.GetEntry(ind, Result.polygonErrLineWidthIndex);
            int errSize = (int)table.GetEntry(ind, Result.polygonErrSizeIndex);
            var form = new CyTOFPolygonPropertiesForm(name, lineColor, lineWidth, lineStyle, symbolColor, symbolType, symbolSize, horizErr, vertErr, errLineWidth, errSize);
            if (form.ShowDialog() == DialogResult.OK)
            {
                table.SetEntry(ind, Result.polygonNameIndex, form.PolygonName);
                table.SetEntry(ind, Result.polygonLineColorIndex, form.LineColor);
                table.SetEntry(ind, Result.polygonLineWidthIndex, form.LineWidth);
                table.SetEntry(ind, Result.polygonLineStyleIndex, form.LineStyle);
                table.SetEntry(ind, Result.polygonSymbolColorIndex, form.SymbolColor);
                table.SetEntry(ind, Result.polygonSymbolTypeIndex, form.SymbolTypeInd);
                table.SetEntry(ind, Result.polygonSymbolSizeIndex, form.SymbolSize);
                table.SetEntry(ind, Result.polygonHorizErrIndex, form.HorizErr);
                table.SetEntry(ind, Result.polygonVertErrIndex, form.VertErr);
                table.SetEntry(ind, Result.polygonErrLineWidthIndex, form.ErrorBarLineWidth);
                // The Polygon tab's label is updated directly, since changing an entry does not
                // raise the summary view's selection-changed event.
                polygonNameLabel.Text = form.PolygonName;
            }
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Writes the vertices of the polygon shown in the Polygon tab to a UTF-8 text file chosen
        /// by the user. The file is created or overwritten as soon as the dialog returns OK.
        /// </summary>
        private void ExportPolygonFromListButton_OnClick(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Text Documents|*.txt", ValidateNames = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    using (StreamWriter writer = new StreamWriter(new FileStream(dialog.FileName, FileMode.Create), Encoding.UTF8))
                    {
                        DataTable2 table = (DataTable2)selectedPolygonTableView.TableModel;
                        if (table == null)
                        {
                            return;
                        }
                        // The table view's ExportMatrixPolygon does the actual formatting into the
                        // writer; the writer it returns is then closed.
                        StreamWriter output = selectedPolygonTableView.ExportMatrixPolygon(table, writer);
                        output.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Turns the shape last drawn on the plot plane into one or more gates. Which shape it is
        /// depends on the plane's current mouse mode.
        /// </summary>
        private void DefinePolygon_OnClick(object sender, EventArgs e)
        {
            var plane = ScatterPlot.scatterPlotWf.scatterPlotPlane;
            // In the plain selection and zoom modes no gate shape exists, so the user is asked to
            // draw one first. None of the branches below match these modes, so nothing is added.
            if (plane.MouseMode == ScatterPlotMouseMode.SelectFreehand || plane.MouseMode == ScatterPlotMouseMode.SelectRectangle || plane.MouseMode == ScatterPlotMouseMode.Zoom)
            {
                MessageBox.Show("Please draw the polygon first!");
            }
            // In freehand polygon and rectangle mode, the plane keeps the drawn vertices in
            // poliX/poliY. The same errx/erry arrays are passed as both the up and down errors.
            if (plane.MouseMode == ScatterPlotMouseMode.Polygon)
            {
                AddPolygon(plane.poliX, plane.errx, plane.errx, plane.poliY, plane.erry, plane.erry, plane.labels);
            }
            else if (plane.MouseMode == ScatterPlotMouseMode.PolygonRectangle)
            {
                AddPolygon(plane.poliX, plane.errx, plane.errx, plane.poliY, plane.erry, plane.erry, plane.labels);
            }
            else if (plane.MouseMode == ScatterPlotMouseMode.PolygonQuad)
            {
                // Quad mode splits the plot at the clicked point (indx, indy) into four rectangles
                // bounded by the session axis limits. Each rectangle becomes its own gate with its
                // own naming series, so one click adds four rows to the summary table.
                AddPolygonFirstQuad(GetFirstQuadX(plane.indx, plane.indy), plane.errx, plane.errx, GetFirstQuadY(plane.indx, plane.indy), plane.erry, plane.erry, plane.labels);
                AddPolygonSecondQuad(GetSecondQuadX(plane.indx, plane.indy), plane.errx, plane.errx, GetSecondQuadY(plane.indx, plane.indy), plane.erry, plane.erry, plane.labels);
                AddPolygonThirdQuad(GetThirdQuadX(plane.indx, plane.indy), plane.errx, plane.errx, GetThirdQuadY(plane.indx, plane.indy), plane.erry, plane.erry, plane.labels);
                AddPolygonFourthQuad(GetFourthQuadX(plane.indx, plane.indy), plane.errx, plane.errx, GetFourthQuadY(plane.indx, plane.indy), plane.erry, plane.erry, plane.labels);
            }
            else if (plane.MouseMode == ScatterPlotMouseMode.DrawSelection)
            {
                // Draw-selection mode passes indx and indy to GetQuadSelectionX, which uses them
                // both as x positions.
                AddPolygon(GetQuadSelectionX(plane.indx, plane.indy), plane.errx, plane.errx, GetQuadSelectionY(plane.indx, plane.indy), plane.erry, plane.erry, plane.labels);
            }
        }

        /// <summary>
        /// X vertices of the quad-2 rectangle: from the split x to the session x maximum. Paired
        /// with GetSecondQuadY, a split at (5, 3) with xmax 10 and ymin 0 gives the corners (5,3),
        /// (5,0), (10,0), (10,3).
        /// </summary>
        public double[] GetSecondQuadX(double x, double y)
        {
            double max = ScatterPlot.scatterPlotWf.XMaxSession();
            return new[] { x, x, max, max };
        }

        /// <summary>
        /// Uses both arguments as x positions: the vertices go x, x, y, y. Paired with
        /// GetQuadSelectionY, this gives a band between those two x values that spans the full
        /// session y range.
        /// </summary>
        public double[] GetQuadSelectionX(double x, double y)
        {
            return new[] { x, x, y, y };
        }

        /// <summary>
        /// Y vertices for the band from GetQuadSelectionX, running top, bottom, bottom, top so the
        /// four corners follow the outline in order.
        /// </summary>
        public double[] GetQuadSelectionY(double x, double y)
        {
            double max = ScatterPlot.scatterPlotWf.YMaxSession();
            double min = ScatterPlot.scatterPlotWf.YMinSession();
            return new[] { max, min, min, max };
        }

        /// <summary>
        /// Y vertices of the quad-2 rectangle: from the split y down to the session y minimum,
        /// shared with quad 1.
        /// </summary>
        public double[] GetSecondQuadY(double x, double y)
        {
            double min = ScatterPlot.scatterPlotWf.YMinSession();
            return new[] { y, min, min, y };
        }

        /// <summary>
        /// X vertices of the quad-3 rectangle: from the split x to the session x maximum, the same
        /// as quad 2.
        /// </summary>
        public double[] GetThirdQuadX(double x, double y)
        {
            double max = ScatterPlot.scatterPlotWf.XMaxSession();
            return new[] { x, x, max, max };
        }

        /// <summary>
        /// Y vertices of the quad-3 rectangle: from the session y maximum down to the split y. A
        /// split at (5, 3) with ymax 8 gives y values 8, 3, 3, 8.
        /// </summary>
        public double[] GetThirdQuadY(double x, double y)
        {
            double max = ScatterPlot.scatterPlotWf.YMaxSession();
            return new[] { max, y, y, max };
        }

        /// <summary>
        /// X vertices of the quad-4 rectangle: from the session x minimum to the split x, the same
        /// as quad 1.
        /// </summary>
        public double[] GetFourthQuadX(double x, double y)
        {
            double min = ScatterPlot.scatterPlotWf.XMinSession();
            return new[] { min, min, x, x };
        }

        /// <summary>
        /// Y vertices of the quad-4 rectangle: between the split y and the session y maximum, the
        /// same as quad 3.
        /// </summary>
        public double[] GetFourthQuadY(double x, double y)
        {
            double max = ScatterPlot.scatterPlotWf.YMaxSession();
            return new[] { max, y, y, max };
        }

        /// <summary>
        /// X vertices of the quad-1 rectangle: from the session x minimum to the split x. With xmin
        /// 0 and a split at x 5 the result is {0, 0, 5, 5}.
        /// </summary>
        public double[] GetFirstQuadX(double x, double y)
        {
            double min = ScatterPlot.scatterPlotWf.XMinSession();
            return new[] { min, min, x, x };
        }

        /// <summary>
        /// Y vertices of the quad-1 rectangle: from the split y to the session y minimum. With a
        /// split at (5, 3), xmin 0 and ymin 0, the corners are (0,3), (0,0), (5,0), (5,3).
        /// </summary>
        public double[] GetFirstQuadY(double x, double y)
        {
            double min = ScatterPlot.scatterPlotWf.YMinSession();
            return new[] { y, min, min, y };
        }

        private void PolygonSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            SetMouseMode(ScatterPlotMouseMode.Polygon);
        }

        private void RectangleSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            SetMouseMode(ScatterPlotMouseMode.PolygonRectangle);
        }

        private void EllipseSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            SetMouseMode(ScatterPlotMouseMode.PolygonQuad);
        }

        private void QuadSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            SetMouseMode(ScatterPlotMouseMode.PolygonQuad);
        }

        /// <summary>
        /// Builds the column-choice dialog shared by the matrix, clipboard and file imports. Every
        /// list offers the same choice names, so the chosen values are indices into the caller's
        /// choice list.
        /// </summary>
        private static Parameters GetParameters(IList<string> choice)
        {
            // The y column defaults to the second choice when there are two or more, so a
            // two-column input maps to x and y without any change. The error choices have
            // sub-parameters per mode: none for None, one column for Symmetrical, two for
            // Asymmetrical. The callers read none of the Labels choices.
            return new Parameters(new Parameter[]
            {
                new SingleChoiceParam("x values") {Values = choice},
                new SingleChoiceWithSubParams("x errors")
                {
                    Values = new[] {"None", "Symmetrical", "Asymmetrical"},
                    SubParams = new[]
                    {
                        new Parameters(),
                        new Parameters(new SingleChoiceParam("Error") {Values = choice}),
                        new Parameters(new Parameter[]
                        {
                            new SingleChoiceParam("Error up") {Values = choice},
                            new SingleChoiceParam("Error down") {Values = choice}
                        })
                    }
                },
                new SingleChoiceParam("y values") {Values = choice, Value = choice.Count > 1 ? 1 : 0},
                new SingleChoiceWithSubParams("y errors")
                {
                    Values = new[] {"None", "Symmetrical", "Asymmetrical"},
                    SubParams = new[]
                    {
                        new Parameters(),
                        new Parameters(new SingleChoiceParam("Error") {Values = choice}),
                        new Parameters(new Parameter[]
                        {
                            new SingleChoiceParam("Error up") {Values = choice},
                            new SingleChoiceParam("Error down") {Values = choice}
                        })
                    }
                },
                new SingleChoiceWithSubParams("Labels")
                {
                    Values = new[] {"None", "From text column", "From categorical column"},
                    SubParams = new[]
                    {
                        new Parameters(),
                        new Parameters(new SingleChoiceParam("Column")),
                        new Parameters(new SingleChoiceParam("Column"))
                    }
                }
            });
        }

        /// <summary>
        /// Switches which name column supplies the plot's point labels. It returns without doing
        /// anything until Result has a matrix and label info.
        /// </summary>
        internal void UpdateLabels(int index)
        {
            if (Result?.mdata == null)
            {
                return;
            }
            if (Result.labelNameInfo == null)
            {
                return;
            }
            Result.labelNameInfo.NameColumnIndex = index;
            ScatterPlot?.SetLabels(Result.labelNameInfo.GetRowNames());
        }

        /// <summary>
        /// Event wrapper so the scale logic can also be called without event arguments.
        /// </summary>
        private void ScaleX_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScaleXIndexChanged();
        }

        /// <summary>
        /// Matches the selected scale text against four labels and calls the matching axis method.
        /// Any other entry in the list leaves the axis unchanged.
        /// </summary>
        private void ScaleXIndexChanged()
        {
            if (ScaleX.SelectedItem.ToString() == "Lin")
            {
                XLinearScale();
            }
            if (ScaleX.SelectedItem.ToString() == "Log")
            {
                XLogScale();
            }
            if (ScaleX.SelectedItem.ToString() == "R.a.")
            {
                XRAScale();
            }
            if (ScaleX.SelectedItem.ToString() == "R.d.")
            {
                XRDScale();
            }
        }

        private void ScaleY_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScaleYIndexChanged();
        }

        /// <summary>
        /// Same text matching as ScaleXIndexChanged, but it drives the y-axis methods.
        /// </summary>
        private void ScaleYIndexChanged()
        {
            if (ScaleY.SelectedItem.ToString() == "Lin")
            {
                YLinearScale();
            }
            if (ScaleY.SelectedItem.ToString() == "Log")
            {
                YLogScale();
            }
            if (ScaleY.SelectedItem.ToString() == "R.a.")
            {
                YRAScale();
            }
            if (ScaleY.SelectedItem.ToString() == "R.d.")
            {
                YRDScale();
            }
        }

        /// <summary>
        /// Switches the x axis to linear. The values, label and correlation table are only rebuilt
        /// when the mode actually changes. Result.XAxisMode is always set to the session code (1
        /// linear, 2 log, 3 ranked ascending, 4 ranked descending), which Init maps back to a
        /// scale.
        /// </summary>
        public void XLinearScale()
        {
            bool changed = AxisModeX != CyTOFAxisMode.Linear;
            AxisModeX = CyTOFAxisMode.Linear;
            if (changed)
            {
                // The view's mode and the transformed values are changed together; Rank applies
                // the transform to the column's raw values from Result.
                ScatterPlot.AxisModeX = CyTOFAxisMode.Linear;
                Result.Xlabel = Result.GetNumColName(Result.Xindex);
                ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.Linear);
                ScatterPlot.InitScatterPlotData();
                // The correlation table is refilled from Result's cache, or recomputed, and then
                // given to the hidden correlations view again.
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.XAxisMode = 1;
            // The plot data is rebuilt again even when the mode was unchanged, so choosing the
            // same scale still redraws.
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Log counterpart of XLinearScale. Rank turns the column into log values, and session code
        /// 2 is stored.
        /// </summary>
        public void XLogScale()
        {
            bool changed = AxisModeX != CyTOFAxisMode.Logarithmic;
            AxisModeX = CyTOFAxisMode.Logarithmic;
            if (changed)
            {
                ScatterPlot.AxisModeX = CyTOFAxisMode.Logarithmic;
                Result.Xlabel = Result.GetNumColName(Result.Xindex);
                ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.Logarithmic);
                ScatterPlot.InitScatterPlotData();
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.XAxisMode = 2;
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Ranked-ascending counterpart. Rank turns the column into ranks, and session code 3 is
        /// stored.
        /// </summary>
        public void XRAScale()
        {
            bool changed = AxisModeX != CyTOFAxisMode.RankedAscending;
            AxisModeX = CyTOFAxisMode.RankedAscending;
            if (changed)
            {
                ScatterPlot.AxisModeX = CyTOFAxisMode.RankedAscending;
                Result.Xlabel = Result.GetNumColName(Result.Xindex);
                ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.RankedAscending);
                ScatterPlot.InitScatterPlotData();
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.XAxisMode = 3;
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Ranked-descending counterpart. Ranks are computed and then reversed, and session code 4
        /// is stored.
        /// </summary>
        public void XRDScale()
        {
            bool changed = AxisModeX != CyTOFAxisMode.RankedDescending;
            AxisModeX = CyTOFAxisMode.RankedDescending;
            if (changed)
            {
                ScatterPlot.AxisModeX = CyTOFAxisMode.RankedDescending;
                Result.Xlabel = Result.GetNumColName(Result.Xindex);
                ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.RankedDescending);
                ScatterPlot.InitScatterPlotData();
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.XAxisMode = 4;
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Y-axis ranked-ascending mode. It is the same as XRAScale but reads Result.Yindex and
        /// stores session code 3 in YAxisMode.
        /// </summary>
        public void YRAScale()
        {
            bool changed = AxisModeY != CyTOFAxisMode.RankedAscending;
            AxisModeY = CyTOFAxisMode.RankedAscending;
            if (changed)
            {
                ScatterPlot.AxisModeY = CyTOFAxisMode.RankedAscending;
                Result.Ylabel = Result.GetNumColName(Result.Yindex);
                ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.RankedAscending);
                ScatterPlot.InitScatterPlotData();
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.YAxisMode = 3;
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Y-axis ranked-descending mode, storing session code 4.
        /// </summary>
        public void YRDScale()
        {
            bool changed = AxisModeY != CyTOFAxisMode.RankedDescending;
            AxisModeY = CyTOFAxisMode.RankedDescending;
            if (changed)
            {
                ScatterPlot.AxisModeY = CyTOFAxisMode.RankedDescending;
                Result.Ylabel = Result.GetNumColName(Result.Yindex);
                ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.RankedDescending);
                ScatterPlot.InitScatterPlotData();
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.YAxisMode = 4;
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Y-axis linear mode, storing session code 1.
        /// </summary>
        public void YLinearScale()
        {
            bool changed = AxisModeY != CyTOFAxisMode.Linear;
            AxisModeY = CyTOFAxisMode.Linear;
            if (changed)
            {
                ScatterPlot.AxisModeY = CyTOFAxisMode.Linear;
                Result.Ylabel = Result.GetNumColName(Result.Yindex);
                ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.Linear);
                ScatterPlot.InitScatterPlotData();
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.YAxisMode = 1;
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Y-axis log mode, storing session code 2.
        /// </summary>
        public void YLogScale()
        {
            bool changed = AxisModeY != CyTOFAxisMode.Logarithmic;
            AxisModeY = CyTOFAxisMode.Logarithmic;
            if (changed)
            {
                ScatterPlot.AxisModeY = CyTOFAxisMode.Logarithmic;
                Result.Ylabel = Result.GetNumColName(Result.Yindex);
                ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.Logarithmic);
                ScatterPlot.InitScatterPlotData();
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);
            }
            Result.YAxisMode = 2;
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Setting the control also points ScatterPlotDataPanel back at this panel.
        /// UpdateCorrelationTable and the export handlers read the x and y indices through that
        /// property.
        /// </summary>
        public ManualGatingControl ScatterPlotControl
        {
            get => scatterPlotControl;
            set
            {
                scatterPlotControl = value;
                ScatterPlotDataPanel = this;
            }
        }

        public ColorsForm ColorsForm
        {
            get { return colorsForm; }
        }

        /// <summary>
        /// Returns null until ScatterPlotControl is set. Most handlers use it without a null check,
        /// so they assume Init's preconditions hold.
        /// </summary>
        private ManualGatingView ScatterPlot
        {
            get { return ScatterPlotControl?.scatterPlotView; }
        }

        /// <summary>
        /// Fills the panel from Result and restores the saved session: the x and y columns, color
        /// column, graph type, axis scales and axis ranges. It then always applies the
        /// density-colored plot. It requires ScatterPlotControl to be set, since setting combo-box
        /// indices here raises their handlers.
        /// </summary>
        public void Init()
        {
            polygonSummaryTableView.TableModel = Result.polygonSummaryTable;
            // The summary view is limited to single selection, so each handler that reads the
            // first selected gate sees the only one.
            polygonSummaryTableView.SelectionChanged += PolygonSummaryTableViewOnSelectionChanged;
            polygonSummaryTableView.MultiSelect = false;
            foreach (string columnName in Result.dataColumnNames)
            {
                xBox.Items.Add(columnName);
                yBox.Items.Add(columnName);
            }

            ScatterPlot.scatterPlotWf.topAxis.Visible = true;
            ScatterPlot.scatterPlotWf.rightAxis.Visible = true;
            string[] graphTypes = { "Graph Type: Density Plot", "Graph Type: Density Plot - Gray Scale", "Graph Type: Dot plot" };
            string[] scaleXItems = { "Lin", "Log", "Logicle", "Hyper", "ArcSinh", "Biex" };
            string[] scaleYItems = { "Lin", "Log", "Logicle", "Hyper", "ArcSinh", "Biex" };
            foreach (string s in graphTypes)
            {
                comboBoxgraph.Items.Add(s);
            }
            foreach (string s in scaleXItems)
            {
                ScaleX.Items.Add(s);
            }
            foreach (string s in scaleYItems)
            {
                ScaleY.Items.Add(s);
            }
            // Five leading entries (a no-color entry and four blanks) come before the data names.
            // A color-box index of 0 to 4 therefore means no coloring, and index 5 is data column
            // 0.
            string[] colorItems = { "<No colors>", "", "", "", "" };
            // Result.rows decides whether the color list comes from row names or column names,
            // matching how Result lays out its points.
            if (Result.rows)
            {
                foreach (string name in colorItems.Concat(Result.GetExpressionRowNames()).Concat(Result.mdata.NumericRowNames))
                    colorBox.Items.Add(name);
            }
            else
            {
                foreach (string name in colorItems.Concat(Result.mdata.ColumnNames).Concat(Result.mdata.NumericColumnNames))
                    colorBox.Items.Add(name);
            }

            if (xBox.Items.Count > 0)
            {
                // A stored x index of 0 can't be told apart from "not set", so both cases select
                // the first item and write it back to Result.
                if (Result.Xindex != 0)
                {
                    xBox.SelectedIndex = Result.Xindex;
                }
                else
                {
                    xBox.SelectedIndex = 0;
                    Result.Xindex = xBox.SelectedIndex;
                }
                // The stored y index is used unless it equals the default: the second item when
                // there are two or more, else the first. In that case the default is selected and
                // written back, so a fresh session with five columns ends up with Yindex 1.
                if (Result.Yindex != (yBox.Items.Count > 1 ? 1 : 0))
                {
                    yBox.SelectedIndex = Result.Yindex;
                }
                else
                {
                    yBox.SelectedIndex = (yBox.Items.Count > 1 ? 1 : 0);
                    Result.Yindex = yBox.SelectedIndex;
                }
                // A nonzero colorIndexcheck means a color column was chosen in an earlier session.
                // Its index is restored and the color values are rebuilt in the same way as in
                // ColorDataComboBoxSelectedIndexChanged.
                if (Result.colorIndexcheck != 0)
                {
                    colorBox.SelectedIndex = Result.colorIndexchanged;
                    int colorInd = Result.colorIndexchanged;
                    if (colorInd <= 4)
                    {
                        ScatterPlot.ColorValues = null;
                    }
                    else
                    {
                        // The combo index is shifted past the five leading entries. For example, a
                        // stored index of 7 colors by data column 2.
                        colorInd -= 5;
                        ColorsForm.ColorScale?.InitColors(new[]
                        {
                        Color2.Blue, Color2.Cyan, Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange,
                        Color2.Red
                    }, new[] { 0, 0.2, 0.45, 0.65, 0.88, 1.0 });
                        ScatterPlot.ColorLabel = Result.GetNumColName(colorInd);
                        ScatterPlot.ColorLabel = Result.GetNumColName(colorInd);
                        ScatterPlot.ColorValues = Result.GetCol1(colorInd);
                        ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
                    }
                    ScatterPlot.InitScatterPlotData();
                }
                else
                {
                    colorBox.SelectedIndex = 0;
                }
                // graphIndexchanged holds a saved plot-type code from 0 to 5. Each code calls its
                // plot method and selects a combo entry. Setting SelectedIndex can itself raise
                // GraphComboBoxSelectedIndexChanged first.
                if (Result.graphIndexcheck != 0)
                {
                    int[] rows = pointsTableView.GetSelectedAll();
                    if (Result.graphIndexchanged == 0)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        CustomizePlot(rows);
                    }
                    if (Result.graphIndexchanged == 1)
                    {
                        comboBoxgraph.SelectedIndex = 1;
                        DotPlot(rows);
                    }
                    if (Result.graphIndexchanged == 2)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        Pseudocolor(rows);
                    }
                    if (Result.graphIndexchanged == 3)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        ContourPlot(rows);
                    }
                    if (Result.graphIndexchanged == 4)
                    {
                        comboBoxgraph.SelectedIndex = 2;
                        DensityPlot(rows);
                    }
                    if (Result.graphIndexchanged == 5)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        DensityContourPlot(rows);
                    }
                }
                else 
                {
                    comboBoxgraph.SelectedIndex = 0;
                }
                // Restores the x scale from the saved session code (1 to 4). This repeats the body
                // of the matching axis method, then sets the ScaleX entry, which raises
                // ScaleXIndexChanged.
                if (Result.XAxisMode == 1)
                {
                    ScatterPlot.AxisModeX = CyTOFAxisMode.Linear;
                    Result.Xlabel = Result.GetNumColName(Result.Xindex);
                    ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.Linear);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleX.SelectedIndex = 0;
                }
                else if (Result.XAxisMode == 2)
                {
                    ScatterPlot.AxisModeX = CyTOFAxisMode.Logarithmic;
                    Result.Xlabel = Result.GetNumColName(Result.Xindex);
                    ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.Logarithmic);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleX.SelectedIndex = 1;
                }
                else if (Result.XAxisMode == 3)
                {
                    ScatterPlot.AxisModeX = CyTOFAxisMode.RankedAscending;
                    Result.Xlabel = Result.GetNumColName(Result.Xindex);
                    ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.RankedAscending);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleX.SelectedIndex = 3;
                }
                else if (Result.XAxisMode == 4)
                {
                    ScatterPlot.AxisModeX = CyTOFAxisMode.RankedDescending;
                    Result.Xlabel = Result.GetNumColName(Result.Xindex);
                    ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.RankedDescending);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleX.SelectedIndex = 4;
                }
                // Restores the y scale from its session code in the same way, then sets a ScaleY
                // entry.
                if (Result.YAxisMode == 1)
                {
                    ScatterPlot.AxisModeY = CyTOFAxisMode.Linear;
                    Result.Ylabel = Result.GetNumColName(Result.Yindex);
                    ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.Linear);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleY.SelectedIndex = 0;
                }
                else if (Result.YAxisMode == 2)
                {
                    ScatterPlot.AxisModeY = CyTOFAxisMode.Logarithmic;
                    Result.Ylabel = Result.GetNumColName(Result.Yindex);
                    ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.Logarithmic);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleY.SelectedIndex = 1;
                }
                else if (Result.YAxisMode == 3)
                {
                    ScatterPlot.AxisModeY = CyTOFAxisMode.RankedAscending;
                    Result.Ylabel = Result.GetNumColName(Result.Yindex);
                    ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.RankedAscending);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleY.SelectedIndex = 1;
                }
                else if (Result.YAxisMode == 4)
                {
                    ScatterPlot.AxisModeY = CyTOFAxisMode.RankedDescending;
                    Result.Ylabel = Result.GetNumColName(Result.Yindex);
                    ScatterPlot.YValues = Rank(Result.GetCol1(Result.Yindex), CyTOFAxisMode.RankedDescending);
                    ScatterPlot.InitScatterPlotData();
                    UpdateCorrelationTable();
                    correlationsTableView.TableModel = Result.correlationsTable;
                    correlationsTableView.Invalidate(true);
                    ScaleY.SelectedIndex = 1;
                }
            }
            // The hidden tabs' tables are attached here. pointsTableView must have its model
            // before the block below calls GetSelectedAll on it.
            correlationsTableView.TableModel = Result.correlationsTable;
            categoriesTableView.TableModel = InitCategoriesTable();
            categoriesTableView.SelectionChanged += CategoriesTableViewOnSelectionChanged;
            pointsTableView.TableModel = Result.pointsTable;
            pointsTableView.SelectionChanged += PointsTableViewOnSelectionChanged;
            colorsForm.ColorScale.IsLogarithmic = false;
            {
                // Whatever plot type was restored above, the density-colored view is applied now.
                // Each point gets symbol type 9 and size 3, and is colored by a neighbour-based
                // density estimate over the current x and y columns.
                int[] selectedRows = pointsTableView.GetSelectedAll();
                var density = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Neighbors);
                var min = density.Min();
                var max = density.Max();

                int dotType = 9;
                foreach (var ind in selectedRows) Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);

                int size = 3;
                foreach (var ind in selectedRows) Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
                ColorsForm.ColorScale?.InitColors(new[]
                    {
                Color2.Blue, Color2.Cyan, Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red
            }, new[] { 0, 0.2, 0.45, 0.65, 0.88, 1.0 });
                ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
                // Result.GetColColor turns the density array into the color values; the color
                // scale set just above fixes the palette.
                ScatterPlot.ColorValues = Result.GetColColor(density);
                ScatterPlot.InitScatterPlotData();

                // Selecting entry 0, the density plot, may raise
                // GraphComboBoxSelectedIndexChanged, which calls Pseudocolor as well. Pseudocolor
                // then runs again directly.
                comboBoxgraph.SelectedIndex = 0;
                Pseudocolor(selectedRows);
            }
            // When an earlier session stored axis limits through the T buttons, they are applied
            // last, so the data rebuilds above don't replace them.
            if (Result.XminValueCheck == 1 || Result.XmaxValueCheck == 1) 
            {
                ScatterPlot.scatterPlotWf.ConfigureXAxisfromSession(Result.XMinValue, Result.XMaxValue);
            }
            if (Result.YminValueCheck == 1 || Result.YmaxValueCheck == 1) 
            {
                ScatterPlot.scatterPlotWf.ConfigureYAxisfromSession(Result.YMinValue, Result.YMaxValue);
            }
        }
        /// <summary>
        /// Shows the gate selected in the summary table in the Polygon tab. Summary row i is the
        /// gate in Result.polygonTables[i], so both lists must keep the same order.
        /// </summary>
        private void PolygonSummaryTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] selectedRows = polygonSummaryTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                return;
            }
            int selInd = selectedRows[0];
            string name = (string)Result.polygonSummaryTable.GetEntry(selInd, Result.polygonNameIndex);
            polygonNameLabel.Text = name;
            selectedPolygonTableView.TableModel = Result.polygonTables[selInd];
            selectedPolygonTableView.Invalidate(true);
        }

        /// <summary>
        /// Adds a gate from parallel vertex arrays. Vertices whose x or y is NaN or infinite are
        /// dropped. The same kept indices are applied to every array so the arrays stay aligned;
        /// every array must be at least as long as x.
        /// </summary>
        public void AddPolygon(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp, double[] yErrDown, string[] labels)
        {
            List<int> inds = new List<int>();
            for (int i = 0; i < x.Length; i++)
            {
                double valX = x[i];
                double valY = y[i];
                if (double.IsNaN(valX) || double.IsNaN(valY) || double.IsInfinity(valX) || double.IsInfinity(valY))
                    continue;
                inds.Add(i);
            }
            // Example: x = {1, NaN, 3} with y = {2, 5, 4} keeps indices {0, 2}. All seven arrays
            // shrink to two entries.
            x = x.SubArray(inds);
            xErrUp = xErrUp.SubArray(inds);
            xErrDown = xErrDown.SubArray(inds);
            y = y.SubArray(inds);
            yErrUp = yErrUp.SubArray(inds);
            yErrDown = yErrDown.SubArray(inds);
            labels = labels.SubArray(inds);
            // The name is picked before Result.AddPolygon and recorded in polygonNames afterwards,
            // so the next call skips it.
            string name = GetNextAvailablePolygonName();
            Result.AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name);
            Result.polygonNames.Add(name);
            // Result appends the gate as the last summary row. Selecting that row raises the
            // selection-changed handler, which shows the new gate's vertices.
            polygonSummaryTableView.SetSelectedRows(new[] { polygonSummaryTableView.RowCount - 1 });
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Same filtering and selection as AddPolygon, but for the quad-1 rectangle. It uses the
        /// "Quad 1. Selection" name series and Result's quad-1 add method.
        /// </summary>
        public void AddPolygonFirstQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp, double[] yErrDown, string[] labels)
        {
            List<int> inds = new List<int>();
            for (int i = 0; i < x.Length; i++)
            {
                double valX = x[i];
                double valY = y[i];
                if (double.IsNaN(valX) || double.IsNaN(valY) || double.IsInfinity(valX) || double.IsInfinity(valY))
                    continue;
                inds.Add(i);
            }
            x = x.SubArray(inds);
            xErrUp = xErrUp.SubArray(inds);
            xErrDown = xErrDown.SubArray(inds);
            y = y.SubArray(inds);
            yErrUp = yErrUp.SubArray(inds);
            yErrDown = yErrDown.SubArray(inds);
            labels = labels.SubArray(inds);
            string name = GetNextAvailableFirstQuadName();
            Result.AddPolygonFirstQuad(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name);
            Result.polygonNames.Add(name);
            polygonSummaryTableView.SetSelectedRows(new[] { polygonSummaryTableView.RowCount - 1 });
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Quad-2 counterpart of AddPolygon, with its own name series and Result method.
        /// </summary>
        public void AddPolygonSecondQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp, double[] yErrDown, string[] labels)
        {
            List<int> inds = new List<int>();
            for (int i = 0; i < x.Length; i++)
            {
                double valX = x[i];
                double valY = y[i];
                if (double.IsNaN(valX) || double.IsNaN(valY) || double.IsInfinity(valX) || double.IsInfinity(valY))
                    continue;
                inds.Add(i);
            }
            x = x.SubArray(inds);
            xErrUp = xErrUp.SubArray(inds);
            xErrDown = xErrDown.SubArray(inds);
            y = y.SubArray(inds);
            yErrUp = yErrUp.SubArray(inds);
            yErrDown = yErrDown.SubArray(inds);
            labels = labels.SubArray(inds);
            string name = GetNextAvailableSecondQuadName();
            Result.AddPolygonSecondQuad(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name);
            Result.polygonNames.Add(name);
            polygonSummaryTableView.SetSelectedRows(new[] { polygonSummaryTableView.RowCount - 1 });
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Quad-3 counterpart of AddPolygon, with its own name series and Result method.
        /// </summary>
        public void AddPolygonThirdQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp, double[] yErrDown, string[] labels)
        {
            List<int> inds = new List<int>();
            for (int i = 0; i < x.Length; i++)
            {
                double valX = x[i];
                double valY = y[i];
                if (double.IsNaN(valX) || double.IsNaN(valY) || double.IsInfinity(valX) || double.IsInfinity(valY))
                    continue;
                inds.Add(i);
            }
            x = x.SubArray(inds);
            xErrUp = xErrUp.SubArray(inds);
            xErrDown = xErrDown.SubArray(inds);
            y = y.SubArray(inds);
            yErrUp = yErrUp.SubArray(inds);
            yErrDown = yErrDown.SubArray(inds);
            labels = labels.SubArray(inds);
            string name = GetNextAvailableThirdQuadName();
            Result.AddPolygonThirdQuad(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name);
            Result.polygonNames.Add(name);
            polygonSummaryTableView.SetSelectedRows(new[] { polygonSummaryTableView.RowCount - 1 });
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Quad-4 counterpart of AddPolygon, with its own name series and Result method.
        /// </summary>
        public void AddPolygonFourthQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp, double[] yErrDown, string[] labels)
        {
            List<int> inds = new List<int>();
            for (int i = 0; i < x.Length; i++)
            {
                double valX = x[i];
                double valY = y[i];
                if (double.IsNaN(valX) || double.IsNaN(valY) || double.IsInfinity(valX) || double.IsInfinity(valY))
                    continue;
                inds.Add(i);
            }
            x = x.SubArray(inds);
            xErrUp = xErrUp.SubArray(inds);
            xErrDown = xErrDown.SubArray(inds);
            y = y.SubArray(inds);
            yErrUp = yErrUp.SubArray(inds);
            yErrDown = yErrDown.SubArray(inds);
            labels = labels.SubArray(inds);
            string name = GetNextAvailableFourthQuadName();
            Result.AddPolygonFourthQuad(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name);
            Result.polygonNames.Add(name);
            polygonSummaryTableView.SetSelectedRows(new[] { polygonSummaryTableView.RowCount - 1 });
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }
        
        /// <summary>
        /// Returns "polygon" followed by the smallest positive number not yet in polygonNames. If
        /// "polygon1" and "polygon2" exist, the result is "polygon3"; if only "polygon2" exists, it
        /// is "polygon1".
        /// </summary>
        private string GetNextAvailablePolygonName()
        {
            int ind = 1;
            while (true)
            {
                string name = "polygon" + ind;
                if (!Result.polygonNames.Contains(name))
                {
                    return name;
                }
                ind++;
            }
        }
        /// <summary>
        /// Same smallest-free-number search for the quad-1 series. The number is appended straight
        /// after the text, giving for example "Quad 1. Selection1".
        /// </summary>
        private string GetNextAvailableFirstQuadName()
        {
            int ind = 1;
            while (true)
            {
                string name = "Quad 1. Selection" + ind;
                if (!Result.polygonNames.Contains(name))
                {
                    return name;
                }
                ind++;
            }
        }
        /// <summary>
        /// Smallest free name in the quad-2 series.
        /// </summary>
        private string GetNextAvailableSecondQuadName()
        {
            int ind = 1;
            while (true)
            {
                string name = "Quad 2. Selection" + ind;
                if (!Result.polygonNames.Contains(name))
                {
                    return name;
                }
                ind++;
            }
        }
        /// <summary>
        /// Smallest free name in the quad-3 series.
        /// </summary>
        private string GetNextAvailableThirdQuadName()
        {
            int ind = 1;
            while (true)
            {
                string name = "Quad 3. Selection" + ind;
                if (!Result.polygonNames.Contains(name))
                {
                    return name;
                }
                ind++;
            }
        }
        /// <summary>
        /// Smallest free name in the quad-4 series.
        /// </summary>
        private string GetNextAvailableFourthQuadName()
        {
            int ind = 1;
            while (true)
            {
                string name = "Quad 4. Selection" + ind;
                if (!Result.polygonNames.Contains(name))
                {
                    return name;
                }
                ind++;
            }
        }
        /// <summary>
        /// The x column index is read live from the combo box. It is -1 when nothing is selected,
        /// and the density and correlation code use it as a data column index.
        /// </summary>
        internal int XIndex
        {
            get { return xBox.SelectedIndex; }
        }
        internal int YIndex
        {
            get { return yBox.SelectedIndex; }
        }
        /// <summary>
        /// Applies the axis transform to a column's values. Multi-valued columns and linear mode
        /// return the input unchanged. Log, Biex, ArcSinh and HyperLog use the matching transform.
        /// Every other mode, including both ranked modes, is converted to ranks, and descending
        /// mode then reverses that rank order.
        /// </summary>
        private static UtilsWf.ScatterPlotValues Rank(UtilsWf.ScatterPlotValues x, CyTOFAxisMode rank)
        {
            if (x.IsMulti)
            {
                return x;
            }
            if (rank == CyTOFAxisMode.Linear)
            {
                return x;
            }
            if (rank == CyTOFAxisMode.Logarithmic)
            {
                return x.Log();
            }
            if (rank == CyTOFAxisMode.Biex)
            {
                return x.Biex();
            }
            if (rank == CyTOFAxisMode.ArcSinh)
            {
                return x.ArcSinh();
            }
            if (rank == CyTOFAxisMode.HyperLog)
            {
                return x.Hyperlog();
            }
            var result = x.Rank();
            if (rank == CyTOFAxisMode.RankedDescending)
            {
                result.Revert();
            }
            return result;
        }
        /// <summary>
        /// Rebuilds the plot's x data after the x column changes. It reuses the view's current axis
        /// mode, so a log axis stays log for the new column, and then refreshes the correlation
        /// table for the new pair.
        /// </summary>
        internal void XDataComboBoxSelectedIndexChanged()
        {
            int index = xBox.SelectedIndex;
            ScatterPlot.XLabel = Result.GetNumColName(index);
            ScatterPlot.XValues = Rank(Result.GetCol1(index), scatterPlotControl.scatterPlotView.AxisModeX);
            ScatterPlot.InitScatterPlotData();
            UpdateCorrelationTable();
            correlationsTableView.TableModel = Result.correlationsTable;
            correlationsTableView.Invalidate(true);
        }

        /// <summary>
        /// Y counterpart of XDataComboBoxSelectedIndexChanged.
        /// </summary>
        internal void YDataComboBoxSelectedIndexChanged()
        {
            int index = yBox.SelectedIndex;
            ScatterPlot.YLabel = Result.GetNumColName(index);
            ScatterPlot.YValues = Rank(Result.GetCol1(index), scatterPlotControl.scatterPlotView.AxisModeY);
            ScatterPlot.InitScatterPlotData();
            UpdateCorrelationTable();
            correlationsTableView.TableModel = Result.correlationsTable;
            correlationsTableView.Invalidate(true);
        }
        /// <summary>
        /// Applies the color column chosen in the color box. Indices 0 to 4 clear the color values.
        /// Larger indices are shifted by five to a data column, and the six-stop palette is reset
        /// before the column's values are used as colors.
        /// </summary>
        private void ColorDataComboBoxSelectedIndexChanged()
        {
            int colorInd = colorBox.SelectedIndex;
            if (colorInd <= 4)
            {
                // No Colors selected
                ScatterPlot.ColorValues = null;
            }
            else
            {
                colorInd -= 5;
                ColorsForm.ColorScale?.InitColors(new[]
                {
                    Color2.Blue, Color2.Cyan, Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red
                }, new[] {0, 0.2, 0.45, 0.65, 0.88, 1.0});
                ScatterPlot.ColorLabel = Result.GetNumColName(colorInd);
                ScatterPlot.ColorLabel = Result.GetNumColName(colorInd);
                ScatterPlot.ColorValues = Result.GetCol1(colorInd);
                ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            }
            ScatterPlot.InitScatterPlotData();
        }
        private void XBox_OnSelectionChanged(object sender, EventArgs e)
        {
            XDataComboBoxSelectedIndexChanged();
        }

        private void YBox_OnSelectionChanged(object sender, EventArgs e)
        {
            YDataComboBoxSelectedIndexChanged();
        }

        private void comboBoxgraph_SelectedIndexChanged(object sender, EventArgs e)
        {
            GraphComboBoxSelectedIndexChanged();
        }

        private void ColorBox_OnSelectionChanged(object sender, EventArgs e)
        {
            ColorDataComboBoxSelectedIndexChanged();
        }
        /// <summary>
        /// Both color buttons open the same shared colors dialog. It owns the ColorScale that the
        /// plot-type methods configure.
        /// </summary>
        private void ColorButton_OnClick(object sender, EventArgs e)
        {
            ColorsForm.ShowDialog();
        }
        private void LevelColorButton_OnClick(object sender, EventArgs e)
        {
            ColorsForm.ShowDialog();
        }
        private void ColorPatternButton_OnClick(object sender, EventArgs e)
        {
            var colorPatternForm = new ColorBrewerForm();
            colorPatternForm.ShowDialog();
        }
        private void buttongraphrefresh_OnClick(object sender, EventArgs e)
        {
            GraphRefreshelectedIndexChanged();
        }
        private void FontSizeTextBox_OnTextChanged(object sender, EventArgs e)
        {
            ScatterPlot?.Invalidate(true);
        }

        private void BoldButton_OnClick(object sender, EventArgs e)
        {
            ScatterPlot?.Invalidate(true);
        }

        /// <summary>
        /// The shared result object holding the matrix, the points, polygon and correlation tables,
        /// and the saved session settings. It is null until ScatterPlotControl is set.
        /// </summary>
        public ManualGatingResult Result
        {
            get { return ScatterPlotControl?.result; }
        }

        /// <summary>
        /// Mirrors the points table selection onto the plot. Point row i is plot point i.
        /// </summary>
        private void PointsTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] selection = pointsTableView.GetSelectedRows();
            ScatterPlot.Selection = selection;
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Builds the Categories tab: one row for each distinct category value in each category row
        /// or column, with the number of times it occurs. Values that occur 0 times are skipped.
        /// </summary>
        private DataTable2 InitCategoriesTable()
        {
            DataTable2 table = new DataTable2("FileTable", "");
            table.AddColumn("Type", 80, ColumnType.Text, "");
            table.AddColumn("Name", 250, ColumnType.Text, "");
            table.AddColumn("Size", 100, ColumnType.Integer, "");
            if (Result.rows)
            {
                for (var i = 0; i < Result.mdata.CategoryRowCount; i++)
                {
                    string[][] cat = Result.mdata.GetCategoryRowAt(i);
                    var indices = new int[0];
                    // Each item's string arrays are concatenated before counting. An item with two
                    // values adds to both counts, so the Size column can add up to more than the
                    // number of items.
                    var vals = ArrayUtils.UniqueValuesAndCounts(ArrayUtils.Concat(cat), out indices);
                    for (int j = 0; j < vals.Length; j++)
                    {
                        if (indices[j] < 1)
                            continue;
                        DataRow2 row = table.NewRow();
                        // When there are more category rows than CategoryColumnNames entries, the
                        // type falls back to "Name".
                        var colName = i < Result.mdata.CategoryColumnNames.Count ? Result.mdata.CategoryColumnNames[i] : "Name";
                        row["Type"] = colName;
                        row["Name"] = vals[j];
                        row["Size"] = indices[j];
                        table.AddRow(row);
                    }
                }
            }
            else
            {
                for (var i = 0; i < Result.mdata.CategoryColumnCount; i++)
                {
                    string[][] cat = Result.mdata.GetCategoryColumnAt(i);
                    var indices = new int[0];
                    var vals = ArrayUtils.UniqueValuesAndCounts(ArrayUtils.Concat(cat), out indices);
                    for (int j = 0; j < vals.Length; j++)
                    {
                        if (indices[j] < 1)
                            continue;
                        DataRow2 row = table.NewRow();
                        row["Type"] = Result.mdata.CategoryColumnNames[i];
                        row["Name"] = vals[j];
                        row["Size"] = indices[j];
                        table.AddRow(row);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Selecting categories selects every point that has any of the chosen values.
        /// </summary>
        private void CategoriesTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] selection = categoriesTableView.GetSelectedRows();
            pointsTableView.SetSelectedRows(GetPointIndices(selection));
        }

        /// <summary>
        /// Maps selected category rows to point indices. One row is passed straight to
        /// GetIndicesOf. Several rows are grouped by type first, each type is looked up once with
        /// its set of names, and the union is returned sorted. For example, rows A:x, A:y, B:z give
        /// one lookup for A with {x, y} and one for B with {z}.
        /// </summary>
        private int[] GetPointIndices(IList<int> rows)
        {
            if (rows.Count == 0)
            {
                return new int[0];
            }
            ITableModel model = categoriesTableView.TableModel;
            if (rows.Count == 1)
            {
                int ind = rows[0];
                string type = (string)model.GetEntry(ind, model.GetColumnIndex("Type"));
                string name = (string)model.GetEntry(ind, model.GetColumnIndex("Name"));
                return PerseusPluginUtils.GetIndicesOf(Result.mdata, type, name);
            }
            Dictionary<string, HashSet<string>> dic = new Dictionary<string, HashSet<string>>();
            foreach (int ind in rows)
            {
                string type = (string)model.GetEntry(ind, model.GetColumnIndex("Type"));
                string name = (string)model.GetEntry(ind, model.GetColumnIndex("Name"));
                if (!dic.ContainsKey(type))
                {
                    dic.Add(type, new HashSet<string>());
                }
                dic[type].Add(name);
            }
            HashSet<int> resultSet = new HashSet<int>();
            foreach (string key in dic.Keys)
            {
                int[] inds = PerseusPluginUtils.GetIndicesOf(Result.mdata, key, dic[key]);
                foreach (int ind in inds)
                {
                    resultSet.Add(ind);
                }
            }
            int[] result = resultSet.ToArray();
            Array.Sort(result);
            return result;
        }

        /// <summary>
        /// Returns, for every point, the value that GetIndicesOf assigns from the selected category
        /// rows, or -1 for points that match none. With no rows selected, every point is -1.
        /// </summary>
        private int[] GetPointIndices2(IList<int> rows)
        {
            int count = Result.pointsTable.RowCount;
            if (rows.Count == 0)
            {
                return ArrayUtils.FillArray(-1, count);
            }
            var model = categoriesTableView.TableModel;
            var typeIndex = model.GetColumnIndex("Type");
            var nameIndex = model.GetColumnIndex("Name");
            string[] types = new string[rows.Count];
            string[] names = new string[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                int ind = rows[i];
                types[i] = (string)model.GetEntry(ind, typeIndex);
                names[i] = (string)model.GetEntry(ind, nameIndex);
            }
            return GetIndicesOf(Result.mdata, types, names);
        }
        /// <summary>
        /// Fills a per-point array, starting at -1, from the map built by
        /// HistogramControl.CreateMap out of parallel type/value arrays. For each point the first
        /// of its values found in the map decides the entry. When several category types match, the
        /// type looked up later overwrites the earlier one.
        /// </summary>
        public int[] GetIndicesOf(IMatrixData data, string[] categoryNames, string[] values)
        {
            Dictionary<string, Dictionary<string, int>> dic = HistogramControl.CreateMap(categoryNames, values);
            int count = Result.pointsTable.RowCount;
            int[] result = ArrayUtils.FillArray(-1, count);
            foreach (string type in dic.Keys)
            {
                int index = PerseusPluginUtils.GetIndexOf(data, type);
                Dictionary<string, int> innerDic = dic[type];
                // The loop runs over data.RowCount while the array is sized by
                // pointsTable.RowCount, so the two counts must agree.
                for (var i = 0; i < data.RowCount; i++)
                {
                    string[] strings = data.GetCategoryColumnEntryAt(index, i);
                    foreach (var t in strings)
                    {
                        if (innerDic.ContainsKey(t))
                        {
                            result[i] = innerDic[t];
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Refills Result.correlationsTable for the current x/y pair. It is cleared when both axes
        /// use the same column or either is multi-valued, and left unchanged if either column is
        /// null.
        /// </summary>
        internal void UpdateCorrelationTable()
        {
            int index1 = ScatterPlotDataPanel.XIndex;
            int index2 = ScatterPlotDataPanel.YIndex;
            if (index1 == index2)
            {
                EmptyCorrelationTable();
            }
            else
            {
                var val1 = Result.GetCol1(index1);
                if (val1 == null)
                {
                    return;
                }
                if (val1.IsMulti)
                {
                    EmptyCorrelationTable();
                    return;
                }
                var val2 = Result.GetCol1(index2);
                if (val2 == null)
                {
                    return;
                }
                if (val2.IsMulti)
                {
                    EmptyCorrelationTable();
                    return;
                }
                // Results are cached per ordered (x, y) index pair, so (2, 5) and (5, 2) are
                // computed and stored separately. The cached array is changed in place later by
                // CalculateButton_OnClick.
                var tuple = new Tuple<int, int>(index1, index2);
                float[] corrs;
                if (Result.correlationCache.ContainsKey(tuple))
                {
                    corrs = Result.correlationCache[tuple];
                }
                else
                {
                    var x = val1.SingleValues;
                    var y = val2.SingleValues;
                    corrs = Calculate(x, y);
                    Result.correlationCache.Add(tuple, corrs);
                }
                
                Result.correlationsTable.Clear();
                // One row per correlation formula, in allTypes order, so row i of the table is
                // formula i. CalculateButton_OnClick relies on this order.
                for (int i = 0; i < Utils.Num.Corr.CorrelationFormula.allTypes.Length; i++)
                {
                    var format = Utils.Num.Corr.CorrelationFormula.allTypes[i];
                    AddRow(Result.correlationsTable, format.Name, corrs[i]);
                }
            }
        }

        /// <summary>
        /// Column 0 holds the value as a float and column 1 the formula name.
        /// </summary>
        private static void AddRow(IDataTable t, string name, double value)
        {
            var row = t.NewRow();
            row[1] = name;
            row[0] = (float) value;
            t.AddRow(row);
        }

        private void EmptyCorrelationTable()
        {
            Result.correlationsTable.Clear();
        }

        /// <summary>
        /// Computes only the formulas whose indices are in Result.precalcCorrInds; the others stay
        /// NaN until the user asks for them. Array.BinarySearch needs precalcCorrInds sorted in
        /// ascending order.
        /// </summary>
        private float[] Calculate(IList<double> x, IList<double> y)
        {
            var result = new float[Utils.Num.Corr.CorrelationFormula.allTypes.Length];
            double[] xx, yy;
            // CalcIntersect produces the paired value arrays (xx, yy) that each formula gets along
            // with the raw x and y.
            Utils.Num.Corr.CorrelationFormula.CalcIntersect(x, y, out xx, out yy);
            for (int i = 0; i < Utils.Num.Corr.CorrelationFormula.allTypes.Length; i++)
            {
                var format = Utils.Num.Corr.CorrelationFormula.allTypes[i];
                if (Array.BinarySearch(Result.precalcCorrInds, i) >= 0)
                {
                    result[i] = (float)format.Calculate(x, y, xx, yy, true);
                }
                else
                {
                    result[i] = float.NaN;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Selects the given points in the points table and scrolls to them.
        /// </summary>
        public void SetSelectedRowsAndMove(int[] selection)
        {
            pointsTableView.SetSelectedRowsAndMove(selection);
        }

        /// <summary>
        /// Sets one chosen color on every selected point. The plot's cached data is invalidated so
        /// the new symbol settings are read again.
        /// </summary>
        private void PointsSymbolColorButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = pointsTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new ColorDialog {AllowFullOpen = true};
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var color = GraphUtils.ToColor2(dialog.Color);
                foreach (int ind in selected)
                {
                    Result.pointsTable.SetEntry(ind, Result.colorIndex, color);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Sets one chosen symbol type on every selected point.
        /// </summary>
        private void PointsSymbolTypeButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = pointsTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var form = new SymbolTypeQueryForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                int index = form.SymbolTypeIndex;
                foreach (int ind in selected)
                {
                    Result.pointsTable.SetEntry(ind, Result.typeIndex, index);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Sets one entered symbol size on every selected point.
        /// </summary>
        private void PointsSymbolSizeButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = pointsTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var form = new IntQueryForm(4, 0, 100);
            if (form.ShowDialog() == DialogResult.OK)
            {
                int val = form.Value;
                foreach (int ind in selected)
                {
                    Result.pointsTable.SetEntry(ind, Result.sizeIndex, val);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Publishes a copy of the matrix with a new "Selection" category column: "+" for points
        /// selected on the plot and empty for the rest. The loaded matrix is left unchanged.
        /// </summary>
        private void ExportSelectionIndicateButton_OnClick(object sender, EventArgs e)
        {
            var data = (IMatrixData) Result.mdata.Clone();
            string[][] newCat = new string[data.RowCount][];
            for (int i = 0; i < newCat.Length; i++)
            {
                newCat[i] = new string[0];
            }
            for (int i = 0; i < newCat.Length; i++)
            {
                if (ScatterPlot.IsSelected(i))
                {
                    newCat[i] = new[] { "+" };
                }
            }
            data.AddCategoryColumn("Selection", "This column indicates which data points were selcted in the scatter plot.", newCat);
            ScatterPlotControl.createNewMatrix(data);
        }

        /// <summary>
        /// Publishes a copy of the matrix reduced to the rows selected on the plot.
        /// </summary>
        private void ExportSelectionReduceButton_OnClick(object sender, EventArgs e)
        {
            var data = (IMatrixData) Result.mdata.Clone();
            List<int> selects = new List<int>();
            for (int i = 0; i < data.RowCount; i++)
            {
                if (ScatterPlot.IsSelected(i))
                {
                    selects.Add(i);
                }
            }
            data.ExtractRows(selects.ToArray());
            ScatterPlotControl.createNewMatrix(data);
        }

        /// <summary>
        /// Publishes a copy of the matrix reduced to points strictly inside the bounding box of the
        /// polygon shown in the Polygon tab, judged on the x and y columns chosen in the combo
        /// boxes. For example, with vertex x values from 1 to 4, a point at x = 1 is left out.
        /// </summary>
        private void ExportSelectionReduceButtonProva_OnClick(object sender, EventArgs e)
        {
            var data = (IMatrixData)Result.mdata.Clone();
            List<int> selects = new List<int>();

            DataTable2 pointTable = (DataTable2)selectedPolygonTableView.TableModel;
            double[] x = pointTable.GetValuesInColumn(0);
            double[] y = pointTable.GetValuesInColumn(1);

            double xMin = x.Min();
            double xMax = x.Max();

            double yMin = y.Min();
            double yMax = y.Max();

            int xI = xBox.SelectedIndex;
            int yI = yBox.SelectedIndex;

            double[] columnX = Result.GetCol(xI);
            double[] columnY = Result.GetCol(yI);

            for (int i = 0; i < data.RowCount; i++)
            {
                if (GetColumn(data, xI)[i] > xMin && GetColumn(data, xI)[i] < xMax && GetColumn(data, yI)[i] > yMin && GetColumn(data, yI)[i] < yMax)
                {
                    selects.Add(i);
                }
            }
            data.ExtractRows(selects.ToArray());
            ScatterPlotControl.createNewMatrix(data);
        }

        /// <summary>
        /// Returns a copy of column ind of the matrix. Indices below ColumnCount are expression
        /// columns, and higher ones are numeric columns offset by ColumnCount: with 10 expression
        /// columns, ind 12 is numeric column 2.
        /// </summary>
        private static double[] GetColumn(IMatrixData matrixData, int ind)
        {

            if (ind < matrixData.ColumnCount)
            {
               return matrixData.Values.GetColumn(ind).ToArray();
            }
            double[] num = matrixData.NumericColumns[ind - matrixData.ColumnCount];
            var copy = new double[num.Length];
            for (var i = 0; i < num.Length; i++)
            {
                copy[i] = num[i];
            }
            return copy;
        }
        /// <summary>
        /// Publishes a copy of the matrix reduced to the rows where both the current x and y values
        /// are finite. Nothing is published when both axes use the same column or either column is
        /// multi-valued.
        /// </summary>
        private void ExportCommonReduceButton_OnClick(object sender, EventArgs e)
        {
            var data = (IMatrixData)Result.mdata.Clone();
            List<int> selects = new List<int>();
            var index1 = ScatterPlotDataPanel.XIndex;
            var index2 = ScatterPlotDataPanel.YIndex;
            if (index1 == index2)
            {
            }
            else
            {
                var val1 = Result.GetCol1(index1);
                if (val1.IsMulti)
                {
                    return;
                }
                var val2 = Result.GetCol1(index2);
                if (val2.IsMulti)
                {
                    return;
                }
                var x = val1.SingleValues;
                var y = val2.SingleValues;
                for (var i = 0; i < data.RowCount; i++)
                {
                    if (Double.IsNaN(x[i]) || Double.IsInfinity(x[i]) || Double.IsNaN(y[i]) || Double.IsInfinity(y[i]))
                    {
                    }
                    else
                        selects.Add(i);
                }
                data.ExtractRows(selects.ToArray());
                ScatterPlotControl.createNewMatrix(data);
            }
        }
        /// <summary>
        /// Like PointsSymbolColorButton_OnClick, but it applies to every point matched by the
        /// selected category rows.
        /// </summary>
        private void CategoriesSymbolColorButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = categoriesTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new ColorDialog {AllowFullOpen = true};
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var color = GraphUtils.ToColor2(dialog.Color);
                int[] selectedPoints = GetPointIndices(selected);
                foreach (int ind in selectedPoints)
                {
                    Result.pointsTable.SetEntry(ind, Result.colorIndex, color);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Sets the chosen symbol type on every point matched by the selected category rows.
        /// </summary>
        private void CategoriesSymbolTypeButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = categoriesTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var form = new SymbolTypeQueryForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                int index = form.SymbolTypeIndex;
                int[] selectedPoints = GetPointIndices(selected);
                foreach (int ind in selectedPoints)
                {
                    Result.pointsTable.SetEntry(ind, Result.typeIndex, index);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Sets the entered symbol size on every point matched by the selected category rows.
        /// </summary>
        private void CategoriesSymbolSizeButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = categoriesTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var form = new IntQueryForm(4, 1, 100);
            if (form.ShowDialog() == DialogResult.OK)
            {
                int val = form.Value;
                int[] selectedPoints = GetPointIndices(selected);
                foreach (int ind in selectedPoints)
                {
                    Result.pointsTable.SetEntry(ind, Result.sizeIndex, val);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Colors each matched point by its value from GetPointIndices2, using the predefined color
        /// for that number. Points with -1 keep their color.
        /// </summary>
        private void MultipleColorsButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = categoriesTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] selectedPoints = GetPointIndices2(selected);
            for (int i = 0; i < selectedPoints.Length; i++)
            {
                int val = selectedPoints[i];
                if (val < 0)
                {
                    continue;
                }
                var color = GraphUtil.GetPredefinedColor(val);
                Result.pointsTable.SetEntry(i, Result.colorIndex, color);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Gives each matched point a symbol type from its own row position modulo the number of
        /// symbol types. Points with -1 keep their type.
        /// </summary>
        private void MultipleSymbolsButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = categoriesTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] selectedPoints = GetPointIndices2(selected);
            for (int i = 0; i < selectedPoints.Length; i++)
            {
                int val = selectedPoints[i];
                if (val < 0)
                {
                    continue;
                }
                int type = i % SymbolType.allNames.Length;
                Result.pointsTable.SetEntry(i, Result.typeIndex, type);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Computes, on demand, the correlation formulas left as NaN for the current pair, for the
        /// selected rows only. Row index equals formula index because of the order
        /// UpdateCorrelationTable uses.
        /// </summary>
        private void CalculateButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = correlationsTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show("Please select a row.");
                return;
            }
            var index1 = ScatterPlotDataPanel.XIndex;
            var index2 = ScatterPlotDataPanel.YIndex;
            if (index1 == index2)
            {
                return;
            }
            var val1 = Result.GetCol1(index1);
            if (val1.IsMulti)
            {
                return;
            }
            var val2 = Result.GetCol1(index2);
            if (val2.IsMulti)
            {
                return;
            }
            var tuple = new Tuple<int, int>(index1, index2);
            // The cache indexer expects UpdateCorrelationTable to have already stored an entry for
            // this pair. The values written below go into that cached array, and the table is then
            // rebuilt from it.
            var corrs = Result.correlationCache[tuple];
            var x = val1.SingleValues;
            var y = val2.SingleValues;
            double[] xx, yy;
            Utils.Num.Corr.CorrelationFormula.CalcIntersect(x, y, out xx, out yy);
            foreach (int ind in selected)
            {
                // Formulas that already have a value are skipped, so clicking again does not
                // recompute them.
                if (!float.IsNaN(corrs[ind]))
                {
                    continue;
                }
                Utils.Num.Corr.CorrelationFormula format = Utils.Num.Corr.CorrelationFormula.allTypes[ind];
                corrs[ind] = (float)format.Calculate(x, y, xx, yy, true);
            }
            UpdateCorrelationTable();
            correlationsTableView.Invalidate(true);
        }

        /// <summary>
        /// Toggles labels on the selected points. If every selected point already shows "+", all
        /// are cleared; otherwise all are set to "+". So {"+", ""} becomes {"+", "+"}, and clicking
        /// again gives {"", ""}.
        /// </summary>
        private void PointsShowLabelsButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = pointsTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            string val = GetAllVisible(selected) ? "" : "+";
            foreach (int ind in selected)
            {
                Result.pointsTable.SetEntry(ind, Result.showLabelIndex, val);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Same label toggle, but for the points matched by the selected category rows.
        /// </summary>
        private void CategoriesShowLabelsButton_OnClick(object sender, EventArgs e)
        {
            int[] selected = categoriesTableView.GetSelectedRows();
            if (selected.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] selectedPoints = GetPointIndices(selected);
            string val = GetAllVisible(selectedPoints) ? "" : "+";
            foreach (int ind in selectedPoints)
            {
                Result.pointsTable.SetEntry(ind, Result.showLabelIndex, val);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// True when every given point's label flag is "+". An empty set counts as all visible.
        /// </summary>
        private bool GetAllVisible(IEnumerable<int> rows)
        {
            foreach (int ind in rows)
            {
                string value = (string)Result.pointsTable.GetEntry(ind, Result.showLabelIndex);
                if (!value.Equals("+"))
                {
                    return false;
                }
            }
            return true;
        }

        private void ShowSelectedLabelsButton_OnClick(object sender, EventArgs e)
        {
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Only hides the options row; the colors and symbols stay as they are.
        /// </summary>
        private void CustomizePlot(int[] rows)
        {
            tableLayoutPanel6.Visible = false;
        }
        /// <summary>
        /// Sets all points to a uniform dot style: type 9, size 3, dark gray. The density is still
        /// computed and passed through a one-color scale, so every point keeps that color.
        /// </summary>
        private void DotPlot(int[] rows)
        {
            tableLayoutPanel6.Visible = false;
            int dotType = 9;
            int size = 3;
            Color2 color = Color2.DarkGray;
            foreach (int ind in rows)
            {
                Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);
                Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
                Result.pointsTable.SetEntry(ind, Result.colorIndex, color);
            }
            var density = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Neighbors);
            ColorsForm.ColorScale?.InitColors(new[] { Color2.DarkGray, Color2.DarkGray
            }, new[] { 0.0, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(density);
            ScatterPlot.InitScatterPlotData();
            ScatterPlot.InitScatterPlotData();
        }
        /// <summary>
        /// Density plot: only the Smooth option is shown. Points become small dots (type 9, size 3)
        /// colored by neighbour density on a six-stop palette.
        /// </summary>
        private void Pseudocolor(int[] rows)
        {
            tableLayoutPanel6.Visible = true;
            level_label.Visible = false;
            level_box.Visible = false;
            level_color_button.Visible = false;
            color_pattern.Visible = false;
            color_label.Visible = false;
            check_out.Visible = false;
            check_smooth.Visible = true;
            var density = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Neighbors);
            var min = density.Min();
            var max = density.Max();

            int dotType = 9;
            foreach (var ind in rows) Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);

            int size = 3;
            foreach (var ind in rows) Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);

            ColorsForm.ColorScale?.InitColors(new[]
            {
                Color2.Blue, Color2.Cyan, Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red
            }, new[] { 0, 0.2, 0.45, 0.65, 0.88, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(density);
            ScatterPlot.InitScatterPlotData();
        }
        /// <summary>
        /// Contour view: it only shows the level chooser and the Outlines option, then rebuilds the
        /// plot data; it does not change any point styles or colors.
        /// </summary>
        private void ContourPlot(int[] rows)
        {
            tableLayoutPanel6.Visible = true;
            level_label.Visible = true;
            level_box.Visible = true;
            level_color_button.Visible = false;
            color_label.Visible = false;
            color_pattern.Visible = false;
            check_out.Visible = true;
            check_smooth.Visible = false;
            ScatterPlot.InitScatterPlotData();
        }
        /// <summary>
        /// Density-plus-contour view. The later lines show the level controls again after the first
        /// block hid them. The density coloring uses a palette whose stops are packed toward the
        /// low end, from 0 to 0.5.
        /// </summary>
        private void DensityContourPlot(int[] rows)
        {
            tableLayoutPanel6.Visible = true;
            level_label.Visible = false;
            level_box.Visible = false;
            level_color_button.Visible = true;
            color_label.Visible = true;
            color_pattern.Visible = false;
            check_out.Visible = false;
            check_smooth.Visible = false;
            tableLayoutPanel6.Visible = true;
            level_box.Visible = true;
            level_label.Visible = true;
            var density = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Neighbors);
            var min = density.Min();
            var max = density.Max();

            int dotType = 9;
            foreach (var ind in rows) Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);

            int size = 3;
            foreach (var ind in rows) Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
            ColorsForm.ColorScale?.InitColors(new[]
            {
                Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red, Color2.Blue, Color2.Cyan
            }, new[] { 0, 0.05, 0.1, 0.25, 0.5, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(density);
            ScatterPlot.InitScatterPlotData();
        }
        /// <summary>
        /// Gray-scale density view. The density is computed with the fifth argument set to true
        /// (the other views pass false), dots are drawn at size 4, and six fixed colors are used
        /// with the same low-end-heavy stops.
        /// </summary>
        private void DensityPlot(int[] rows)
        {
            tableLayoutPanel6.Visible = true;
            level_label.Visible = false;
            level_box.Visible = false;
            level_color_button.Visible = true;
            color_label.Visible = true;
            color_pattern.Visible = false;
            check_out.Visible = false;
            check_smooth.Visible = false;
            tableLayoutPanel6.Visible = true;
            var density = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, true, false, DensityEstimationType.Neighbors);
            var min = density.Min();
            var max = density.Max();
            int dotType = 9;
            foreach (var ind in rows) Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);
            int size = 4;
            foreach (var ind in rows) Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
            ColorsForm.ColorScale?.InitColors(new[]
            {
                Color2.FromHexString("#f7f7f7"), Color2.FromHexString("#d9d9d9"), Color2.FromHexString("#bdbdbd"), Color2.FromHexString("#969696"), Color2.FromHexString("#636363"), Color2.FromHexString("#252525")
            }, new[] { 0, 0.05, 0.1, 0.25, 0.5, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(density);
            ScatterPlot.InitScatterPlotData();
        }
        /// <summary>
        /// Calls the plot method that matches the selected graph-type text. Only entries whose text
        /// is in the list that Init fills can match; other names compare false.
        /// </summary>
        private void GraphComboBoxSelectedIndexChanged()
        {
             int[] rows = pointsTableView.GetSelectedAll();
            if (comboBoxgraph.SelectedItem.ToString() == "<Customize Plot>")
            {
                CustomizePlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Dot plot")
            {
                DotPlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density Plot")
            {
                Pseudocolor(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Contour Plot")
            {
                ContourPlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density Plot - Gray Scale")
            {
                DensityPlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density + Contour Plot")
            {
                DensityContourPlot(rows);
            }
        }
        /// <summary>
        /// Runs the current graph type again on demand, for example after the x or y column
        /// changes, so the density is recomputed for the new pair.
        /// </summary>
        private void GraphRefreshelectedIndexChanged()
        {
            int[] rows = pointsTableView.GetSelectedAll();
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Dot plot")
            {
                DotPlot(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density Plot")
            {
                Pseudocolor(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Contour Plot")
            {
                ContourPlot(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density Plot - Gray Scale")
            {
                DensityPlot(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density + Contour Plot")
            {
                DensityContourPlot(rows);
            }
        }

        private void tableLayoutPanel6_Paint(object sender, PaintEventArgs e)
        {
        }

        private void drawPolygon_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Passes the x combo-box text to the plot's linear axis setup. The resulting session
        /// limits are stored in Result and flagged, so Init reapplies them on the next load.
        /// </summary>
        private void XTransform_Click(object sender, EventArgs e)
        {
            string mode = xBox.SelectedItem.ToString();
            ScatterPlot.scatterPlotWf.ConfigureXAxisLinear(mode);
            Result.XMinValue = ScatterPlot.scatterPlotWf.getXminSession();
            Result.XMaxValue = ScatterPlot.scatterPlotWf.getXmaxSession();
            Result.XmaxValueCheck = 1;
            Result.XminValueCheck = 1;
        }

        /// <summary>
        /// Y counterpart of XTransform_Click, storing the y limits and their flags.
        /// </summary>
        private void YTransform_Click(object sender, EventArgs e)
        {
            string mode = yBox.SelectedItem.ToString();
            ScatterPlot.scatterPlotWf.ConfigureYAxisLinear(mode);
            Result.YMinValue = ScatterPlot.scatterPlotWf.getYminSession();
            Result.YMaxValue = ScatterPlot.scatterPlotWf.getYmaxSession();
            Result.YmaxValueCheck = 1;
            Result.YminValueCheck = 1;
        }

        private void TableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// The Refresh Graph button redraws the current graph type the same way the refresh path
        /// does.
        /// </summary>
        private void Refreshgraph_Click(object sender, EventArgs e)
        {
            GraphRefreshelectedIndexChanged();
        }
    }
}
