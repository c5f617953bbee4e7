using System.Windows.Forms;

namespace PluginCyTOF.ManualGating
{
    partial class ManualGatingDataView : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginCyTOF.ManualGating.ManualGatingDataView));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.polygonSummaryTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip5 = new System.Windows.Forms.ToolStrip();
            this.drawselection = new System.Windows.Forms.ToolStripButton();
            this.drawquadreal = new System.Windows.Forms.ToolStripButton();
            this.drawrectangle = new System.Windows.Forms.ToolStripButton();
            this.drawquad = new System.Windows.Forms.ToolStripButton();
            this.drawPolygon = new System.Windows.Forms.ToolStripButton();
            this.definePolygon = new System.Windows.Forms.ToolStripButton();
            this.prova = new System.Windows.Forms.ToolStripButton();
            this.exportPolygonFromListButton = new System.Windows.Forms.ToolStripButton();
            this.polygonPropertiesButton = new System.Windows.Forms.ToolStripButton();
            this.loadPolygonFromFileButton = new System.Windows.Forms.ToolStripButton();
            this.getPolygonFromClipboardButton = new System.Windows.Forms.ToolStripButton();
            this.deletePolygonButton = new System.Windows.Forms.ToolStripButton();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.selectedPolygonTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip6 = new System.Windows.Forms.ToolStrip();
            this.appendPointButton = new System.Windows.Forms.ToolStripButton();
            this.insertPointButton = new System.Windows.Forms.ToolStripButton();
            this.editPointButton = new System.Windows.Forms.ToolStripButton();
            this.deleteSelectedPointsButton = new System.Windows.Forms.ToolStripButton();
            this.polygonNameLabel = new System.Windows.Forms.ToolStripLabel();
            this.selectfromPolygon = new System.Windows.Forms.ToolStripButton();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pointsTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.pointsSymbolColorButton = new System.Windows.Forms.ToolStripButton();
            this.pointsSymbolTypeButton = new System.Windows.Forms.ToolStripButton();
            this.pointsSymbolSizeButton = new System.Windows.Forms.ToolStripButton();
            this.pointsShowLabelsButton = new System.Windows.Forms.ToolStripButton();
            this.exportSelectionIndicateButton = new System.Windows.Forms.ToolStripButton();
            this.exportSelectionReduceButton = new System.Windows.Forms.ToolStripButton();
            this.exportCommonReduceMatrixButton = new System.Windows.Forms.ToolStripButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.categoriesTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.categoriesSymbolColorButton = new System.Windows.Forms.ToolStripButton();
            this.categoriesSymbolTypeButton = new System.Windows.Forms.ToolStripButton();
            this.categoriesSymbolSizeButton = new System.Windows.Forms.ToolStripButton();
            this.categoriesShowLabelsButton = new System.Windows.Forms.ToolStripButton();
            this.multipleColorsButton = new System.Windows.Forms.ToolStripButton();
            this.multipleSymbolsButton = new System.Windows.Forms.ToolStripButton();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.correlationsTableView = new BaseLib.Forms.Table.TableView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.calculateButton = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.colorBox = new System.Windows.Forms.ComboBox();
            this.colorButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxgraph = new System.Windows.Forms.ComboBox();
            this.buttongraphrefresh = new System.Windows.Forms.Button();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.xBox = new System.Windows.Forms.ComboBox();
            this.ScaleX = new System.Windows.Forms.ComboBox();
            this.XTransform = new System.Windows.Forms.Button();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.yBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ScaleY = new System.Windows.Forms.ComboBox();
            this.YTransform = new System.Windows.Forms.Button();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.subdetails1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.color_label = new System.Windows.Forms.Label();
            this.level_color_button = new System.Windows.Forms.Button();
            this.color_pattern = new System.Windows.Forms.Button();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.level_box = new System.Windows.Forms.ComboBox();
            this.level_label = new System.Windows.Forms.Label();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.check_smooth = new System.Windows.Forms.CheckBox();
            this.check_out = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.refreshgraph = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.toolStrip5.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.toolStrip6.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStrip4.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.subdetails1.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel6, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.refreshgraph, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1101, 909);
            this.tableLayoutPanel1.TabIndex = 0;
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.TableLayoutPanel1_Paint);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 330);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1101, 579);
            this.panel1.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1101, 579);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.polygonSummaryTableView);
            this.tabPage4.Controls.Add(this.toolStrip5);
            this.tabPage4.Location = new System.Drawing.Point(10, 48);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage4.Size = new System.Drawing.Size(1081, 521);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Selection";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // polygonSummaryTableView
            // 
            this.polygonSummaryTableView.ColumnHeaderHeight = 26;
            this.polygonSummaryTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.polygonSummaryTableView.Location = new System.Drawing.Point(8, 69);
            this.polygonSummaryTableView.Margin = new System.Windows.Forms.Padding(0);
            this.polygonSummaryTableView.MultiSelect = true;
            this.polygonSummaryTableView.Name = "polygonSummaryTableView";
            this.polygonSummaryTableView.RowHeaderWidth = 70;
            this.polygonSummaryTableView.Size = new System.Drawing.Size(1065, 445);
            this.polygonSummaryTableView.Sortable = true;
            this.polygonSummaryTableView.TabIndex = 9;
            this.polygonSummaryTableView.TableModel = null;
            // 
            // toolStrip5
            // 
            this.toolStrip5.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.drawselection,
            this.drawquadreal,
            this.drawrectangle,
            this.drawquad,
            this.drawPolygon,
            this.definePolygon,
            this.prova,
            this.exportPolygonFromListButton,
            this.polygonPropertiesButton,
            this.loadPolygonFromFileButton,
            this.getPolygonFromClipboardButton,
            this.deletePolygonButton});
            this.toolStrip5.Location = new System.Drawing.Point(8, 7);
            this.toolStrip5.Name = "toolStrip5";
            this.toolStrip5.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip5.Size = new System.Drawing.Size(1065, 62);
            this.toolStrip5.TabIndex = 8;
            this.toolStrip5.Text = "toolStrip5";
            // 
            // drawselection
            // 
            this.drawselection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.drawselection.Image = ((System.Drawing.Image)(resources.GetObject("drawselection.Image")));
            this.drawselection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.drawselection.Name = "drawselection";
            this.drawselection.Size = new System.Drawing.Size(58, 45);
            this.drawselection.Text = "toolStripButton2";
            this.drawselection.Visible = false;
            // 
            // drawquadreal
            // 
            this.drawquadreal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.drawquadreal.Image = ((System.Drawing.Image)(resources.GetObject("drawquadreal.Image")));
            this.drawquadreal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.drawquadreal.Name = "drawquadreal";
            this.drawquadreal.Size = new System.Drawing.Size(58, 45);
            this.drawquadreal.Text = "toolStripButton2";
            this.drawquadreal.Visible = false;
            // 
            // drawrectangle
            // 
            this.drawrectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.drawrectangle.Image = ((System.Drawing.Image)(resources.GetObject("drawrectangle.Image")));
            this.drawrectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.drawrectangle.Name = "drawrectangle";
            this.drawrectangle.Size = new System.Drawing.Size(58, 55);
            this.drawrectangle.Text = "Draw Rectangle";
            // 
            // drawquad
            // 
            this.drawquad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.drawquad.Image = ((System.Drawing.Image)(resources.GetObject("drawquad.Image")));
            this.drawquad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.drawquad.Name = "drawquad";
            this.drawquad.Size = new System.Drawing.Size(58, 55);
            this.drawquad.Text = "Draw Quad";
            // 
            // drawPolygon
            // 
            this.drawPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.drawPolygon.Image = ((System.Drawing.Image)(resources.GetObject("drawPolygon.Image")));
            this.drawPolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.drawPolygon.Name = "drawPolygon";
            this.drawPolygon.Size = new System.Drawing.Size(58, 55);
            this.drawPolygon.Text = "Draw Polygon";
            // 
            // definePolygon
            // 
            this.definePolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.definePolygon.Image = ((System.Drawing.Image)(resources.GetObject("definePolygon.Image")));
            this.definePolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.definePolygon.Name = "definePolygon";
            this.definePolygon.Size = new System.Drawing.Size(206, 55);
            this.definePolygon.Text = "Keep Polygon";
            // 
            // prova
            // 
            this.prova.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.prova.Image = ((System.Drawing.Image)(resources.GetObject("prova.Image")));
            this.prova.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.prova.Name = "prova";
            this.prova.Size = new System.Drawing.Size(58, 55);
            this.prova.Text = "prova";
            // 
            // exportPolygonFromListButton
            // 
            this.exportPolygonFromListButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportPolygonFromListButton.Image = ((System.Drawing.Image)(resources.GetObject("exportPolygonFromListButton.Image")));
            this.exportPolygonFromListButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportPolygonFromListButton.Name = "exportPolygonFromListButton";
            this.exportPolygonFromListButton.Size = new System.Drawing.Size(58, 55);
            this.exportPolygonFromListButton.Text = "Export polygon from list";
            // 
            // polygonPropertiesButton
            // 
            this.polygonPropertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.polygonPropertiesButton.Image = ((System.Drawing.Image)(resources.GetObject("polygonPropertiesButton.Image")));
            this.polygonPropertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.polygonPropertiesButton.Name = "polygonPropertiesButton";
            this.polygonPropertiesButton.Size = new System.Drawing.Size(58, 55);
            this.polygonPropertiesButton.ToolTipText = "Properties";
            // 
            // loadPolygonFromFileButton
            // 
            this.loadPolygonFromFileButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.loadPolygonFromFileButton.Image = ((System.Drawing.Image)(resources.GetObject("loadPolygonFromFileButton.Image")));
            this.loadPolygonFromFileButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.loadPolygonFromFileButton.Name = "loadPolygonFromFileButton";
            this.loadPolygonFromFileButton.Size = new System.Drawing.Size(58, 55);
            this.loadPolygonFromFileButton.ToolTipText = "Load polygon from File";
            // 
            // getPolygonFromClipboardButton
            // 
            this.getPolygonFromClipboardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.getPolygonFromClipboardButton.Image = ((System.Drawing.Image)(resources.GetObject("getPolygonFromClipboardButton.Image")));
            this.getPolygonFromClipboardButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.getPolygonFromClipboardButton.Name = "getPolygonFromClipboardButton";
            this.getPolygonFromClipboardButton.Size = new System.Drawing.Size(58, 45);
            this.getPolygonFromClipboardButton.ToolTipText = "Get polygon from clipboard";
            this.getPolygonFromClipboardButton.Visible = false;
            // 
            // deletePolygonButton
            // 
            this.deletePolygonButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deletePolygonButton.Image = ((System.Drawing.Image)(resources.GetObject("deletePolygonButton.Image")));
            this.deletePolygonButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deletePolygonButton.Name = "deletePolygonButton";
            this.deletePolygonButton.Size = new System.Drawing.Size(58, 55);
            this.deletePolygonButton.ToolTipText = "Delete polygon";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.selectedPolygonTableView);
            this.tabPage5.Controls.Add(this.toolStrip6);
            this.tabPage5.Location = new System.Drawing.Point(10, 48);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage5.Size = new System.Drawing.Size(1081, 521);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Polygon";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // selectedPolygonTableView
            // 
            this.selectedPolygonTableView.ColumnHeaderHeight = 26;
            this.selectedPolygonTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectedPolygonTableView.Location = new System.Drawing.Point(8, 58);
            this.selectedPolygonTableView.Margin = new System.Windows.Forms.Padding(0);
            this.selectedPolygonTableView.MultiSelect = true;
            this.selectedPolygonTableView.Name = "selectedPolygonTableView";
            this.selectedPolygonTableView.RowHeaderWidth = 70;
            this.selectedPolygonTableView.Size = new System.Drawing.Size(1065, 456);
            this.selectedPolygonTableView.Sortable = true;
            this.selectedPolygonTableView.TabIndex = 9;
            this.selectedPolygonTableView.TableModel = null;
            // 
            // toolStrip6
            // 
            this.toolStrip6.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip6.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.appendPointButton,
            this.insertPointButton,
            this.editPointButton,
            this.deleteSelectedPointsButton,
            this.polygonNameLabel,
            this.selectfromPolygon});
            this.toolStrip6.Location = new System.Drawing.Point(8, 7);
            this.toolStrip6.Name = "toolStrip6";
            this.toolStrip6.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip6.Size = new System.Drawing.Size(1065, 51);
            this.toolStrip6.TabIndex = 8;
            this.toolStrip6.Text = "toolStrip6";
            // 
            // appendPointButton
            // 
            this.appendPointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.appendPointButton.Image = ((System.Drawing.Image)(resources.GetObject("appendPointButton.Image")));
            this.appendPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.appendPointButton.Name = "appendPointButton";
            this.appendPointButton.Size = new System.Drawing.Size(58, 44);
            this.appendPointButton.ToolTipText = "Append point";
            // 
            // insertPointButton
            // 
            this.insertPointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertPointButton.Image = ((System.Drawing.Image)(resources.GetObject("insertPointButton.Image")));
            this.insertPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertPointButton.Name = "insertPointButton";
            this.insertPointButton.Size = new System.Drawing.Size(58, 44);
            this.insertPointButton.ToolTipText = "Insert point";
            // 
            // editPointButton
            // 
            this.editPointButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editPointButton.Image = ((System.Drawing.Image)(resources.GetObject("editPointButton.Image")));
            this.editPointButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editPointButton.Name = "editPointButton";
            this.editPointButton.Size = new System.Drawing.Size(58, 44);
            this.editPointButton.ToolTipText = "Edit point";
            // 
            // deleteSelectedPointsButton
            // 
            this.deleteSelectedPointsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteSelectedPointsButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteSelectedPointsButton.Image")));
            this.deleteSelectedPointsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteSelectedPointsButton.Name = "deleteSelectedPointsButton";
            this.deleteSelectedPointsButton.Size = new System.Drawing.Size(58, 44);
            this.deleteSelectedPointsButton.ToolTipText = "Delete selected points";
            // 
            // polygonNameLabel
            // 
            this.polygonNameLabel.Name = "polygonNameLabel";
            this.polygonNameLabel.Size = new System.Drawing.Size(0, 44);
            // 
            // selectfromPolygon
            // 
            this.selectfromPolygon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectfromPolygon.Image = ((System.Drawing.Image)(resources.GetObject("selectfromPolygon.Image")));
            this.selectfromPolygon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectfromPolygon.Name = "selectfromPolygon";
            this.selectfromPolygon.Size = new System.Drawing.Size(58, 44);
            this.selectfromPolygon.Text = "toolStripButton1";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pointsTableView);
            this.tabPage1.Controls.Add(this.toolStrip4);
            this.tabPage1.Location = new System.Drawing.Point(10, 48);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage1.Size = new System.Drawing.Size(1081, 521);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Points";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // pointsTableView
            // 
            this.pointsTableView.ColumnHeaderHeight = 26;
            this.pointsTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointsTableView.Location = new System.Drawing.Point(8, 58);
            this.pointsTableView.Margin = new System.Windows.Forms.Padding(0);
            this.pointsTableView.MultiSelect = true;
            this.pointsTableView.Name = "pointsTableView";
            this.pointsTableView.RowHeaderWidth = 70;
            this.pointsTableView.Size = new System.Drawing.Size(1065, 456);
            this.pointsTableView.Sortable = true;
            this.pointsTableView.TabIndex = 4;
            this.pointsTableView.TableModel = null;
            // 
            // toolStrip4
            // 
            this.toolStrip4.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pointsSymbolColorButton,
            this.pointsSymbolTypeButton,
            this.pointsSymbolSizeButton,
            this.pointsShowLabelsButton,
            this.exportSelectionIndicateButton,
            this.exportSelectionReduceButton,
            this.exportCommonReduceMatrixButton});
            this.toolStrip4.Location = new System.Drawing.Point(8, 7);
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip4.Size = new System.Drawing.Size(1065, 51);
            this.toolStrip4.TabIndex = 0;
            this.toolStrip4.Text = "toolStrip4";
            // 
            // pointsSymbolColorButton
            // 
            this.pointsSymbolColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsSymbolColorButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsSymbolColorButton.Image")));
            this.pointsSymbolColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsSymbolColorButton.Name = "pointsSymbolColorButton";
            this.pointsSymbolColorButton.Size = new System.Drawing.Size(58, 44);
            this.pointsSymbolColorButton.ToolTipText = "Symbol color";
            // 
            // pointsSymbolTypeButton
            // 
            this.pointsSymbolTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsSymbolTypeButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsSymbolTypeButton.Image")));
            this.pointsSymbolTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsSymbolTypeButton.Name = "pointsSymbolTypeButton";
            this.pointsSymbolTypeButton.Size = new System.Drawing.Size(58, 44);
            this.pointsSymbolTypeButton.ToolTipText = "Symbol type";
            // 
            // pointsSymbolSizeButton
            // 
            this.pointsSymbolSizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsSymbolSizeButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsSymbolSizeButton.Image")));
            this.pointsSymbolSizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsSymbolSizeButton.Name = "pointsSymbolSizeButton";
            this.pointsSymbolSizeButton.Size = new System.Drawing.Size(58, 44);
            this.pointsSymbolSizeButton.ToolTipText = "Symbol size";
            // 
            // pointsShowLabelsButton
            // 
            this.pointsShowLabelsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pointsShowLabelsButton.Image = ((System.Drawing.Image)(resources.GetObject("pointsShowLabelsButton.Image")));
            this.pointsShowLabelsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pointsShowLabelsButton.Name = "pointsShowLabelsButton";
            this.pointsShowLabelsButton.Size = new System.Drawing.Size(58, 44);
            this.pointsShowLabelsButton.ToolTipText = "Show labels";
            // 
            // exportSelectionIndicateButton
            // 
            this.exportSelectionIndicateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportSelectionIndicateButton.Image = ((System.Drawing.Image)(resources.GetObject("exportSelectionIndicateButton.Image")));
            this.exportSelectionIndicateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportSelectionIndicateButton.Name = "exportSelectionIndicateButton";
            this.exportSelectionIndicateButton.Size = new System.Drawing.Size(58, 44);
            this.exportSelectionIndicateButton.ToolTipText = "Export selection (indicate in full matrix)";
            // 
            // exportSelectionReduceButton
            // 
            this.exportSelectionReduceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportSelectionReduceButton.Image = ((System.Drawing.Image)(resources.GetObject("exportSelectionReduceButton.Image")));
            this.exportSelectionReduceButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportSelectionReduceButton.Name = "exportSelectionReduceButton";
            this.exportSelectionReduceButton.Size = new System.Drawing.Size(58, 44);
            this.exportSelectionReduceButton.ToolTipText = "Export selection (reduce matrix)";
            // 
            // exportCommonReduceMatrixButton
            // 
            this.exportCommonReduceMatrixButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportCommonReduceMatrixButton.Image = ((System.Drawing.Image)(resources.GetObject("exportCommonReduceMatrixButton.Image")));
            this.exportCommonReduceMatrixButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportCommonReduceMatrixButton.Name = "exportCommonReduceMatrixButton";
            this.exportCommonReduceMatrixButton.Size = new System.Drawing.Size(58, 44);
            this.exportCommonReduceMatrixButton.Text = "toolStripButton1";
            this.exportCommonReduceMatrixButton.ToolTipText = "Export common (reduce matrix)";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.categoriesTableView);
            this.tabPage2.Controls.Add(this.toolStrip3);
            this.tabPage2.Location = new System.Drawing.Point(10, 48);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage2.Size = new System.Drawing.Size(1081, 521);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Categories";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // categoriesTableView
            // 
            this.categoriesTableView.ColumnHeaderHeight = 26;
            this.categoriesTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoriesTableView.Location = new System.Drawing.Point(8, 58);
            this.categoriesTableView.Margin = new System.Windows.Forms.Padding(0);
            this.categoriesTableView.MultiSelect = true;
            this.categoriesTableView.Name = "categoriesTableView";
            this.categoriesTableView.RowHeaderWidth = 70;
            this.categoriesTableView.Size = new System.Drawing.Size(1065, 456);
            this.categoriesTableView.Sortable = true;
            this.categoriesTableView.TabIndex = 4;
            this.categoriesTableView.TableModel = null;
            // 
            // toolStrip3
            // 
            this.toolStrip3.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.categoriesSymbolColorButton,
            this.categoriesSymbolTypeButton,
            this.categoriesSymbolSizeButton,
            this.categoriesShowLabelsButton,
            this.multipleColorsButton,
            this.multipleSymbolsButton});
            this.toolStrip3.Location = new System.Drawing.Point(8, 7);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip3.Size = new System.Drawing.Size(1065, 51);
            this.toolStrip3.TabIndex = 0;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // categoriesSymbolColorButton
            // 
            this.categoriesSymbolColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesSymbolColorButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesSymbolColorButton.Image")));
            this.categoriesSymbolColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesSymbolColorButton.Name = "categoriesSymbolColorButton";
            this.categoriesSymbolColorButton.Size = new System.Drawing.Size(58, 44);
            this.categoriesSymbolColorButton.ToolTipText = "Symbol color";
            // 
            // categoriesSymbolTypeButton
            // 
            this.categoriesSymbolTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesSymbolTypeButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesSymbolTypeButton.Image")));
            this.categoriesSymbolTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesSymbolTypeButton.Name = "categoriesSymbolTypeButton";
            this.categoriesSymbolTypeButton.Size = new System.Drawing.Size(58, 44);
            this.categoriesSymbolTypeButton.ToolTipText = "Symbol type";
            // 
            // categoriesSymbolSizeButton
            // 
            this.categoriesSymbolSizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesSymbolSizeButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesSymbolSizeButton.Image")));
            this.categoriesSymbolSizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesSymbolSizeButton.Name = "categoriesSymbolSizeButton";
            this.categoriesSymbolSizeButton.Size = new System.Drawing.Size(58, 44);
            this.categoriesSymbolSizeButton.ToolTipText = "Symbol size";
            // 
            // categoriesShowLabelsButton
            // 
            this.categoriesShowLabelsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.categoriesShowLabelsButton.Image = ((System.Drawing.Image)(resources.GetObject("categoriesShowLabelsButton.Image")));
            this.categoriesShowLabelsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.categoriesShowLabelsButton.Name = "categoriesShowLabelsButton";
            this.categoriesShowLabelsButton.Size = new System.Drawing.Size(58, 44);
            this.categoriesShowLabelsButton.ToolTipText = "Show labels";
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
            // multipleSymbolsButton
            // 
            this.multipleSymbolsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.multipleSymbolsButton.Image = ((System.Drawing.Image)(resources.GetObject("multipleSymbolsButton.Image")));
            this.multipleSymbolsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.multipleSymbolsButton.Name = "multipleSymbolsButton";
            this.multipleSymbolsButton.Size = new System.Drawing.Size(58, 44);
            this.multipleSymbolsButton.ToolTipText = "Multiple symbols";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.correlationsTableView);
            this.tabPage3.Controls.Add(this.toolStrip2);
            this.tabPage3.Location = new System.Drawing.Point(10, 48);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabPage3.Size = new System.Drawing.Size(1081, 521);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Correlations";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // correlationsTableView
            // 
            this.correlationsTableView.ColumnHeaderHeight = 26;
            this.correlationsTableView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.correlationsTableView.Location = new System.Drawing.Point(8, 58);
            this.correlationsTableView.Margin = new System.Windows.Forms.Padding(0);
            this.correlationsTableView.MultiSelect = true;
            this.correlationsTableView.Name = "correlationsTableView";
            this.correlationsTableView.RowHeaderWidth = 70;
            this.correlationsTableView.Size = new System.Drawing.Size(1065, 456);
            this.correlationsTableView.Sortable = true;
            this.correlationsTableView.TabIndex = 4;
            this.correlationsTableView.TableModel = null;
            // 
            // toolStrip2
            // 
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calculateButton});
            this.toolStrip2.Location = new System.Drawing.Point(8, 7);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.toolStrip2.Size = new System.Drawing.Size(1065, 51);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // calculateButton
            // 
            this.calculateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.calculateButton.Image = ((System.Drawing.Image)(resources.GetObject("calculateButton.Image")));
            this.calculateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calculateButton.Name = "calculateButton";
            this.calculateButton.Size = new System.Drawing.Size(58, 44);
            this.calculateButton.ToolTipText = "Calculate selected rows";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel2.Controls.Add(this.colorBox, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.colorButton, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 165);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1101, 55);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // colorBox
            // 
            this.colorBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorBox.FormattingEnabled = true;
            this.colorBox.Location = new System.Drawing.Point(0, 0);
            this.colorBox.Margin = new System.Windows.Forms.Padding(0);
            this.colorBox.Name = "colorBox";
            this.colorBox.Size = new System.Drawing.Size(1040, 39);
            this.colorBox.TabIndex = 0;
            // 
            // colorButton
            // 
            this.colorButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorButton.Image = global::PluginCyTOF.Properties.Resources.colorzc;
            this.colorButton.Location = new System.Drawing.Point(1040, 0);
            this.colorButton.Margin = new System.Windows.Forms.Padding(0);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new System.Drawing.Size(61, 55);
            this.colorButton.TabIndex = 1;
            this.colorButton.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel3.Controls.Add(this.comboBoxgraph, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttongraphrefresh, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 220);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1101, 55);
            this.tableLayoutPanel3.TabIndex = 4;
            // 
            // comboBoxgraph
            // 
            this.comboBoxgraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxgraph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxgraph.DropDownWidth = 390;
            this.comboBoxgraph.FormattingEnabled = true;
            this.comboBoxgraph.Location = new System.Drawing.Point(0, 0);
            this.comboBoxgraph.Margin = new System.Windows.Forms.Padding(0);
            this.comboBoxgraph.Name = "comboBoxgraph";
            this.comboBoxgraph.Size = new System.Drawing.Size(1040, 39);
            this.comboBoxgraph.TabIndex = 0;
            // 
            // buttongraphrefresh
            // 
            this.buttongraphrefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttongraphrefresh.ImageKey = "(none)";
            this.buttongraphrefresh.Location = new System.Drawing.Point(1040, 0);
            this.buttongraphrefresh.Margin = new System.Windows.Forms.Padding(0);
            this.buttongraphrefresh.Name = "buttongraphrefresh";
            this.buttongraphrefresh.Size = new System.Drawing.Size(61, 55);
            this.buttongraphrefresh.TabIndex = 1;
            this.buttongraphrefresh.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel4.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.xBox, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.ScaleX, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.XTransform, 3, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(1101, 55);
            this.tableLayoutPanel4.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 5);
            this.label1.Margin = new System.Windows.Forms.Padding(5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 45);
            this.label1.TabIndex = 2;
            this.label1.Text = "X";
            // 
            // xBox
            // 
            this.xBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.xBox.FormattingEnabled = true;
            this.xBox.Location = new System.Drawing.Point(61, 0);
            this.xBox.Margin = new System.Windows.Forms.Padding(0);
            this.xBox.Name = "xBox";
            this.xBox.Size = new System.Drawing.Size(819, 39);
            this.xBox.TabIndex = 0;
            // 
            // ScaleX
            // 
            this.ScaleX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ScaleX.FormattingEnabled = true;
            this.ScaleX.Location = new System.Drawing.Point(880, 0);
            this.ScaleX.Margin = new System.Windows.Forms.Padding(0);
            this.ScaleX.Name = "ScaleX";
            this.ScaleX.Size = new System.Drawing.Size(153, 39);
            this.ScaleX.TabIndex = 3;
            // 
            // XTransform
            // 
            this.XTransform.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XTransform.Location = new System.Drawing.Point(1040, 0);
            this.XTransform.Margin = new System.Windows.Forms.Padding(0);
            this.XTransform.Name = "XTransform";
            this.XTransform.Size = new System.Drawing.Size(61, 55);
            this.XTransform.TabIndex = 4;
            this.XTransform.Text = "T";
            this.XTransform.UseVisualStyleBackColor = true;
            this.XTransform.Click += new System.EventHandler(this.XTransform_Click);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 4;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel5.Controls.Add(this.yBox, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.ScaleY, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.YTransform, 3, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 55);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(1101, 55);
            this.tableLayoutPanel5.TabIndex = 6;
            // 
            // yBox
            // 
            this.yBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.yBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.yBox.FormattingEnabled = true;
            this.yBox.Location = new System.Drawing.Point(61, 0);
            this.yBox.Margin = new System.Windows.Forms.Padding(0);
            this.yBox.Name = "yBox";
            this.yBox.Size = new System.Drawing.Size(819, 39);
            this.yBox.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 5);
            this.label2.Margin = new System.Windows.Forms.Padding(5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 45);
            this.label2.TabIndex = 1;
            this.label2.Text = "Y";
            // 
            // ScaleY
            // 
            this.ScaleY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ScaleY.FormattingEnabled = true;
            this.ScaleY.Location = new System.Drawing.Point(880, 0);
            this.ScaleY.Margin = new System.Windows.Forms.Padding(0);
            this.ScaleY.Name = "ScaleY";
            this.ScaleY.Size = new System.Drawing.Size(153, 39);
            this.ScaleY.TabIndex = 2;
            // 
            // YTransform
            // 
            this.YTransform.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.YTransform.Location = new System.Drawing.Point(1040, 0);
            this.YTransform.Margin = new System.Windows.Forms.Padding(0);
            this.YTransform.Name = "YTransform";
            this.YTransform.Size = new System.Drawing.Size(61, 55);
            this.YTransform.TabIndex = 3;
            this.YTransform.Text = "T";
            this.YTransform.UseVisualStyleBackColor = true;
            this.YTransform.Click += new System.EventHandler(this.YTransform_Click);
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel6.Controls.Add(this.subdetails1, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel8, 1, 0);
            this.tableLayoutPanel6.Location = new System.Drawing.Point(0, 275);
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(1101, 55);
            this.tableLayoutPanel6.TabIndex = 7;
            this.tableLayoutPanel6.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel6_Paint);
            // 
            // subdetails1
            // 
            this.subdetails1.ColumnCount = 2;
            this.subdetails1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 221F));
            this.subdetails1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.subdetails1.Controls.Add(this.tableLayoutPanel9, 0, 0);
            this.subdetails1.Controls.Add(this.tableLayoutPanel10, 1, 0);
            this.subdetails1.Location = new System.Drawing.Point(0, 0);
            this.subdetails1.Margin = new System.Windows.Forms.Padding(0);
            this.subdetails1.Name = "subdetails1";
            this.subdetails1.RowCount = 1;
            this.subdetails1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.subdetails1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.subdetails1.Size = new System.Drawing.Size(493, 55);
            this.subdetails1.TabIndex = 0;
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.ColumnCount = 3;
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 99F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel9.Controls.Add(this.color_label, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.level_color_button, 1, 0);
            this.tableLayoutPanel9.Controls.Add(this.color_pattern, 2, 0);
            this.tableLayoutPanel9.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel9.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.RowCount = 1;
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel9.Size = new System.Drawing.Size(221, 55);
            this.tableLayoutPanel9.TabIndex = 0;
            // 
            // color_label
            // 
            this.color_label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.color_label.AutoSize = true;
            this.color_label.Location = new System.Drawing.Point(8, 12);
            this.color_label.Margin = new System.Windows.Forms.Padding(8, 12, 8, 0);
            this.color_label.Name = "color_label";
            this.color_label.Size = new System.Drawing.Size(83, 43);
            this.color_label.TabIndex = 0;
            this.color_label.Text = "Color:";
            // 
            // level_color_button
            // 
            this.level_color_button.Location = new System.Drawing.Point(99, 0);
            this.level_color_button.Margin = new System.Windows.Forms.Padding(0);
            this.level_color_button.Name = "level_color_button";
            this.level_color_button.Size = new System.Drawing.Size(61, 55);
            this.level_color_button.TabIndex = 1;
            this.level_color_button.UseVisualStyleBackColor = true;
            // 
            // color_pattern
            // 
            this.color_pattern.Location = new System.Drawing.Point(160, 0);
            this.color_pattern.Margin = new System.Windows.Forms.Padding(0);
            this.color_pattern.Name = "color_pattern";
            this.color_pattern.Size = new System.Drawing.Size(61, 55);
            this.color_pattern.TabIndex = 2;
            this.color_pattern.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.ColumnCount = 2;
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel10.Controls.Add(this.level_box, 1, 0);
            this.tableLayoutPanel10.Controls.Add(this.level_label, 0, 0);
            this.tableLayoutPanel10.Location = new System.Drawing.Point(221, 0);
            this.tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            this.tableLayoutPanel10.RowCount = 1;
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel10.Size = new System.Drawing.Size(272, 55);
            this.tableLayoutPanel10.TabIndex = 1;
            // 
            // level_box
            // 
            this.level_box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.level_box.FormattingEnabled = true;
            this.level_box.Location = new System.Drawing.Point(107, 0);
            this.level_box.Margin = new System.Windows.Forms.Padding(0);
            this.level_box.Name = "level_box";
            this.level_box.Size = new System.Drawing.Size(159, 39);
            this.level_box.TabIndex = 0;
            // 
            // level_label
            // 
            this.level_label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.level_label.AutoSize = true;
            this.level_label.Location = new System.Drawing.Point(8, 12);
            this.level_label.Margin = new System.Windows.Forms.Padding(8, 12, 0, 0);
            this.level_label.Name = "level_label";
            this.level_label.Size = new System.Drawing.Size(92, 43);
            this.level_label.TabIndex = 1;
            this.level_label.Text = "Level:";
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.ColumnCount = 3;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.71428F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.14286F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.14286F));
            this.tableLayoutPanel8.Controls.Add(this.check_smooth, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.check_out, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.checkBox1, 2, 0);
            this.tableLayoutPanel8.Location = new System.Drawing.Point(495, 0);
            this.tableLayoutPanel8.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 1;
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.Size = new System.Drawing.Size(549, 55);
            this.tableLayoutPanel8.TabIndex = 1;
            // 
            // check_smooth
            // 
            this.check_smooth.AutoSize = true;
            this.check_smooth.Location = new System.Drawing.Point(0, 7);
            this.check_smooth.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.check_smooth.Name = "check_smooth";
            this.check_smooth.Size = new System.Drawing.Size(151, 36);
            this.check_smooth.TabIndex = 0;
            this.check_smooth.Text = "Smooth";
            this.check_smooth.UseVisualStyleBackColor = true;
            // 
            // check_out
            // 
            this.check_out.AutoSize = true;
            this.check_out.Location = new System.Drawing.Point(174, 7);
            this.check_out.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.check_out.Name = "check_out";
            this.check_out.Size = new System.Drawing.Size(159, 36);
            this.check_out.TabIndex = 1;
            this.check_out.Text = "Outlines";
            this.check_out.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(361, 7);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(175, 36);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "grayscale";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // refreshgraph
            // 
            this.refreshgraph.Location = new System.Drawing.Point(0, 110);
            this.refreshgraph.Margin = new System.Windows.Forms.Padding(0);
            this.refreshgraph.Name = "refreshgraph";
            this.refreshgraph.Size = new System.Drawing.Size(1101, 55);
            this.refreshgraph.TabIndex = 8;
            this.refreshgraph.Text = "Refresh Graph";
            this.refreshgraph.UseVisualStyleBackColor = true;
            this.refreshgraph.Click += new System.EventHandler(this.Refreshgraph_Click);
            // 
            // ManualGatingDataView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "ManualGatingDataView";
            this.Size = new System.Drawing.Size(1101, 909);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.toolStrip5.ResumeLayout(false);
            this.toolStrip5.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.toolStrip6.ResumeLayout(false);
            this.toolStrip6.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStrip4.ResumeLayout(false);
            this.toolStrip4.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.subdetails1.ResumeLayout(false);
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.tableLayoutPanel10.ResumeLayout(false);
            this.tableLayoutPanel10.PerformLayout();
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ComboBox colorBox;
        private System.Windows.Forms.Button colorButton;
        private TableLayoutPanel tableLayoutPanel3;
        private ComboBox comboBoxgraph;
        private Button buttongraphrefresh;
        private TableLayoutPanel tableLayoutPanel4;
        private ComboBox xBox;
        private TableLayoutPanel tableLayoutPanel5;
        private ComboBox yBox;
        private Label label2;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel6;
        private TableLayoutPanel subdetails1;
        private TableLayoutPanel tableLayoutPanel9;
        private Label color_label;
        private Button level_color_button;
        private Button color_pattern;
        private TableLayoutPanel tableLayoutPanel10;
        private ComboBox level_box;
        private Label level_label;
        private TableLayoutPanel tableLayoutPanel8;
        private CheckBox check_smooth;
        private CheckBox check_out;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private BaseLib.Forms.Table.TableView pointsTableView;
        private ToolStrip toolStrip4;
        private ToolStripButton pointsSymbolColorButton;
        private ToolStripButton pointsSymbolTypeButton;
        private ToolStripButton pointsSymbolSizeButton;
        private ToolStripButton pointsShowLabelsButton;
        private ToolStripButton exportSelectionIndicateButton;
        private ToolStripButton exportSelectionReduceButton;
        private ToolStripButton exportCommonReduceMatrixButton;
        private TabPage tabPage2;
        private BaseLib.Forms.Table.TableView categoriesTableView;
        private ToolStrip toolStrip3;
        private ToolStripButton categoriesSymbolColorButton;
        private ToolStripButton categoriesSymbolTypeButton;
        private ToolStripButton categoriesSymbolSizeButton;
        private ToolStripButton categoriesShowLabelsButton;
        private ToolStripButton multipleColorsButton;
        private ToolStripButton multipleSymbolsButton;
        private TabPage tabPage3;
        private BaseLib.Forms.Table.TableView correlationsTableView;
        private ToolStrip toolStrip2;
        private ToolStripButton calculateButton;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private ToolStrip toolStrip5;
        private ToolStripButton drawPolygon;
        private ToolStripButton definePolygon;
        private ToolStripButton exportPolygonFromListButton;
        private ToolStripButton polygonPropertiesButton;
        private ToolStripButton loadPolygonFromFileButton;
        private ToolStripButton getPolygonFromClipboardButton;
        private ToolStripButton deletePolygonButton;
        public BaseLib.Forms.Table.TableView polygonSummaryTableView;
        private ToolStrip toolStrip6;
        private ToolStripButton appendPointButton;
        private ToolStripButton insertPointButton;
        private ToolStripButton editPointButton;
        private ToolStripButton deleteSelectedPointsButton;
        private ToolStripLabel polygonNameLabel;
        private ToolStripButton selectfromPolygon;
        public BaseLib.Forms.Table.TableView selectedPolygonTableView;
        private ComboBox ScaleX;
        private Button XTransform;
        private ComboBox ScaleY;
        private Button YTransform;
        private Button refreshgraph;
        private ToolStripButton prova;
        private ToolStripButton drawrectangle;
        private ToolStripButton drawquad;
        private ToolStripButton drawselection;
        private ToolStripButton drawquadreal;
        private CheckBox checkBox1;

    public ManualGatingDataView ScatterPlotDataPanel { get; set; }
    public ManualGatingControl PlotControl { get; set; }
        public CyTOFAxisMode AxisModeX { get; set; }
        public CyTOFAxisMode AxisModeY { get; set; }
        internal readonly BaseLib.Forms.ColorsForm colorsForm = new BaseLib.Forms.ColorsForm();
    }
}
