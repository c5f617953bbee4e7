namespace PluginCyTOF.ManualGating {
    partial class ManualGatingControl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualGatingControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.scatterPlotView = new PluginCyTOF.ManualGating.ManualGatingView();
            this.dataTabControl = new System.Windows.Forms.TabControl();
            this.panel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.panel);
            this.splitContainer1.Panel1.Controls.Add(this.scatterPlotView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataTabControl);
            this.splitContainer1.Size = new System.Drawing.Size(670, 463);
            this.splitContainer1.SplitterDistance = 401;
            this.splitContainer1.TabIndex = 0;
            // 
            // scatterPlotView
            // 
            this.scatterPlotView.AxisModeX = PluginCyTOF.ManualGating.CyTOFAxisMode.Linear;
            this.scatterPlotView.AxisModeY = PluginCyTOF.ManualGating.CyTOFAxisMode.Linear;
            this.scatterPlotView.ColorLabel = null;
            this.scatterPlotView.ColorMax = double.NaN;
            this.scatterPlotView.ColorMin = double.NaN;
            this.scatterPlotView.ColorValues = null;
            this.scatterPlotView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scatterPlotView.Labels = null;
            this.scatterPlotView.Location = new System.Drawing.Point(0, 0);
            this.scatterPlotView.Margin = new System.Windows.Forms.Padding(0);
            this.scatterPlotView.Name = "scatterPlotView";
            this.scatterPlotView.PlotControl = null;
            this.scatterPlotView.ScatterPlotControl = null;
            this.scatterPlotView.ScatterPlotDataPanel = null;
            this.scatterPlotView.Selection = new int[0];
            this.scatterPlotView.SelectionColor = BaseLibS.Drawing.Color2.Red;
            this.scatterPlotView.Size = new System.Drawing.Size(401, 463);
            this.scatterPlotView.TabIndex = 0;
            this.scatterPlotView.XLabel = "x";
            this.scatterPlotView.XValues = null;
            this.scatterPlotView.YLabel = "y";
            this.scatterPlotView.YValues = null;
            this.scatterPlotView.ZLabel = "y";
            // 
            // dataTabControl
            // 
            this.dataTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataTabControl.Location = new System.Drawing.Point(0, 0);
            this.dataTabControl.Margin = new System.Windows.Forms.Padding(0);
            this.dataTabControl.Name = "dataTabControl";
            this.dataTabControl.SelectedIndex = 0;
            this.dataTabControl.Size = new System.Drawing.Size(265, 463);
            this.dataTabControl.TabIndex = 0;

            // 
            // panel
            //
            this.panel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.panel.Image = ((System.Drawing.Image)(resources.GetObject("panel.Image")));
            this.panel.Location = new System.Drawing.Point(378, 440);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(23, 23);
            this.panel.TabIndex = 1;
            this.panel.UseVisualStyleBackColor = true;
            // 
            // ManualGatingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ManualGatingControl";
            this.Size = new System.Drawing.Size(670, 463);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        internal ManualGatingView scatterPlotView;
        private System.Windows.Forms.TabControl dataTabControl;
        private System.Windows.Forms.Button panel;
    }
}
