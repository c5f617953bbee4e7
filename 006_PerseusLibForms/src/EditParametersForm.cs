/*
 * Dialog around a ParameterPanel. Setting Parameters fills the panel's controls, and OK asks the
 * panel to write them back. The form closes with OK only when the panel reports no error, while
 * Cancel closes it with DialogResult.Cancel.
 */
using System.Windows.Forms;
using BaseLib.Param;
using BaseLibS.Param;

namespace PerseusLib.Forms {
    /// <summary>
    /// Edits a copy of an activity node's parameters; OK writes the controls into it, and a value
    /// that does not parse keeps the form open.
    /// </summary>
    public class EditParametersForm : Form {
        private readonly ParameterPanel parameterPanel = new ParameterPanel {Dock = DockStyle.Fill};
        private Parameters parameters;

        public EditParametersForm() {
            Width = 700;
            Height = 500;
            // Manual placement puts the window at its Location property instead of centring it.
            StartPosition = FormStartPosition.Manual;
            var ok = new Button {Text = "OK", Dock = DockStyle.Right};
            var cancel = new Button {Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right};
            var buttons = new Panel {Dock = DockStyle.Bottom, Height = 30};
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(parameterPanel);
            Controls.Add(buttons);
            CancelButton = cancel;
            ok.Click += (sender, args) => {
                // A non-empty error text is shown and the handler returns before setting
                // DialogResult, so the form stays open for a correction.
                var err = parameterPanel.SetParameters();
                if (!string.IsNullOrEmpty(err)) {
                    MessageBox.Show(err);
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            };
        }

        public Parameters Parameters {
            get => parameters;
            set {
                // The field is stored before Init, so the getter returns the same object the panel
                // was initialised with.
                parameters = value;
                parameterPanel.Init(value);
            }
        }
    }
}
