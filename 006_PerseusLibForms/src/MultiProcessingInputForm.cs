/*
 * Gathers named data inputs for an activity through one drop-down per input. A subclass's Init
 * works out the offered node names and the row count, then calls InitInputs. OK hides the form and
 * passes the chosen names to Continue, which each subclass hands to PerseusMainControl. Init must
 * run before the form is used, because it sets mainControl for Continue. A user's close only hides
 * the form, so the same instance can be initialised again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PerseusApi.Generic;
using PerseusLibS.Workflow;

namespace PerseusLib.Forms {
    /// <summary>
    /// Asks for the input data nodes of an activity over several data sets: one choice per input,
    /// filled with the selected nodes first. Clicking a node on the canvas while the form is open
    /// sets the focused input (SetInput).
    /// </summary>
    public abstract class DataInputForm : Form {
        private readonly TableLayoutPanel table = new TableLayoutPanel {Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true};
        private readonly List<ComboBox> inputs = new List<ComboBox>();
        private ComboBox focused;
        protected PerseusMainControl mainControl;

        protected DataInputForm() {
            Width = 500;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            var ok = new Button {Text = "OK", Dock = DockStyle.Right};
            var cancel = new Button {Text = "Cancel", Dock = DockStyle.Right};
            var buttons = new Panel {Dock = DockStyle.Bottom, Height = 30};
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(table);
            Controls.Add(buttons);
            ok.Click += (sender, args) => {
                // Empty picks of optional rows are dropped, so the array can be shorter than the
                // row count; the kept names stay in row order.
                var names = inputs.Select(c => c.SelectedItem as string).Where(s => !string.IsNullOrEmpty(s)).ToArray();
                Hide();
                Continue(names);
            };
            cancel.Click += (sender, args) => Hide();
            FormClosing += (sender, e) => {
                // Only a user's close is turned into hiding; other close reasons, such as the
                // application shutting down, still close the form.
                if (e.CloseReason == CloseReason.UserClosing) {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        protected abstract void Continue(string[] names);

        /// <summary>
        /// One row per input; rows past the required number may be left empty. The choices are
        /// the names of the data nodes on offer, the selected nodes filling the rows in order.
        /// </summary>
        protected void InitInputs(string[] inputNames, int required, string[] available, DataNode[] selected) {
            table.Controls.Clear();
            table.RowStyles.Clear();
            inputs.Clear();
            table.RowCount = inputNames.Length;
            for (var i = 0; i < inputNames.Length; i++) {
                var combo = new ComboBox {Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList};
                if (i >= required) {
                    // An optional row gets an empty first item, so index 0 there means no input.
                    combo.Items.Add("");
                }
                combo.Items.AddRange(available.Cast<object>().ToArray());
                var index = i < selected.Length ? combo.Items.IndexOf(selected[i].Name) : -1;
                // A row takes its selected node if it has one. Otherwise a required row takes the
                // node of its own position, capped at the last one, and an optional row takes the
                // empty item. With two required rows, one optional row, offered names A, B, C and
                // none selected, the rows pick A, B and the empty item; with node C selected
                // first, row one picks C.
                combo.SelectedIndex = index >= 0 ? index : (i >= required || available.Length == 0 ? 0 : Math.Min(i, available.Length - 1));
                // Remembers the row entered last, the one that SetInput fills.
                combo.Enter += (sender, args) => focused = (ComboBox) sender;
                table.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
                table.Controls.Add(new Label {Text = inputNames[i], Dock = DockStyle.Fill}, 0, i);
                table.Controls.Add(combo, 1, i);
                inputs.Add(combo);
            }
            // Until another row is entered, canvas clicks go to the first row.
            focused = inputs.FirstOrDefault();
        }

        public void SetInput(DataNode dataNode) {
            if (focused == null) {
                return;
            }
            // A name not among the row's choices, such as a node of another data type, leaves the
            // row unchanged.
            var index = focused.Items.IndexOf(dataNode.Name);
            if (index >= 0) {
                focused.SelectedIndex = index;
            }
        }
    }

    public class MultiProcessingInputForm : DataInputForm {
        private IMultiProcessing processing;
        private DataType type;

        public void Init(IMultiProcessing processing, DataType type, DataNode[] dataNodes, PerseusMainControl mainControl) {
            this.processing = processing;
            this.type = type;
            this.mainControl = mainControl;
            Text = processing.Name;
            // Offers only visible nodes of the processing's data type.
            var available = mainControl.WorkflowModel.nodes.OfType<DataNode>()
                .Where(n => n.DataType == type && n.status != DataNodeStatus.hidden).Select(n => n.Name).ToArray();
            // At least the minimum and at most the maximum number of inputs, otherwise one row per
            // offered node. With minimum 2, maximum 5 and three nodes there are 3 rows. With one
            // node there are 2 rows, and both required rows default to that node.
            var count = Math.Max(processing.MinNumInput, Math.Min(processing.MaxNumInput, available.Length));
            InitInputs(Enumerable.Range(0, count).Select(processing.GetInputName).ToArray(), processing.MinNumInput, available, dataNodes);
        }

        protected override void Continue(string[] names) {
            mainControl.ContinueMultiProcessing(processing, names, type);
        }
    }

    public class VisualizationInputForm : DataInputForm {
        private IVisualization visualization;

        public void Init(IVisualization visualization, DataNode[] dataNodes, PerseusMainControl mainControl) {
            this.visualization = visualization;
            this.mainControl = mainControl;
            Text = visualization.Name;
            var available = mainControl.WorkflowModel.nodes.OfType<DataNode>()
                .Where(n => n.status != DataNodeStatus.hidden).Select(n => n.Name).ToArray();
            // One row per visible node of any type and at least one row; only the first row is
            // required. Three nodes give rows "Data 1" to "Data 3".
            var count = Math.Max(1, available.Length);
            InitInputs(Enumerable.Range(1, count).Select(i => "Data " + i).ToArray(), 1, available, dataNodes);
        }

        protected override void Continue(string[] names) {
            mainControl.ContinueVisualization(visualization, names);
        }
    }
}
