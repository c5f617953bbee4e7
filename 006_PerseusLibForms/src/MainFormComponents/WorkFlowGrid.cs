/*
 * Builds a control with a toolbar docked along the top and an empty panel filling the rest, where
 * host code can place its own content. Each toolbar button's Click calls one matching public
 * EventHandler field, with this control as sender and null event arguments, so the host reacts by
 * assigning those fields. Two buttons are toggles, and their checked state is read through the
 * UseAlternativeNamesChecked and DropResults properties. The last four buttons are added to the
 * toolbar only if PerseusMainControl.reExecutable is true when the constructor runs.
 */
namespace PerseusLib.Forms.MainFormComponents {
    public class WorkFlowGrid : System.Windows.Forms.Control {
        /// <summary>
        /// Starts true because the button is created checked. CheckOnClick flips it on every click,
        /// so the value alternates with each press.
        /// </summary>
        public bool UseAlternativeNamesChecked {
            get => useAlternativeNamesButton.Checked;
        }

        private readonly System.Windows.Forms.ToolStripButton useAlternativeNamesButton;
        /// <summary>
        /// These are plain delegate fields, not events. Assigning one with = replaces any earlier
        /// handler, and outside code can also invoke it directly. A field left null makes its
        /// button do nothing, because every call uses ?.Invoke. Handlers always get null as the
        /// args, so they must not dereference it.
        /// </summary>
        public System.EventHandler reLayout;
        public System.EventHandler stop;
        public System.EventHandler removeNodes;
        public System.EventHandler completeDownstream;
        public System.EventHandler completeUpstream;
        public System.EventHandler exportGraphics;
        public System.EventHandler useAlternativeNames;
        public System.EventHandler editProperties;
        public System.EventHandler invalidateResults;
        public System.EventHandler editParameters;
        public System.EventHandler calculate;
        public System.EventHandler dropResults;
        /// <summary>
        /// Stored as a field, unlike most other buttons, which stay constructor locals, so that
        /// DropResults can read its Checked state after construction.
        /// </summary>
        private readonly System.Windows.Forms.ToolStripButton dropResultsButton;

        private readonly System.Windows.Forms.ToolStrip toolStrip = new System.Windows.Forms.ToolStrip() { Dock = System.Windows.Forms.DockStyle.Top };
        /// <summary>
        /// Public, so the host can add its content as children of this panel.
        /// </summary>
        public System.Windows.Forms.Panel workflowGrid = new System.Windows.Forms.Panel() { Dock = System.Windows.Forms.DockStyle.Fill };

        public WorkFlowGrid() {
            this.Controls.Add(this.toolStrip);
            // WinForms docks controls in reverse z-order. After these two Adds, the Fill panel
            // would be docked first and take the whole area, with the toolbar drawn over its top.
            // BringToFront moves the panel to the front of the z-order so the toolbar docks first
            // and the panel fills only the space left below it.
            this.Controls.Add(this.workflowGrid);
            this.workflowGrid.BringToFront();

            // Every button uses the same pattern: image-only display, magenta drawn as
            // transparent, a size of 23x22, and a tooltip as its only text.
            System.Windows.Forms.ToolStripButton relayoutButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.relayoutButton_Image,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "reLayoutButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Re-layout"
            };
            relayoutButton.Click += (sender, args) => { 
               // The sender is this control, not the button. Handlers therefore cannot tell
               // buttons apart by sender, and each field is tied to exactly one button.
               reLayout?.Invoke(this, null);
               };
            
            System.Windows.Forms.ToolStripButton stopButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.cancelButton_Image,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "stopButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Stop activity"
            };
             stopButton.Click += (sender, args) => { 
               stop?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton removeNodesButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.removeNodesButton_Image,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "removeNodesButton", Size = new System.Drawing.Size(23, 22),
                ToolTipText = "Remove selected nodes"
            };
             removeNodesButton.Click += (sender, args) => { 
               removeNodes?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton downstreamSelectionButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.downstreamSelectionButton_Image,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "completeDownstreamButton", Size = new System.Drawing.Size(23, 22),
                ToolTipText = "Complete selection downstream"
            };
             downstreamSelectionButton.Click += (sender, args) => { 
               completeDownstream?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton upstreamSelectionButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.upstreamSelectionButton_Image,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "completeUpstreamButton", Size = new System.Drawing.Size(23, 22),
                ToolTipText = "Complete selection upstream"
            };
             upstreamSelectionButton.Click += (sender, args) => { 
               completeUpstream?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton exportGraphicsButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.exportGraphicsButton_Image,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "exportGraphicsButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Export graphics"
            };
            exportGraphicsButton.Click += (sender, args) => { 
               exportGraphics?.Invoke(this, null);
               };

            this.useAlternativeNamesButton = new System.Windows.Forms.ToolStripButton() {
                Checked = true,
                CheckOnClick= true,
                CheckState = System.Windows.Forms.CheckState.Checked,
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.document,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "useAlternativeNamesButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Use alternative names"
            };
            // Drawing code reads UseAlternativeNamesChecked at paint time to pick up the new state.
            useAlternativeNamesButton.Click += (sender, args) => { 
               // Invalidate(true) also invalidates child controls, so the panel repaints too. It
               // only queues the repaint, so the useAlternativeNames handler below still runs
               // before any painting. ToolStripButton toggles Checked before it raises Click, so
               // both paint code and handler see the new value.
               this.Invalidate(true);
               useAlternativeNames?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton propertiesButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.propertiesButton,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "editPropertiesButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Edit properties"
            };
            propertiesButton.Click += (sender, args) => { 
               editProperties?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton invalidateResultsButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.danger_9_64,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "invalidateResultsButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Invalidate results"
            };
               invalidateResultsButton.Click += (sender, args) => { 
               invalidateResults?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton editParametersButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.document,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "editParametersButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Edit parameters"
            };
            editParametersButton.Click += (sender, args) => { 
               editParameters?.Invoke(this, null);
               };

            System.Windows.Forms.ToolStripButton calculateButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.calculate,
                ImageTransparentColor = System.Drawing.Color.Magenta, Name = "calculateButton",
                Size = new System.Drawing.Size(23, 22), ToolTipText = "Calculate"
            };
            calculateButton.Click += (sender, args) => { 
               calculate?.Invoke(this, null);
               };

            // Starts unchecked, and CheckOnClick makes it a toggle. Because the toggle happens
            // before Click is raised, DropResults already holds the new state when dropResults
            // runs.
            dropResultsButton = new System.Windows.Forms.ToolStripButton() {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image,
                Image = PerseusLib.Properties.Resources.blue,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "dropIntermediateResultsButton", Size = new System.Drawing.Size(23, 22),
                ToolTipText = "Drop intermediate results", CheckOnClick = true
            };
            dropResultsButton.Click += (sender, args) => { 
               dropResults?.Invoke(this, null);
               };

            // Images are scaled to 17x17 inside the 23x22 buttons.
            toolStrip.ImageScalingSize = new System.Drawing.Size(17, 17);
            // The array order is the left-to-right order on the toolbar. The conditional buttons
            // below are appended after propertiesButton.
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                relayoutButton, stopButton, removeNodesButton, downstreamSelectionButton, upstreamSelectionButton,
                exportGraphicsButton, useAlternativeNamesButton, propertiesButton
            });
                       

            // The static flag is read only once, here. Changing it later does not add or remove
            // buttons. When it is false, the four buttons are still created with their handlers
            // but never shown, so their fields are never invoked from the toolbar and DropResults
            // stays false.
            if (PerseusMainControl.reExecutable) {
                toolStrip.Items.Add(invalidateResultsButton);
                toolStrip.Items.Add(editParametersButton);
                toolStrip.Items.Add(calculateButton);
                toolStrip.Items.Add(dropResultsButton);
            }
        }

        /// <summary>
        /// Internal, unlike UseAlternativeNamesChecked, so it is visible only inside this assembly.
        /// It reflects the toggle state only while the button is actually shown.
        /// </summary>
        internal bool DropResults => dropResultsButton.Checked;
    }
}
