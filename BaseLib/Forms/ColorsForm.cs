/*
 * Edits one ColorScale that the form owns and keeps for its whole life. Each time the form is
 * shown, the fields are reloaded from the scale. OK checks the two numbers and writes all four
 * settings back before closing. Cancel closes and leaves the scale untouched. The preview strip is
 * drawn pixel by pixel from the scale's relative colours.
 */
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Util;

namespace BaseLib.Forms{
	/// <summary>
	/// The dialog of a colour scale: shows its colours from Min to Max and lets the user set the
	/// range, lock it and choose a logarithmic scale. The dialog is kept and shown again.
	/// </summary>
	public class ColorsForm : Form{
		/// <summary>
		/// The form owns this scale, so callers read and configure it through this property and it
		/// outlives each showing.
		/// </summary>
		public ColorScale ColorScale{ get; } = new ColorScale();
		private readonly Panel strip;
		private readonly TextBox minBox;
		private readonly TextBox maxBox;
		private readonly CheckBox lockBox;
		private readonly CheckBox logBox;

		public ColorsForm(){
			Text = "Colors";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 150);
			strip = new Panel{Location = new Point(10, 10), Size = new Size(280, 24), BorderStyle = BorderStyle.FixedSingle};
			strip.Paint += (sender, e) => {
				for (int x = 0; x < strip.Width; x++){
					// Dividing by Width - 1 maps the first column to 0 and the last to 1: with a
					// width of 280, column 279 gives 1. The strip ignores Min, Max and
					// IsLogarithmic.
					using (Pen pen = new Pen(ColorScale.GetColorAt(x / (double) (strip.Width - 1)).ToColor())){
						e.Graphics.DrawLine(pen, x, 0, x, strip.Height);
					}
				}
			};
			minBox = new TextBox{Location = new Point(80, 42), Width = 80};
			maxBox = new TextBox{Location = new Point(80, 68), Width = 80};
			lockBox = new CheckBox{Text = "Lock range", Location = new Point(180, 42), Width = 110};
			logBox = new CheckBox{Text = "Logarithmic", Location = new Point(180, 68), Width = 110};
			Button okButton = new Button{Text = "OK", Location = new Point(134, 110), Width = 75};
			okButton.Click += (sender, e) => {
				// Equal bounds are rejected too, because min must be strictly below max. A
				// rejected entry keeps the dialog open.
				if (!Parser.TryDouble(minBox.Text, out double min) || !Parser.TryDouble(maxBox.Text, out double max) || min >= max){
					MessageBox.Show("Please enter two numbers, the minimum below the maximum.");
					return;
				}
				// IsLogarithmic is set before Min and Max because only those two setters raise
				// OnColorChange, so any handler already sees the new scale type.
				ColorScale.IsLogarithmic = logBox.Checked;
				ColorScale.Min = min;
				ColorScale.Max = max;
				ColorScale.Locked = lockBox.Checked;
				// Setting DialogResult closes the modal dialog with OK.
				DialogResult = DialogResult.OK;
			};
			// This button's preset DialogResult closes the dialog without writing anything to the
			// scale.
			Button cancelButton = new Button{Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 110), Width = 75};
			Controls.Add(strip);
			Controls.Add(new Label{Text = "Minimum:", Location = new Point(10, 45), Width = 70});
			Controls.Add(new Label{Text = "Maximum:", Location = new Point(10, 71), Width = 70});
			Controls.Add(minBox);
			Controls.Add(maxBox);
			Controls.Add(lockBox);
			Controls.Add(logBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// Refilling here, rather than in the constructor, discards edits left over from a
		/// cancelled showing and picks up changes made to the scale in between.
		/// </summary>
		protected override void OnShown(System.EventArgs e){
			base.OnShown(e);
			minBox.Text = ColorScale.Min.ToString();
			maxBox.Text = ColorScale.Max.ToString();
			lockBox.Checked = ColorScale.Locked;
			logBox.Checked = ColorScale.IsLogarithmic;
			if (!string.IsNullOrEmpty(ColorScale.Text)){
				Text = "Colors: " + ColorScale.Text;
			}
		}
	}
}
