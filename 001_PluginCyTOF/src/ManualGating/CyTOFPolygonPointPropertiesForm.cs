/*
 * Shows a fixed-size modal dialog whose three text boxes are preset from the given x, y and label.
 * OK parses both coordinate boxes with Parser.TryDouble. Only when both parse does it store them
 * in X and Y and close with DialogResult.OK; otherwise it shows a message and stays open.
 */
using System.Drawing;
using System.Windows.Forms;
using BaseLibS.Util;

namespace PluginCyTOF.ManualGating{
	/// <summary>The dialog that edits a vertex of a gate: its coordinates and label, held in X, Y and Label after OK.</summary>
	public class CyTOFPolygonPointPropertiesForm : Form{
		private readonly TextBox xBox;
		private readonly TextBox yBox;
		private readonly TextBox labelBox;

		public CyTOFPolygonPointPropertiesForm(double x, double y, string label){
			Text = "Point properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 125);
			// The boxes show the incoming values, but the X and Y properties stay 0 until OK
			// succeeds.
			xBox = new TextBox{Text = x.ToString(), Location = new Point(70, 8), Width = 180};
			yBox = new TextBox{Text = y.ToString(), Location = new Point(70, 36), Width = 180};
			labelBox = new TextBox{Text = label, Location = new Point(70, 64), Width = 180};
			Button okButton = new Button{Text = "OK", Location = new Point(94, 94), Width = 75};
			// OK has no DialogResult of its own, so only setting DialogResult here closes the
			// modal dialog. A failed parse therefore leaves the dialog open for correction.
			okButton.Click += (sender, e) => {
				if (Parser.TryDouble(xBox.Text, out double a) && Parser.TryDouble(yBox.Text, out double b)){
					X = a;
					Y = b;
					DialogResult = DialogResult.OK;
				} else{
					MessageBox.Show("Please enter two numbers.");
				}
			};
			Button cancelButton = new Button{Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 94), Width = 75};
			Controls.Add(new Label{Text = "x:", Location = new Point(10, 11), Width = 55});
			Controls.Add(new Label{Text = "y:", Location = new Point(10, 39), Width = 55});
			Controls.Add(new Label{Text = "Label:", Location = new Point(10, 67), Width = 55});
			Controls.Add(xBox);
			Controls.Add(yBox);
			Controls.Add(labelBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public double X{ get; private set; }
		public double Y{ get; private set; }
		/// <summary>
		/// Reads the box at the time of the call, so it returns whatever text is there, also after
		/// Cancel.
		/// </summary>
		public string Label => labelBox.Text;
	}
}
