/*
 * Runs the settings panel beside a two-dimensional scatter plot: it picks the x, y and color
 * columns, the axis scale and the plot kind, keeps polygons drawn over the plot, and edits point
 * symbols, category-based styling and correlations in its tabs. The host assigns
 * ScatterPlotControl and then calls Init, which fills the lists from Result and restores the
 * choices stored there. Afterwards each handler reads or writes the shared state in Result (column
 * indices, axis modes, points and polygon tables, correlation cache), pushes new values into the
 * plot view and invalidates it. Polygons from drawing modes, files, the clipboard or matrix
 * columns all end in AddPolygon, which drops non-finite points and names the polygon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLib.Param;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Parse;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Matrix;
using PerseusPluginLib.Basic;
using PerseusPluginLib.Utils;
using PluginBase.Histo;
using Utils.Num.Corr;
using UtilsWf;

namespace PluginCyTOF.ManualGating
{
    /// <summary>
    /// Holds no data of its own apart from the two axis modes. Everything else lives in Result and
    /// the ScatterPlot view, both reached through ScatterPlotControl, so nothing here works until
    /// that property is set.
    /// </summary>
    public class ManualGatingGraphicsData : UserControl
    {
        /// <summary>
        /// Assign through the ScatterPlotControl property rather than this field. Only the setter
        /// also sets ScatterPlotDataPanel, and UpdateCorrelationTable, CalculateButton_OnClick and
        /// ExportCommonReduceButton_OnClick read XIndex and YIndex through it.
        /// </summary>
        public ManualGatingControl scatterPlotControl;
        /// <summary>
        /// A single dialog instance lasts as long as the panel. colorButton and level_color_button
        /// both show it, and each plot kind and each color column change re-initialises its
        /// ColorScale.
        /// </summary>
        internal readonly ColorsForm colorsForm = new ColorsForm();
        private Action<int> labelTypeChange;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ComboBox colorBox;
        private System.Windows.Forms.Button colorButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.ComboBox comboBoxgraph;
        private System.Windows.Forms.Button buttongraphrefresh;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.ComboBox xBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.ComboBox yBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel subdetails1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.Label color_label;
        private System.Windows.Forms.Button level_color_button;
        private System.Windows.Forms.Button color_pattern;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel10;
        private System.Windows.Forms.ComboBox level_box;
        private System.Windows.Forms.Label level_label;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.CheckBox check_smooth;
        private System.Windows.Forms.CheckBox check_out;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private BaseLib.Forms.Table.TableView pointsTableView;
        private System.Windows.Forms.ToolStrip toolStrip4;
        private System.Windows.Forms.ToolStripButton pointsSymbolColorButton;
        private System.Windows.Forms.ToolStripButton pointsSymbolTypeButton;
        private System.Windows.Forms.ToolStripButton pointsSymbolSizeButton;
        private System.Windows.Forms.ToolStripButton pointsShowLabelsButton;
        private System.Windows.Forms.ToolStripButton exportSelectionIndicateButton;
        private System.Windows.Forms.ToolStripButton exportSelectionReduceButton;
        private System.Windows.Forms.ToolStripButton exportCommonReduceMatrixButton;
        private System.Windows.Forms.TabPage tabPage2;
        private BaseLib.Forms.Table.TableView categoriesTableView;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripButton categoriesSymbolColorButton;
        private System.Windows.Forms.ToolStripButton categoriesSymbolTypeButton;
        private System.Windows.Forms.ToolStripButton categoriesSymbolSizeButton;
        private System.Windows.Forms.ToolStripButton categoriesShowLabelsButton;
        private System.Windows.Forms.ToolStripButton multipleColorsButton;
        private System.Windows.Forms.ToolStripButton multipleSymbolsButton;
        private System.Windows.Forms.TabPage tabPage3;
        private BaseLib.Forms.Table.TableView correlationsTableView;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton calculateButton;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.ToolStrip toolStrip5;
        private System.Windows.Forms.ToolStripButton drawPolygon;
        private System.Windows.Forms.ToolStripButton definePolygon;
        private System.Windows.Forms.ToolStripButton exportPolygonFromListButton;
        private System.Windows.Forms.ToolStripButton polygonPropertiesButton;
        private System.Windows.Forms.ToolStripButton loadPolygonFromFileButton;
        private System.Windows.Forms.ToolStripButton getPolygonFromClipboardButton;
        private System.Windows.Forms.ToolStripButton deletePolygonButton;
        private System.Windows.Forms.ToolStripButton newPolygonFromMatrixButton;
        /// <summary>
        /// Shows Result.polygonSummaryTable, one row per kept polygon. Its selection decides which
        /// polygon table selectedPolygonTableView shows and which polygon the properties and delete
        /// buttons act on.
        /// </summary>
        public BaseLib.Forms.Table.TableView polygonSummaryTableView;
        private System.Windows.Forms.ToolStrip toolStrip6;
        private System.Windows.Forms.ToolStripButton appendPointButton;
        private System.Windows.Forms.ToolStripButton insertPointButton;
        private System.Windows.Forms.ToolStripButton editPointButton;
        private System.Windows.Forms.ToolStripButton deleteSelectedPointsButton;
        private System.Windows.Forms.ToolStripLabel polygonNameLabel;
        private System.Windows.Forms.ToolStripButton selectfromPolygon;
        /// <summary>
        /// Shows the point table of the polygon selected in polygonSummaryTableView, taken from
        /// Result.polygonTables. Its model is null until a polygon is selected and again after the
        /// last polygon is deleted.
        /// </summary>
        public BaseLib.Forms.Table.TableView selectedPolygonTableView;
        private System.Windows.Forms.ToolStripButton newplot;
        private System.Windows.Forms.ComboBox ScaleX;
        private System.Windows.Forms.Button XTransform;
        private System.Windows.Forms.ComboBox ScaleY;
        private System.Windows.Forms.Button YTransform;
        private System.Windows.Forms.Button refreshgraph;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton drawrectangle;
        private System.Windows.Forms.ToolStripButton drawquad;
        private System.Windows.Forms.ToolStripButton drawselection;
        private System.Windows.Forms.ToolStripButton drawquadreal;
        /// <summary>
        /// InitializeComponent has to run first, since every later statement touches a control it
        /// creates. The images the designer loaded from the resource file are then replaced by the
        /// plugin's own resource images. The Click handlers for XTransform, YTransform and
        /// refreshgraph, and the two Paint handlers, are attached inside InitializeComponent rather
        /// than here.
        /// </summary>
        public ManualGatingGraphicsData()
        {
            InitializeComponent();
            level_color_button.Image = global::PluginCyTOF.Properties.Resources.colorzc;
            buttongraphrefresh.Image = global::PluginCyTOF.Properties.Resources.refresh_button;
            pointsSymbolColorButton.Image = global::PluginCyTOF.Properties.Resources.colorzc;
            pointsSymbolTypeButton.Image = global::PluginCyTOF.Properties.Resources.type;
            pointsSymbolSizeButton.Image = global::PluginCyTOF.Properties.Resources.size;
            pointsShowLabelsButton.Image = global::PluginCyTOF.Properties.Resources.label;
            drawselection.Image = global::PluginCyTOF.Properties.Resources.poli;
            drawPolygon.Image = global::PluginCyTOF.Properties.Resources.poli;
            drawquad.Image = global::PluginCyTOF.Properties.Resources.quad;
            drawrectangle.Image = global::PluginCyTOF.Properties.Resources.rectangle;
            exportSelectionIndicateButton.Image = global::PluginCyTOF.Properties.Resources.exportSelection;
            exportSelectionReduceButton.Image = global::PluginCyTOF.Properties.Resources.exportSelection;
            exportCommonReduceMatrixButton.Image = global::PluginCyTOF.Properties.Resources.exportSelection;
            categoriesSymbolColorButton.Image = global::PluginCyTOF.Properties.Resources.colorzc;
            categoriesSymbolTypeButton.Image = global::PluginCyTOF.Properties.Resources.type;
            categoriesSymbolSizeButton.Image = global::PluginCyTOF.Properties.Resources.size;
            categoriesShowLabelsButton.Image = global::PluginCyTOF.Properties.Resources.label;
            multipleColorsButton.Image = global::PluginCyTOF.Properties.Resources.multipleColors;
            multipleSymbolsButton.Image = global::PluginCyTOF.Properties.Resources.type;
            calculateButton.Image = global::PluginCyTOF.Properties.Resources.calculate;
            newplot.Image = global::PluginCyTOF.Properties.Resources.exportSelection;
            newPolygonFromMatrixButton.Image = global::PluginCyTOF.Properties.Resources.fromMatrixButton;
            definePolygon.Image = global::PluginCyTOF.Properties.Resources.definepolygon;
            exportPolygonFromListButton.Image = global::PluginCyTOF.Properties.Resources.exportpolygon;
            loadPolygonFromFileButton.Image = global::PluginCyTOF.Properties.Resources.loadFromFileButton;
            getPolygonFromClipboardButton.Image = global::PluginCyTOF.Properties.Resources.fromClipboardButton;
            deletePolygonButton.Image = global::PluginCyTOF.Properties.Resources.deleteButton;
            polygonPropertiesButton.Image = global::PluginCyTOF.Properties.Resources.propertiesButton_Image;
            appendPointButton.Image = global::PluginCyTOF.Properties.Resources.appendPointButton;
            insertPointButton.Image = global::PluginCyTOF.Properties.Resources.insertPointButton;
            editPointButton.Image = global::PluginCyTOF.Properties.Resources.editPointButton;
            deleteSelectedPointsButton.Image = global::PluginCyTOF.Properties.Resources.deleteButton;
            exportPolygonFromListButton.Click += ExportPolygonFromListButton_OnClick;
            // These three handlers also run when Init assigns SelectedIndex, because ComboBox
            // raises SelectedIndexChanged for changes made in code too. Init's restore of the
            // stored columns therefore passes through them.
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

            // A plot kind chosen here is drawn at once. GraphComboBoxSelectedIndexChanged picks
            // the drawing method by the item text, not by the index.
            comboBoxgraph.SelectedIndexChanged += comboBoxgraph_SelectedIndexChanged;

            // The drawing buttons only set the plot plane's mouse mode. Nothing becomes a polygon
            // until Keep Polygon (definePolygon) runs DefinePolygon_OnClick, which reads the mode
            // back and builds the polygon from the plane's stored coordinates.
            drawPolygon.Click += PolygonSelectMenuItem_OnClick;
            drawrectangle.Click += RectangleSelectMenuItem_OnClick;
            drawquad.Click += EllipseSelectMenuItem_OnClick;
            definePolygon.Click += DefinePolygon_OnClick;
            polygonPropertiesButton.Click += PolygonPropertiesButton_OnClick;
            loadPolygonFromFileButton.Click += LoadPolygonFromFileButton_OnClick;
            getPolygonFromClipboardButton.Click += GetPolygonFromClipboardButton_OnClick;
            deletePolygonButton.Click += DeletePolygonButton_OnClick;
            newPolygonFromMatrixButton.Click += NewPolygonFromMatrixButton_OnClick;
            appendPointButton.Click += AppendPointButton_OnClick;
            insertPointButton.Click += InsertPointButton_OnClick;
            editPointButton.Click += EditPointButton_OnClick;
            deleteSelectedPointsButton.Click += DeleteSelectedPointsButton_OnClick;
            selectfromPolygon.Click += SelectfromPolygon_OnClick;
            // newplot shares the handler of exportSelectionReduceButton, so both buttons produce
            // the same reduced matrix of selected rows.
            newplot.Click += ExportSelectionReduceButton_OnClick;

            ScaleX.SelectedIndexChanged += ScaleX_SelectedIndexChanged;
            ScaleY.SelectedIndexChanged += ScaleY_SelectedIndexChanged;
            // drawselection and drawquadreal set the DrawSelection and DrawSelectionQuad modes.
            // For DrawSelection, DefinePolygon_OnClick later builds a band between two x
            // positions.
            drawselection.Click += DrawSelection_SelectedIndexChanged;
            drawquadreal.Click += DrawQuad_SelectedIndexChanged;
        }
        /// <summary>
        /// Switches the plane to DrawSelection. The plane's indx and indy then serve as the two x
        /// bounds that GetQuadSelectionX turns into a full-height band.
        /// </summary>
        private void DrawSelection_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor cursors = System.Windows.Forms.Cursors.Cross;
            SetMouseMode(ScatterPlotMouseMode.DrawSelection);
        }
        private void DrawQuad_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor cursors = System.Windows.Forms.Cursors.Cross;
            SetMouseMode(ScatterPlotMouseMode.DrawSelectionQuad);
        }
        /// <summary>
        /// Edits one point of the shown polygon through a dialog that offers x, y and the label;
        /// the error columns keep their values. Exactly one selected row is required. Both views
        /// are repainted whether the dialog is confirmed or cancelled.
        /// </summary>
        private void EditPointButton_OnClick(object sender, EventArgs e)
        {
            int[] selectedRows = selectedPolygonTableView.GetSelectedRows();
            if (selectedRows.Length != 1)
            {
                MessageBox.Show("Please select exactl one row.");
                return;
            }
            int rowInd = selectedRows[0];
            var table = (DataTable2)selectedPolygonTableView.TableModel;
            var row = table.Rows[rowInd];
            // The casts expect doubles in the coordinate and error columns and a string in labels,
            // as AppendPointButton_OnClick and InsertPointButton_OnClick write them. An entry of
            // another type throws.
            double xCoord = (double) row["x"];
            double xErrUp = (double) row["x err up"];
            double xErrDown = (double) row["x err down"];
            
            double yCoord = (double) row["y"];
            double yErrUp = (double) row["y err up"];
            double yErrDown = (double) row["y err down"];
            string label = (string) row["labels"];
            
            var form = new CyTOFPolygonPointPropertiesForm(xCoord, yCoord, label);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Entries are written by position. Positions 0 and 1 are the columns
                // SelectfromPolygon_OnClick reads as x and y, and position 6 holds the label.
                table.SetEntry(rowInd, 0, form.X);
                table.SetEntry(rowInd, 1, form.Y);
                table.SetEntry(rowInd, 6, form.Label);
                
            }

            selectedPolygonTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Hands the vertex coordinates of the shown polygon, columns 0 and 1 of its table, to the
        /// plot's Select, so the plot marks points by this polygon.
        /// </summary>
        private void SelectfromPolygon_OnClick(object sender, EventArgs e)
        {
            var polygonTable = (DataTable2)selectedPolygonTableView.TableModel;
            double[] x = polygonTable.GetValuesInColumn(0);
            double[] y = polygonTable.GetValuesInColumn(1);
            ScatterPlot.Select(x, y, false, false);
        }
        private void DeleteSelectedPointsButton_OnClick(object sender, EventArgs e)
        {
            // An empty table returns silently. A filled table with no selection asks the user to
            // select rows first.
            if (selectedPolygonTableView.RowCount < 1)
            {
                return;
            }
            int[] selectedRows = selectedPolygonTableView.GetSelectedRows();
            if (selectedRows.Length < 1)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var table = (DataTable2)selectedPolygonTableView.TableModel;
            table.RemoveRows(selectedRows);
            selectedPolygonTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
            
        }

        /// <summary>
        /// Appends a blank point at the end of the shown polygon. Its coordinates and errors are
        /// NaN and its label is empty, so it has no position until edited. With no polygon shown
        /// the model is null and nothing happens.
        /// </summary>
        private void AppendPointButton_OnClick(object sender, EventArgs e)
        {
            var table = (DataTable2)selectedPolygonTableView.TableModel;
            if (table == null)
            {
                return;
            }
            DataRow2 row = table.NewRow();
            row["x"] = double.NaN;
            row["x err up"] = double.NaN;
            row["x err down"] = double.NaN;
            row["x"] = double.NaN;
            row["y"] = double.NaN;
            row["y err up"] = double.NaN;
            row["y err down"] = double.NaN;
            row["labels"] = "";
            table.AddRow(row);
            polygonSummaryTableView.Invalidate(true);
        }
        /// <summary>
        /// Inserts a blank point (NaN coordinates and errors, empty label) at the index of the
        /// single selected row via InsertRow. Zero or several selected rows only produce a message.
        /// </summary>
        private void InsertPointButton_OnClick(object sender, EventArgs e)
        {
            int[] selectedRows = selectedPolygonTableView.GetSelectedRows();
            if (selectedRows.Length != 1)
            {
                MessageBox.Show("Please select exactl one row.");
                return;
            }
            int rowInd = selectedRows[0];
            var table = (DataTable2)selectedPolygonTableView.TableModel;
            DataRow2 row = table.NewRow();
            row["x"] = double.NaN;
            row["x err up"] = double.NaN;
            row["x err down"] = double.NaN;
            row["x"] = double.NaN;
            row["y"] = double.NaN;
            row["y err up"] = double.NaN;
            row["y err down"] = double.NaN;
            row["labels"] = "";
            table.InsertRow(rowInd, row); 
            selectedPolygonTableView.Invalidate(true);
        }
        /// <summary>
        /// Deletes the first selected polygon from Result. Init sets MultiSelect to false on the
        /// summary view, so at most one row can be selected.
        /// </summary>
        private void DeletePolygonButton_OnClick(object sender, EventArgs e)
        {
            if (polygonSummaryTableView.RowCount < 1)
            {
                return;
            }
            int[] selectedRows = polygonSummaryTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show("Please select a row.");
                return;
            }
            int rowInd = selectedRows[0];
            Result.DeletePolygon(rowInd);

            // When polygons remain, selecting row 0 raises
            // PolygonSummaryTableViewOnSelectionChanged, which loads that polygon into the Polygon
            // tab and its label. Otherwise the tab and label are cleared here.
            if (polygonSummaryTableView.RowCount > 0)
            {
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
        /// Builds a polygon from matrix columns chosen in a dialog. The choices are the expression
        /// column names followed by the numeric column names, and the chosen position in that
        /// combined list goes to Result.GetCol unchanged. For example, with three expression
        /// columns, position 4 in the list is the second numeric column.
        /// </summary>
        private void NewPolygonFromMatrixButton_OnClick(object sender, EventArgs e)
        {
            var colNames = ArrayUtils.Concat(Result.mdata.ColumnNames, Result.mdata.NumericColumnNames);
            if (colNames.Length == 0)
            {
                MessageBox.Show("There are no expression or numerical columns available.");
                return;
            }

            Parameters param = GetParameters(colNames);
            var form = new ParameterForm(param, "Select columns...");
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            double[] x = Result.GetCol(param.GetParam<int>("x values").Value);
            double[] y = Result.GetCol(param.GetParam<int>("y values").Value);
            // Error arrays start as NaN and labels as empty strings, one entry per x value. Only
            // the error choices below replace them.
            double[] xErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] xErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            string[] labels = ArrayUtils.FillArray("", x.Length);

            // Choice 0 (None) keeps the NaN arrays. Choice 1 (Symmetrical) uses one column for
            // both directions, so xErrUp and xErrDown then refer to the same array. Choice 2
            // (Asymmetrical) reads separate up and down columns.
            var p = param.GetParamWithSubParams<int>("x errors");
            switch (p.Value)
            {
                case 0:
                break;
                case 1:
                    xErrUp = Result.GetCol(p.GetSubParameters().GetParam<int>("Error").Value);
                    xErrDown = xErrUp;
                    break;
                case 2:
                    xErrUp = Result.GetCol(p.GetSubParameters().GetParam<int>("Error up").Value);
                    xErrDown = Result.GetCol(p.GetSubParameters().GetParam<int>("Error down").Value);
                    break;
            }

            // The same three error choices apply to y, read from the "y errors" sub-parameters.
            var p2 = param.GetParamWithSubParams<int>("y errors");
            switch (p2.Value)
            {
                case 0:
                break;
                case 1:
                    yErrUp = Result.GetCol(p2.GetSubParameters().GetParam<int>("Error").Value);
                    yErrDown = yErrUp;
                    break;
                case 2:
                    yErrUp = Result.GetCol(p2.GetSubParameters().GetParam<int>("Error up").Value);
                    yErrDown = Result.GetCol(p2.GetSubParameters().GetParam<int>("Error down").Value);
                    break;
            }

            // AddPolygon drops every row whose x or y is NaN or infinite before storing, so
            // missing matrix values simply shorten the polygon.
            AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels);
        }
        /// <summary>
        /// Reads a tab-separated table from the clipboard. The first line holds column names and
        /// each later line one point; the user then picks the x, y and error columns. For the lines
        /// "x y", "1 2" and "3 abc" (tabs between cells), x becomes [1, 3] and y becomes [2, NaN],
        /// and AddPolygon keeps only the point (1, 2).
        /// </summary>
        private void GetPolygonFromClipboardButton_OnClick(object sender, EventArgs e)
        {
            string text = Clipboard.GetText();
            // An empty clipboard and one holding no text both give an empty string here, so both
            // end at this message.
            if (text.Length == 0)
            {
                MessageBox.Show("Clipboard is empty.");
                return;
            }

            string[] lines = text.Split('\n');
            // A header line alone gives fewer than two lines, leaving no point to read.
            if (lines.Length < 2)
            {
                MessageBox.Show("Clipboard contains no data.");
                return;
            }

            string line = lines[0];
            string[] columnNames = line.Split('\t');
            for (int i = 0; i < columnNames.Length; i++)
            {
                columnNames[i] = columnNames[i].Trim();
            }

            // Creates one array per header column, each with one slot per data line and prefilled
            // with NaN. Cells that are missing or fail to parse stay NaN, and AddPolygon later
            // drops those rows.
            double[][] values = new double[columnNames.Length][];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ArrayUtils.FillArray(double.NaN, lines.Length - 1);
            }

            for (int j = 0; j < lines.Length - 1; j++)
            {
                string line2 = lines[j + 1];
                string[] strs = line2.Split('\t');
                // Cells beyond the number of header columns are ignored. Short lines leave their
                // remaining columns NaN.
                for (int i = 0; i < Math.Min(strs.Length, columnNames.Length); i++)
                {
                    string str = strs[i];
                    double v;
                    if (Parser.TryDouble(str, out v))
                    {
                        values[i][j] = v;
                    }
                }
            }

            // The dialog's indices are positions in columnNames, which index values directly.
            Parameters param = GetParameters(columnNames);

            var form = new ParameterForm(param, "Select columns...");
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            double[] x = values[param.GetParam<int>("x values").Value];
            double[] y = values[param.GetParam<int>("y values").Value];
            double[] xErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] xErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            string[] labels = ArrayUtils.FillArray("", x.Length);

            var p = param.GetParamWithSubParams<int>("x errors");
            switch (p.Value)
            {
                case 0:
                    break;
                case 1:
                    xErrUp = values[p.GetSubParameters().GetParam<int>("Error").Value];
                    xErrDown = xErrUp;
                    break;
                case 2:
                    xErrUp = values[p.GetSubParameters().GetParam<int>("Error up").Value];
                    xErrDown = values[p.GetSubParameters().GetParam<int>("Error down").Value];
                    break;
            }

            var p2 = param.GetParamWithSubParams<int>("y errors");
            switch (p2.Value)
            {
                case 0:
                    break;
                case 1:
                    yErrUp =  values[p2.GetSubParameters().GetParam<int>("Error").Value];
                    yErrDown = yErrUp;
                    break;
                case 2:
                    yErrUp = values[p2.GetSubParameters().GetParam<int>("Error up").Value];
                    yErrDown =  values[p2.GetSubParameters().GetParam<int>("Error down").Value];
                    break;
            }
            AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels);
        }
        /// <summary>
        /// Sets the plot plane's mouse mode, the state that DefinePolygon_OnClick checks later to
        /// decide how to build a polygon.
        /// </summary>
        internal void SetMouseMode(ScatterPlotMouseMode mode)
        {
            
            ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode = mode;
            
        }
        /// <summary>
        /// Loads a polygon from a tab-separated file. Column names come from the header, the user
        /// picks the x, y and error columns, and each chosen column is read by name in its own
        /// call.
        /// </summary>
        private void LoadPolygonFromFileButton_OnClick(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog();
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string file = dlg.FileName;
            string[] colNames;
            try
            {
                // Any exception while reading the header ends here with the same message, not only
                // a file open elsewhere.
                colNames = TabSep.GetColumnNames(file);
            }
            catch (Exception)
            {
                MessageBox.Show("The File cannot be opened. It might be open in another software.");
                return;
            }

            Parameters param = GetParameters(colNames);
            var dialog = new ParameterForm(param, "Select columns...");
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The x column's length sets the length of the default error and label arrays.
            // AddPolygon indexes every array with positions taken from x and y.
            double[] x = TabSep.GetDoubleColumn(colNames[param.GetParam<int>("x values").Value], file);
            double[] y = TabSep.GetDoubleColumn(colNames[param.GetParam<int>("y values").Value], file);
            double[] xErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] xErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrUp = ArrayUtils.FillArray(double.NaN, x.Length);
            double[] yErrDown = ArrayUtils.FillArray(double.NaN, x.Length);
            string[] labels = ArrayUtils.FillArray("", x.Length);

            var p = param.GetParamWithSubParams<int>("x errors");
            switch (p.Value)
            {
                case 0:
                break;
                case 1:
                    xErrUp = TabSep.GetDoubleColumn(colNames[p.GetSubParameters().GetParam<int>("Error").Value], file);
                    xErrDown = xErrUp;
                    break;
                case 2:
                    xErrUp = TabSep.GetDoubleColumn(colNames[p.GetSubParameters().GetParam<int>("Error up").Value], file);
                    xErrDown = TabSep.GetDoubleColumn(colNames[p.GetSubParameters().GetParam<int>("Error down").Value], file);
                    break;
            }

            var p2 = param.GetParamWithSubParams<int>("y errors");
            switch (p2.Value)
            {
                case 0:
                break;
                case 1:
                    yErrUp = TabSep.GetDoubleColumn(colNames[p2.GetSubParameters().GetParam<int>("Error").Value], file);
                    yErrDown = yErrUp;
                    break;
                case 2:
                    yErrUp = TabSep.GetDoubleColumn(colNames[p2.GetSubParameters().GetParam<int>("Error up").Value], file);
                    yErrDown = TabSep.GetDoubleColumn(colNames[p2.GetSubParameters().GetParam<int>("Error down").Value], file);
                    break;
            }

            AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels);
        }

        /// <summary>
        /// Shows the display settings of the first selected polygon in CyTOFPolygonPropertiesForm.
        /// On OK, it writes the edited values back into Result.polygonSummaryTable at the column
        /// indices Result defines.
        /// </summary>
        private void PolygonPropertiesButton_OnClick(object sender, EventArgs e)
        {
            int[] selectedRows = polygonSummaryTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show("Please select a row.");
                return;
            }

            int rowInd = selectedRows[0]; 
            // The casts expect each column to hold the type used here: a string name, Color2
            // colors, int widths, styles and sizes, and bool error flags. Another type throws.
            string polygonName = (string)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonNameIndex);
            var lineColor = (Color2)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonLineColorIndex);
            int lineWidth = (int)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonLineWidthIndex);
            int lineStyle = (int)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonLineStyleIndex);
            var symbolColor = (Color2)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonSymbolColorIndex);
            int symbolType = (int)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonSymbolTypeIndex);
            int symbolSize = (int)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonSymbolSizeIndex);
            var horizErr = (bool)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonHorizErrIndex);
            var vertErr = (bool)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonVertErrIndex);
            int errorBarLineWidth = (int)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonErrLineWidthIndex);
            int errorBarLineLength = (int)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonErrSizeIndex);


            var form = new CyTOFPolygonPropertiesForm(polygonName, lineColor, lineWidth, lineStyle, symbolColor, symbolType, symbolSize, horizErr, vertErr, errorBarLineWidth, errorBarLineLength);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The edited values go back to the same row and the same column indices they were
                // read from.
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonNameIndex, form.PolygonName);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonLineColorIndex, form.LineColor);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonLineWidthIndex, form.LineWidth);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonLineStyleIndex, form.LineStyle);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonSymbolColorIndex, form.SymbolColor);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonSymbolTypeIndex, form.SymbolTypeInd);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonSymbolSizeIndex, form.SymbolSize);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonHorizErrIndex, form.HorizErr);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonVertErrIndex, form.VertErr);
                Result.polygonSummaryTable.SetEntry(rowInd, Result.polygonErrLineWidthIndex, form.ErrorBarLineWidth);

                // The name label on the Polygon tab follows the new name. Both views repaint
                // afterwards, even after Cancel.
                polygonNameLabel.Text = form.PolygonName;
            }
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Writes the polygon shown in selectedPolygonTableView to a .txt file the user chooses. It
        /// uses the TableView extension ExportMatrixPolygon on a UTF-8 writer.
        /// </summary>
        private void ExportPolygonFromListButton_OnClick(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog
                   {
                       Filter = "Text Documents|*.txt",
                       ValidateNames = true
                   })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The using blocks dispose the stream and the dialog on every path, including
                    // the early return when no polygon is shown.
                    using (var sw = new StreamWriter(new FileStream(dlg.FileName, FileMode.Create), System.Text.Encoding.UTF8))
                    {
                        DataTable2 polyTable = (DataTable2) selectedPolygonTableView.TableModel;
                        if (polyTable == null)
                        {
                            return;
                        }

                        StreamWriter sWriter = selectedPolygonTableView.ExportMatrixPolygon(polyTable, sw);
                        // Closing the returned writer before the using block disposes sw is
                        // allowed, since StreamWriter accepts Dispose after Close.
                        sWriter.Close();
                    }
                }
            }
        }

        
        /// <summary>
        /// Turns what the user drew on the plot into one or more kept polygons, depending on the
        /// plane's current mouse mode. Polygon and PolygonRectangle use the plane's stored
        /// vertices, PolygonQuad splits the plot into four polygons around one point, and
        /// DrawSelection builds a band between two x positions. The freehand, rectangle selection
        /// and zoom modes only show a message.
        /// </summary>
        private void DefinePolygon_OnClick(object sender, EventArgs e)
        {
            if (ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode == ScatterPlotMouseMode.SelectFreehand |
                ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode == ScatterPlotMouseMode.SelectRectangle |
                ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode == ScatterPlotMouseMode.Zoom)
            {
                MessageBox.Show("Please draw the polygon first!"); return;

            }
            if (ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode == ScatterPlotMouseMode.Polygon)
            {
                // The plane's errx and erry arrays serve as both the up and the down errors, and
                // its labels array is passed as it is. AddPolygon indexes them with the vertex
                // positions it keeps.
                AddPolygon(ScatterPlot.scatterPlotWf.scatterPlotPlane.poliX, ScatterPlot.scatterPlotWf.scatterPlotPlane.errx,
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, ScatterPlot.scatterPlotWf.scatterPlotPlane.poliY,
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.erry,
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.labels);
            }
            else if (ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode == ScatterPlotMouseMode.PolygonRectangle)
            {
                AddPolygon(ScatterPlot.scatterPlotWf.scatterPlotPlane.poliX, ScatterPlot.scatterPlotWf.scatterPlotPlane.errx,
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, ScatterPlot.scatterPlotWf.scatterPlotPlane.poliY,
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.erry,
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.labels);
            }

            else if (ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode == ScatterPlotMouseMode.PolygonQuad)
            {
                // Keeps four polygons around the split point (indx, indy), each bounded by the
                // session axis limits: below-left, below-right, above-right and above-left of the
                // point. For a split at (3, 4) with x limits 0 and 10 and y limits 0 and 8, the
                // first has corners (0, 4), (0, 0), (3, 0), (3, 4). Each call ends by selecting
                // the last summary row.
                AddPolygon(GetFirstQuadX(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy), ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, GetFirstQuadY(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy),
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.labels);
                AddPolygon(GetSecondQuadX(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy), ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, GetSecondQuadY(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy),
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.labels);
                AddPolygon(GetThirdQuadX(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy), ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, GetThirdQuadY(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy),
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.labels);
                AddPolygon(GetFourthQuadX(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy), ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, GetFourthQuadY(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy),
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.labels);
            }
            else if (ScatterPlot.scatterPlotWf.scatterPlotPlane.MouseMode == ScatterPlotMouseMode.DrawSelection)
            {
                // Here indx and indy are used as two x positions. For indx = 2, indy = 5 and y
                // limits 0 and 10, the kept polygon has corners (2, 10), (2, 0), (5, 0), (5, 10),
                // a band covering the full y range.
                AddPolygon(GetQuadSelectionX(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy), ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, ScatterPlot.scatterPlotWf.scatterPlotPlane.errx, GetQuadSelectionY(ScatterPlot.scatterPlotWf.scatterPlotPlane.indx, ScatterPlot.scatterPlotWf.scatterPlotPlane.indy),
                    ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.erry, ScatterPlot.scatterPlotWf.scatterPlotPlane.labels);
            }

        }

        /// <summary>
        /// Returns the x values of the below-right quadrant: the split x twice, then the session x
        /// maximum twice. Paired with GetSecondQuadY, the corners run top-left, bottom-left,
        /// bottom-right, top-right.
        /// </summary>
        public double[] GetSecondQuadX(double x, double y)
        {
            var poliX = new double[4];
            for (int i = 0; !(i > poliX.Length); i++)
            {
                poliX[0] = x;
                poliX[1] = x;
                poliX[2] = ScatterPlot.scatterPlotWf.XMaxSession();
                poliX[3] = ScatterPlot.scatterPlotWf.XMaxSession();
            }
            return poliX;
        }
        /// <summary>
        /// Returns the x values of the DrawSelection band. Both arguments are x bounds, each used
        /// for two corners; for example, (2, 5) gives [2, 2, 5, 5].
        /// </summary>
        public double[] GetQuadSelectionX(double x, double y)
        {
            var poliX = new double[4];
            for (int i = 0; !(i > poliX.Length); i++)
            {
                poliX[0] = x;
                poliX[1] = x;
                poliX[2] = y;
                poliX[3] = y;
            }
            return poliX;
        }
        /// <summary>
        /// Returns the y values of that band: the session y maximum, the minimum twice, then the
        /// maximum again. The band therefore spans the whole session y range.
        /// </summary>
        public double[] GetQuadSelectionY(double x, double y)
        {
            var poliY = new double[4];
            for (int i = 0; !(i > poliY.Length); i++)
            {
                poliY[0] = ScatterPlot.scatterPlotWf.YMaxSession();
                poliY[1] = ScatterPlot.scatterPlotWf.YMinSession();
                poliY[2] = ScatterPlot.scatterPlotWf.YMinSession();
                poliY[3] = ScatterPlot.scatterPlotWf.YMaxSession();
            }
            return poliY;
        }
        /// <summary>
        /// Returns the y values shared by the two lower quadrants: the split y, the session y
        /// minimum twice, then the split y again.
        /// </summary>
        public double[] GetSecondQuadY(double x, double y)
        {
            var poliY = new double[4];
            for (int i = 0; !(i > poliY.Length); i++)
            {
                poliY[0] = y;
                poliY[1] = ScatterPlot.scatterPlotWf.YMinSession();
                poliY[2] = ScatterPlot.scatterPlotWf.YMinSession();
                poliY[3] = y;
            }
            return  poliY;
        }
        /// <summary>
        /// Returns the x values of the above-right quadrant, the same as GetSecondQuadX: the split
        /// x twice, then the session x maximum twice.
        /// </summary>
        public double[] GetThirdQuadX(double x, double y)
        {
            var poliX = new double[4];
            for (int i = 0; !(i > poliX.Length); i++)
            {
                poliX[0] = x;
                poliX[1] = x;
                poliX[2] = ScatterPlot.scatterPlotWf.XMaxSession();
                poliX[3] = ScatterPlot.scatterPlotWf.XMaxSession();
            }
            return poliX;
        }
        /// <summary>
        /// Returns the y values of the two upper quadrants: the session y maximum, the split y
        /// twice, then the session y maximum.
        /// </summary>
        public double[] GetThirdQuadY(double x, double y)
        {
            var poliY = new double[4];
            for (int i = 0; !(i > poliY.Length); i++)
            {
                poliY[0] = ScatterPlot.scatterPlotWf.YMaxSession();
                poliY[1] = y;
                poliY[2] = y;
                poliY[3] = ScatterPlot.scatterPlotWf.YMaxSession();
            }
            return poliY;
        }
        /// <summary>
        /// Returns the x values of the above-left quadrant, as in GetFirstQuadX: the session x
        /// minimum twice, then the split x twice.
        /// </summary>
        public double[] GetFourthQuadX(double x, double y)
        {
            var poliX = new double[4];
            for (int i = 0; !(i > poliX.Length); i++)
            {
                poliX[0] = ScatterPlot.scatterPlotWf.XMinSession();
                poliX[1] = ScatterPlot.scatterPlotWf.XMinSession();
                poliX[2] = x;
                poliX[3] = x;
            }
            return poliX;
        }
        /// <summary>
        /// Returns the same y values as GetThirdQuadY, placing this quadrant above the split y.
        /// </summary>
        public double[] GetFourthQuadY(double x, double y)
        {
            var poliY = new double[4];
            for (int i = 0; !(i > poliY.Length); i++)
            {
                poliY[0] = ScatterPlot.scatterPlotWf.YMaxSession();
                poliY[1] = y;
                poliY[2] = y;
                poliY[3] = ScatterPlot.scatterPlotWf.YMaxSession();
            }
            return poliY;
        }
        /// <summary>
        /// Returns the x values of the below-left quadrant: the session x minimum twice, then the
        /// split x twice. With GetFirstQuadY, a split at (3, 4) and minimum limits of 0 give the
        /// corners (0, 4), (0, 0), (3, 0), (3, 4).
        /// </summary>
        public double[] GetFirstQuadX(double x, double y)
        {
            var poliX = new double[4];
            for (int i = 0; !(i > poliX.Length); i++)
            {
                poliX[0] = ScatterPlot.scatterPlotWf.XMinSession();
                poliX[1] = ScatterPlot.scatterPlotWf.XMinSession();
                poliX[2] = x;
                poliX[3] = x;
            }
            return poliX;
        }
        /// <summary>
        /// Returns the y values of the below-left quadrant, following the same pattern as
        /// GetSecondQuadY.
        /// </summary>
        public double[] GetFirstQuadY(double x, double y)
        {
            var poliY = new double[4];
            for (int i = 0; !(i > poliY.Length); i++)
            {
                poliY[0] = y;
                poliY[1] = ScatterPlot.scatterPlotWf.YMinSession();
                poliY[2] = ScatterPlot.scatterPlotWf.YMinSession();
                poliY[3] = y;
            }
            return poliY;
        }


        /// <summary>
        /// Selects free polygon drawing. DefinePolygon_OnClick then keeps the plane's poliX and
        /// poliY vertices.
        /// </summary>
        private void PolygonSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            SetMouseMode(ScatterPlotMouseMode.Polygon);
        }

        /// <summary>
        /// Attached to drawrectangle. In PolygonRectangle mode, DefinePolygon_OnClick also keeps
        /// poliX and poliY.
        /// </summary>
        private void RectangleSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            Cursor cursors = System.Windows.Forms.Cursors.Cross;
            SetMouseMode(ScatterPlotMouseMode.PolygonRectangle);
        }

        /// <summary>
        /// Attached to drawquad. PolygonQuad mode makes DefinePolygon_OnClick cut the plot into
        /// four quadrant polygons around the plane's indx and indy.
        /// </summary>
        private void EllipseSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            Cursor cursors = System.Windows.Forms.Cursors.Cross;
            SetMouseMode(ScatterPlotMouseMode.PolygonQuad);
        }
        private void QuadSelectMenuItem_OnClick(object sender, EventArgs e)
        {
            Cursor cursors = System.Windows.Forms.Cursors.Cross;
            SetMouseMode(ScatterPlotMouseMode.PolygonQuad);
        }
        /// <summary>
        /// Builds the column-choice dialog shared by the matrix, file and clipboard imports. Every
        /// column choice indexes the given list. Each error entry is a single choice with
        /// sub-parameters: value 0 has none, value 1 a single Error column, and value 2 separate
        /// Error up and Error down columns. The y column starts at index 1 when there are at least
        /// two choices, so x and y differ by default.
        /// </summary>
        private static Parameters GetParameters(IList<string> choice)
        {
            var param = new Parameter[]
            {
                new SingleChoiceParam("x values") {Values = choice},
                new SingleChoiceWithSubParams("x errors")
                {
                    Values = new[] {"None", "Symmetrical", "Asymmetrical"},
                    SubParams = new[]
                    {
                        new Parameters(),
                        new Parameters(new SingleChoiceParam("Error") {Values = choice}),
                        new Parameters(new SingleChoiceParam("Error up") {Values = choice},
                            new SingleChoiceParam("Error down") {Values = choice})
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
                        new Parameters(new SingleChoiceParam("Error up") {Values = choice},
                            new SingleChoiceParam("Error down") {Values = choice})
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
            };
            return new Parameters(param);
        }

        /// <summary>
        /// Sets which name column supplies point labels and hands the resulting row names to the
        /// plot. It returns without change while Result, its matrix or labelNameInfo is missing,
        /// and skips the plot call when no plot view exists.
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

        private void ScaleX_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScaleXIndexChanged();
        }
        /// <summary>
        /// Dispatches on the item text rather than the index. An item whose text matches none of
        /// these leaves the axis untouched.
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
        /// Switches the x axis to linear. Result.XAxisMode stores 1 for linear, 2 for log, 3 for
        /// ranked ascending and 4 for ranked descending, and Init maps these numbers back to a
        /// scale.
        /// </summary>
        public void XLinearScale()
        {

            // The comparison is against this panel's AxisModeX. Choosing the current mode again
            // therefore skips the recomputation below and only stores the mode and re-initialises
            // the plot data.
            bool isChanged = AxisModeX != CyTOFAxisMode.Linear;
            AxisModeX = CyTOFAxisMode.Linear;

            if (isChanged)
            {
                ScatterPlot.AxisModeX = CyTOFAxisMode.Linear;
                Result.Xlabel = Result.GetNumColName(Result.Xindex);
                // Values are transformed from the column fetched afresh from Result, not from the
                // current XValues. Switching from log back to linear therefore starts from the
                // untransformed data.
                ScatterPlot.XValues = Rank(Result.GetCol1(Result.Xindex), CyTOFAxisMode.Linear);
                ScatterPlot.InitScatterPlotData();
                // UpdateCorrelationTable correlates columns taken straight from Result.GetCol1
                // without Rank, so its numbers do not depend on the axis scale. The table is
                // rebuilt, from the cache when present, and rebound to the view.
                UpdateCorrelationTable();
                correlationsTableView.TableModel = Result.correlationsTable;
                correlationsTableView.Invalidate(true);

            }
            Result.XAxisMode = 1;
            ScatterPlot.InitScatterPlotData();

        }
        /// <summary>
        /// Log counterpart of XLinearScale. Rank applies the values' Log transform, and
        /// Result.XAxisMode becomes 2.
        /// </summary>
        public void XLogScale()
        {

            bool isChanged = AxisModeX != CyTOFAxisMode.Logarithmic;
            AxisModeX = CyTOFAxisMode.Logarithmic;

            if (isChanged)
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
        /// Ranked ascending x axis. Rank replaces the values by their ranks, and Result.XAxisMode
        /// becomes 3.
        /// </summary>
        public void XRAScale()
        {

            bool isChanged = AxisModeX != CyTOFAxisMode.RankedAscending;
            AxisModeX = CyTOFAxisMode.RankedAscending;

            if (isChanged)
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
        /// Ranked descending x axis. Rank reverses the ranks with Revert, and Result.XAxisMode
        /// becomes 4.
        /// </summary>
        public void XRDScale()
        {

            bool isChanged = AxisModeX != CyTOFAxisMode.RankedDescending;
            AxisModeX = CyTOFAxisMode.RankedDescending;

            if (isChanged)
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
        /// Y counterpart of XRAScale. It compares against this panel's AxisModeY and stores 3 in
        /// Result.YAxisMode.
        /// </summary>
        public void YRAScale()
        {
            bool isChanged = AxisModeY != CyTOFAxisMode.RankedAscending;
            AxisModeY = CyTOFAxisMode.RankedAscending;

            if (isChanged)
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
        /// Y counterpart of XRDScale; Result.YAxisMode becomes 4.
        /// </summary>
        public void YRDScale()
        {
            bool isChanged = AxisModeY != CyTOFAxisMode.RankedDescending;
            AxisModeY = CyTOFAxisMode.RankedDescending;

            if (isChanged)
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
        /// Y counterpart of XLinearScale. Result.YAxisMode becomes 1, and YValues come from the
        /// untransformed column again.
        /// </summary>
        public void YLinearScale()
        {
            
            bool isChanged = AxisModeY != CyTOFAxisMode.Linear;
            AxisModeY = CyTOFAxisMode.Linear;

            if (isChanged)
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
        /// Y counterpart of XLogScale; Result.YAxisMode becomes 2.
        /// </summary>
        public void YLogScale()
        {
           
            bool isChanged = AxisModeY != CyTOFAxisMode.Logarithmic;
            AxisModeY = CyTOFAxisMode.Logarithmic;

            if (isChanged)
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
        /// The setter also makes ScatterPlotDataPanel point at this panel. Result and ScatterPlot
        /// are both read through this property, so it has to be set before Init.
        /// </summary>
        public ManualGatingControl ScatterPlotControl
        {
            get { return scatterPlotControl; }
            set
            {
                scatterPlotControl = value;
                ScatterPlotDataPanel = this;
            }
        }
        /// <summary>
        /// Set to this panel by the ScatterPlotControl setter. The correlation and export code
        /// reads the selected x and y indices through it.
        /// </summary>
        public ManualGatingGraphicsData ScatterPlotDataPanel { get; set; }
        
        public ColorsForm ColorsForm => colorsForm;
        public ManualGatingControl PlotControl { get; set; }
        /// <summary>
        /// Records the last scale chosen through the scale methods, which compare against this
        /// record to decide whether values must be recomputed. AxisModeY does the same for the y
        /// axis.
        /// </summary>
        public CyTOFAxisMode AxisModeX { get; set; }
        public CyTOFAxisMode AxisModeY { get; set; }
        /// <summary>
        /// Null until ScatterPlotControl is set. Nearly every handler dereferences it directly,
        /// while UpdateLabels and the font and bold handlers use ?. instead.
        /// </summary>
        ManualGatingView ScatterPlot => ScatterPlotControl?.scatterPlotView;
        /// <summary>
        /// Fills the controls from Result and restores the stored column, color, plot kind, scale
        /// and axis-limit choices; it requires ScatterPlotControl with a non-null result. It adds
        /// handlers with += and adds list items without clearing the lists, so it is meant to run
        /// once per panel. Choices are restored by assigning SelectedIndex, which also raises the
        /// handlers attached in the constructor.
        /// </summary>
        public void Init()
        {
            polygonSummaryTableView.TableModel = Result.polygonSummaryTable;

            polygonSummaryTableView.SelectionChanged += PolygonSummaryTableViewOnSelectionChanged;
            // Single selection lets the delete and properties buttons act on exactly one polygon.
            polygonSummaryTableView.MultiSelect = false;
            
            // xBox and yBox list columns in the order of Result.dataColumnNames. Their indices are
            // passed straight to Result.GetCol1 and GetNumColName.
            foreach (string name in Result.dataColumnNames)
            {
                xBox.Items.Add(name);
                yBox.Items.Add(name);
                
            }
           
            // Combo index 0 is Pseudocolor, 1 is Dot plot and 2 is Density Plot.
            // GraphComboBoxSelectedIndexChanged matches these exact texts.
            string[] graphTypes = { "Graph Type: Pseudocolor", "Graph Type: Dot plot", "Graph Type: Density Plot" };
            // Of these texts, "Lin" and "Log" are the ones ScaleXIndexChanged and
            // ScaleYIndexChanged match.
            string[] scaleXItems = { "Lin", "Log", "Logicle", "Hyper", "ArcSinh", "Biex" };
            string[] scaleYItems = { "Lin", "Log", "Logicle", "Hyper", "ArcSinh", "Biex" };
           

            foreach (string item in graphTypes)
            {
                comboBoxgraph.Items.Add(item);
            }

            foreach (string item in scaleXItems)
            {
                ScaleX.Items.Add(item);
            }
            foreach (string item in scaleYItems)
            {
                ScaleY.Items.Add(item);
            }

            // The five leading entries shift data columns to index 5 and up.
            // ColorDataComboBoxSelectedIndexChanged treats indices 0 to 4 as no coloring and
            // subtracts 5 from the rest, so index 5 means data column 0.
            string[] noColors = {"<No colors>", "", "", "", ""};
            // Result.rows chooses whether the color sources are expression and numeric row names
            // or column names. InitCategoriesTable follows the same orientation.
            if (Result.rows)
            {
                foreach (string name in
                    ArrayUtils.Concat(ArrayUtils.Concat(noColors, Result.GetExpressionRowNames()), Result.mdata.NumericRowNames))
                {
                    colorBox.Items.Add(name);
                }
            }
            else
            {
                foreach (string name in ArrayUtils.Concat(ArrayUtils.Concat(noColors, Result.mdata.ColumnNames), Result.mdata.NumericColumnNames))
                {
                    colorBox.Items.Add(name);
                }
            }
            // With no data columns the whole restore block is skipped, leaving every combo box
            // unselected.
            if (xBox.Items.Count > 0)
            {
                // A stored x index of 0 and the default are the same case. Index 0 is selected,
                // and the handler raised by that assignment also writes it to Result.Xindex.
                if (Result.Xindex != 0)
                {
                    xBox.SelectedIndex = Result.Xindex;
                }
                else
                {
                    xBox.SelectedIndex = 0;
                    Result.Xindex = xBox.SelectedIndex;
                }

                // The stored y index is restored unless it equals the default, which is 1 with at
                // least two columns and 0 otherwise. With three columns, a stored 2 is restored,
                // while a stored 1 takes the default branch with the same outcome.
                if (Result.Yindex != (yBox.Items.Count > 1 ? 1 : 0))
                {
                    yBox.SelectedIndex = Result.Yindex;
                }
                else
                {
                    yBox.SelectedIndex = yBox.Items.Count > 1 ? 1 : 0;
                    Result.Yindex = yBox.SelectedIndex;
                }
                // A nonzero colorIndexcheck means a color choice was stored, and colorIndexchanged
                // is the colorBox index to restore. It is decoded the same way as in
                // ColorDataComboBoxSelectedIndexChanged, which the assignment itself also raises.
                if (Result.colorIndexcheck != 0)
                {
                    colorBox.SelectedIndex = Result.colorIndexchanged;
                    int colInd = Result.colorIndexchanged;
                    if (colInd <= 4)
                    {
                        ScatterPlot.ColorValues = null;
                    }
                    else
                    {
                        // Skips the five placeholder entries, so colorBox index 7 becomes data
                        // column 2. The six-stop scale runs from green at 0 through yellow, orange
                        // and red to blue at 0.5 and cyan at 1.
                        colInd -= 5;
                        ColorsForm.ColorScale?.InitColors(new[] { Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red, Color2.Blue, Color2.Cyan }, new[] { 0, 0.05, 0.1, 0.25, 0.5, 1.0 });
                        ScatterPlot.ColorLabel = Result.GetNumColName(colInd);
                        ScatterPlot.ColorLabel = Result.GetNumColName(colInd);
                        ScatterPlot.ColorValues = Result.GetCol1(colInd);
                        ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
                    }
                    ScatterPlot.InitScatterPlotData();

                }
                else
                {
                    colorBox.SelectedIndex = 0;
                }
                // Maps the stored plot kind to a combo index and a drawing method: 0 customize, 1
                // dot plot (index 1), 2 pseudocolor, 3 contour, 4 density (index 2) and 5 density
                // plus contour. Kinds without a combo item of their own show index 0. Setting the
                // index may already draw the item's kind through its handler; the explicit call
                // then draws the stored kind.
                if (Result.graphIndexcheck != 0)
                {
                    var selectedRows = pointsTableView.GetSelectedAll();
                    if (Result.graphIndexchanged == 0)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        CustomizePlot(selectedRows);
                    }
                    if (Result.graphIndexchanged == 1)
                    {
                        comboBoxgraph.SelectedIndex = 1;
                        DotPlot(selectedRows);
                    }
                    if (Result.graphIndexchanged == 2)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        Pseudocolor(selectedRows);
                    }
                    if (Result.graphIndexchanged == 3)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        ContourPlot(selectedRows);
                    }
                    if (Result.graphIndexchanged == 4)
                    {
                        comboBoxgraph.SelectedIndex = 2;
                        DensityPlot(selectedRows);
                    }
                    if (Result.graphIndexchanged == 5)
                    {
                        comboBoxgraph.SelectedIndex = 0;
                        DensityContourPlot(selectedRows);
                    }

                }
                else
                {
                    comboBoxgraph.SelectedIndex = 0;
                }
                // Rebuilds the x values for the stored axis mode (1 linear, 2 log, 3 ranked
                // ascending, 4 ranked descending) and then points ScaleX at an item. That
                // assignment raises ScaleXIndexChanged.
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
                else if(Result.XAxisMode == 2)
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
                // Restores the y axis the same way from Result.YAxisMode.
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
            // Bound outside the guard so the correlations tab has its model even when there are no
            // data columns.
            correlationsTableView.TableModel = Result.correlationsTable;
            
            // The categories table is built once from the matrix categories. Selecting its rows
            // selects the matching points through CategoriesTableViewOnSelectionChanged.
            categoriesTableView.TableModel = InitCategoriesTable();
            categoriesTableView.SelectionChanged += CategoriesTableViewOnSelectionChanged;
            
            pointsTableView.TableModel = Result.pointsTable;
            pointsTableView.SelectionChanged += PointsTableViewOnSelectionChanged;
          
            // Applies a pseudocolor look as the starting point. It uses a linear color scale,
            // per-point density coloring from AutomaticDensity.CalcDensity over the chosen x and y
            // columns, and the symbol type and size the plot-kind methods also use.
            colorsForm.ColorScale.IsLogarithmic = false;
            var selection = pointsTableView.GetSelectedAll();
            // Densities are computed from Result.mdata for the combo indices just restored. The
            // remaining arguments are the same ones Pseudocolor passes.
            var densities = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Deprecated);
            double minDens = densities.Min();
            double maxDens = densities.Max();
            int dotType = 9;
            foreach (int ind in selection)
            {
                Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);
            }

            int size = 3;
            foreach (int ind in selection)
            {
                Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
            }
            // The 34 colors come in equal pairs whose stops sit just below and at the next
            // boundary. For example, blue sits at 0.0 and 0.02799999999 and the next shade starts
            // at 0.028, so each shade covers one interval of the 0 to 1 range. Pseudocolor sets
            // the same scale.
            ColorsForm.ColorScale?.InitColors(new[] { Color2.Blue, Color2.Blue, Color2.FromArgb(255, 0, 64, 255), Color2.FromArgb(255, 0, 64, 255), Color2.FromArgb(255, 0, 128, 255), Color2.FromArgb(255, 0, 128, 255), Color2.FromArgb(255, 0, 192, 255), Color2.FromArgb(255, 0, 192, 255), Color2.Cyan, Color2.Cyan, Color2.FromArgb(255, 0, 255, 192), Color2.FromArgb(255, 0, 255, 192), Color2.FromArgb(255, 0, 255, 128), Color2.FromArgb(255, 0, 255, 128), Color2.FromArgb(255, 0, 255, 64), Color2.FromArgb(255, 0, 255, 64), Color2.FromArgb(255, 0, 255, 0), Color2.FromArgb(255, 0, 255, 0), Color2.FromArgb(255, 64, 255, 0), Color2.FromArgb(255, 64, 255, 0), Color2.FromArgb(255, 128, 255, 0), Color2.FromArgb(255, 128, 255, 0), Color2.FromArgb(255, 192, 255, 0), Color2.FromArgb(255, 192, 255, 0), Color2.Yellow, Color2.Yellow, Color2.FromArgb(255, 255, 192, 0), Color2.FromArgb(255, 255, 192, 0), Color2.FromArgb(255, 255, 128, 0), Color2.FromArgb(255, 255, 128, 0), Color2.FromArgb(255, 255, 64, 0), Color2.FromArgb(255, 255, 64, 0), Color2.Red, Color2.Red }, new[] { 0.0, 0.02799999999, 0.028, 0.05599999, 0.056, 0.08399999, 0.084, 0.11199999, 0.112, 0.1399999, 0.14, 0.20499999, 0.205, 0.2699999, 0.27, 0.334999, 0.335, 0.399999, 0.40, 0.48699999, 0.487, 0.57499999, 0.575, 0.66199999, 0.6625, 0.7499999, 0.75, 0.8099999, 0.81, 0.87499999, 0.875, 0.93699999, 0.937, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(densities);
            ScatterPlot.InitScatterPlotData();

            // The plot kind currently shown in comboBoxgraph is drawn again, so a restored plot
            // kind is kept instead of being replaced by the pseudocolor set up above.
            GraphComboBoxSelectedIndexChanged();

            // Axis limits stored by XTransform_Click or YTransform_Click are re-applied when
            // either check flag is 1.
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
        /// Shows the polygon of the first selected summary row. Its name goes to the Polygon tab
        /// label, and Result.polygonTables at the same row index becomes the model of
        /// selectedPolygonTableView. An empty selection keeps the previous view.
        /// </summary>
        private void PolygonSummaryTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] selectedRows = polygonSummaryTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                return;
            }
            int rowInd = selectedRows[0];
            string polygonName = (string)Result.polygonSummaryTable.GetEntry(rowInd, Result.polygonNameIndex);
            polygonNameLabel.Text = polygonName;
            selectedPolygonTableView.TableModel = Result.polygonTables[rowInd];
            selectedPolygonTableView.Invalidate(true);
        }
        /// <summary>
        /// Keeps a polygon in Result. Every array is indexed by the positions of x, so all of them
        /// need at least x.Length entries, and y is read at the same positions.
        /// </summary>
        public void AddPolygon(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp,
            double[] yErrDown, string[] labels)
        {
            List<int> ind = new List<int>();
            // Positions with a NaN or infinite x or y are dropped from every array together, which
            // keeps the arrays aligned. For example, x = [1, NaN, 3] and y = [2, 4, Infinity] keep
            // only position 0.
            for (int i = 0; i < x.Length; i++)
            {
                double tx = x[i];
                double ty = y[i];
                if (double.IsNaN(tx) || double.IsNaN(ty) || double.IsInfinity(tx) || double.IsInfinity(ty))
                {
                    continue;
                }

                ind.Add(i);
            }

            x = x.SubArray(ind);
            xErrUp = xErrUp.SubArray(ind);
            xErrDown = xErrDown.SubArray(ind);
            y = y.SubArray(ind);
            yErrUp = yErrUp.SubArray(ind);
            yErrDown = yErrDown.SubArray(ind);
            labels = labels.SubArray(ind);
            // The name is taken before Result.AddPolygon and then recorded in Result.polygonNames,
            // which GetNextAvailablePolygonName checks next time.
            string polygonName = GetNextAvailablePolygonName();
            Result.AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, polygonName);
            Result.polygonNames.Add(polygonName);
            // Selecting the last summary row raises PolygonSummaryTableViewOnSelectionChanged,
            // which shows that row's points on the Polygon tab.
            polygonSummaryTableView.SetSelectedRows(new[] { polygonSummaryTableView.RowCount - 1 });
            polygonSummaryTableView.Invalidate(true);
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Returns the first name of the form polygonN, counting from 1, that is not yet in
        /// Result.polygonNames. With polygon1 and polygon3 taken, it returns polygon2. The loop
        /// ends because the list is finite.
        /// </summary>
        private string GetNextAvailablePolygonName()
        {
            int i = 1;
            while (true)
            {
                string name = "polygon" + i;
                if (!Result.polygonNames.Contains(name))
                {
                    return name;
                }
                i++;
            }
        }
        /// <summary>
        /// The combo indices are -1 while nothing is selected. UpdateCorrelationTable then sees
        /// equal indices and empties the table.
        /// </summary>
        internal int XIndex => xBox.SelectedIndex;
        internal int YIndex => yBox.SelectedIndex;
        /// <summary>
        /// Maps a column's values to the given axis mode. Multi-valued columns pass through
        /// unchanged in every mode. Linear returns the input; log, biexponential, arcsinh and
        /// hyperlog call the matching transform; both ranked modes fall through to ranking.
        /// </summary>
        private static ScatterPlotValues Rank(ScatterPlotValues x, CyTOFAxisMode rank)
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
            // Ranks are computed once for both ranked modes, and the descending mode then reverses
            // them with Revert.
            var values = x.Rank();
            if (rank == CyTOFAxisMode.RankedDescending)
            {
                values.Revert();
            }
            return values;
        }

        /// <summary>
        /// Stores the new x column in Result.Xindex and reloads its values through Rank with the
        /// plot's current x mode, so the chosen scale survives a column change. It then refreshes
        /// the correlation table for the new pair.
        /// </summary>
        internal void XDataComboBoxSelectedIndexChanged()
        {
            int index = xBox.SelectedIndex;
            Result.Xindex = index;
            ScatterPlot.XLabel = Result.GetNumColName(index);
            ScatterPlot.XValues = Rank(Result.GetCol1(index), scatterPlotControl.scatterPlotView.AxisModeX);
            ScatterPlot.InitScatterPlotData();
            UpdateCorrelationTable();
            correlationsTableView.TableModel = Result.correlationsTable;
            correlationsTableView.Invalidate(true);

        }

        /// <summary>
        /// Y counterpart of XDataComboBoxSelectedIndexChanged. It writes Result.Yindex and uses the
        /// plot's current y mode.
        /// </summary>
        internal void YDataComboBoxSelectedIndexChanged()
        {
            int index = yBox.SelectedIndex;
            Result.Yindex = index;
            ScatterPlot.YLabel = Result.GetNumColName(index);
            ScatterPlot.YValues = Rank(Result.GetCol1(index), scatterPlotControl.scatterPlotView.AxisModeY);
            ScatterPlot.InitScatterPlotData();           
            UpdateCorrelationTable();
            correlationsTableView.TableModel = Result.correlationsTable;
            correlationsTableView.Invalidate(true);
        }

        /// <summary>
        /// Indices 0 to 4 are the placeholder entries and clear the color values. Higher indices
        /// select data column index − 5 and reset the color scale to the six-stop green-to-cyan
        /// range, titled with the column name.
        /// </summary>
        private void ColorDataComboBoxSelectedIndexChanged()
        {
            int index = colorBox.SelectedIndex;
            if (index <= 4)
            {
                ScatterPlot.ColorValues = null;
            }
            else
            {
                index -= 5;
                ColorsForm.ColorScale?.InitColors(new[] { Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red, Color2.Blue, Color2.Cyan }, new[] { 0, 0.05, 0.1, 0.25, 0.5, 1.0 });
                ScatterPlot.ColorLabel = Result.GetNumColName(index);
                ScatterPlot.ColorLabel = Result.GetNumColName(index);
                ScatterPlot.ColorValues = Result.GetCol1(index);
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
        /// colorButton and level_color_button both open the same shared colorsForm.
        /// </summary>
        private void ColorButton_OnClick(object sender, EventArgs e)
        {
            colorsForm.ShowDialog();
        }
        private void LevelColorButton_OnClick(object sender, EventArgs e)
        {
            colorsForm.ShowDialog();
        }
        private void ColorPatternButton_OnClick(object sender, EventArgs e)
        {
            BaseLib.Forms.ColorBrewerForm cform = new ColorBrewerForm();
            cform.ShowDialog();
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
        /// Null while ScatterPlotControl is unset. Init and most handlers use it without a null
        /// check.
        /// </summary>
        public ManualGatingResult Result => ScatterPlotControl?.result;
        /// <summary>
        /// Pushes the selected rows of the points table to the plot as its selection, then
        /// repaints.
        /// </summary>
        private void PointsTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] selectedRows = pointsTableView.GetSelectedRows();
            ScatterPlot.Selection = selectedRows;
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Lists each category value with its number of points, one row per (category, value) pair.
        /// For a category column Group whose points hold [a], [a, b] and [b], the values are
        /// concatenated before counting, giving the rows (Group, a, 2) and (Group, b, 2).
        /// </summary>
        private DataTable2 InitCategoriesTable()
        {
            var t = new DataTable2("FileTable", "");
            t.AddColumn("Type", 80, ColumnType.Text);
            t.AddColumn("Name", 250, ColumnType.Text);
            t.AddColumn("Size", 100, ColumnType.Integer);

            if (Result.rows)
            {
                for (int i = 0; i < Result.mdata.CategoryRowCount; i++)
                {
                    var vals = Result.mdata.GetCategoryRowAt(i);
                    int[] counts = null;
                    var v = ArrayUtils.Concat(vals).UniqueValuesAndCounts(out counts);
                    for (int j = 0; j < v.Length; j++)
                    {
                        // Values with a count below one are left out.
                        if (counts[j] < 1)
                        {
                            continue;
                        }
                        var newRow = t.NewRow();
                        // This condition picks the real column name when i is within range, and
                        // otherwise it falls back to "Name".
                        newRow["Type"] = i < Result.mdata.CategoryColumnNames.Count ? Result.mdata.CategoryColumnNames[i] : "Name";
                        newRow["Name"] = v[j];
                        newRow["Size"] = counts[j];
                        t.AddRow(newRow);
                    }
                }
            }
            else
            {
                for (int i = 0; i < Result.mdata.CategoryColumnCount; i++)
                {
                    var vals = Result.mdata.GetCategoryColumnAt(i);
                    int[] counts = null;
                    var v = ArrayUtils.Concat(vals).UniqueValuesAndCounts(out counts);
                    for (int j = 0; j < v.Length; j++)
                    {
                        if (counts[j] < 1)
                        {
                            continue;
                        }
                        var newRow = t.NewRow();
                        newRow["Type"] = Result.mdata.CategoryColumnNames[i];
                        newRow["Name"] = v[j];
                        newRow["Size"] = counts[j];
                        t.AddRow(newRow);
                    }
                }
            }
            return t;
        }

        /// <summary>
        /// Selecting categories selects their points in the points table.
        /// </summary>
        private void CategoriesTableViewOnSelectionChanged(object sender, EventArgs e)
        {
            int[] selRows = categoriesTableView.GetSelectedRows();
            pointsTableView.SetSelectedRows(GetPointIndices(selRows));
        }
        /// <summary>
        /// Returns sorted point indices matching any of the selected (type, name) rows. One row
        /// goes straight to GetIndicesOf; several rows are grouped by type first, so each category
        /// is searched once.
        /// </summary>
        private int[] GetPointIndices(IList<int> rows)
        {
            if (rows.Count == 0)
            {
                return new int[0];
            }
            var model = categoriesTableView.TableModel;
            if (rows.Count == 1)
            {
                int row = rows[0];
                string type = (string)model.GetEntry(row, model.GetColumnIndex("Type"));
                string name = (string)model.GetEntry(row, model.GetColumnIndex("Name"));
                return PerseusPluginUtils.GetIndicesOf(Result.mdata, type, name);
            }
            // For example, the rows (Group, a), (Group, b) and (Batch, 1) give Group → {a, b} and
            // Batch → {1}. The point indices of all groups are merged in a set, so a point found
            // in two matching categories appears once.
            var map = new Dictionary<string, HashSet<string>>();

            foreach (int row in rows)
            {
                var type = (string)model.GetEntry(row, model.GetColumnIndex("Type"));
               
                var name = (string)model.GetEntry(row, model.GetColumnIndex("Name"));
                if (!map.ContainsKey(type))
                {
                    map.Add(type, new HashSet<string>());
                }
                map[type].Add(name);
            }
            var indicesSet = new HashSet<int>();
            foreach (string type in map.Keys)
            {
                int[] indices = PerseusPluginUtils.GetIndicesOf(Result.mdata, type, map[type]);
                foreach (int index in indices)
                {
                    indicesSet.Add(index);
                }
            }
            // A HashSet has no defined order, so the array is sorted ascending.
            int[] indices2 = indicesSet.ToArray();
            Array.Sort(indices2);
            return indices2;
        }
        /// <summary>
        /// Get all indices of points specified by their categories (type and name).
        /// </summary>
        /// <param name="rows"></param>
        /// <returns>Indices of all corresponding points.</returns>
        private int[] GetPointIndices2(IList<int> rows)
        {
            // Unlike GetPointIndices, the result has one entry per row of the points table, with
            // -1 where no selected category matches. The multiple colors and symbols buttons turn
            // these entries into a color or symbol per point. With nothing selected, every entry
            // is -1.
            int pointsCount = Result.pointsTable.RowCount;
            if (rows.Count == 0)
            {
                return ArrayUtils.FillArray(-1, pointsCount);
            }
            var model = categoriesTableView.TableModel;
            int typeInd = model.GetColumnIndex("Type");
            int nameInd = model.GetColumnIndex("Name");
            var types = new string[rows.Count];
            var names = new string[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                int row = rows[i];
                types[i] = (string)model.GetEntry(row, typeInd);
                names[i] = (string)model.GetEntry(row, nameInd);
            }
            return GetIndicesOf(Result.mdata, types, names);
        }
        /// <summary>
        /// Builds, through HistogramControl.CreateMap, a map per category name from value to
        /// number. For each data row, it writes the number of the first value in that row's
        /// category entry found in the map. A row matching in several categories keeps the number
        /// from the category visited last; rows matching none stay -1.
        /// </summary>
        public int[] GetIndicesOf(IMatrixData data, string[] categoryNames, string[] values)
        {
            var map = HistogramControl.CreateMap(categoryNames, values);         
            int pointsCount = Result.pointsTable.RowCount;
            var indices = ArrayUtils.FillArray(-1, pointsCount);
            foreach (string categoryName in map.Keys)
            {
                int ind = PerseusPluginUtils.GetIndexOf(data, categoryName);
                var map2 = map[categoryName];
                for (int j = 0; j < data.RowCount; j++)
                {
                    foreach (string s in data.GetCategoryColumnEntryAt(ind, j))
                    {
                       
                        if (map2.ContainsKey(s))
                        {
                            indices[j] = map2[s];
                            break;
                        }
                    }
                }
            }
          
            return indices;
        }
        /// <summary>
        /// Fills Result.correlationsTable for the current x and y columns. Equal indices and
        /// multi-valued columns empty the table, while a null column leaves it as it is. Results
        /// are cached per ordered (x, y) pair, so (2, 5) and (5, 2) are separate entries.
        /// </summary>
        internal void UpdateCorrelationTable()
        {
            int xInd = ScatterPlotDataPanel.XIndex;
            int yInd = ScatterPlotDataPanel.YIndex;
            if (xInd == yInd)
            {
                EmptyCorrelationTable();
                return;
            }
            var colX = Result.GetCol1(xInd);
            if (colX == null)
            {
                return;
            }
            if (colX.IsMulti)
            {
                EmptyCorrelationTable();
                return;
            }
            var colY = Result.GetCol1(yInd);
            if (colY == null)
            {
                return;
            }
          if (colY.IsMulti)
            {
                EmptyCorrelationTable();
                return;
            }
            var key = new Tuple<int, int>(xInd, yInd);
            float[] allCorr;
            
            if (Result.correlationCache.ContainsKey(key))
            {
                allCorr = Result.correlationCache[key];
            }
            else
            {
                // Only single-valued columns reach this point, so SingleValues is read for both.
                var x = colX.SingleValues; 
                var y = colY.SingleValues;
                allCorr = Calculate(x, y);
                Result.correlationCache.Add(key, allCorr);
            }
            // Rows are added in CorrelationFormula.allTypes order, so row i of the table is
            // formula i. CalculateButton_OnClick relies on that order.
            Result.correlationsTable.Clear();
            for (int i = 0; i < CorrelationFormula.allTypes.Length; i++)
            {
                var corrFun = CorrelationFormula.allTypes[i];
                AddRow(Result.correlationsTable, corrFun.Name, allCorr[i]);
            }

        }
        /// <summary>
        /// Column 1 takes the formula name and column 0 the value, narrowed to float.
        /// </summary>
        private static void AddRow(IDataTable t, string name, double value)
        {
            var r = t.NewRow();
            r[1] = name;
            r[0] = (float)value;
            t.AddRow(r);
        }
        private void EmptyCorrelationTable()
        {

            Result.correlationsTable.Clear();
            
        }
        /// <summary>
        /// Computes only the formulas whose index is in Result.precalcCorrInds and leaves the
        /// others NaN for CalculateButton_OnClick to fill on request. Array.BinarySearch needs
        /// precalcCorrInds sorted ascending to find an index.
        /// </summary>
        private float[] Calculate(IList<double> x, IList<double> y)
        {
            var allCorr = new float[CorrelationFormula.allTypes.Length];
            double[] xs;
            double[] ys;
            // CalcIntersect derives xs and ys from x and y once. Every formula receives both the
            // full lists and these results.
            CorrelationFormula.CalcIntersect(x, y, out xs, out ys);
            for (int i = 0; i < CorrelationFormula.allTypes.Length; i++)
            {
                var corrFun = CorrelationFormula.allTypes[i];
                if (Array.BinarySearch(Result.precalcCorrInds, i) >= 0)
                {
                    allCorr[i] = (float)corrFun.Calculate(x, y, xs, ys, true);
                }
                else
                {
                    allCorr[i] = float.NaN;
                }
            }
            return allCorr;
        }

        /// <summary>
        /// Selects rows in the points table and scrolls to them, for callers outside this panel.
        /// </summary>
        public void SetSelectedRowsAndMove(int[] selection)
        {
            pointsTableView.SetSelectedRowsAndMove(selection);
        }

        /// <summary>
        /// Applies one chosen color to the color entry of every selected point in
        /// Result.pointsTable. The plot is told its data changed and is then repainted. Cancel
        /// leaves the table unchanged but still repaints.
        /// </summary>
        private void PointsSymbolColorButton_OnClick(object sender, EventArgs e)
        {
            var selectedRows = pointsTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new ColorDialog { AllowFullOpen = true };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var newColor = dialog.Color.ToColor2();
                foreach (int ind in selectedRows)
                {
                    Result.pointsTable.SetEntry(ind, Result.colorIndex, newColor);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Same flow for the symbol type, storing the dialog's SymbolTypeIndex in the type column.
        /// </summary>
        private void PointsSymbolTypeButton_OnClick(object sender, EventArgs e)
        {
            var selectedRows = pointsTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new BaseLib.Query.SymbolTypeQueryForm();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                int newType = dialog.SymbolTypeIndex;
                foreach (int ind in selectedRows)
                {
                    Result.pointsTable.SetEntry(ind, Result.typeIndex, newType);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Same flow for the symbol size, stored in the size column.
        /// </summary>
        private void PointsSymbolSizeButton_OnClick(object sender, EventArgs e)
        {
            var selectedRows = pointsTableView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new BaseLib.Query.IntQueryForm(4, 0, 100);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                int newSize = dialog.Value;
                foreach (int ind in selectedRows)
                {
                    Result.pointsTable.SetEntry(ind, Result.sizeIndex, newSize);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Clones the matrix and adds a category column "Selection" that holds "+" for points
        /// selected in the plot and an empty value for the rest. The clone then goes to
        /// ScatterPlotControl.createNewMatrix, and the original matrix stays untouched.
        /// </summary>
        private void ExportSelectionIndicateButton_OnClick(object sender, EventArgs e)
        {
            var mdata = (IMatrixData)Result.mdata.Clone();
            var newCol = new string[mdata.RowCount][];
            for (int i = 0; i < newCol.Length; i++)
            {
                newCol[i] = new string[0];
            }

            for (int i = 0; i < newCol.Length; i++)
            {
                // IsSelected asks the plot, so the export follows the plot's current selection.
                if (!ScatterPlot.IsSelected(i))
                {
                    continue;
                }

                newCol[i] = new[] { "+" };
            }
            mdata.AddCategoryColumn("Selection", "This column indicates which data points were selcted in the scatter plot.", newCol);
            
            ScatterPlotControl.createNewMatrix(mdata);
        }
        /// <summary>
        /// Clones the matrix and keeps only the rows selected in the plot, in their original order,
        /// before handing it to createNewMatrix.
        /// </summary>
        private void ExportSelectionReduceButton_OnClick(object sender, EventArgs e)
        {
            var mdata = (IMatrixData)Result.mdata.Clone();
            var selection = new List<int>();

            for (int i = 0; i < mdata.RowCount; i++)
            {
                if (!ScatterPlot.IsSelected(i))
                {
                    continue;
                }
                selection.Add(i);
            }
            mdata.ExtractRows(selection.ToArray());
            ScatterPlotControl.createNewMatrix(mdata);
        }
        /// <summary>
        /// Keeps the rows where both the current x and y columns hold finite values. Equal x and y
        /// columns or a multi-valued column return without producing a matrix.
        /// </summary>
        private void ExportCommonReduceButton_OnClick(object sender, EventArgs e)
        {
            var mdata = (IMatrixData)Result.mdata.Clone();
            var selection = new List<int>();
            int xInd = ScatterPlotDataPanel.XIndex;
            int yInd = ScatterPlotDataPanel.YIndex;
            if (xInd == yInd)
            {
                return;
            }
            var colX = Result.GetCol1(xInd);
            if (colX.IsMulti)
            {
                return;
            }
            var colY = Result.GetCol1(yInd);
            if (colY.IsMulti)
            {
                return;
            }
            var x = colX.SingleValues;
            var y = colY.SingleValues;
            for (int i = 0; i < mdata.RowCount; i++)
            {
                // Rows are judged by the raw column values from Result.GetCol1, not by the
                // axis-transformed values.
                if (double.IsNaN(x[i]) || double.IsInfinity(x[i]) || double.IsNaN(y[i]) || double.IsInfinity(y[i]))
                {
                    continue;
                }
                selection.Add(i);
            }
            mdata.ExtractRows(selection.ToArray());
            ScatterPlotControl.createNewMatrix(mdata);
        }
        /// <summary>
        /// Colors every point that belongs to the selected categories. GetPointIndices merges
        /// several selected categories into one list of points.
        /// </summary>
        private void CategoriesSymbolColorButton_OnClick(object sender, EventArgs e)
        {
            var selRows = categoriesTableView.GetSelectedRows();
            if (selRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new ColorDialog {AllowFullOpen = true};
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                var color = dialog.Color.ToColor2();
                var indices = GetPointIndices(selRows);
                foreach (int index in indices)
                {
                    Result.pointsTable.SetEntry(index, Result.colorIndex, color);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }
        /// <summary>
        /// Same as CategoriesSymbolColorButton_OnClick, but sets the symbol type.
        /// </summary>
        private void CategoriesSymbolTypeButton_OnClick(object sender, EventArgs e)
        {
            var selRows = categoriesTableView.GetSelectedRows();
            if (selRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new BaseLib.Query.SymbolTypeQueryForm();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                int symbolType = dialog.SymbolTypeIndex;
                var indices = GetPointIndices(selRows);
                foreach (int index in indices)
                {
                    Result.pointsTable.SetEntry(index, Result.typeIndex, symbolType);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Same as CategoriesSymbolColorButton_OnClick, but sets the symbol size.
        /// </summary>
        private void CategoriesSymbolSizeButton_OnClick(object sender, EventArgs e)
        {
            var selRows = categoriesTableView.GetSelectedRows();
            if (selRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            var dialog = new BaseLib.Query.IntQueryForm(4, 1, 100);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                int size = dialog.Value;
                var indices = GetPointIndices(selRows);
                foreach (int index in indices)
                {
                    Result.pointsTable.SetEntry(index, Result.sizeIndex, size);
                }
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Gives each matching point the predefined color numbered by GetPointIndices2, so points
        /// of different selected category values can differ in color. Entries of -1 leave the
        /// point's color as it is, and position i in the array is the point index.
        /// </summary>
        private void MultipleColorsButton_OnClick(object sender, EventArgs e)
        {
            var selRows = categoriesTableView.GetSelectedRows();
            if (selRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] indices = GetPointIndices2(selRows);
            for (int i = 0; i < indices.Length; i++)
            {
                int index = indices[i];
                if (index < 0)
                {
                    continue;
                }
                Color2 color = GraphUtil.GetPredefinedColor(index);
                Result.pointsTable.SetEntry(i, Result.colorIndex, color);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Like MultipleColorsButton_OnClick, but picks a symbol type. The modulo wraps numbers
        /// past the last symbol back to the start: with n symbol names, number n gets type 0.
        /// </summary>
        private void MultipleSymbolsButton_OnClick(object sender, EventArgs e)
        {
            var selRows = categoriesTableView.GetSelectedRows();
            if (selRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] indices = GetPointIndices2(selRows);
            for (int i = 0; i < indices.Length; i++)
            {
                int index = indices[i];
                if (index < 0)
                {
                    continue;
                }
                int symbolType = index % SymbolType.allNames.Length;
                Result.pointsTable.SetEntry(i, Result.typeIndex, symbolType);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Computes, on request, the correlations that Calculate skipped (those still NaN) for the
        /// selected rows of the correlations table, whose row i is formula i.
        /// </summary>
        private void CalculateButton_OnClick(object sender, EventArgs e)
        {
            var selRows = correlationsTableView.GetSelectedRows();
            if (selRows.Length == 0)
            {
                MessageBox.Show("Please select a row.");
                return;
            }
            int xInd = ScatterPlotDataPanel.XIndex;
            int yInd = ScatterPlotDataPanel.YIndex;
            if (xInd == yInd)
            {
                return;
            }
            var colX = Result.GetCol1(xInd);
            if (colX.IsMulti)
            {
                return;
            }
            var colY = Result.GetCol1(yInd);
            if (colY.IsMulti)
            {
                return;
            }
            var key = new Tuple<int, int>(xInd, yInd);
            // The array is the cache entry UpdateCorrelationTable created for this pair, so
            // writing into it updates the cache itself. The UpdateCorrelationTable call below then
            // rebuilds the rows from it.
            float[] correlations = Result.correlationCache[key];
            var x = colX.SingleValues; 
            var y = colY.SingleValues; 
            double[] xs;
            double[] ys;
            CorrelationFormula.CalcIntersect(x, y, out xs, out ys);
            foreach (int i in selRows)
            {
                // Entries that already hold a number are kept.
                if (!float.IsNaN(correlations[i]))
                {
                    continue;
                }
                
                var corrFun = CorrelationFormula.allTypes[i];
                correlations[i] = (float)corrFun.Calculate(x, y, xs, ys, true);
            }
            UpdateCorrelationTable();
            correlationsTableView.Invalidate(true);
        }

        /// <summary>
        /// Toggles the labels of the selected points. If each already shows "+", they are all
        /// cleared; otherwise they all get "+", so one shown and one hidden point both become
        /// shown.
        /// </summary>
        private void PointsShowLabelsButton_OnClick(object sender, EventArgs e)
        {
            var rows = pointsTableView.GetSelectedRows();
            if (rows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }

            string newValue = GetAllVisible(rows) ? "" : "+";
            foreach (int row in rows)
            {
                Result.pointsTable.SetEntry(row, Result.showLabelIndex, newValue);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }

        /// <summary>
        /// Applies the same toggle to every point of the selected categories. When no point
        /// matches, nothing is written.
        /// </summary>
        private void CategoriesShowLabelsButton_OnClick(object sender, EventArgs e)
        {
            var selRows = categoriesTableView.GetSelectedRows();
            if (selRows.Length == 0)
            {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            int[] indices = GetPointIndices(selRows);
            string newValue = GetAllVisible(indices) ? "" : "+";
            foreach (int index in indices)
            {
                Result.pointsTable.SetEntry(index, Result.showLabelIndex, newValue);
            }
            pointsTableView.Invalidate(true);
            ScatterPlot.InvalidateData();
            ScatterPlot.Invalidate(true);
        }
        
        /// <summary>
        /// Returns true when each given row's label entry is "+", and also for an empty list.
        /// </summary>
        private bool GetAllVisible(IEnumerable<int> rows)
        {
            foreach (int row in rows)
            {
                var v = (string)Result.pointsTable.GetEntry(row, Result.showLabelIndex);
                if (!v.Equals("+"))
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
        /// Only hides the options row; point styles and colors stay as they are.
        /// </summary>
        private void CustomizePlot(int[] rows)
        {
            tableLayoutPanel6.Visible = false;
        }

        /// <summary>
        /// Dot plot: the given rows get symbol type 9, size 3 and dark gray. The color scale's two
        /// stops are both dark gray, so coloring by density yields one uniform color.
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
            var densities = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Deprecated);
            ColorsForm.ColorScale?.InitColors(new[] { Color2.DarkGray, Color2.DarkGray }, new[] { 0.0, 1 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(densities);
            ScatterPlot.InitScatterPlotData();
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Pseudocolor: the options row shows only the Smooth box. Points are colored by density on
        /// the banded 34-color scale that Init also sets.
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
            var densities = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Deprecated);
            double minDens = densities.Min();
            double maxDens = densities.Max();
            int dotType = 9;
            foreach (int ind in rows)
            {
                Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);
            }
            int size = 3;
            foreach (int ind in rows)
            {
                Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
            }

            ColorsForm.ColorScale?.InitColors(new[] { Color2.Blue, Color2.Blue, Color2.FromArgb(255, 0, 64, 255), Color2.FromArgb(255, 0, 64, 255), Color2.FromArgb(255, 0, 128, 255), Color2.FromArgb(255, 0, 128, 255), Color2.FromArgb(255, 0, 192, 255), Color2.FromArgb(255, 0, 192, 255), Color2.Cyan, Color2.Cyan, Color2.FromArgb(255, 0, 255, 192), Color2.FromArgb(255, 0, 255, 192), Color2.FromArgb(255, 0, 255, 128), Color2.FromArgb(255, 0, 255, 128), Color2.FromArgb(255, 0, 255, 64), Color2.FromArgb(255, 0, 255, 64), Color2.FromArgb(255, 0, 255, 0), Color2.FromArgb(255, 0, 255, 0), Color2.FromArgb(255, 64, 255, 0), Color2.FromArgb(255, 64, 255, 0), Color2.FromArgb(255, 128, 255, 0), Color2.FromArgb(255, 128, 255, 0), Color2.FromArgb(255, 192, 255, 0), Color2.FromArgb(255, 192, 255, 0), Color2.Yellow, Color2.Yellow, Color2.FromArgb(255, 255, 192, 0), Color2.FromArgb(255, 255, 192, 0), Color2.FromArgb(255, 255, 128, 0), Color2.FromArgb(255, 255, 128, 0), Color2.FromArgb(255, 255, 64, 0), Color2.FromArgb(255, 255, 64, 0), Color2.Red, Color2.Red }, new[] { 0.0, 0.02799999999, 0.028, 0.05599999, 0.056, 0.08399999, 0.084, 0.11199999, 0.112, 0.1399999, 0.14, 0.20499999, 0.205, 0.2699999, 0.27, 0.334999, 0.335, 0.399999, 0.40, 0.48699999, 0.487, 0.57499999, 0.575, 0.66199999, 0.6625, 0.7499999, 0.75, 0.8099999, 0.81, 0.87499999, 0.875, 0.93699999, 0.937, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(densities);
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Contour plot: shows the level box and the outline box and re-initialises the plot data.
        /// It changes no point styles or colors.
        /// </summary>
        private void ContourPlot(int[] rows)//contour plot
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
        /// Density plus contour: after both visibility passes, the options row shows the color
        /// label and button and the level label and box, and hides the pattern button and both
        /// check boxes. Points are colored by density on the six-stop scale.
        /// </summary>
        private void DensityContourPlot(int[] rows)//Density+contourPlot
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


            var densities = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, false, false, DensityEstimationType.Deprecated);
            double minDens = densities.Min();
            double maxDens = densities.Max();
            int dotType = 9;
            foreach (int ind in rows)
            {
                Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);
            }
            int size = 3;
            foreach (int ind in rows)
            {
                Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
            }

            ColorsForm.ColorScale?.InitColors(new[] { Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red, Color2.Blue, Color2.Cyan }, new[] { 0, 0.05, 0.1, 0.25, 0.5, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(densities);
            ScatterPlot.InitScatterPlotData();
        }

        /// <summary>
        /// Density plot: works like the density part of DensityContourPlot, but CalcDensity
        /// receives true for its first flag instead of false, and the level controls stay hidden.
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

            var densities = AutomaticDensity.CalcDensity(Result.mdata, XIndex, YIndex, 300, true, false, DensityEstimationType.Deprecated);
            double minDens = densities.Min();
            double maxDens = densities.Max();
            int dotType = 9;
            foreach (int ind in rows)
            {
                Result.pointsTable.SetEntry(ind, Result.typeIndex, dotType);
            }
            int size = 3;
            foreach (int ind in rows)
            {
                Result.pointsTable.SetEntry(ind, Result.sizeIndex, size);
            }

            ColorsForm.ColorScale?.InitColors(new[] { Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Orange, Color2.Red, Color2.Blue, Color2.Cyan }, new[] { 0, 0.05, 0.1, 0.25, 0.5, 1.0 });
            ColorsForm.ColorScale.Text = ScatterPlot.ColorLabel;
            ScatterPlot.ColorValues = Result.GetColColor(densities);
            ScatterPlot.InitScatterPlotData();
        }

        #region event of grahp box

        /// <summary>
        /// Chooses the drawing method by the selected item's text. Each test is independent, and a
        /// text matching none of them draws nothing.
        /// </summary>
        private void GraphComboBoxSelectedIndexChanged()
        {
            var rows = pointsTableView.GetSelectedAll();
            if (comboBoxgraph.SelectedItem.ToString() == "<Customize Plot>")
            {
                CustomizePlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Dot plot")
            {
                DotPlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Pseudocolor")
            {
                Pseudocolor(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Contour Plot")
            {
                ContourPlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density Plot")
            {
                DensityPlot(rows);
            }
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density + Contour Plot")
            {
                DensityContourPlot(rows);
            }
        }

        /// <summary>
        /// Redraws the current plot kind, for example after changing x or y, so densities are
        /// computed for the columns now selected. Unlike the combo handler, it has no customize
        /// case.
        /// </summary>
        private void GraphRefreshelectedIndexChanged()
        {
            var rows = pointsTableView.GetSelectedAll();
            if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Dot plot")
            {
                DotPlot(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Pseudocolor")
            {
                Pseudocolor(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Contour Plot")
            {
                ContourPlot(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density Plot")
            {
                DensityPlot(rows);
            }
            else if (comboBoxgraph.SelectedItem.ToString() == "Graph Type: Density + Contour Plot")
            {
                DensityContourPlot(rows);
            }

        }

        #endregion

        /// <summary>
        /// Paint handler attached in InitializeComponent; it draws nothing extra.
        /// </summary>
        private void tableLayoutPanel6_Paint(object sender, PaintEventArgs e)
        {

        }

        private void drawPolygon_Click(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Passes the x column name to the plot's ConfigureXAxisLinear. It then stores the
        /// resulting session x limits in Result with both check flags set to 1, which Init uses to
        /// re-apply them.
        /// </summary>
        private void XTransform_Click(object sender, EventArgs e)
        {
            string item = xBox.SelectedItem.ToString();
            ScatterPlot.scatterPlotWf.ConfigureXAxisLinear(item);
            Result.XMinValue = ScatterPlot.scatterPlotWf.getXminSession();
            Result.XMaxValue = ScatterPlot.scatterPlotWf.getXmaxSession();
            Result.XmaxValueCheck = 1;
            Result.XminValueCheck = 1;

        }
        /// <summary>
        /// Y counterpart of XTransform_Click, storing the session y limits and their check flags.
        /// </summary>
        private void YTransform_Click(object sender, EventArgs e)
        {
            string item = yBox.SelectedItem.ToString();
            ScatterPlot.scatterPlotWf.ConfigureYAxisLinear(item);
            Result.YMinValue = ScatterPlot.scatterPlotWf.getYminSession();
            Result.YMaxValue = ScatterPlot.scatterPlotWf.getYmaxSession();
            Result.YmaxValueCheck = 1;
            Result.YminValueCheck = 1;

        }

        private void TableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Attached to the Refresh Graph button in InitializeComponent.
        /// </summary>
        private void Refreshgraph_Click(object sender, EventArgs e)
        {
            GraphRefreshelectedIndexChanged();

        }

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. tableLayoutPanel1 stacks seven rows: six of fixed height 55 (x
        /// selector with scale box and T button, y selector, Refresh Graph, color column, plot
        /// kind, options row) and the tab control filling the rest. The tabs, in order, are
        /// Selection (polygon list and drawing tools), Polygon (points of the chosen polygon),
        /// Points, Categories and Correlations. The clipboard import button is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualGatingGraphicsData));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            panel1 = new System.Windows.Forms.Panel();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage4 = new System.Windows.Forms.TabPage();
            polygonSummaryTableView = new BaseLib.Forms.Table.TableView();
            toolStrip5 = new System.Windows.Forms.ToolStrip();
            drawselection = new System.Windows.Forms.ToolStripButton();
            drawquadreal = new System.Windows.Forms.ToolStripButton();
            drawrectangle = new System.Windows.Forms.ToolStripButton();
            drawquad = new System.Windows.Forms.ToolStripButton();
            drawPolygon = new System.Windows.Forms.ToolStripButton();
            definePolygon = new System.Windows.Forms.ToolStripButton();
            exportPolygonFromListButton = new System.Windows.Forms.ToolStripButton();
            polygonPropertiesButton = new System.Windows.Forms.ToolStripButton();
            loadPolygonFromFileButton = new System.Windows.Forms.ToolStripButton();
            getPolygonFromClipboardButton = new System.Windows.Forms.ToolStripButton();
            deletePolygonButton = new System.Windows.Forms.ToolStripButton();
            newPolygonFromMatrixButton = new System.Windows.Forms.ToolStripButton();
            newplot = new System.Windows.Forms.ToolStripButton();
            toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            tabPage5 = new System.Windows.Forms.TabPage();
            selectedPolygonTableView = new BaseLib.Forms.Table.TableView();
            toolStrip6 = new System.Windows.Forms.ToolStrip();
            appendPointButton = new System.Windows.Forms.ToolStripButton();
            insertPointButton = new System.Windows.Forms.ToolStripButton();
            editPointButton = new System.Windows.Forms.ToolStripButton();
            deleteSelectedPointsButton = new System.Windows.Forms.ToolStripButton();
            polygonNameLabel = new System.Windows.Forms.ToolStripLabel();
            selectfromPolygon = new System.Windows.Forms.ToolStripButton();
            tabPage1 = new System.Windows.Forms.TabPage();
            pointsTableView = new BaseLib.Forms.Table.TableView();
            toolStrip4 = new System.Windows.Forms.ToolStrip();
            pointsSymbolColorButton = new System.Windows.Forms.ToolStripButton();
            pointsSymbolTypeButton = new System.Windows.Forms.ToolStripButton();
            pointsSymbolSizeButton = new System.Windows.Forms.ToolStripButton();
            pointsShowLabelsButton = new System.Windows.Forms.ToolStripButton();
            exportSelectionIndicateButton = new System.Windows.Forms.ToolStripButton();
            exportSelectionReduceButton = new System.Windows.Forms.ToolStripButton();
            exportCommonReduceMatrixButton = new System.Windows.Forms.ToolStripButton();
            tabPage2 = new System.Windows.Forms.TabPage();
            categoriesTableView = new BaseLib.Forms.Table.TableView();
            toolStrip3 = new System.Windows.Forms.ToolStrip();
            categoriesSymbolColorButton = new System.Windows.Forms.ToolStripButton();
            categoriesSymbolTypeButton = new System.Windows.Forms.ToolStripButton();
            categoriesSymbolSizeButton = new System.Windows.Forms.ToolStripButton();
            categoriesShowLabelsButton = new System.Windows.Forms.ToolStripButton();
            multipleColorsButton = new System.Windows.Forms.ToolStripButton();
            multipleSymbolsButton = new System.Windows.Forms.ToolStripButton();
            tabPage3 = new System.Windows.Forms.TabPage();
            correlationsTableView = new BaseLib.Forms.Table.TableView();
            toolStrip2 = new System.Windows.Forms.ToolStrip();
            calculateButton = new System.Windows.Forms.ToolStripButton();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            colorBox = new System.Windows.Forms.ComboBox();
            colorButton = new System.Windows.Forms.Button();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            comboBoxgraph = new System.Windows.Forms.ComboBox();
            buttongraphrefresh = new System.Windows.Forms.Button();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            xBox = new System.Windows.Forms.ComboBox();
            ScaleX = new System.Windows.Forms.ComboBox();
            XTransform = new System.Windows.Forms.Button();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            yBox = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            ScaleY = new System.Windows.Forms.ComboBox();
            YTransform = new System.Windows.Forms.Button();
            tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            subdetails1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            color_label = new System.Windows.Forms.Label();
            level_color_button = new System.Windows.Forms.Button();
            color_pattern = new System.Windows.Forms.Button();
            tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            level_box = new System.Windows.Forms.ComboBox();
            level_label = new System.Windows.Forms.Label();
            tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            check_smooth = new System.Windows.Forms.CheckBox();
            check_out = new System.Windows.Forms.CheckBox();
            refreshgraph = new System.Windows.Forms.Button();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage4.SuspendLayout();
            toolStrip5.SuspendLayout();
            tabPage5.SuspendLayout();
            toolStrip6.SuspendLayout();
            tabPage1.SuspendLayout();
            toolStrip4.SuspendLayout();
            tabPage2.SuspendLayout();
            toolStrip3.SuspendLayout();
            tabPage3.SuspendLayout();
            toolStrip2.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            subdetails1.SuspendLayout();
            tableLayoutPanel9.SuspendLayout();
            tableLayoutPanel10.SuspendLayout();
            tableLayoutPanel8.SuspendLayout();
            SuspendLayout();
            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(panel1, 0, 6);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 4);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel4, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel6, 0, 5);
            tableLayoutPanel1.Controls.Add(refreshgraph, 0, 2);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1101, 909);
            tableLayoutPanel1.TabIndex = 0;
            tableLayoutPanel1.Paint += TableLayoutPanel1_Paint;
            // panel1
            panel1.Controls.Add(tabControl1);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 330);
            panel1.Margin = new System.Windows.Forms.Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1101, 579);
            panel1.TabIndex = 0;
            // tabControl1
            tabControl1.Controls.Add(tabPage4);
            tabControl1.Controls.Add(tabPage5);
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(0, 0);
            tabControl1.Margin = new System.Windows.Forms.Padding(0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(1101, 579);
            tabControl1.TabIndex = 1;
            // tabPage4
            tabPage4.Controls.Add(polygonSummaryTableView);
            tabPage4.Controls.Add(toolStrip5);
            tabPage4.Location = new System.Drawing.Point(10, 48);
            tabPage4.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage4.Name = "tabPage4";
            tabPage4.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage4.Size = new System.Drawing.Size(1081, 521);
            tabPage4.TabIndex = 3;
            tabPage4.Text = "Selection";
            tabPage4.UseVisualStyleBackColor = true;
            // polygonSummaryTableView
            polygonSummaryTableView.ColumnHeaderHeight = 26;
            polygonSummaryTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            polygonSummaryTableView.Location = new System.Drawing.Point(8, 69);
            polygonSummaryTableView.Margin = new System.Windows.Forms.Padding(0);
            polygonSummaryTableView.MultiSelect = true;
            polygonSummaryTableView.Name = "polygonSummaryTableView";
            polygonSummaryTableView.RowHeaderWidth = 70;
            polygonSummaryTableView.Size = new System.Drawing.Size(1065, 445);
            polygonSummaryTableView.Sortable = true;
            polygonSummaryTableView.TabIndex = 9;
            polygonSummaryTableView.TableModel = null;
            // toolStrip5
            toolStrip5.ImageScalingSize = new System.Drawing.Size(40, 40);
            toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                drawselection, drawquadreal, drawrectangle, drawquad, drawPolygon, definePolygon,
                exportPolygonFromListButton, polygonPropertiesButton, loadPolygonFromFileButton,
                getPolygonFromClipboardButton, deletePolygonButton, newPolygonFromMatrixButton, newplot, toolStripButton1 });
            toolStrip5.Location = new System.Drawing.Point(8, 7);
            toolStrip5.Name = "toolStrip5";
            toolStrip5.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            toolStrip5.Size = new System.Drawing.Size(1065, 62);
            toolStrip5.TabIndex = 8;
            toolStrip5.Text = "toolStrip5";
            // drawselection
            drawselection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            drawselection.Image = (System.Drawing.Image)resources.GetObject("drawselection.Image");
            drawselection.ImageTransparentColor = System.Drawing.Color.Magenta;
            drawselection.Name = "drawselection";
            drawselection.Size = new System.Drawing.Size(58, 55);
            drawselection.Text = "toolStripButton2";
            // drawquadreal
            drawquadreal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            drawquadreal.Image = (System.Drawing.Image)resources.GetObject("drawquadreal.Image");
            drawquadreal.ImageTransparentColor = System.Drawing.Color.Magenta;
            drawquadreal.Name = "drawquadreal";
            drawquadreal.Size = new System.Drawing.Size(58, 55);
            drawquadreal.Text = "toolStripButton2";
            // drawrectangle
            drawrectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            drawrectangle.Image = (System.Drawing.Image)resources.GetObject("drawrectangle.Image");
            drawrectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
            drawrectangle.Name = "drawrectangle";
            drawrectangle.Size = new System.Drawing.Size(58, 55);
            drawrectangle.Text = "Draw Rectangle";
            // drawquad
            drawquad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            drawquad.Image = (System.Drawing.Image)resources.GetObject("drawquad.Image");
            drawquad.ImageTransparentColor = System.Drawing.Color.Magenta;
            drawquad.Name = "drawquad";
            drawquad.Size = new System.Drawing.Size(58, 55);
            drawquad.Text = "Draw Quad";
            // drawPolygon
            drawPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            drawPolygon.Image = (System.Drawing.Image)resources.GetObject("drawPolygon.Image");
            drawPolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            drawPolygon.Name = "drawPolygon";
            drawPolygon.Size = new System.Drawing.Size(58, 55);
            drawPolygon.Text = "Draw Polygon";
            // definePolygon
            definePolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            definePolygon.Image = (System.Drawing.Image)resources.GetObject("definePolygon.Image");
            definePolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            definePolygon.Name = "definePolygon";
            definePolygon.Size = new System.Drawing.Size(206, 55);
            definePolygon.Text = "Keep Polygon";
            // exportPolygonFromListButton
            exportPolygonFromListButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            exportPolygonFromListButton.Image = (System.Drawing.Image)resources.GetObject("exportPolygonFromListButton.Image");
            exportPolygonFromListButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            exportPolygonFromListButton.Name = "exportPolygonFromListButton";
            exportPolygonFromListButton.Size = new System.Drawing.Size(58, 55);
            exportPolygonFromListButton.Text = "Export polygon from list";
            // polygonPropertiesButton
            polygonPropertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            polygonPropertiesButton.Image = (System.Drawing.Image)resources.GetObject("polygonPropertiesButton.Image");
            polygonPropertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            polygonPropertiesButton.Name = "polygonPropertiesButton";
            polygonPropertiesButton.Size = new System.Drawing.Size(58, 55);
            polygonPropertiesButton.ToolTipText = "Properties";
            // loadPolygonFromFileButton
            loadPolygonFromFileButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            loadPolygonFromFileButton.Image = (System.Drawing.Image)resources.GetObject("loadPolygonFromFileButton.Image");
            loadPolygonFromFileButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            loadPolygonFromFileButton.Name = "loadPolygonFromFileButton";
            loadPolygonFromFileButton.Size = new System.Drawing.Size(58, 55);
            loadPolygonFromFileButton.ToolTipText = "Load polygon from File";
            // getPolygonFromClipboardButton
            getPolygonFromClipboardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            getPolygonFromClipboardButton.Image = (System.Drawing.Image)resources.GetObject("getPolygonFromClipboardButton.Image");
            getPolygonFromClipboardButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            getPolygonFromClipboardButton.Name = "getPolygonFromClipboardButton";
            getPolygonFromClipboardButton.Size = new System.Drawing.Size(58, 45);
            getPolygonFromClipboardButton.ToolTipText = "Get polygon from clipboard";
            getPolygonFromClipboardButton.Visible = false;
            // deletePolygonButton
            deletePolygonButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            deletePolygonButton.Image = (System.Drawing.Image)resources.GetObject("deletePolygonButton.Image");
            deletePolygonButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            deletePolygonButton.Name = "deletePolygonButton";
            deletePolygonButton.Size = new System.Drawing.Size(58, 55);
            deletePolygonButton.ToolTipText = "Delete polygon";
            // newPolygonFromMatrixButton
            newPolygonFromMatrixButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            newPolygonFromMatrixButton.Image = (System.Drawing.Image)resources.GetObject("newPolygonFromMatrixButton.Image");
            newPolygonFromMatrixButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            newPolygonFromMatrixButton.Name = "newPolygonFromMatrixButton";
            newPolygonFromMatrixButton.Size = new System.Drawing.Size(58, 55);
            newPolygonFromMatrixButton.ToolTipText = "New polygon from matrix";
            // newplot
            newplot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            newplot.Image = (System.Drawing.Image)resources.GetObject("newplot.Image");
            newplot.ImageTransparentColor = System.Drawing.Color.Magenta;
            newplot.Name = "newplot";
            newplot.Size = new System.Drawing.Size(58, 55);
            newplot.Text = "newplot";
            // toolStripButton1
            toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton1.Image = (System.Drawing.Image)resources.GetObject("toolStripButton1.Image");
            toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new System.Drawing.Size(58, 55);
            toolStripButton1.Text = "toolStripButton1";
            // tabPage5
            tabPage5.Controls.Add(selectedPolygonTableView);
            tabPage5.Controls.Add(toolStrip6);
            tabPage5.Location = new System.Drawing.Point(10, 48);
            tabPage5.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage5.Size = new System.Drawing.Size(1081, 521);
            tabPage5.TabIndex = 4;
            tabPage5.Text = "Polygon";
            tabPage5.UseVisualStyleBackColor = true;
            // selectedPolygonTableView
            selectedPolygonTableView.ColumnHeaderHeight = 26;
            selectedPolygonTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            selectedPolygonTableView.Location = new System.Drawing.Point(8, 58);
            selectedPolygonTableView.Margin = new System.Windows.Forms.Padding(0);
            selectedPolygonTableView.MultiSelect = true;
            selectedPolygonTableView.Name = "selectedPolygonTableView";
            selectedPolygonTableView.RowHeaderWidth = 70;
            selectedPolygonTableView.Size = new System.Drawing.Size(1065, 456);
            selectedPolygonTableView.Sortable = true;
            selectedPolygonTableView.TabIndex = 9;
            selectedPolygonTableView.TableModel = null;
            // toolStrip6
            toolStrip6.ImageScalingSize = new System.Drawing.Size(40, 40);
            toolStrip6.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                appendPointButton, insertPointButton, editPointButton, deleteSelectedPointsButton, polygonNameLabel, selectfromPolygon });
            toolStrip6.Location = new System.Drawing.Point(8, 7);
            toolStrip6.Name = "toolStrip6";
            toolStrip6.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            toolStrip6.Size = new System.Drawing.Size(1065, 51);
            toolStrip6.TabIndex = 8;
            toolStrip6.Text = "toolStrip6";
            // appendPointButton
            appendPointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            appendPointButton.Image = (System.Drawing.Image)resources.GetObject("appendPointButton.Image");
            appendPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            appendPointButton.Name = "appendPointButton";
            appendPointButton.Size = new System.Drawing.Size(58, 44);
            appendPointButton.ToolTipText = "Append point";
            // insertPointButton
            insertPointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            insertPointButton.Image = (System.Drawing.Image)resources.GetObject("insertPointButton.Image");
            insertPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            insertPointButton.Name = "insertPointButton";
            insertPointButton.Size = new System.Drawing.Size(58, 44);
            insertPointButton.ToolTipText = "Insert point";
            // editPointButton
            editPointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            editPointButton.Image = (System.Drawing.Image)resources.GetObject("editPointButton.Image");
            editPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            editPointButton.Name = "editPointButton";
            editPointButton.Size = new System.Drawing.Size(58, 44);
            editPointButton.ToolTipText = "Edit point";
            // deleteSelectedPointsButton
            deleteSelectedPointsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            deleteSelectedPointsButton.Image = (System.Drawing.Image)resources.GetObject("deleteSelectedPointsButton.Image");
            deleteSelectedPointsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            deleteSelectedPointsButton.Name = "deleteSelectedPointsButton";
            deleteSelectedPointsButton.Size = new System.Drawing.Size(58, 44);
            deleteSelectedPointsButton.ToolTipText = "Delete selected points";
            // polygonNameLabel
            polygonNameLabel.Name = "polygonNameLabel";
            polygonNameLabel.Size = new System.Drawing.Size(0, 44);
            // selectfromPolygon
            selectfromPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            selectfromPolygon.Image = (System.Drawing.Image)resources.GetObject("selectfromPolygon.Image");
            selectfromPolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            selectfromPolygon.Name = "selectfromPolygon";
            selectfromPolygon.Size = new System.Drawing.Size(58, 44);
            selectfromPolygon.Text = "toolStripButton1";
            // tabPage1
            tabPage1.Controls.Add(pointsTableView);
            tabPage1.Controls.Add(toolStrip4);
            tabPage1.Location = new System.Drawing.Point(10, 48);
            tabPage1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage1.Size = new System.Drawing.Size(1081, 521);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Points";
            tabPage1.UseVisualStyleBackColor = true;
            // pointsTableView
            pointsTableView.ColumnHeaderHeight = 26;
            pointsTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            pointsTableView.Location = new System.Drawing.Point(8, 42);
            pointsTableView.Margin = new System.Windows.Forms.Padding(0);
            pointsTableView.MultiSelect = true;
            pointsTableView.Name = "pointsTableView";
            pointsTableView.RowHeaderWidth = 70;
            pointsTableView.Size = new System.Drawing.Size(1065, 472);
            pointsTableView.Sortable = true;
            pointsTableView.TabIndex = 4;
            pointsTableView.TableModel = null;
            // toolStrip4
            toolStrip4.ImageScalingSize = new System.Drawing.Size(24, 24);
            toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                pointsSymbolColorButton, pointsSymbolTypeButton, pointsSymbolSizeButton, pointsShowLabelsButton,
                exportSelectionIndicateButton, exportSelectionReduceButton, exportCommonReduceMatrixButton });
            toolStrip4.Location = new System.Drawing.Point(8, 7);
            toolStrip4.Name = "toolStrip4";
            toolStrip4.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            toolStrip4.Size = new System.Drawing.Size(1065, 35);
            toolStrip4.TabIndex = 0;
            toolStrip4.Text = "toolStrip4";
            // pointsSymbolColorButton
            pointsSymbolColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            pointsSymbolColorButton.Image = (System.Drawing.Image)resources.GetObject("pointsSymbolColorButton.Image");
            pointsSymbolColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            pointsSymbolColorButton.Name = "pointsSymbolColorButton";
            pointsSymbolColorButton.Size = new System.Drawing.Size(58, 28);
            pointsSymbolColorButton.ToolTipText = "Symbol color";
            // pointsSymbolTypeButton
            pointsSymbolTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            pointsSymbolTypeButton.Image = (System.Drawing.Image)resources.GetObject("pointsSymbolTypeButton.Image");
            pointsSymbolTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            pointsSymbolTypeButton.Name = "pointsSymbolTypeButton";
            pointsSymbolTypeButton.Size = new System.Drawing.Size(58, 28);
            pointsSymbolTypeButton.ToolTipText = "Symbol type";
            // pointsSymbolSizeButton
            pointsSymbolSizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            pointsSymbolSizeButton.Image = (System.Drawing.Image)resources.GetObject("pointsSymbolSizeButton.Image");
            pointsSymbolSizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            pointsSymbolSizeButton.Name = "pointsSymbolSizeButton";
            pointsSymbolSizeButton.Size = new System.Drawing.Size(58, 28);
            pointsSymbolSizeButton.ToolTipText = "Symbol size";
            // pointsShowLabelsButton
            pointsShowLabelsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            pointsShowLabelsButton.Image = (System.Drawing.Image)resources.GetObject("pointsShowLabelsButton.Image");
            pointsShowLabelsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            pointsShowLabelsButton.Name = "pointsShowLabelsButton";
            pointsShowLabelsButton.Size = new System.Drawing.Size(58, 28);
            pointsShowLabelsButton.ToolTipText = "Show labels";
            // exportSelectionIndicateButton
            exportSelectionIndicateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            exportSelectionIndicateButton.Image = (System.Drawing.Image)resources.GetObject("exportSelectionIndicateButton.Image");
            exportSelectionIndicateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            exportSelectionIndicateButton.Name = "exportSelectionIndicateButton";
            exportSelectionIndicateButton.Size = new System.Drawing.Size(58, 28);
            exportSelectionIndicateButton.ToolTipText = "Export selection (indicate in full matrix)";
            // exportSelectionReduceButton
            exportSelectionReduceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            exportSelectionReduceButton.Image = (System.Drawing.Image)resources.GetObject("exportSelectionReduceButton.Image");
            exportSelectionReduceButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            exportSelectionReduceButton.Name = "exportSelectionReduceButton";
            exportSelectionReduceButton.Size = new System.Drawing.Size(58, 28);
            exportSelectionReduceButton.ToolTipText = "Export selection (reduce matrix)";
            // exportCommonReduceMatrixButton
            exportCommonReduceMatrixButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            exportCommonReduceMatrixButton.Image = (System.Drawing.Image)resources.GetObject("exportCommonReduceMatrixButton.Image");
            exportCommonReduceMatrixButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            exportCommonReduceMatrixButton.Name = "exportCommonReduceMatrixButton";
            exportCommonReduceMatrixButton.Size = new System.Drawing.Size(58, 28);
            exportCommonReduceMatrixButton.Text = "toolStripButton1";
            exportCommonReduceMatrixButton.ToolTipText = "Export common (reduce matrix)";
            // tabPage2
            tabPage2.Controls.Add(categoriesTableView);
            tabPage2.Controls.Add(toolStrip3);
            tabPage2.Location = new System.Drawing.Point(10, 48);
            tabPage2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage2.Size = new System.Drawing.Size(1081, 521);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Categories";
            tabPage2.UseVisualStyleBackColor = true;
            // categoriesTableView
            categoriesTableView.ColumnHeaderHeight = 26;
            categoriesTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            categoriesTableView.Location = new System.Drawing.Point(8, 42);
            categoriesTableView.Margin = new System.Windows.Forms.Padding(0);
            categoriesTableView.MultiSelect = true;
            categoriesTableView.Name = "categoriesTableView";
            categoriesTableView.RowHeaderWidth = 70;
            categoriesTableView.Size = new System.Drawing.Size(1065, 472);
            categoriesTableView.Sortable = true;
            categoriesTableView.TabIndex = 4;
            categoriesTableView.TableModel = null;
            // toolStrip3
            toolStrip3.ImageScalingSize = new System.Drawing.Size(24, 24);
            toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                categoriesSymbolColorButton, categoriesSymbolTypeButton, categoriesSymbolSizeButton,
                categoriesShowLabelsButton, multipleColorsButton, multipleSymbolsButton });
            toolStrip3.Location = new System.Drawing.Point(8, 7);
            toolStrip3.Name = "toolStrip3";
            toolStrip3.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            toolStrip3.Size = new System.Drawing.Size(1065, 35);
            toolStrip3.TabIndex = 0;
            toolStrip3.Text = "toolStrip3";
            // categoriesSymbolColorButton
            categoriesSymbolColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            categoriesSymbolColorButton.Image = (System.Drawing.Image)resources.GetObject("categoriesSymbolColorButton.Image");
            categoriesSymbolColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            categoriesSymbolColorButton.Name = "categoriesSymbolColorButton";
            categoriesSymbolColorButton.Size = new System.Drawing.Size(58, 28);
            categoriesSymbolColorButton.ToolTipText = "Symbol color";
            // categoriesSymbolTypeButton
            categoriesSymbolTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            categoriesSymbolTypeButton.Image = (System.Drawing.Image)resources.GetObject("categoriesSymbolTypeButton.Image");
            categoriesSymbolTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            categoriesSymbolTypeButton.Name = "categoriesSymbolTypeButton";
            categoriesSymbolTypeButton.Size = new System.Drawing.Size(58, 28);
            categoriesSymbolTypeButton.ToolTipText = "Symbol type";
            // categoriesSymbolSizeButton
            categoriesSymbolSizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            categoriesSymbolSizeButton.Image = (System.Drawing.Image)resources.GetObject("categoriesSymbolSizeButton.Image");
            categoriesSymbolSizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            categoriesSymbolSizeButton.Name = "categoriesSymbolSizeButton";
            categoriesSymbolSizeButton.Size = new System.Drawing.Size(58, 28);
            categoriesSymbolSizeButton.ToolTipText = "Symbol size";
            // categoriesShowLabelsButton
            categoriesShowLabelsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            categoriesShowLabelsButton.Image = (System.Drawing.Image)resources.GetObject("categoriesShowLabelsButton.Image");
            categoriesShowLabelsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            categoriesShowLabelsButton.Name = "categoriesShowLabelsButton";
            categoriesShowLabelsButton.Size = new System.Drawing.Size(58, 28);
            categoriesShowLabelsButton.ToolTipText = "Show labels";
            // multipleColorsButton
            multipleColorsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            multipleColorsButton.Image = (System.Drawing.Image)resources.GetObject("multipleColorsButton.Image");
            multipleColorsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            multipleColorsButton.Name = "multipleColorsButton";
            multipleColorsButton.Size = new System.Drawing.Size(58, 28);
            multipleColorsButton.ToolTipText = "Multiple colors";
            // multipleSymbolsButton
            multipleSymbolsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            multipleSymbolsButton.Image = (System.Drawing.Image)resources.GetObject("multipleSymbolsButton.Image");
            multipleSymbolsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            multipleSymbolsButton.Name = "multipleSymbolsButton";
            multipleSymbolsButton.Size = new System.Drawing.Size(58, 28);
            multipleSymbolsButton.ToolTipText = "Multiple symbols";
            // tabPage3
            tabPage3.Controls.Add(correlationsTableView);
            tabPage3.Controls.Add(toolStrip2);
            tabPage3.Location = new System.Drawing.Point(10, 48);
            tabPage3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabPage3.Size = new System.Drawing.Size(1081, 521);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Correlations";
            tabPage3.UseVisualStyleBackColor = true;
            // correlationsTableView
            correlationsTableView.ColumnHeaderHeight = 26;
            correlationsTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            correlationsTableView.Location = new System.Drawing.Point(8, 42);
            correlationsTableView.Margin = new System.Windows.Forms.Padding(0);
            correlationsTableView.MultiSelect = true;
            correlationsTableView.Name = "correlationsTableView";
            correlationsTableView.RowHeaderWidth = 70;
            correlationsTableView.Size = new System.Drawing.Size(1065, 472);
            correlationsTableView.Sortable = true;
            correlationsTableView.TabIndex = 4;
            correlationsTableView.TableModel = null;
            // toolStrip2
            toolStrip2.ImageScalingSize = new System.Drawing.Size(24, 24);
            toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { calculateButton });
            toolStrip2.Location = new System.Drawing.Point(8, 7);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            toolStrip2.Size = new System.Drawing.Size(1065, 35);
            toolStrip2.TabIndex = 0;
            toolStrip2.Text = "toolStrip2";
            // calculateButton
            calculateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            calculateButton.Image = (System.Drawing.Image)resources.GetObject("calculateButton.Image");
            calculateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            calculateButton.Name = "calculateButton";
            calculateButton.Size = new System.Drawing.Size(58, 28);
            calculateButton.ToolTipText = "Calculate selected rows";
            // tableLayoutPanel2
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel2.Controls.Add(colorBox, 0, 0);
            tableLayoutPanel2.Controls.Add(colorButton, 1, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(0, 165);
            tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel2.Size = new System.Drawing.Size(1101, 55);
            tableLayoutPanel2.TabIndex = 1;
            // colorBox
            colorBox.Dock = System.Windows.Forms.DockStyle.Fill;
            colorBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            colorBox.FormattingEnabled = true;
            colorBox.Location = new System.Drawing.Point(0, 0);
            colorBox.Margin = new System.Windows.Forms.Padding(0);
            colorBox.Name = "colorBox";
            colorBox.Size = new System.Drawing.Size(1040, 39);
            colorBox.TabIndex = 0;
            // colorButton
            colorButton.Dock = System.Windows.Forms.DockStyle.Fill;
            colorButton.Image = global::PluginCyTOF.Properties.Resources.colorzc;
            colorButton.Location = new System.Drawing.Point(1040, 0);
            colorButton.Margin = new System.Windows.Forms.Padding(0);
            colorButton.Name = "colorButton";
            colorButton.Size = new System.Drawing.Size(61, 55);
            colorButton.TabIndex = 1;
            colorButton.UseVisualStyleBackColor = true;
            // tableLayoutPanel3
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel3.Controls.Add(comboBoxgraph, 0, 0);
            tableLayoutPanel3.Controls.Add(buttongraphrefresh, 1, 0);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(0, 220);
            tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel3.Size = new System.Drawing.Size(1101, 55);
            tableLayoutPanel3.TabIndex = 4;
            // comboBoxgraph
            comboBoxgraph.Dock = System.Windows.Forms.DockStyle.Fill;
            comboBoxgraph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxgraph.DropDownWidth = 390;
            comboBoxgraph.FormattingEnabled = true;
            comboBoxgraph.Location = new System.Drawing.Point(0, 0);
            comboBoxgraph.Margin = new System.Windows.Forms.Padding(0);
            comboBoxgraph.Name = "comboBoxgraph";
            comboBoxgraph.Size = new System.Drawing.Size(1040, 39);
            comboBoxgraph.TabIndex = 0;
            // buttongraphrefresh
            buttongraphrefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            buttongraphrefresh.ImageKey = "(none)";
            buttongraphrefresh.Location = new System.Drawing.Point(1040, 0);
            buttongraphrefresh.Margin = new System.Windows.Forms.Padding(0);
            buttongraphrefresh.Name = "buttongraphrefresh";
            buttongraphrefresh.Size = new System.Drawing.Size(61, 55);
            buttongraphrefresh.TabIndex = 1;
            buttongraphrefresh.UseVisualStyleBackColor = true;
            // tableLayoutPanel4
            tableLayoutPanel4.ColumnCount = 4;
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel4.Controls.Add(label1, 0, 0);
            tableLayoutPanel4.Controls.Add(xBox, 1, 0);
            tableLayoutPanel4.Controls.Add(ScaleX, 2, 0);
            tableLayoutPanel4.Controls.Add(XTransform, 3, 0);
            tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.Size = new System.Drawing.Size(1101, 55);
            tableLayoutPanel4.TabIndex = 5;
            // label1
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(16, 5);
            label1.Margin = new System.Windows.Forms.Padding(5);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(40, 45);
            label1.TabIndex = 2;
            label1.Text = "X";
            // xBox
            xBox.Dock = System.Windows.Forms.DockStyle.Fill;
            xBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            xBox.FormattingEnabled = true;
            xBox.Location = new System.Drawing.Point(61, 0);
            xBox.Margin = new System.Windows.Forms.Padding(0);
            xBox.Name = "xBox";
            xBox.Size = new System.Drawing.Size(819, 39);
            xBox.TabIndex = 0;
            // ScaleX
            ScaleX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ScaleX.FormattingEnabled = true;
            ScaleX.Location = new System.Drawing.Point(880, 0);
            ScaleX.Margin = new System.Windows.Forms.Padding(0);
            ScaleX.Name = "ScaleX";
            ScaleX.Size = new System.Drawing.Size(153, 39);
            ScaleX.TabIndex = 3;
            // XTransform
            XTransform.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            XTransform.Location = new System.Drawing.Point(1040, 0);
            XTransform.Margin = new System.Windows.Forms.Padding(0);
            XTransform.Name = "XTransform";
            XTransform.Size = new System.Drawing.Size(61, 55);
            XTransform.TabIndex = 4;
            XTransform.Text = "T";
            XTransform.UseVisualStyleBackColor = true;
            XTransform.Click += XTransform_Click;
            // tableLayoutPanel5
            tableLayoutPanel5.ColumnCount = 4;
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel5.Controls.Add(yBox, 1, 0);
            tableLayoutPanel5.Controls.Add(label2, 0, 0);
            tableLayoutPanel5.Controls.Add(ScaleY, 2, 0);
            tableLayoutPanel5.Controls.Add(YTransform, 3, 0);
            tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(0, 55);
            tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 2;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel5.Size = new System.Drawing.Size(1101, 55);
            tableLayoutPanel5.TabIndex = 6;
            // yBox
            yBox.Dock = System.Windows.Forms.DockStyle.Fill;
            yBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            yBox.FormattingEnabled = true;
            yBox.Location = new System.Drawing.Point(61, 0);
            yBox.Margin = new System.Windows.Forms.Padding(0);
            yBox.Name = "yBox";
            yBox.Size = new System.Drawing.Size(819, 39);
            yBox.TabIndex = 0;
            // label2
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(16, 5);
            label2.Margin = new System.Windows.Forms.Padding(5);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(40, 45);
            label2.TabIndex = 1;
            label2.Text = "Y";
            // ScaleY
            ScaleY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ScaleY.FormattingEnabled = true;
            ScaleY.Location = new System.Drawing.Point(880, 0);
            ScaleY.Margin = new System.Windows.Forms.Padding(0);
            ScaleY.Name = "ScaleY";
            ScaleY.Size = new System.Drawing.Size(153, 39);
            ScaleY.TabIndex = 2;
            // YTransform
            YTransform.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            YTransform.Location = new System.Drawing.Point(1040, 0);
            YTransform.Margin = new System.Windows.Forms.Padding(0);
            YTransform.Name = "YTransform";
            YTransform.Size = new System.Drawing.Size(61, 55);
            YTransform.TabIndex = 3;
            YTransform.Text = "T";
            YTransform.UseVisualStyleBackColor = true;
            YTransform.Click += YTransform_Click;
            // tableLayoutPanel6
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.Controls.Add(subdetails1, 0, 0);
            tableLayoutPanel6.Controls.Add(tableLayoutPanel8, 1, 0);
            tableLayoutPanel6.Location = new System.Drawing.Point(0, 275);
            tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 1;
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            tableLayoutPanel6.Size = new System.Drawing.Size(1101, 55);
            tableLayoutPanel6.TabIndex = 7;
            tableLayoutPanel6.Paint += tableLayoutPanel6_Paint;
            // subdetails1
            subdetails1.ColumnCount = 2;
            subdetails1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 221F));
            subdetails1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            subdetails1.Controls.Add(tableLayoutPanel9, 0, 0);
            subdetails1.Controls.Add(tableLayoutPanel10, 1, 0);
            subdetails1.Location = new System.Drawing.Point(0, 0);
            subdetails1.Margin = new System.Windows.Forms.Padding(0);
            subdetails1.Name = "subdetails1";
            subdetails1.RowCount = 1;
            subdetails1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            subdetails1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            subdetails1.Size = new System.Drawing.Size(549, 55);
            subdetails1.TabIndex = 0;
            // tableLayoutPanel9
            tableLayoutPanel9.ColumnCount = 3;
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 99F));
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            tableLayoutPanel9.Controls.Add(color_label, 0, 0);
            tableLayoutPanel9.Controls.Add(level_color_button, 1, 0);
            tableLayoutPanel9.Controls.Add(color_pattern, 2, 0);
            tableLayoutPanel9.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel9.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel9.Name = "tableLayoutPanel9";
            tableLayoutPanel9.RowCount = 1;
            tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel9.Size = new System.Drawing.Size(221, 55);
            tableLayoutPanel9.TabIndex = 0;
            // color_label
            color_label.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            color_label.AutoSize = true;
            color_label.Location = new System.Drawing.Point(8, 12);
            color_label.Margin = new System.Windows.Forms.Padding(8, 12, 8, 0);
            color_label.Name = "color_label";
            color_label.Size = new System.Drawing.Size(83, 43);
            color_label.TabIndex = 0;
            color_label.Text = "Color:";
            // level_color_button
            level_color_button.Location = new System.Drawing.Point(99, 0);
            level_color_button.Margin = new System.Windows.Forms.Padding(0);
            level_color_button.Name = "level_color_button";
            level_color_button.Size = new System.Drawing.Size(61, 55);
            level_color_button.TabIndex = 1;
            level_color_button.UseVisualStyleBackColor = true;
            // color_pattern
            color_pattern.Location = new System.Drawing.Point(160, 0);
            color_pattern.Margin = new System.Windows.Forms.Padding(0);
            color_pattern.Name = "color_pattern";
            color_pattern.Size = new System.Drawing.Size(61, 55);
            color_pattern.TabIndex = 2;
            color_pattern.UseVisualStyleBackColor = true;
            // tableLayoutPanel10
            tableLayoutPanel10.ColumnCount = 2;
            tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel10.Controls.Add(level_box, 1, 0);
            tableLayoutPanel10.Controls.Add(level_label, 0, 0);
            tableLayoutPanel10.Location = new System.Drawing.Point(221, 0);
            tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel10.Name = "tableLayoutPanel10";
            tableLayoutPanel10.RowCount = 1;
            tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel10.Size = new System.Drawing.Size(328, 55);
            tableLayoutPanel10.TabIndex = 1;
            // level_box
            level_box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            level_box.FormattingEnabled = true;
            level_box.Location = new System.Drawing.Point(107, 0);
            level_box.Margin = new System.Windows.Forms.Padding(0);
            level_box.Name = "level_box";
            level_box.Size = new System.Drawing.Size(215, 39);
            level_box.TabIndex = 0;
            // level_label
            level_label.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            level_label.AutoSize = true;
            level_label.Location = new System.Drawing.Point(8, 12);
            level_label.Margin = new System.Windows.Forms.Padding(8, 12, 0, 0);
            level_label.Name = "level_label";
            level_label.Size = new System.Drawing.Size(92, 43);
            level_label.TabIndex = 1;
            level_label.Text = "Level:";
            // tableLayoutPanel8
            tableLayoutPanel8.ColumnCount = 2;
            tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            tableLayoutPanel8.Controls.Add(check_smooth, 0, 0);
            tableLayoutPanel8.Controls.Add(check_out, 1, 0);
            tableLayoutPanel8.Location = new System.Drawing.Point(550, 0);
            tableLayoutPanel8.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel8.Name = "tableLayoutPanel8";
            tableLayoutPanel8.RowCount = 1;
            tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel8.Size = new System.Drawing.Size(549, 55);
            tableLayoutPanel8.TabIndex = 1;
            // check_smooth
            check_smooth.AutoSize = true;
            check_smooth.Location = new System.Drawing.Point(8, 7);
            check_smooth.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            check_smooth.Name = "check_smooth";
            check_smooth.Size = new System.Drawing.Size(151, 36);
            check_smooth.TabIndex = 0;
            check_smooth.Text = "Smooth";
            check_smooth.UseVisualStyleBackColor = true;
            // check_out
            check_out.AutoSize = true;
            check_out.Location = new System.Drawing.Point(227, 7);
            check_out.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            check_out.Name = "check_out";
            check_out.Size = new System.Drawing.Size(237, 36);
            check_out.TabIndex = 1;
            check_out.Text = "Show Outlines";
            check_out.UseVisualStyleBackColor = true;
            // refreshgraph
            refreshgraph.Location = new System.Drawing.Point(0, 110);
            refreshgraph.Margin = new System.Windows.Forms.Padding(0);
            refreshgraph.Name = "refreshgraph";
            refreshgraph.Size = new System.Drawing.Size(1101, 55);
            refreshgraph.TabIndex = 8;
            refreshgraph.Text = "Refresh Graph";
            refreshgraph.UseVisualStyleBackColor = true;
            refreshgraph.Click += Refreshgraph_Click;
            // ManualGatingGraphicsData
            AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            Name = "ManualGatingGraphicsData";
            Size = new System.Drawing.Size(1101, 909);
            tableLayoutPanel1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage4.ResumeLayout(false);
            tabPage4.PerformLayout();
            toolStrip5.ResumeLayout(false);
            toolStrip5.PerformLayout();
            tabPage5.ResumeLayout(false);
            tabPage5.PerformLayout();
            toolStrip6.ResumeLayout(false);
            toolStrip6.PerformLayout();
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            toolStrip4.ResumeLayout(false);
            toolStrip4.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            toolStrip3.ResumeLayout(false);
            toolStrip3.PerformLayout();
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            subdetails1.ResumeLayout(false);
            tableLayoutPanel9.ResumeLayout(false);
            tableLayoutPanel9.PerformLayout();
            tableLayoutPanel10.ResumeLayout(false);
            tableLayoutPanel10.PerformLayout();
            tableLayoutPanel8.ResumeLayout(false);
            tableLayoutPanel8.PerformLayout();
            ResumeLayout(false);
        }
    }
}
