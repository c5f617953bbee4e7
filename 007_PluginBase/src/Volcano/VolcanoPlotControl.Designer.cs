namespace PluginBase.Volcano
{
    partial class VolcanoPlotControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VolcanoPlotControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.scatterPlot = new PluginBase.Scatter.ScatterPlotView2();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.refreshButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.fdrTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.s0TextBox = new System.Windows.Forms.ToolStripTextBox();
            this.exportCurveButton = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pointsTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.pointsSymbolColorButton = new System.Windows.Forms.ToolStripButton();
            this.pointsSymbolTypeButton = new System.Windows.Forms.ToolStripButton();
            this.pointsSymbolSizeButton = new System.Windows.Forms.ToolStripButton();
            this.pointsShowLabelsButton = new System.Windows.Forms.ToolStripButton();
            this.exportSelectionIndicateButton = new System.Windows.Forms.ToolStripButton();
            this.exportSelectionReduceButton = new System.Windows.Forms.ToolStripButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.categoriesTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.categoriesSymbolColorButton = new System.Windows.Forms.ToolStripButton();
            this.categoriesSymbolTypeButton = new System.Windows.Forms.ToolStripButton();
            this.categoriesSymbolSizeButton = new System.Windows.Forms.ToolStripButton();
            this.categoriesShowLabelsButton = new System.Windows.Forms.ToolStripButton();
            this.multipleColorsButton = new System.Windows.Forms.ToolStripButton();
            this.multipleSymbolsButton = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.button2 = new System.Windows.Forms.Button();
            this.ylabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.xlabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.scatterPlot);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Size = new System.Drawing.Size(664, 416);
            this.splitContainer1.SplitterDistance = 397;
            this.splitContainer1.TabIndex = 0;
            // 
            // scatterPlot
            // 
            this.scatterPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scatterPlot.Location = new System.Drawing.Point(0, 25);
            this.scatterPlot.Margin = new System.Windows.Forms.Padding(0);
            this.scatterPlot.Name = "scatterPlot";
            this.scatterPlot.Selection = new int[0];
            this.scatterPlot.SelectionColor = BaseLibS.Drawing.Color2.Red;
            this.scatterPlot.Size = new System.Drawing.Size(397, 391);
            this.scatterPlot.TabIndex = 1;
            this.scatterPlot.XLabel = "x";
            this.scatterPlot.XValues = null;
            this.scatterPlot.YLabel = "y";
            this.scatterPlot.YValues = null;
            this.scatterPlot.Load += new System.EventHandler(this.ScatterPlot_Load);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshButton,
            this.toolStripLabel1,
            this.fdrTextBox,
            this.toolStripLabel2,
            this.s0TextBox,
            this.exportCurveButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(397, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // refreshButton
            // 
            this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshButton.Image")));
            this.refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(23, 22);
            this.refreshButton.ToolTipText = "Refresh";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(31, 22);
            this.toolStripLabel1.Text = "FDR:";
            // 
            // fdrTextBox
            // 
            this.fdrTextBox.Name = "fdrTextBox";
            this.fdrTextBox.Size = new System.Drawing.Size(45, 25);
            this.fdrTextBox.Text = "0.05";
            this.fdrTextBox.ToolTipText = "FDR";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(21, 22);
            this.toolStripLabel2.Text = "s0:";
            // 
            // s0TextBox
            // 
            this.s0TextBox.Name = "s0TextBox";
            this.s0TextBox.Size = new System.Drawing.Size(45, 25);
            this.s0TextBox.Text = "0.1";
            this.s0TextBox.ToolTipText = "s0";
            // 
            // exportCurveButton
            // 
            this.exportCurveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportCurveButton.Image = ((System.Drawing.Image)(resources.GetObject("exportCurveButton.Image")));
            this.exportCurveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportCurveButton.Name = "exportCurveButton";
            this.exportCurveButton.Size = new System.Drawing.Size(23, 22);
            this.exportCurveButton.ToolTipText = "Export curve";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(263, 416);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 46);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(263, 370);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pointsTableView);
            this.tabPage1.Controls.Add(this.toolStrip2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(255, 344);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Points";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // pointsTableView
            // 
            this.pointsTableView.ColumnHeaderHeight = 26;
            this.pointsTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointsTableView.Location = new System.Drawing.Point(3, 28);
            this.pointsTableView.Margin = new System.Windows.Forms.Padding(0);
            this.pointsTableView.MultiSelect = true;
            this.pointsTableView.Name = "pointsTableView";
            this.pointsTableView.RowHeaderWidth = 70;
            this.pointsTableView.Size = new System.Drawing.Size(249, 313);
            this.pointsTableView.Sortable = true;
            this.pointsTableView.TabIndex = 6;
            this.pointsTableView.TableModel = null;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pointsSymbolColorButton,
            this.pointsSymbolTypeButton,
            this.pointsSymbolSizeButton,
            this.pointsShowLabelsButton,
            this.exportSelectionIndicateButton,
            this.exportSelectionReduceButton});
            this.toolStrip2.Location = new System.Drawing.Point(3, 3);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(249, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // pointsSymbolColorButton
            // 
            this.pointsSymbolColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsSymbolColorButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsSymbolColorButton.Image")));
            this.pointsSymbolColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsSymbolColorButton.Name = "pointsSymbolColorButton";
            this.pointsSymbolColorButton.Size = new System.Drawing.Size(23, 22);
            this.pointsSymbolColorButton.ToolTipText = "Symbol color";
            // 
            // pointsSymbolTypeButton
            // 
            this.pointsSymbolTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsSymbolTypeButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsSymbolTypeButton.Image")));
            this.pointsSymbolTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsSymbolTypeButton.Name = "pointsSymbolTypeButton";
            this.pointsSymbolTypeButton.Size = new System.Drawing.Size(23, 22);
            this.pointsSymbolTypeButton.ToolTipText = "Symbol type";
            // 
            // pointsSymbolSizeButton
            // 
            this.pointsSymbolSizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsSymbolSizeButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsSymbolSizeButton.Image")));
            this.pointsSymbolSizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsSymbolSizeButton.Name = "pointsSymbolSizeButton";
            this.pointsSymbolSizeButton.Size = new System.Drawing.Size(23, 22);
            this.pointsSymbolSizeButton.ToolTipText = "Symbol size";
            // 
            // pointsShowLabelsButton
            // 
            this.pointsShowLabelsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsShowLabelsButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsShowLabelsButton.Image")));
            this.pointsShowLabelsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsShowLabelsButton.Name = "pointsShowLabelsButton";
            this.pointsShowLabelsButton.Size = new System.Drawing.Size(23, 22);
            this.pointsShowLabelsButton.ToolTipText = "Show labels";
            // 
            // exportSelectionIndicateButton
            // 
            this.exportSelectionIndicateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportSelectionIndicateButton.Image = ((System.Drawing.Image)(resources.GetObject("exportSelectionIndicateButton.Image")));
            this.exportSelectionIndicateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportSelectionIndicateButton.Name = "exportSelectionIndicateButton";
            this.exportSelectionIndicateButton.Size = new System.Drawing.Size(23, 22);
            this.exportSelectionIndicateButton.ToolTipText = "Export selection (indicate in full matrix)";
            // 
            // exportSelectionReduceButton
            // 
            this.exportSelectionReduceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportSelectionReduceButton.Image = ((System.Drawing.Image)(resources.GetObject("exportSelectionReduceButton.Image")));
            this.exportSelectionReduceButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportSelectionReduceButton.Name = "exportSelectionReduceButton";
            this.exportSelectionReduceButton.Size = new System.Drawing.Size(23, 22);
            this.exportSelectionReduceButton.ToolTipText = "Export selection (reduce matrix)";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.categoriesTableView);
            this.tabPage2.Controls.Add(this.toolStrip3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(255, 344);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Categories";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // categoriesTableView
            // 
            this.categoriesTableView.ColumnHeaderHeight = 26;
            this.categoriesTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoriesTableView.Location = new System.Drawing.Point(3, 28);
            this.categoriesTableView.Margin = new System.Windows.Forms.Padding(0);
            this.categoriesTableView.MultiSelect = true;
            this.categoriesTableView.Name = "categoriesTableView";
            this.categoriesTableView.RowHeaderWidth = 70;
            this.categoriesTableView.Size = new System.Drawing.Size(249, 313);
            this.categoriesTableView.Sortable = true;
            this.categoriesTableView.TabIndex = 6;
            this.categoriesTableView.TableModel = null;
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.categoriesSymbolColorButton,
            this.categoriesSymbolTypeButton,
            this.categoriesSymbolSizeButton,
            this.categoriesShowLabelsButton,
            this.multipleColorsButton,
            this.multipleSymbolsButton});
            this.toolStrip3.Location = new System.Drawing.Point(3, 3);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(249, 25);
            this.toolStrip3.TabIndex = 0;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // categoriesSymbolColorButton
            // 
            this.categoriesSymbolColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesSymbolColorButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesSymbolColorButton.Image")));
            this.categoriesSymbolColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesSymbolColorButton.Name = "categoriesSymbolColorButton";
            this.categoriesSymbolColorButton.Size = new System.Drawing.Size(23, 22);
            this.categoriesSymbolColorButton.ToolTipText = "Symbol color";
            // 
            // categoriesSymbolTypeButton
            // 
            this.categoriesSymbolTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesSymbolTypeButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesSymbolTypeButton.Image")));
            this.categoriesSymbolTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesSymbolTypeButton.Name = "categoriesSymbolTypeButton";
            this.categoriesSymbolTypeButton.Size = new System.Drawing.Size(23, 22);
            this.categoriesSymbolTypeButton.ToolTipText = "Symbol type";
            // 
            // categoriesSymbolSizeButton
            // 
            this.categoriesSymbolSizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesSymbolSizeButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesSymbolSizeButton.Image")));
            this.categoriesSymbolSizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesSymbolSizeButton.Name = "categoriesSymbolSizeButton";
            this.categoriesSymbolSizeButton.Size = new System.Drawing.Size(23, 22);
            this.categoriesSymbolSizeButton.ToolTipText = "Symbol size";
            // 
            // categoriesShowLabelsButton
            // 
            this.categoriesShowLabelsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesShowLabelsButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesShowLabelsButton.Image")));
            this.categoriesShowLabelsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesShowLabelsButton.Name = "categoriesShowLabelsButton";
            this.categoriesShowLabelsButton.Size = new System.Drawing.Size(23, 22);
            this.categoriesShowLabelsButton.ToolTipText = "Show labels";
            // 
            // multipleColorsButton
            // 
            this.multipleColorsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.multipleColorsButton.Image = ((System.Drawing.Image)(resources.GetObject("multipleColorsButton.Image")));
            this.multipleColorsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.multipleColorsButton.Name = "multipleColorsButton";
            this.multipleColorsButton.Size = new System.Drawing.Size(23, 22);
            this.multipleColorsButton.ToolTipText = "Multiple colors";
            // 
            // multipleSymbolsButton
            // 
            this.multipleSymbolsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.multipleSymbolsButton.Image = ((System.Drawing.Image)(resources.GetObject("multipleSymbolsButton.Image")));
            this.multipleSymbolsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.multipleSymbolsButton.Name = "multipleSymbolsButton";
            this.multipleSymbolsButton.Size = new System.Drawing.Size(23, 22);
            this.multipleSymbolsButton.ToolTipText = "Multiple symbols";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.Controls.Add(this.button2, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.ylabel, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 23);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(263, 23);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(183, 0);
            this.button2.Margin = new System.Windows.Forms.Padding(0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 23);
            this.button2.TabIndex = 0;
            this.button2.Text = "Edit Scale";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // ylabel
            // 
            this.ylabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ylabel.AutoSize = true;
            this.ylabel.Location = new System.Drawing.Point(26, 7);
            this.ylabel.Margin = new System.Windows.Forms.Padding(3);
            this.ylabel.Name = "ylabel";
            this.ylabel.Size = new System.Drawing.Size(40, 13);
            this.ylabel.TabIndex = 1;
            this.ylabel.Text = "YLabel";
            this.ylabel.Click += new System.EventHandler(this.Ylabel_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 3);
            this.label2.Margin = new System.Windows.Forms.Padding(3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Y:";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.Controls.Add(this.button1, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.xlabel, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(263, 23);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(183, 0);
            this.button1.Margin = new System.Windows.Forms.Padding(0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Edit Scale";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Button1_Click);
            // 
            // xlabel
            // 
            this.xlabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.xlabel.AutoSize = true;
            this.xlabel.Location = new System.Drawing.Point(26, 7);
            this.xlabel.Margin = new System.Windows.Forms.Padding(3);
            this.xlabel.Name = "xlabel";
            this.xlabel.Size = new System.Drawing.Size(40, 13);
            this.xlabel.TabIndex = 1;
            this.xlabel.Text = "XLabel";
            this.xlabel.Click += new System.EventHandler(this.Label1_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "X:";
            // 
            // VolcanoPlotControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "VolcanoPlotControl";
            this.Size = new System.Drawing.Size(664, 416);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private BaseLib.Forms.Table.TableView pointsTableView;
        private BaseLib.Forms.Table.TableView categoriesTableView;
        private System.Windows.Forms.ToolStripButton refreshButton;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox fdrTextBox;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripTextBox s0TextBox;
        private System.Windows.Forms.ToolStripButton exportCurveButton;
        private System.Windows.Forms.ToolStripButton pointsSymbolColorButton;
        private System.Windows.Forms.ToolStripButton pointsSymbolTypeButton;
        private System.Windows.Forms.ToolStripButton pointsSymbolSizeButton;
        private System.Windows.Forms.ToolStripButton pointsShowLabelsButton;
        private System.Windows.Forms.ToolStripButton exportSelectionIndicateButton;
        private System.Windows.Forms.ToolStripButton exportSelectionReduceButton;
        private System.Windows.Forms.ToolStripButton categoriesSymbolColorButton;
        private System.Windows.Forms.ToolStripButton categoriesSymbolTypeButton;
        private System.Windows.Forms.ToolStripButton categoriesSymbolSizeButton;
        private System.Windows.Forms.ToolStripButton categoriesShowLabelsButton;
        private System.Windows.Forms.ToolStripButton multipleColorsButton;
        private System.Windows.Forms.ToolStripButton multipleSymbolsButton;
        private Scatter.ScatterPlotView2 scatterPlot;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label ylabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label xlabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        public bool pressbutton = true;
    }
}
