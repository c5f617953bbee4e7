/*
 * Builds a fixed-size dialog with one text box pre-filled with the given text and OK and Cancel
 * buttons; once it closes with OK, the caller reads the edited text from Value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BaseLib.Query{
	/// <summary>A small dialog asking for one line of text; Value holds the text after OK.</summary>
	public class StringQueryForm : Form{
		private readonly TextBox textBox;

		public StringQueryForm(string value){
			Text = "Enter text";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			ClientSize = new Size(320, 70);
			textBox = new TextBox{Text = value, Location = new Point(10, 10), Width = 300};
			Button okButton = new Button{Text = "OK", DialogResult = DialogResult.OK, Location = new Point(154, 40), Width = 75};
			Button cancelButton = new Button{
				Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 40), Width = 75
			};
			Controls.Add(textBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			// Enter accepts and Escape cancels, and each closes the dialog with its button's
			// DialogResult.
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// Value reads the box directly, so it can be read after either button; only the
		/// DialogResult tells OK from Cancel.
		/// </summary>
		public string Value => textBox.Text;
	}
}
