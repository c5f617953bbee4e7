/*
 * Builds a fixed-size dialog with a drop-down filled from SymbolType.allNames and OK and Cancel
 * buttons. After OK, the caller reads the chosen position in that list.
 */
using System.Drawing;
using System.Windows.Forms;
using BaseLibS.Symbol;

namespace BaseLib.Query{
	/// <summary>A small dialog asking for one of the symbol types; SymbolTypeIndex holds its index in SymbolType.allSymbols after OK.</summary>
	public class SymbolTypeQueryForm : Form{
		private readonly ComboBox comboBox;

		public SymbolTypeQueryForm(){
			Text = "Symbol type";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(240, 70);
			// DropDownList lets the user pick only listed entries, so the selected index always
			// points into allNames.
			comboBox = new ComboBox{DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 10), Width = 220};
			comboBox.Items.AddRange(SymbolType.allNames);
			// Preselecting the first entry makes the result 0 rather than -1 when the user
			// confirms without choosing; this line throws if allNames is empty.
			comboBox.SelectedIndex = 0;
			Button okButton = new Button{Text = "OK", DialogResult = DialogResult.OK, Location = new Point(74, 40), Width = 75};
			Button cancelButton = new Button{
				Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(155, 40), Width = 75
			};
			Controls.Add(comboBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public int SymbolTypeIndex => comboBox.SelectedIndex;
	}
}
