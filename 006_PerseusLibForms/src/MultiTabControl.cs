using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FloatingTabs;

namespace PerseusLib.Forms {
    /// <summary>
    /// The results area: one tab page per data set, each holding its DataMainControl. Pages can
    /// be dragged out into floating tab controls that share one list; every page in any of them
    /// counts.
    /// </summary>
    public class MultiTabControl {
        private readonly List<FloatingTabControl> floatingTabControls = new List<FloatingTabControl>();
        private FloatingTabControl lastSelected;

        /// <summary>Raised with the data control of a tab page that the user brings to the front.</summary>
        public event EventHandler<DataMainControl> selectionChanged;

        public MultiTabControl() {
            SelectedTabContol = new FloatingTabControl(floatingTabControls) {Dock = DockStyle.Fill};
            lastSelected = SelectedTabContol;
            Subscribe();
        }

        public FloatingTabControl SelectedTabContol { get; }

        public List<TabPage> AllTabPages => floatingTabControls.SelectMany(t => t.TabPages.Cast<TabPage>()).ToList();

        public List<DataMainControl> AllDataMainControls =>
            AllTabPages.Where(t => t.Controls.Count > 0).Select(t => t.Controls[0]).OfType<DataMainControl>().ToList();

        public bool HasChildControls => AllTabPages.Count > 0;

        /// <summary>The data control on the front page of the tab control used last.</summary>
        public DataMainControl ActiveChild {
            get {
                var tc = lastSelected != null && floatingTabControls.Contains(lastSelected) ? lastSelected : SelectedTabContol;
                var page = tc.SelectedTab ?? AllTabPages.FirstOrDefault();
                return page != null && page.Controls.Count > 0 ? page.Controls[0] as DataMainControl : null;
            }
        }

        public void AddControl(DataMainControl control, string title, Color color) {
            var page = new TabPage(title) {BackColor = color, Margin = new Padding(0), Padding = new Padding(0)};
            page.Controls.Add(control);
            SelectedTabContol.TabPages.Add(page);
            SelectedTabContol.SelectedTab = page;
            lastSelected = SelectedTabContol;
            Subscribe();
        }

        public void ActivateChild(DataMainControl control) {
            foreach (var tc in floatingTabControls) {
                foreach (TabPage page in tc.TabPages) {
                    if (page.Controls.Count > 0 && page.Controls[0] == control) {
                        tc.SelectedTab = page;
                        lastSelected = tc;
                        return;
                    }
                }
            }
        }

        public void RemoveControl(DataMainControl control) {
            foreach (var tc in floatingTabControls) {
                foreach (TabPage page in tc.TabPages) {
                    if (page.Controls.Count > 0 && page.Controls[0] == control) {
                        page.Controls.Remove(control);
                        tc.TabPages.Remove(page);
                        page.Dispose();
                        // Mono leaves a page that takes the removed one's index hidden.
                        tc.SelectedTab?.Show();
                        return;
                    }
                }
            }
        }

        public void Clear() {
            foreach (var tc in floatingTabControls) {
                foreach (TabPage page in tc.TabPages.Cast<TabPage>().ToArray()) {
                    tc.TabPages.Remove(page);
                    page.Dispose();
                }
            }
        }

        /// <summary>Tab controls torn out of the first one are picked up here too.</summary>
        private void Subscribe() {
            foreach (var tc in floatingTabControls) {
                tc.SelectedIndexChanged -= OnSelectedIndexChanged;
                tc.SelectedIndexChanged += OnSelectedIndexChanged;
                tc.ControlAdded -= OnPageAdded;
                tc.ControlAdded += OnPageAdded;
            }
        }

        private void OnPageAdded(object sender, ControlEventArgs e) {
            Subscribe();
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e) {
            lastSelected = (FloatingTabControl) sender;
            var page = lastSelected.SelectedTab;
            if (page != null && page.Controls.Count > 0 && page.Controls[0] is DataMainControl dmc) {
                selectionChanged?.Invoke(this, dmc);
            }
        }
    }
}
