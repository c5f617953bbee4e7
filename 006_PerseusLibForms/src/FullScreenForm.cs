using System;
using System.Windows.Forms;

namespace PerseusLib.Forms {
    /// <summary>
    /// Shows one data page maximised. Closing it (the window's close box or Escape) runs close,
    /// which gives the page back to its tab.
    /// </summary>
    public class FullScreenForm : Form {
        public readonly Panel panel1 = new Panel {Dock = DockStyle.Fill};
        public Action close;
        private bool closed;

        public FullScreenForm() {
            // The screen's size too, for desktops whose window manager does not maximise.
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            WindowState = FormWindowState.Maximized;
            KeyPreview = true;
            Controls.Add(panel1);
            KeyDown += (sender, e) => {
                if (e.KeyCode == Keys.Escape) {
                    Close();
                }
            };
            FormClosing += (sender, e) => {
                if (closed) {
                    return;
                }
                closed = true;
                close?.Invoke();
            };
        }
    }
}
