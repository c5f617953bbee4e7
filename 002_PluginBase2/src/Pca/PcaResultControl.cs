using System;
using System.Windows.Forms;
using BaseLib.Forms.Table;

namespace PluginBase2.Pca {
    /// <summary>
    /// The window of a PcaResult: the components in a 1, 2 and 3 dimensional viewer, each with a
    /// choice of the components on its axes, the enrichment table and the principal component
    /// analysis the components were separated from.
    /// </summary>
    public class PcaResultControl : UserControl {
        public PcaResultControl(PcaResult result) {
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(CreateViewerPage(result, 1));
            tabs.TabPages.Add(CreateViewerPage(result, 2));
            tabs.TabPages.Add(CreateViewerPage(result, 3));
            tabs.TabPages.Add(CreateTablePage("Enrichment", new TableView { TableModel = result.CreateEnrichmentTable() }));
            tabs.TabPages.Add(CreateTablePage("Principal components",
                new TableView { TableModel = result.CreatePrincipalComponentTable() }));
            tabs.TabPages.Add(CreateTablePage("Covariance", new TableView { TableModel = result.CreateCovarianceTable() }));
            Controls.Add(tabs);
        }

        private static TabPage CreateTablePage(string text, TableView view) {
            TabPage page = new TabPage(text);
            view.Dock = DockStyle.Fill;
            page.Controls.Add(view);
            return page;
        }

        /// <summary>
        /// A viewer of the given dimension with one component choice per axis above it; the axes
        /// start on the first components.
        /// </summary>
        private static TabPage CreateViewerPage(PcaResult result, int dimension) {
            TabPage page = new TabPage(dimension + "D");
            ComponentPlot plot = new ComponentPlot(result.components, dimension) { Dock = DockStyle.Fill };
            FlowLayoutPanel choices = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            string[] axisNames = { "x", "y", "z" };
            string[] names = new string[result.ComponentCount];
            for (int i = 0; i < names.Length; i++) {
                names[i] = result.GetComponentName(i);
            }
            for (int a = 0; a < dimension; a++) {
                int axis = a;
                ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
                box.Items.AddRange(names);
                if (names.Length > 0) {
                    box.SelectedIndex = Math.Min(axis, names.Length - 1);
                    plot.SetAxis(axis, box.SelectedIndex, names[box.SelectedIndex]);
                }
                box.SelectedIndexChanged += (s, e) => plot.SetAxis(axis, box.SelectedIndex, names[box.SelectedIndex]);
                choices.Controls.Add(new Label { Text = axisNames[axis] + ":", AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
                choices.Controls.Add(box);
            }
            if (dimension == 3) {
                choices.Controls.Add(new Label {
                    Text = "Drag with the mouse to rotate.", AutoSize = true, Margin = new Padding(12, 7, 0, 0)
                });
            }
            page.Controls.Add(plot);
            page.Controls.Add(choices);
            return page;
        }
    }
}
