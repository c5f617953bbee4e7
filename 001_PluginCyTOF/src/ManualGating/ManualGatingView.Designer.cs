using System.ComponentModel;
using System.Windows.Forms;

namespace PluginCyTOF.ManualGating
{
	partial class ManualGatingView
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ManualGatingView));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.modeButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.zoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.configureButton = new System.Windows.Forms.ToolStripButton();
			this.zoomInButton = new System.Windows.Forms.ToolStripButton();
			this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
			this.zoomOutHorizButton = new System.Windows.Forms.ToolStripButton();
			this.zoomOutVertButton = new System.Windows.Forms.ToolStripButton();
			this.fullRangesButton = new System.Windows.Forms.ToolStripButton();
			this.exportImageButton = new System.Windows.Forms.ToolStripButton();
            this.refreshXAxis = new System.Windows.Forms.ToolStripButton();
            this.refreshYAxis = new System.Windows.Forms.ToolStripButton();
			this.mainView = new System.Windows.Forms.Panel();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();

			this.commonLabel = new ToolStripStatusLabel();
			this.xLabel = new ToolStripStatusLabel();
			this.ylabel = new ToolStripStatusLabel();
			this.totalLabel = new ToolStripStatusLabel();
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.modeButton,
			this.configureButton,
			this.zoomInButton,
			this.zoomOutButton,
			this.zoomOutHorizButton,
			this.zoomOutVertButton,
			this.fullRangesButton,
			this.exportImageButton,
            this.refreshXAxis,
            this.refreshYAxis});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(416, 27);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// modeButton
			// 
			this.modeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.modeButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.zoomMenuItem});
			this.modeButton.Image = ((System.Drawing.Image)(resources.GetObject("modeButton.Image")));
			this.modeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.modeButton.Name = "modeButton";
			this.modeButton.Size = new System.Drawing.Size(33, 24);
			this.modeButton.ToolTipText = "Mode";
			// 
			// zoomMenuItem
			// 
			this.zoomMenuItem.Name = "zoomMenuItem";
			this.zoomMenuItem.Size = new System.Drawing.Size(180, 22);
			this.zoomMenuItem.Text = "Zoom";
			// 
			// configureButton
			// 
			this.configureButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.configureButton.Image = ((System.Drawing.Image)(resources.GetObject("configureButton.Image")));
			this.configureButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.configureButton.Name = "configureButton";
			this.configureButton.Size = new System.Drawing.Size(24, 24);
			this.configureButton.ToolTipText = "Configure";
			// 
			// zoomInButton
			// 
			this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.zoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("zoomInButton.Image")));
			this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.zoomInButton.Name = "zoomInButton";
			this.zoomInButton.Size = new System.Drawing.Size(24, 24);
			this.zoomInButton.ToolTipText = "Zoom in";
			// 
			// zoomOutButton
			// 
			this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.zoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("zoomOutButton.Image")));
			this.zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.zoomOutButton.Name = "zoomOutButton";
			this.zoomOutButton.Size = new System.Drawing.Size(24, 24);
			this.zoomOutButton.ToolTipText = "Zoom out";
			// 
			// zoomOutHorizButton
			// 
			this.zoomOutHorizButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.zoomOutHorizButton.Image = ((System.Drawing.Image)(resources.GetObject("zoomOutHorizButton.Image")));
			this.zoomOutHorizButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.zoomOutHorizButton.Name = "zoomOutHorizButton";
			this.zoomOutHorizButton.Size = new System.Drawing.Size(24, 24);
			this.zoomOutHorizButton.ToolTipText = "Zoom out horiz.";
			// 
			// zoomOutVertButton
			// 
			this.zoomOutVertButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.zoomOutVertButton.Image = ((System.Drawing.Image)(resources.GetObject("zoomOutVertButton.Image")));
			this.zoomOutVertButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.zoomOutVertButton.Name = "zoomOutVertButton";
			this.zoomOutVertButton.Size = new System.Drawing.Size(24, 24);
			this.zoomOutVertButton.ToolTipText = "Zoom out vert.";
			// 
			// fullRangesButton
			// 
			this.fullRangesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.fullRangesButton.Image = ((System.Drawing.Image)(resources.GetObject("fullRangesButton.Image")));
			this.fullRangesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.fullRangesButton.Name = "fullRangesButton";
			this.fullRangesButton.Size = new System.Drawing.Size(24, 24);
			this.fullRangesButton.ToolTipText = "Full ranges";
			// 
			// exportImageButton
			// 
			this.exportImageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportImageButton.Image = ((System.Drawing.Image)(resources.GetObject("exportImageButton.Image")));
			this.exportImageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportImageButton.Name = "exportImageButton";
			this.exportImageButton.Size = new System.Drawing.Size(24, 24);
            this.exportImageButton.ToolTipText = "Export image";
            // 
            // refreshXAxis
            // 
            this.refreshXAxis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshXAxis.Image = ((System.Drawing.Image)(resources.GetObject("refreshXAxis.Image")));
            this.refreshXAxis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshXAxis.Name = "refreshXAxis";
            this.refreshXAxis.Size = new System.Drawing.Size(24, 24);
            this.refreshXAxis.Text = "Custom X";
            this.refreshXAxis.Visible = false;
            // 
            // refreshYAxis
            // 
            this.refreshYAxis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshYAxis.Image = ((System.Drawing.Image)(resources.GetObject("refreshYAxis.Image")));
            this.refreshYAxis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshYAxis.Name = "refreshYAxis";
            this.refreshYAxis.Size = new System.Drawing.Size(24, 24);
            this.refreshYAxis.Text = "Custom Y";
            this.refreshYAxis.Visible = false;
			// 
			// mainView
			// 
			this.mainView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainView.Location = new System.Drawing.Point(0, 27);
			this.mainView.Margin = new System.Windows.Forms.Padding(0);
			this.mainView.Name = "mainView";
			this.mainView.Size = new System.Drawing.Size(416, 343);
			this.mainView.TabIndex = 1;

			// statusStrip1
			this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.commonLabel,
			this.xLabel,
			this.ylabel,
			this.totalLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 370);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(416, 22);
			this.statusStrip1.TabIndex = 0;
			this.statusStrip1.Text = "statusStrip1";

			// label
			// 
			this.commonLabel.Name = "commonLabel";
			this.commonLabel.Size = new System.Drawing.Size(0, 17);

			// label
			// 
			this.xLabel.Name = "xLabel";
			this.xLabel.Size = new System.Drawing.Size(0, 17);

			// 
			// label
			// 
			this.ylabel.Name = "ylabel";
			this.ylabel.Size = new System.Drawing.Size(0, 17);

			// 
			// label
			// 
			this.totalLabel.Name = "totalLabel";
			this.totalLabel.Size = new System.Drawing.Size(0, 17);

			// 
			// ManualGatingView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mainView);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Name = "ManualGatingView";
			this.Size = new System.Drawing.Size(416, 392);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();

			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private ToolStrip toolStrip1;
		private Panel mainView;
		private ToolStripDropDownButton modeButton;
		private ToolStripButton configureButton;
		private ToolStripButton zoomInButton;
		private ToolStripButton zoomOutButton;
		private ToolStripButton zoomOutHorizButton;
		private ToolStripButton zoomOutVertButton;
		private ToolStripButton fullRangesButton;
		private ToolStripButton exportImageButton;
		private ToolStripMenuItem zoomMenuItem;
		internal readonly ToolStripButton removeDataLayerButton;
		private StatusStrip statusStrip1;
        private ToolStripButton refreshXAxis;
        private ToolStripButton refreshYAxis;
        private ToolStripStatusLabel commonLabel;
		private ToolStripStatusLabel xLabel;
		private ToolStripStatusLabel ylabel;
		private ToolStripStatusLabel totalLabel;
	}
}
