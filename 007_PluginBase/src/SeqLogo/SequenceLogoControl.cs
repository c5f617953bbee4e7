/*
 * Shows a grid of logo panels, one per plot name, with a toolbar for resizing, rearranging and
 * exporting them. The constructor stores the per-plot arrays, builds the toolbar and host panel,
 * and then fills a TableLayoutPanel row by row with ncols columns of SiteClusterPanel cells. The
 * size and column buttons change plotWidth, plotHeight or ncols, then either update the row and
 * column styles or rebuild the whole table, and invalidate it so the cells repaint. While
 * painting, the panels read ScaleByEntropy, OrderByFrequency and GetColors back from this control.
 * The two export buttons write either a PDF of the grid or a new matrix of p-values.
 */
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace PluginBase.SeqLogo{
    public class SequenceLogoControl : UserControl {
        /// <summary>
        /// One entry per plot; its length is Count and sets how many cells the grid gets, and the
        /// other per-plot arrays are indexed in step with it.
        /// </summary>
        private readonly string[] plotNames;
        private readonly float[][,] plotDatas;
        /// <summary>
        /// May be null; InitializeComponent2 then gives every plot null scale factors.
        /// </summary>
        private readonly float[][] scaleFactors;
        /// <summary>
        /// Per plot, a matrix read only by the p-value export: the first dimension is the row count
        /// per plot and the second the positions, centred on zero.
        /// </summary>
        private readonly float[][,] pValues;
        /// <summary>
        /// May be null; each plot then receives a sum of -1.
        /// </summary>
        private readonly int[] sums;

        public SequenceLogoControl(string[] plotNames, float[][,] plotDatas, float[][] scaleFactors,
                                   float[][,] pValues, IMatrixData mdata, int[] sums, Action<IData> createNewMatrix) {
            // InitializeComponent must run first because it creates panel1, which receives the
            // table, and the toolbar buttons that get images and handlers below.
            InitializeComponent();
            this.plotNames = plotNames;
            this.plotDatas = plotDatas;
            this.scaleFactors = scaleFactors;
            this.pValues = pValues;
            this.sums = sums;
            this.mdata = mdata;
            this.createNewMatrix = createNewMatrix;
            // Created before any cell paints, so GetColors has a form to read colors from.
            colorsForm = new AminoAcidColorsForm();
            InitializeComponent2();
            enlargeHorizontalButton.Image = Properties.Resources.zoomInButton;
            shrinkHorizontalButton.Image = Properties.Resources.zoomInButton;
            enlargeVerticalButton.Image = Properties.Resources.zoomInButton;
            shrinkVerticalButton.Image = Properties.Resources.zoomInButton;
            removeColumnButton.Image = Properties.Resources.zoomInButton;
            addColumnButton.Image = Properties.Resources.zoomInButton;
            increaseProfilesButton.Image = Properties.Resources.zoomInButton;
            decreaseProfilesButton.Image = Properties.Resources.zoomInButton;
            scaleEntropyButton.Image = Properties.Resources.zoomInButton;
            orderByFrequencyButton.Image = Properties.Resources.zoomInButton;
            aaColorsButton.Image = Properties.Resources.zoomInButton;
            exportAaPvalsButton.Image = Properties.Resources.zoomInButton;
            exportButton.Image = Properties.Resources.zoomInButton;
            enlargeHorizontalButton.Click += EnlargeHorizontalButton_OnClick;
            shrinkHorizontalButton.Click += ShrinkHorizontalButton_OnClick;
            enlargeVerticalButton.Click += EnlargeVerticalButton_OnClick;
            shrinkVerticalButton.Click += ShrinkVerticalButton_OnClick;
            removeColumnButton.Click += RemoveColumnButton_OnClick;
            addColumnButton.Click += AddColumnButton_OnClick;
            increaseProfilesButton.Click += IncreaseProfilesButton_OnClick;
            decreaseProfilesButton.Click += DecreaseProfilesButton_OnClick;
            scaleEntropyButton.Click += ScaleEntropyButton_OnClick;
            orderByFrequencyButton.Click += OrderByFrequencyButton_OnClick;
            aaColorsButton.Click += AaColorsButton_OnClick;
            // The lambda passes mdata to the handler, which uses it as the template for the
            // exported matrix.
            exportAaPvalsButton.Click += (sender, args) => ExportAaPvalsButton_OnClick(sender, args, mdata);
            exportButton.Click += ExportButton_OnClick;
        }


        /// <summary>
        /// Paints every SiteClusterPanel cell into g, for example a PDF, after setting a clipping
        /// mask from the cell's size and location in the table; controls of other types are
        /// skipped.
        /// </summary>
        private void DoPaint(IGraphics g) {
            foreach (Control c in tablePanel.Controls) {
                g.SetClippingMask(c.Width, c.Height, c.Location.X, c.Location.Y);

                if (c is SiteClusterPanel) {
                    ((SiteClusterPanel)c).DoPaint(g);
                }

            }
        }


        /// <summary>
        /// Builds a new table and a new plots array for the current ncols and sizes. It runs from
        /// the constructor and again after each column change, always replacing the table rather
        /// than updating it. With 5 plots and ncols 2, Nrows is 3, plot 4 lands at row 2, column 0,
        /// and one cell stays empty.
        /// </summary>
        public void InitializeComponent2() {
            plots = new SiteClusterPanel[Nrows, ncols];
            tablePanel = new TableLayoutPanel();
            tablePanel.SuspendLayout();
            // The table goes into panel1 while its layout is suspended, so adding styles and cells
            // does not trigger layout passes.
            panel1.Controls.Add(tablePanel);

            tablePanel.BackColor = Color.White;
            tablePanel.ColumnCount = ncols;
            for (int i = 0; i < ncols; i++) {
                tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, plotWidth));
            }
            tablePanel.RowCount = Nrows;
            for (int i = 0; i < Nrows; i++) {
                tablePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, plotHeight));
            }
            tablePanel.Location = new Point(3, 3);
            tablePanel.Name = "tablePanel";
            tablePanel.Size = new Size(ncols * plotWidth, Nrows * plotHeight);
            tablePanel.TabIndex = 1;
            for (int i = 0; i < Count; i++) {
                int row = GetRow(i);
                int column = GetColumn(i);
                SiteClusterPanel plot = CreatePlot();
                plots[row, column] = plot;
                // If scaleFactors or sums is null, every plot gets null factors and a sum of -1.
                plot.SetData(plotNames[i], plotDatas[i], scaleFactors?[i], sums?[i] ?? -1);
                tablePanel.Controls.Add(plot, column, row);
            }
            // Layout is resumed without forcing a pass; the column handlers call SetSizes next,
            // which resumes layout normally.
            tablePanel.ResumeLayout(false);
        }

        
        /// <summary>
        /// MainControl links the cell back to this control so it can read the toggles and colors
        /// while painting.
        /// </summary>
        private SiteClusterPanel CreatePlot() {
            SiteClusterPanel plot = new SiteClusterPanel {
                BackColor = Color.White,
                Dock = DockStyle.Fill,
                Margin = new Padding(1),
                Name = "plot",
                Text = "plot",
                MainControl = this
            };
            return plot;
        }


        /// <summary>
        /// Row-major mapping: index 5 with ncols 2 gives column 1.
        /// </summary>
        private int GetColumn(int i) {
            return i % ncols;
        }


        /// <summary>
        /// Index 5 with ncols 2 gives row 2.
        /// </summary>
        private int GetRow(int i) {
            return i / ncols;
        }


        /// <summary>
        /// Zero when plotNames is null, which gives no rows and no cells.
        /// </summary>
        private int Count => plotNames?.Length ?? 0;


        /// <summary>
        /// Ceiling division: 5 plots in 2 columns gives (5 + 1) / 2 = 3 rows.
        /// </summary>
        private int Nrows => (Count + ncols - 1) / ncols;


        /// <summary>
        /// Applies plotWidth and plotHeight to the existing styles. It indexes ColumnStyles and
        /// RowStyles by ncols and Nrows, so the table must already have been built with the current
        /// ncols; the column handlers therefore rebuild before calling it.
        /// </summary>
        private void SetSizes() {
            tablePanel.SuspendLayout();
            for (int i = 0; i < ncols; i++) {
                tablePanel.ColumnStyles[i].Width = plotWidth;
            }
            for (int i = 0; i < Nrows; i++) {
                tablePanel.RowStyles[i].Height = plotHeight;
            }
            tablePanel.Size = new Size(ncols * plotWidth, Nrows * plotHeight);
            tablePanel.ResumeLayout();
        }


        /// <summary>
        /// The state lives in the button's Checked flag, which CheckOnClick toggles; the click
        /// handler only repaints.
        /// </summary>
        public bool ScaleByEntropy => scaleEntropyButton.Checked;


        /// <summary>
        /// Returns null when no colors form exists; the panels then fall back to one color for
        /// every letter.
        /// </summary>
        public BaseLibS.Drawing.Color2[] GetColors() {
            return colorsForm?.GetColors();
        }


        public bool OrderByFrequency => orderByFrequencyButton.Checked;

        #region Designer
        /// <summary>
        /// Each step multiplies the width by 1.15 and rounds, so 300 becomes 345, and shrinking
        /// divides by 1.15, taking 345 back to 300.
        /// </summary>
        private void EnlargeHorizontalButton_OnClick(object sender, EventArgs e) {
            plotWidth = (int) Math.Round(plotWidth * 1.15);
            SetSizes();
            tablePanel.Invalidate(true);
        }


        private void ShrinkHorizontalButton_OnClick(object sender, EventArgs e) {
            plotWidth = (int)Math.Round(plotWidth / 1.15);
            SetSizes();
            tablePanel.Invalidate(true);
        }


        /// <summary>
        /// Same 1.15 factor as the horizontal buttons, applied to the row height.
        /// </summary>
        private void EnlargeVerticalButton_OnClick(object sender, EventArgs e) {
            plotHeight = (int)Math.Round(plotHeight * 1.15);
            SetSizes();
            tablePanel.Invalidate(true);
        }


        private void ShrinkVerticalButton_OnClick(object sender, EventArgs e) {
            plotHeight = (int)Math.Round(plotHeight / 1.15);
            SetSizes();
            tablePanel.Invalidate(true);
        }


        /// <summary>
        /// Stops at one column per plot, so ncols never exceeds Count. The table is rebuilt because
        /// the plots array and the style collections are sized by ncols.
        /// </summary>
        private void AddColumnButton_OnClick(object sender, EventArgs e) {
            if (ncols >= Count)
                return;
            ncols++;
            panel1.SuspendLayout();
            // Removing the old table leaves panel1 with only the one InitializeComponent2 adds.
            panel1.Controls.Remove(tablePanel);
            InitializeComponent2();
            SetSizes();
            panel1.ResumeLayout();
            tablePanel.Invalidate(true);
        }


        private void RemoveColumnButton_OnClick(object sender, EventArgs e) {
            // At least one column is always kept.
            if (ncols < 2)
                return;
            ncols--;
            panel1.SuspendLayout();
            panel1.Controls.Remove(tablePanel);
            InitializeComponent2();
            SetSizes();
            panel1.ResumeLayout();
            tablePanel.Invalidate(true);
        }


        /// <summary>
        /// Reads the split from the first cell and lowers it by 10, floored at 0, so at least one
        /// plot must exist. SetProfileSplit gives every cell the same value, so the first cell
        /// stands for all of them.
        /// </summary>
        private void IncreaseProfilesButton_OnClick(object sender, EventArgs e)
        {
            int x = plots[0, 0].GetSplitPercentage();
            int new_x = Math.Max(0, x - 10);
            if (new_x != x)
                SetProfileSplit(new_x);
        }

        /// <summary>
        /// Raises the split by 10, capped at 100: 95 becomes 100, and a further click changes
        /// nothing and repaints nothing.
        /// </summary>
        private void DecreaseProfilesButton_OnClick(object sender, EventArgs e) {
            int x = plots[0, 0].GetSplitPercentage();
            int new_x = Math.Min(100, x + 10);
            if (new_x != x)
                SetProfileSplit(new_x);
        }


        /// <summary>
        /// Null cells are the empty trailing cells of the last row when Count is not a multiple of
        /// ncols.
        /// </summary>
        private void SetProfileSplit(int x) {
            for (int i = 0; i < plots.GetLength(0); i++) {
                for (int j = 0; j < plots.GetLength(1); j++) {
                    if (plots[i, j] != null)
                        plots[i, j].SetSplitPercentage(x);
                }
            }
            tablePanel.Invalidate(true);
        }


        private void ScaleEntropyButton_OnClick(object sender, EventArgs e) {
            tablePanel.Invalidate(true);
        }


        private void OrderByFrequencyButton_OnClick(object sender, EventArgs e) {
            tablePanel.Invalidate(true);
        }


        /// <summary>
        /// The form is shown without blocking and is recreated if it is null.
        /// </summary>
        private void AaColorsButton_OnClick(object sender, EventArgs e) {
            if (colorsForm == null)
                colorsForm = new AminoAcidColorsForm();
            colorsForm.Visible = true;
        }

        /// <summary>
        /// Builds a matrix from the template with one column per position and one row per letter
        /// per plot, then hands it to createNewMatrix. Every pValues entry is expected to have the
        /// shape of the first.
        /// </summary>
        private void ExportAaPvalsButton_OnClick(object sender, EventArgs e, IMatrixData template) {
            IMatrixData data = (IMatrixData)template.CreateNewInstance();
            data.ColumnNames = new List<string>();
            data.ColumnDescriptions = new List<string>();
            // The names are centred: a width of 11 gives winSize 5 and the names Position -5
            // through Position 5.
            int winSize = pValues[0].GetLength(1) / 2;
            for (int i = -winSize; i <= winSize; i++) {
                data.ColumnNames.Add("Position " + i);
                data.ColumnDescriptions.Add("Position " + i);
            }
            data.Values.Init(pValues.Length * pValues[0].GetLength(0), pValues[0].GetLength(1));
            string[] row_names = new string[pValues[0].GetLength(0)];
            int ix = 0;
            // The row names come from the letters of SequenceLogo.aas in order, so aas must not be
            // longer than a plot's row count.
            foreach (char ch in SequenceLogo.aas)
                row_names[ix++] = ch.ToString();
            ix = 0;
            // Each plot's block is placed under the previous one, with ix as the row offset.
            foreach (float[,] pVal in pValues) {
                for (int i = 0; i < pVal.GetLength(0); i++) {
                    for (int j = 0; j < pVal.GetLength(1); j++) {
                        data.Values.Set(i + ix, j, pVal[i, j]);
                    }
                }
                ix += pVal.GetLength(0);
            }
            string[][] aas = new string[pValues.Length * pValues[0].GetLength(0)][];
            string[][] category = new string[pValues.Length * pValues[0].GetLength(0)][];
            int setLength = row_names.Length;
            // sumLength starts at one block and grows by one block after each block's last row, so
            // sumLength / block - 1 is the current plot's index. With 20 rows per plot, rows 0-19
            // get plot 0's name and rows 20-39 get plot 1's.
            int sumLength = setLength;
            for (int i = 0; i < aas.Length; i++) {
                aas[i] = new[] { row_names[i % setLength] };
                category[i] = new[] { plotNames[sumLength / row_names.Length - 1] };
                if ((i + 1) % row_names.Length == 0) {
                    sumLength += row_names.Length;
                }
            }
            // Both category columns have empty descriptions, with one value per row.
            data.AddCategoryColumn("Amino acid", "", aas);
            data.AddCategoryColumn("Motif name", "", category);
            createNewMatrix(data);
        }

        /// <summary>
        /// Paints the whole table through DoPaint into a PDF the size of the table; if the dialog
        /// is cancelled, nothing is written.
        /// </summary>
        private void ExportButton_OnClick(object sender, EventArgs e) {
            SaveFileDialog dlg = new SaveFileDialog();
            if (dlg.ShowDialog() == DialogResult.OK) {
                PdfGraphics g = new PdfGraphics(dlg.FileName, tablePanel.Width, tablePanel.Height);
                DoPaint(g);
                g.Dispose();
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the toolbar with its thirteen buttons in display order and the host panel docked
        /// to fill the space below it; only the entropy and order toggles get CheckOnClick.
        /// </summary>
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SequenceLogoControl));
            this.toolStrip1 = new global::System.Windows.Forms.ToolStrip();
            this.panel1 = new global::System.Windows.Forms.Panel();
            this.enlargeHorizontalButton = new global::System.Windows.Forms.ToolStripButton();
            this.shrinkHorizontalButton = new global::System.Windows.Forms.ToolStripButton();
            this.enlargeVerticalButton = new global::System.Windows.Forms.ToolStripButton();
            this.shrinkVerticalButton = new global::System.Windows.Forms.ToolStripButton();
            this.removeColumnButton = new global::System.Windows.Forms.ToolStripButton();
            this.addColumnButton = new global::System.Windows.Forms.ToolStripButton();
            this.increaseProfilesButton = new global::System.Windows.Forms.ToolStripButton();
            this.decreaseProfilesButton = new global::System.Windows.Forms.ToolStripButton();
            this.scaleEntropyButton = new global::System.Windows.Forms.ToolStripButton();
            this.orderByFrequencyButton = new global::System.Windows.Forms.ToolStripButton();
            this.aaColorsButton = new global::System.Windows.Forms.ToolStripButton();
            this.exportAaPvalsButton = new global::System.Windows.Forms.ToolStripButton();
            this.exportButton = new global::System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.enlargeHorizontalButton,
            this.shrinkHorizontalButton,
            this.enlargeVerticalButton,
            this.shrinkVerticalButton,
            this.removeColumnButton,
            this.addColumnButton,
            this.increaseProfilesButton,
            this.decreaseProfilesButton,
            this.scaleEntropyButton,
            this.orderByFrequencyButton,
            this.aaColorsButton,
            this.exportAaPvalsButton,
            this.exportButton});
            this.toolStrip1.Location = new global::System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new global::System.Drawing.Size(340, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // panel1
            // 
            this.panel1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new global::System.Drawing.Point(0, 25);
            this.panel1.Margin = new global::System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new global::System.Drawing.Size(340, 299);
            this.panel1.TabIndex = 1;
            // 
            // enlargeHorizontalButton
            // 
            this.enlargeHorizontalButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.enlargeHorizontalButton.Image = ((global::System.Drawing.Image)(resources.GetObject("enlargeHorizontalButton.Image")));
            this.enlargeHorizontalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.enlargeHorizontalButton.Name = "enlargeHorizontalButton";
            this.enlargeHorizontalButton.Size = new global::System.Drawing.Size(23, 22);
            this.enlargeHorizontalButton.ToolTipText = "Enlarge horiz.";
            // 
            // shrinkHorizontalButton
            // 
            this.shrinkHorizontalButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.shrinkHorizontalButton.Image = ((global::System.Drawing.Image)(resources.GetObject("shrinkHorizontalButton.Image")));
            this.shrinkHorizontalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.shrinkHorizontalButton.Name = "shrinkHorizontalButton";
            this.shrinkHorizontalButton.Size = new global::System.Drawing.Size(23, 22);
            this.shrinkHorizontalButton.ToolTipText = "Shrink horiz.";
            // 
            // enlargeVerticalButton
            // 
            this.enlargeVerticalButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.enlargeVerticalButton.Image = ((global::System.Drawing.Image)(resources.GetObject("enlargeVerticalButton.Image")));
            this.enlargeVerticalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.enlargeVerticalButton.Name = "enlargeVerticalButton";
            this.enlargeVerticalButton.Size = new global::System.Drawing.Size(23, 22);
            this.enlargeVerticalButton.ToolTipText = "Enlarge vert.";
            // 
            // shrinkVerticalButton
            // 
            this.shrinkVerticalButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.shrinkVerticalButton.Image = ((global::System.Drawing.Image)(resources.GetObject("shrinkVerticalButton.Image")));
            this.shrinkVerticalButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.shrinkVerticalButton.Name = "shrinkVerticalButton";
            this.shrinkVerticalButton.Size = new global::System.Drawing.Size(23, 22);
            this.shrinkVerticalButton.ToolTipText = "Shrink vert.";
            // 
            // removeColumnButton
            // 
            this.removeColumnButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeColumnButton.Image = ((global::System.Drawing.Image)(resources.GetObject("removeColumnButton.Image")));
            this.removeColumnButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeColumnButton.Name = "removeColumnButton";
            this.removeColumnButton.Size = new global::System.Drawing.Size(23, 22);
            this.removeColumnButton.ToolTipText = "Remove column";
            // 
            // addColumnButton
            // 
            this.addColumnButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addColumnButton.Image = ((global::System.Drawing.Image)(resources.GetObject("addColumnButton.Image")));
            this.addColumnButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addColumnButton.Name = "addColumnButton";
            this.addColumnButton.Size = new global::System.Drawing.Size(23, 22);
            this.addColumnButton.ToolTipText = "Add column";
            // 
            // increaseProfilesButton
            // 
            this.increaseProfilesButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.increaseProfilesButton.Image = ((global::System.Drawing.Image)(resources.GetObject("increaseProfilesButton.Image")));
            this.increaseProfilesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.increaseProfilesButton.Name = "increaseProfilesButton";
            this.increaseProfilesButton.Size = new global::System.Drawing.Size(23, 22);
            this.increaseProfilesButton.ToolTipText = "Increase profiles";
            // 
            // decreaseProfilesButton
            // 
            this.decreaseProfilesButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.decreaseProfilesButton.Image = ((global::System.Drawing.Image)(resources.GetObject("decreaseProfilesButton.Image")));
            this.decreaseProfilesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.decreaseProfilesButton.Name = "decreaseProfilesButton";
            this.decreaseProfilesButton.Size = new global::System.Drawing.Size(23, 22);
            this.decreaseProfilesButton.ToolTipText = "Decrease profiles";
            // 
            // scaleEntropyButton
            // 
            this.scaleEntropyButton.CheckOnClick = true;
            this.scaleEntropyButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scaleEntropyButton.Image = ((global::System.Drawing.Image)(resources.GetObject("scaleEntropyButton.Image")));
            this.scaleEntropyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.scaleEntropyButton.Name = "scaleEntropyButton";
            this.scaleEntropyButton.Size = new global::System.Drawing.Size(23, 22);
            this.scaleEntropyButton.ToolTipText = "Scale by entropy";
            // 
            // orderByFrequencyButton
            // 
            this.orderByFrequencyButton.CheckOnClick = true;
            this.orderByFrequencyButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.orderByFrequencyButton.Image = ((global::System.Drawing.Image)(resources.GetObject("orderByFrequencyButton.Image")));
            this.orderByFrequencyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.orderByFrequencyButton.Name = "orderByFrequencyButton";
            this.orderByFrequencyButton.Size = new global::System.Drawing.Size(23, 22);
            this.orderByFrequencyButton.ToolTipText = "Order by frequency";
            // 
            // aaColorsButton
            // 
            this.aaColorsButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.aaColorsButton.Image = ((global::System.Drawing.Image)(resources.GetObject("aaColorsButton.Image")));
            this.aaColorsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.aaColorsButton.Name = "aaColorsButton";
            this.aaColorsButton.Size = new global::System.Drawing.Size(23, 22);
            this.aaColorsButton.ToolTipText = "Amino acid colors";
            // 
            // exportAaPvalsButton
            // 
            this.exportAaPvalsButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportAaPvalsButton.Image = ((global::System.Drawing.Image)(resources.GetObject("exportAaPvalsButton.Image")));
            this.exportAaPvalsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportAaPvalsButton.Name = "exportAaPvalsButton";
            this.exportAaPvalsButton.Size = new global::System.Drawing.Size(23, 22);
            this.exportAaPvalsButton.ToolTipText = "Export aa p-values";
            // 
            // exportButton
            // 
            this.exportButton.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportButton.Image = ((global::System.Drawing.Image)(resources.GetObject("exportButton.Image")));
            this.exportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new global::System.Drawing.Size(23, 22);
            this.exportButton.ToolTipText = "Export image";
            // 
            // SequenceLogoControl
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SequenceLogoControl";
            this.Size = new global::System.Drawing.Size(340, 324);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Data fields
        /// <summary>
        /// Default cell size in pixels and starting column count; the buttons change all three at
        /// run time.
        /// </summary>
        private int plotWidth = 300,
            plotHeight = 150,
            ncols = 2;
        private TableLayoutPanel tablePanel;
        private System.ComponentModel.IContainer components = null;
        private AminoAcidColorsForm colorsForm;
        private readonly Action<IData> createNewMatrix; 
        private readonly IMatrixData mdata;
        private ToolStrip toolStrip1;
        private Panel panel1;
        private ToolStripButton enlargeHorizontalButton;
        private ToolStripButton shrinkHorizontalButton;
        private ToolStripButton enlargeVerticalButton;
        private ToolStripButton shrinkVerticalButton;
        private ToolStripButton removeColumnButton;
        private ToolStripButton addColumnButton;
        private ToolStripButton increaseProfilesButton;
        private ToolStripButton decreaseProfilesButton;
        private ToolStripButton scaleEntropyButton;
        private ToolStripButton orderByFrequencyButton;
        private ToolStripButton aaColorsButton;
        private ToolStripButton exportAaPvalsButton;
        private ToolStripButton exportButton;
        /// <summary>
        /// Mirrors the table cells by row and column; trailing cells of the last row stay null.
        /// </summary>
        private SiteClusterPanel[,] plots;
        #endregion
    }
}
