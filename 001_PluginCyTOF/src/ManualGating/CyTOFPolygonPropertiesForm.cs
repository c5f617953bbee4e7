/*
 * Builds a fixed-size modal dialog with one labelled control per gate style setting, each preset
 * from the constructor's arguments, and exposes the edited values through read-only properties.
 * Most properties read their control at the time of the call. The two colours live in properties
 * that the colour buttons update through getter and setter delegates. The error bar size passes
 * straight through. OK and Cancel only set the dialog result and check nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Symbol;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// The dialog that edits a gate: its name, its line (colour, width, dash style as an index into
	/// DashStyles.allDashStyles), the symbols at its vertices (colour, type as an index into
	/// SymbolType.allSymbols, size; 0 draws none) and its error bars. The properties hold the
	/// values after OK; the error bar size is kept as given.
	/// </summary>
	public class CyTOFPolygonPropertiesForm : Form{
		private readonly TextBox nameBox;
		private readonly Button lineColorButton;
		private readonly NumericUpDown lineWidthBox;
		private readonly ComboBox lineStyleBox;
		private readonly Button symbolColorButton;
		private readonly ComboBox symbolTypeBox;
		private readonly NumericUpDown symbolSizeBox;
		private readonly CheckBox horizErrBox;
		private readonly CheckBox vertErrBox;
		private readonly NumericUpDown errLineWidthBox;

		public CyTOFPolygonPropertiesForm(string name, Color2 lineColor, int lineWidth, int lineStyle, Color2 symbolColor, int symbolType,
			int symbolSize, bool horizErr, bool vertErr, int errLineWidth, int errSize){
			Text = "Polygon properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 330);
			// The colours are set before ColorButton runs because it reads them at once for the
			// button's background.
			LineColor = lineColor;
			SymbolColor = symbolColor;
			ErrorBarSize = errSize;
			nameBox = new TextBox{Text = name};
			lineColorButton = ColorButton(() => LineColor, c => LineColor = c);
			// NumericUpDown throws ArgumentOutOfRangeException when Value lies outside
			// Minimum..Maximum. Line and error bar widths must therefore come in as 0..20 and
			// symbol sizes as 0..100.
			lineWidthBox = new NumericUpDown{Minimum = 0, Maximum = 20, Value = lineWidth};
			lineStyleBox = new ComboBox{DropDownStyle = ComboBoxStyle.DropDownList};
			foreach (DashStyle2 s in DashStyles.allDashStyles){
				lineStyleBox.Items.Add(s.ToString());
			}
			// The index must fall within the list just built from DashStyles.allDashStyles, or
			// setting SelectedIndex throws. LineStyle later returns the chosen position in that
			// same order.
			lineStyleBox.SelectedIndex = lineStyle;
			symbolColorButton = ColorButton(() => SymbolColor, c => SymbolColor = c);
			symbolTypeBox = new ComboBox{DropDownStyle = ComboBoxStyle.DropDownList};
			// The entries follow SymbolType.allNames, and SymbolTypeInd returns the chosen
			// position in it. The incoming symbolType must be a valid position, or setting
			// SelectedIndex throws.
			symbolTypeBox.Items.AddRange(SymbolType.allNames);
			symbolTypeBox.SelectedIndex = symbolType;
			symbolSizeBox = new NumericUpDown{Minimum = 0, Maximum = 100, Value = symbolSize};
			horizErrBox = new CheckBox{Checked = horizErr};
			vertErrBox = new CheckBox{Checked = vertErr};
			errLineWidthBox = new NumericUpDown{Minimum = 0, Maximum = 20, Value = errLineWidth};
			Control[] fields ={
				nameBox, lineColorButton, lineWidthBox, lineStyleBox, symbolColorButton, symbolTypeBox, symbolSizeBox, horizErrBox, vertErrBox,
				errLineWidthBox
			};
			string[] names ={
				"Name", "Line color", "Line width", "Line style", "Symbol color", "Symbol type", "Symbol size", "Show horiz. errors",
				"Show vert. errors", "Error bar line width"
			};
			// Row i sits 28 pixels below row i-1, and each label is placed 3 pixels lower than its
			// control so the texts line up. With ten rows the last control is at y 10+28*9 = 262,
			// which leaves room for the buttons at 295.
			for (int i = 0; i < fields.Length; i++){
				Controls.Add(new Label{Text = names[i], Location = new Point(10, 13 + 28 * i), Width = 130});
				fields[i].Location = new Point(145, 10 + 28 * i);
				fields[i].Width = 145;
				Controls.Add(fields[i]);
			}
			// OK closes with DialogResult.OK without any check, since the controls already
			// restrict every value to its list or range.
			Button okButton = new Button{Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 295), Width = 75};
			Button cancelButton = new Button{Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 295), Width = 75};
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>A button showing a colour that asks for a new one when clicked.</summary>
		private static Button ColorButton(Func<Color2> get, Action<Color2> set){
			// The colour is held by the owning property through the get/set delegates, not by the
			// button. The dialog opens on the current colour, and the property and the button
			// background change together only on OK.
			Button button = new Button{BackColor = get().ToColor(), FlatStyle = FlatStyle.Flat};
			button.Click += (sender, e) => {
				using (ColorDialog dialog = new ColorDialog{Color = get().ToColor(), AllowFullOpen = true}){
					if (dialog.ShowDialog() == DialogResult.OK){
						set(dialog.Color.ToColor2());
						button.BackColor = dialog.Color;
					}
				}
			};
			return button;
		}

		public string PolygonName => nameBox.Text;
		/// <summary>
		/// Changed only by the colour button's callback; it keeps the constructor's value if no
		/// colour is picked.
		/// </summary>
		public Color2 LineColor{ get; private set; }
		public int LineWidth => (int) lineWidthBox.Value;
		public int LineStyle => lineStyleBox.SelectedIndex;
		public Color2 SymbolColor{ get; private set; }
		public int SymbolTypeInd => symbolTypeBox.SelectedIndex;
		public int SymbolSize => (int) symbolSizeBox.Value;
		public bool HorizErr => horizErrBox.Checked;
		public bool VertErr => vertErrBox.Checked;
		public int ErrorBarLineWidth => (int) errLineWidthBox.Value;
		/// <summary>
		/// Not editable in this dialog; it returns errSize unchanged.
		/// </summary>
		public int ErrorBarSize{ get; }
	}
}
