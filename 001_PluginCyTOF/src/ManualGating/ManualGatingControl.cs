/*
 * A user control that pairs a gating scatter plot with a collapsible tabbed side panel. The
 * constructor builds a first Data tab, a Curves tab and a Graphics tab in that order, then hands
 * the plot delegates that read points, polygons and properties from the result object and colors
 * and curves from this control. Color lookup, color range updates, selection sync and X/Y data
 * requests all go through the first data panel, dataPanels[0]. Extra data layers are inserted as
 * tabs ahead of Curves and Graphics, so a data tab's index matches its index in dataPanels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseLibS.Drawing;
using UtilsWf;
using BaseLibS.Symbol;
using BaseLibS.Calc;
using BaseLibS.Num;
using Utils;
using System.Drawing;
using PerseusApi.Generic;
using Button = System.Windows.Forms.Button;
using PerseusApi.Document;
using PerseusApi.Utils;
using System.Xml.Serialization;
using PerseusApi.Matrix;
using BaseLibS.Util;
using BaseLibS.Param;
using Utils.Util;

namespace PluginCyTOF.ManualGating {
    public partial class ManualGatingControl: UserControl, IManualGatingParent {
        /// <summary>
        /// Tab i holds dataPanels[i] for every i below Count, which AddDataLayerButton and
        /// RemoveDataLayerButton rely on; the list never drops below one entry.
        /// </summary>
        private readonly List<ManualGatingDataView> dataPanels = new List<ManualGatingDataView>();
        private readonly List<ManualGatingGraphicsData> datagraphicsPanels = new List<ManualGatingGraphicsData>();
        internal readonly Action<IData> createNewMatrix;
        /// <summary>
        /// Source of row labels, polygons, equations and point properties that the plot reads
        /// through the delegates set in the constructor.
        /// </summary>
        internal readonly ManualGatingResult result;

        public ManualGatingControl(ManualGatingResult result, Action<IData> createNewMatrix) {
            InitializeComponent();
            // The plot's add and remove layer buttons are created only when the advanced feature
            // flag is on.
            if (BuildType.advancedPerseusFeatures) {
                scatterPlotView.AddDataLayerButtons();
            }
            this.result = result;
            this.createNewMatrix = createNewMatrix;

            ManualGatingLinesControl linesControl = new ManualGatingLinesControl();

            // This panel becomes dataPanels[0], the one that drives coloring and selection for the
            // whole control.
            ManualGatingDataView dataPanel = CreateDataPanel();

            dataPanel.Dock = DockStyle.Fill;
            dataPanel.Margin = new Padding(0);
            dataPanels.Add(dataPanel);
            TabPage dataTabPage = new TabPage { Text = "Data" };
            dataTabPage.Controls.Add(dataPanel);
            dataTabControl.TabPages.Add(dataTabPage);

            TabPage tabPage1 = new TabPage { Text = "Curves" };
            tabPage1.Controls.Add(linesControl);

            ManualGatingGraphicsData datagraphicsPanel = CreateDataGraphicsPanel();

            datagraphicsPanel.Dock = DockStyle.Fill;
            datagraphicsPanel.Margin = new Padding(0);
            datagraphicsPanels.Add(datagraphicsPanel);
            TabPage tabPage = new TabPage { Text = "Graphics" };
            tabPage.Controls.Add(datagraphicsPanel);

            linesControl.Dock = DockStyle.Fill;
            linesControl.Margin = new Padding(0);
            dataTabControl.TabPages.Add(tabPage1);
            // The lines control gets its parent before Init runs.
            linesControl.ScatterPlotControl = this;
            linesControl.Init();
            scatterPlotView.ScatterPlotControl = this;
            // With no data columns the plot gets empty X and Y values, so it can initialize with
            // zero points.
            if (result.dataColumnNames.Length == 0) {
                scatterPlotView.XValues = new ScatterPlotValues(new double[0]);
                scatterPlotView.YValues = new ScatterPlotValues(new double[0]);
                scatterPlotView.InitScatterPlotData();
            }
            dataTabControl.TabPages.Add(tabPage);
            scatterPlotView.SetLabels(result.labelNameInfo.GetRowNames());
            // The plot plane asks this control for point colors and reports its value range back;
            // both go to the first data panel's color scale.
            scatterPlotView.scatterPlotWf.scatterPlotPlane.getColor = GetColor;
            scatterPlotView.scatterPlotWf.scatterPlotPlane.setMinMax = SetMinMax;
            scatterPlotView.SelectionChanged += PlotDataSelectionChanged;
            scatterPlotView.GetPointProperties = result.GetPointProperties;
            scatterPlotView.GetPolygonProperties = result.GetPolygonProperties;
            scatterPlotView.GetPolygonCount = result.GetPolygonCount;
            scatterPlotView.GetPolygon = result.GetPolygon;
            scatterPlotView.DrawFunctions = DrawFunctions;
            // Runs initialization again for the empty case, now that the selection handler and
            // drawing delegates are in place.
            if (result.dataColumnNames.Length == 0) {
                scatterPlotView.InitScatterPlotData();
            }
            this.panel.Click += new EventHandler(this.hidePanel_OnClick);
        }
        /// <summary>
        /// True while the side panel is shown; each click of the toggle button flips it.
        /// </summary>
        public bool pressbutton = true;

        public void hidePanel_OnClick(object sender, EventArgs e)
        {
            // Collapsing Panel2 lets the plot take the full width of the split container.
            if (pressbutton)
            {
                dataTabControl.Visible = false;
                splitContainer1.Panel2Collapsed = true;
                splitContainer1.Panel2.Hide();
                pressbutton = false;
            }
            else
            {
                dataTabControl.Visible = true;
                splitContainer1.Panel2Collapsed = false;
                pressbutton = true;
            }
        }

        private ManualGatingDataView CreateDataPanel() {
            ManualGatingDataView dataPanel = new ManualGatingDataView { ScatterPlotControl = this };
            dataPanel.Init();
            // Colors and positions come in pairs, so each color sits at both ends of a band: blue
            // at 0 and about 0.04, cyan at 0.04 and about 0.14, green at 0.14 and 0.344444, yellow
            // at 0.40 and 0.74444444, red at 0.75 and 1.
            dataPanel.ColorsForm.ColorScale?.InitColors(new[] { Color2.Blue, Color2.Blue, Color2.Cyan, Color2.Cyan, Color2.FromArgb(255, 0, 255, 0), Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Yellow, Color2.Red, Color2.Red }, new[] { 0, 0.03999999999, 0.04, 0.1399999999, 0.14, 0.344444, 0.40, 0.74444444, 0.75, 1 });
            if (dataPanel.ColorsForm.ColorScale != null) {
                // Any change to this panel's scale makes the plot plane update its colors.
                dataPanel.ColorsForm.ColorScale.OnColorChange += scatterPlotView.scatterPlotWf.scatterPlotPlane.UpdateColor;
            }
            return dataPanel;
        }

        private ManualGatingGraphicsData CreateDataGraphicsPanel()
        {
            // Built like a data panel, with the same band colors, and its scale changes also
            // update the plot plane's colors.
            ManualGatingGraphicsData graphicsDataPanel = new ManualGatingGraphicsData { ScatterPlotControl = this };
            graphicsDataPanel.Init();
            graphicsDataPanel.ColorsForm.ColorScale?.InitColors(new[] { Color2.Blue, Color2.Blue, Color2.Cyan, Color2.Cyan, Color2.FromArgb(255, 0, 255, 0), Color2.FromArgb(255, 0, 255, 0), Color2.Yellow, Color2.Yellow, Color2.Red, Color2.Red }, new[] { 0, 0.03999999999, 0.04, 0.1399999999, 0.14, 0.344444, 0.40, 0.74444444, 0.75, 1 });
            if (graphicsDataPanel.ColorsForm.ColorScale != null)
            {
                graphicsDataPanel.ColorsForm.ColorScale.OnColorChange += scatterPlotView.scatterPlotWf.scatterPlotPlane.UpdateColor;
            }
            return graphicsDataPanel;
        }

        /// <summary>
        /// Every point color comes from the first data panel's scale, whichever data tab is
        /// selected.
        /// </summary>
        internal Color2 GetColor(double x) {
            return dataPanels[0].ColorsForm.ColorScale.GetColor(x);
        }

        internal void SetMinMax(double min, double max) {
            if (dataPanels[0].ColorsForm.ColorScale != null) {
                // A locked scale absorbs one range update: the lock is cleared and min and max
                // stay as they are. For example, a scale locked at 0 to 100 that receives 5 to 50
                // keeps 0 to 100 and unlocks, and a later 5 to 50 is applied.
                if (dataPanels[0].ColorsForm.ColorScale.Locked) {
                    dataPanels[0].ColorsForm.ColorScale.Locked = false;
                } else {
                    dataPanels[0].ColorsForm.ColorScale.Max = max;
                    dataPanels[0].ColorsForm.ColorScale.Min = min;
                }
            }
        }

        private void DrawFunctions(IGraphics g, int width, int height,
            Func<double, int, int> modelToViewX, Func<double, int, int> modelToViewY,
            Func<int, int, double> viewToModelX, Func<int, int, double> viewToModelY)
        {
            // Each equation is drawn with its own properties; without properties it defaults to a
            // solid black line of width 1.
            for (int i = 0; i < result.GetEquationCount(); i++) {
                Function func = result.GetEquation(i);
                CyTOFEquationProperties prop = result.GetEquationProperties(i);
                int lineWidth = 1;
                Color2 color = Color2.Black;
                DashStyle2 dashStyle = DashStyle2.Solid;
                if (prop != null) {
                    lineWidth = prop.LineWidth;
                    color = prop.LineColor;
                    dashStyle = prop.LineDashStyle;
                }
                // A line width of 0 hides the curve.
                if (lineWidth == 0) {
                    continue;
                }
                bool isInverse = prop.Inverse;
                // Inverse curves are handled by DrawFunctionInverse, which takes the view-to-model
                // mapping for Y; other curves go to DrawFunction, which takes the X mapping.
                if (isInverse)
                {
                    Utils.Util.DrawUtil.DrawFunctionInverse(func, g, width, height, color, lineWidth, dashStyle, prop.MinX, prop.MaxX,
                    modelToViewX, modelToViewY, viewToModelY);
                }
                else
                {
                    Utils.Util.DrawUtil.DrawFunction(func, g, width, height, color, lineWidth, dashStyle, prop.MinX, prop.MaxX,
                    modelToViewX, modelToViewY, viewToModelX);
                }
            }
        }

        private void PlotDataSelectionChanged(object sender, EventArgs e) {
            // The plot's selection is mirrored only into the first data panel, which selects those
            // rows and moves to them.
            dataPanels[0].SetSelectedRowsAndMove(scatterPlotView.Selection);
        }

        /// <summary>
        /// Fixed label settings required by IManualGatingParent: no label cutting, no labels for
        /// selected points, font size 4.
        /// </summary>
        public bool CutLabels => false;
        public bool ShowSelectedLabels => false;
        public float FontSize1 => 4;
        public FontStyle2 FontStyle1 => new FontStyle2();

        /// <summary>
        /// Both axis data requests are passed on to the first data panel.
        /// </summary>
        public void ProvideXData() {
            dataPanels[0].XDataComboBoxSelectedIndexChanged();
        }

        public void ProvideYData() {
            dataPanels[0].YDataComboBoxSelectedIndexChanged();
        }

        public void AddDataLayerButton()
        {
            // When a second layer is added, the lone Data tab is renamed Data1 and removing is
            // enabled.
            if (dataPanels.Count == 1) {
                dataTabControl.TabPages[0].Text = "Data1";
                scatterPlotView.removeDataLayerButton.Enabled = true;
            }
            ManualGatingDataView dataPanel = CreateDataPanel();
            dataPanels.Add(dataPanel);
            TabPage dataTabPage = new TabPage {Text = "Data"+ dataPanels.Count.ToString()};
            dataTabPage.Controls.Add(dataPanel);
            // Inserting at Count - 1 keeps data tabs ahead of Curves and Graphics. With two
            // layers, the new Data3 tab lands at index 2 and pushes Curves to 3.
            dataTabControl.TabPages.Insert(dataPanels.Count - 1, dataTabPage);
        }

        public void RemoveDataLayerButton() {
            if (dataPanels.Count == 1) {
                return;
            }
            int selectedIndex = dataTabControl.SelectedIndex;
            // Acts only when a data tab is selected; Curves, Graphics or no selection give an
            // index outside the data range.
            if (selectedIndex < 0 || selectedIndex >= dataPanels.Count) {
                return;
            }
            dataTabControl.TabPages.RemoveAt(selectedIndex);
            dataPanels.RemoveAt(selectedIndex);
            if (dataPanels.Count == 1) {
                dataTabControl.TabPages[0].Text = "Data";
            } else {
                // The remaining tabs are renumbered. For example, removing Data2 of three leaves
                // Data1 and Data2.
                for (int i = 0; i < dataPanels.Count; i++) {
                    dataTabControl.TabPages[i].Text = "Data" + (i + 1).ToString();
                }
            }
            if (dataPanels.Count == 1) {
                scatterPlotView.removeDataLayerButton.Enabled = false;
            }
        }
    }
}
