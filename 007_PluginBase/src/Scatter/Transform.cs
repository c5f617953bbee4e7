/*
 * A modal dialog that asks for a new minimum and maximum of an axis, starting from the given
 * values and headed by the label. OK ends it only when both entries are numbers with the minimum
 * below the maximum; MinValue and MaxValue then hold them and otherwise stay 0.
 */
using System.Drawing;
using System.Windows.Forms;
using BaseLibS.Util;

namespace PluginBase.Scatter{
	/// <summary>
	/// The dialog that edits the range of an axis of a scatter plot: it shows the axis title and
	/// asks for the minimum and the maximum; MinValue and MaxValue hold them after OK.
	/// </summary>
	public class Transform : Form{
		private readonly TextBox minBox;
		private readonly TextBox maxBox;

		public Transform(string label, double min, double max){
			Text = "Edit scale";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 120);
			minBox = new TextBox{Text = min.ToString(), Location = new Point(90, 32), Width = 160};
			maxBox = new TextBox{Text = max.ToString(), Location = new Point(90, 60), Width = 160};
			Button okButton = new Button{Text = "OK", Location = new Point(94, 90), Width = 75};
			okButton.Click += (sender, args) => {
				// Equal entries, such as 5 and 5, are refused too, so the dialog never returns an
				// empty range.
				if (Parser.TryDouble(minBox.Text, out double a) && Parser.TryDouble(maxBox.Text, out double b) && a < b){
					MinValue = a;
					MaxValue = b;
					DialogResult = DialogResult.OK;
				} else{
					// No DialogResult is set here, so the dialog stays open and the entries can be
					// corrected.
					MessageBox.Show("Please enter two numbers, the minimum below the maximum.");
				}
			};
			Button cancelButton = new Button{Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 90), Width = 75};
			Controls.Add(new Label{Text = label, Location = new Point(10, 8), Width = 240});
			Controls.Add(new Label{Text = "Minimum:", Location = new Point(10, 35), Width = 75});
			Controls.Add(new Label{Text = "Maximum:", Location = new Point(10, 63), Width = 75});
			Controls.Add(minBox);
			Controls.Add(maxBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			// Enter runs the same check as clicking OK, and Escape acts like Cancel.
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public double MinValue{ get; private set; }
		public double MaxValue{ get; private set; }
	}
}
