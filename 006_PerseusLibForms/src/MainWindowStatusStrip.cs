using System.Windows.Forms;

namespace PerseusLib.Forms {
    /// <summary>The status line of the main window: status text, progress of the run, version.</summary>
    public class MainWindowStatusStrip : StatusStrip {
        internal readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel {Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft};
        internal readonly ToolStripProgressBar progressBar = new ToolStripProgressBar {Minimum = 0, Maximum = 100};
        internal readonly ToolStripStatusLabel versionLabel = new ToolStripStatusLabel();

        public MainWindowStatusStrip() {
            Items.AddRange(new ToolStripItem[] {statusLabel, progressBar, versionLabel});
        }
    }

    /// <summary>The tab control of further panels of the main window (advanced build).</summary>
    public class MainWindowControlTabs : TabControl {
    }
}
