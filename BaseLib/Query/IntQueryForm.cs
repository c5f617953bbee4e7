/*
 * Builds a fixed-size dialog with one spin box and OK and Cancel buttons. The caller shows it,
 * checks the DialogResult the buttons set, and then reads Value from the spin box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BaseLib.Query{
	/// <summary>A small dialog asking for a whole number between min and max; Value holds it after OK.</summary>
	public class IntQueryForm : Form{
		private readonly NumericUpDown numericUpDown;

		public IntQueryForm(int value, int min, int max){
			Text = "Enter number";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(240, 70);
			// The start value is clamped into [min, max] first, because a NumericUpDown rejects a
			// Value outside its range: value 12 with range 0..10 starts at 10.
			numericUpDown = new NumericUpDown{
				Minimum = min, Maximum = max, Value = System.Math.Max(min, System.Math.Min(max, value)),
				Location = new Point(10, 10), Width = 220
			};
			Button okButton = new Button{Text = "OK", DialogResult = DialogResult.OK, Location = new Point(74, 40), Width = 75};
			Button cancelButton = new Button{
				Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(155, 40), Width = 75
			};
			Controls.Add(numericUpDown);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			// Enter and Escape close the dialog through these buttons, with OK and Cancel as the
			// results.
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public int Value => (int) numericUpDown.Value;
	}
}
