using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using PluginBase.Properties;

namespace PluginBase.Histo {
    partial class HistogramControl {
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
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "panel")]
        private Button panel;
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(HistogramControl));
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
            this.panel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.leftPanel.SuspendLayout();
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
            this.splitContainer1.Size = new System.Drawing.Size(646, 371);
            this.splitContainer1.SplitterDistance = 382;
            this.splitContainer1.TabIndex = 0;
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.panel);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftPanel.Location = new System.Drawing.Point(0, 25);
            this.leftPanel.Margin = new System.Windows.Forms.Padding(0);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(382, 346);
            this.leftPanel.TabIndex = 1;
            // 
            // toolStrip1
            // 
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
            this.toolStrip1.Size = new System.Drawing.Size(382, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // propertiesButton
            // 
            this.propertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.propertiesButton.Image = ((System.Drawing.Image)(resources.GetObject("propertiesButton.Image")));
            this.propertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.Size = new System.Drawing.Size(23, 22);
            this.propertiesButton.ToolTipText = "Properties";
            // 
            // logarithmicButton
            // 
            this.logarithmicButton.CheckOnClick = true;
            this.logarithmicButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.logarithmicButton.Image = ((System.Drawing.Image)(resources.GetObject("logarithmicButton.Image")));
            this.logarithmicButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.logarithmicButton.Name = "logarithmicButton";
            this.logarithmicButton.Size = new System.Drawing.Size(23, 22);
            this.logarithmicButton.ToolTipText = "Logarithmic";
            // 
            // numberOfColumnsButton
            // 
            this.numberOfColumnsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.numberOfColumnsButton.Image = ((System.Drawing.Image)(resources.GetObject("numberOfColumnsButton.Image")));
            this.numberOfColumnsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.numberOfColumnsButton.Name = "numberOfColumnsButton";
            this.numberOfColumnsButton.Size = new System.Drawing.Size(23, 22);
            this.numberOfColumnsButton.ToolTipText = "Number of columns";
            // 
            // fitWidthButton
            // 
            this.fitWidthButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fitWidthButton.Image = ((System.Drawing.Image)(resources.GetObject("fitWidthButton.Image")));
            this.fitWidthButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fitWidthButton.Name = "fitWidthButton";
            this.fitWidthButton.Size = new System.Drawing.Size(23, 22);
            this.fitWidthButton.ToolTipText = "Fit width";
            // 
            // fitHeightButton
            // 
            this.fitHeightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fitHeightButton.Image = ((System.Drawing.Image)(resources.GetObject("fitHeightButton.Image")));
            this.fitHeightButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fitHeightButton.Name = "fitHeightButton";
            this.fitHeightButton.Size = new System.Drawing.Size(23, 22);
            this.fitHeightButton.ToolTipText = "Fit height";
            // 
            // exportMatrixButton
            // 
            this.exportMatrixButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportMatrixButton.Image = ((System.Drawing.Image)(resources.GetObject("exportMatrixButton.Image")));
            this.exportMatrixButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportMatrixButton.Name = "exportMatrixButton";
            this.exportMatrixButton.Size = new System.Drawing.Size(23, 22);
            this.exportMatrixButton.ToolTipText = "Export to matrix";
            // 
            // exportImageButton
            // 
            this.exportImageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportImageButton.Image = ((System.Drawing.Image)(resources.GetObject("exportImageButton.Image")));
            this.exportImageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportImageButton.Name = "exportImageButton";
            this.exportImageButton.Size = new System.Drawing.Size(23, 22);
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
            this.tabControl1.Size = new System.Drawing.Size(260, 371);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pointsTableView);
            this.tabPage1.Controls.Add(this.toolStrip2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(252, 345);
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
            this.pointsTableView.Size = new System.Drawing.Size(246, 314);
            this.pointsTableView.Sortable = true;
            this.pointsTableView.TabIndex = 4;
            this.pointsTableView.TableModel = null;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fillColorButton,
            this.borderColorButton,
            this.selectionFillColorButton,
            this.selectionBorderColorButton,
            this.imputationComboBox});
            this.toolStrip2.Location = new System.Drawing.Point(3, 3);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(246, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // fillColorButton
            // 
            this.fillColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fillColorButton.Image = ((System.Drawing.Image)(resources.GetObject("fillColorButton.Image")));
            this.fillColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fillColorButton.Name = "fillColorButton";
            this.fillColorButton.Size = new System.Drawing.Size(23, 22);
            this.fillColorButton.ToolTipText = "Fill color";
            // 
            // borderColorButton
            // 
            this.borderColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.borderColorButton.Image = ((System.Drawing.Image)(resources.GetObject("borderColorButton.Image")));
            this.borderColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.borderColorButton.Name = "borderColorButton";
            this.borderColorButton.Size = new System.Drawing.Size(23, 22);
            this.borderColorButton.ToolTipText = "Border color";
            // 
            // selectionFillColorButton
            // 
            this.selectionFillColorButton.BackColor = System.Drawing.Color.Red;
            this.selectionFillColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectionFillColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectionFillColorButton.Name = "selectionFillColorButton";
            this.selectionFillColorButton.Size = new System.Drawing.Size(23, 22);
            this.selectionFillColorButton.ToolTipText = "Selection fill color";
            // 
            // selectionBorderColorButton
            // 
            this.selectionBorderColorButton.BackColor = System.Drawing.Color.Orange;
            this.selectionBorderColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectionBorderColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectionBorderColorButton.Name = "selectionBorderColorButton";
            this.selectionBorderColorButton.Size = new System.Drawing.Size(23, 22);
            this.selectionBorderColorButton.ToolTipText = "Selection border color";
            // 
            // imputationComboBox
            // 
            this.imputationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.imputationComboBox.Name = "imputationComboBox";
            this.imputationComboBox.Size = new System.Drawing.Size(121, 25);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.categoriesTableView);
            this.tabPage2.Controls.Add(this.toolStrip3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(252, 345);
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
            this.categoriesTableView.Size = new System.Drawing.Size(246, 314);
            this.categoriesTableView.Sortable = true;
            this.categoriesTableView.TabIndex = 4;
            this.categoriesTableView.TableModel = null;
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeFillColorCategoriesButton,
            this.changeBorderColorCategoriesButton,
            this.multipleColorsButton});
            this.toolStrip3.Location = new System.Drawing.Point(3, 3);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(246, 25);
            this.toolStrip3.TabIndex = 0;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // changeFillColorCategoriesButton
            // 
            this.changeFillColorCategoriesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeFillColorCategoriesButton.Image = ((System.Drawing.Image)(resources.GetObject("changeFillColorCategoriesButton.Image")));
            this.changeFillColorCategoriesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.changeFillColorCategoriesButton.Name = "changeFillColorCategoriesButton";
            this.changeFillColorCategoriesButton.Size = new System.Drawing.Size(23, 22);
            this.changeFillColorCategoriesButton.ToolTipText = "Fill color";
            // 
            // changeBorderColorCategoriesButton
            // 
            this.changeBorderColorCategoriesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.changeBorderColorCategoriesButton.Image = ((System.Drawing.Image)(resources.GetObject("changeBorderColorCategoriesButton.Image")));
            this.changeBorderColorCategoriesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.changeBorderColorCategoriesButton.Name = "changeBorderColorCategoriesButton";
            this.changeBorderColorCategoriesButton.Size = new System.Drawing.Size(23, 22);
            this.changeBorderColorCategoriesButton.ToolTipText = "Border color";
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
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.Image = global::PluginBase.Properties.Resources.hide;
            this.panel.Location = new System.Drawing.Point(359, 323);
            this.panel.Margin = new System.Windows.Forms.Padding(0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(23, 23);
            this.panel.TabIndex = 0;
            this.panel.UseVisualStyleBackColor = true;
            // 
            // HistogramControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "HistogramControl";
            this.Size = new System.Drawing.Size(646, 371);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.leftPanel.ResumeLayout(false);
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
