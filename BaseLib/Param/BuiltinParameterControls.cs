/*
 * Builds the Windows Forms editor for each built-in parameter type and moves values between editor
 * and parameter. Create picks the control class from the parameter's runtime type. Each control
 * reads its parameter once when constructed and writes it back only in WriteValue, which returns
 * an error text or null, while Check reports errors without writing anything. Controls with
 * sub-parameters hold one nested ParameterPanel per choice, and only the selected panel is checked
 * and written.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BaseLibS.Param;

namespace BaseLib.Param{
	/// <summary>
	/// The controls of the parameter types of BaseLibS. Each one's main control is named after its
	/// parameter.
	/// </summary>
	internal static class BuiltinParameterControls{
		/// <summary>
		/// The first matching case wins, so a type derived from a listed one gets that case's
		/// control unless its own case comes earlier. Anything unmatched is edited as text through
		/// StringValue.
		/// </summary>
		internal static IParameterControl Create(Parameter p){
			switch (p){
				case IntParam i: return new NumberControl(i);
				case DoubleParam d: return new NumberControl(d);
				case BoolParam b: return new BoolControl(b);
				case SingleChoiceParam sc: return new SingleChoiceControl(sc);
				case MultiChoiceParam mc: return new MultiChoiceControl(mc);
				case FileParam f: return new FileControl(f);
				case MultiFileParam mf: return new MultiFileControl(mf);
				case SingleChoiceWithSubParams scs: return new SingleChoiceWithSubParamsControl(scs);
				case BoolWithSubParams bs: return new BoolWithSubParamsControl(bs);
				default: return new StringValueControl(p);
			}
		}

		internal static string NotANumber(Parameter p, string text){
			return "The value '" + text + "' of parameter '" + p.Name + "' is not a valid number.";
		}
	}

	/// <summary>A control whose errors can be found before anything is written.</summary>
	internal abstract class BuiltinControl : IParameterControl{
		/// <summary>
		/// Each subclass constructor sets this, and the panel places it in the parameter's row.
		/// </summary>
		public Control Control{ get; protected set; }
		public abstract string WriteValue();

		/// <summary>
		/// Null means no error. Controls whose input cannot be invalid keep this default.
		/// </summary>
		public virtual string Check(){
			return null;
		}
	}

	/// <summary>A string parameter, or any other type, edited through its StringValue.</summary>
	internal class StringValueControl : BuiltinControl{
		private readonly Parameter param;
		private readonly TextBox textBox;

		public StringValueControl(Parameter param){
			this.param = param;
			Control = textBox = new TextBox{Name = param.Name, Text = param.StringValue, Dock = DockStyle.Fill};
		}

		/// <summary>
		/// Any exception thrown by the StringValue setter becomes the error text, so a bad entry is
		/// reported rather than escaping.
		/// </summary>
		public override string WriteValue(){
			try{
				param.StringValue = textBox.Text;
				return null;
			} catch (System.Exception e){
				return "The value '" + textBox.Text + "' of parameter '" + param.Name + "' is not valid: " + e.Message;
			}
		}
	}

	/// <summary>A text box for an integer or a real number, in the invariant culture.</summary>
	internal class NumberControl : BuiltinControl{
		private readonly Parameter param;
		private readonly TextBox textBox;
		/// <summary>
		/// Tests the trimmed text in the invariant culture. For a double, "1.5" and "1e3" pass and
		/// "1,5" fails; for an int, "1e3" fails as well.
		/// </summary>
		private readonly Func<string, bool> isNumber;

		public NumberControl(IntParam param) : this(param,
			s => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int _)){
		}

		public NumberControl(DoubleParam param) : this(param,
			s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double _)){
		}

		private NumberControl(Parameter param, Func<string, bool> isNumber){
			this.param = param;
			this.isNumber = isNumber;
			Control = textBox = new TextBox{Name = param.Name, Text = param.StringValue, Dock = DockStyle.Fill};
		}

		public override string Check(){
			// The message quotes the text as typed, before trimming.
			return isNumber(textBox.Text.Trim()) ? null : BuiltinParameterControls.NotANumber(param, textBox.Text);
		}

		/// <summary>
		/// Checks again, so that calling WriteValue without Check still never stores text that
		/// fails the number test. The trimmed text is what gets stored.
		/// </summary>
		public override string WriteValue(){
			string err = Check();
			if (err != null){
				return err;
			}
			param.StringValue = textBox.Text.Trim();
			return null;
		}
	}

	internal class BoolControl : BuiltinControl{
		private readonly BoolParam param;
		private readonly CheckBox checkBox;

		public BoolControl(BoolParam param){
			this.param = param;
			Control = checkBox = new CheckBox{Name = param.Name, Checked = param.Value, AutoSize = true};
		}

		public override string WriteValue(){
			param.Value = checkBox.Checked;
			return null;
		}
	}

	internal class SingleChoiceControl : BuiltinControl{
		private readonly SingleChoiceParam param;
		private readonly ComboBox comboBox;

		public SingleChoiceControl(SingleChoiceParam param){
			this.param = param;
			Control = comboBox = CreateComboBox(param.Name, param.Values, param.Value);
		}

		/// <summary>
		/// DropDownList allows no free text. A value outside the list leaves nothing selected, and
		/// WriteValue then writes SelectedIndex -1: with three items, a value of 5 comes back as
		/// -1.
		/// </summary>
		internal static ComboBox CreateComboBox(string name, System.Collections.Generic.IList<string> values, int value){
			ComboBox comboBox = new ComboBox{Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill};
			comboBox.Items.AddRange(values.Cast<object>().ToArray());
			if (value >= 0 && value < values.Count){
				comboBox.SelectedIndex = value;
			}
			return comboBox;
		}

		public override string WriteValue(){
			param.Value = comboBox.SelectedIndex;
			return null;
		}
	}

	internal class MultiChoiceControl : BuiltinControl{
		private readonly MultiChoiceParam param;
		private readonly CheckedListBox listBox;

		public MultiChoiceControl(MultiChoiceParam param){
			this.param = param;
			// The height fits the items at 18 per item plus 4, with at least one item's worth and
			// at most 200. Three items give 58; twenty give 200.
			listBox = new CheckedListBox{
				Name = param.Name, CheckOnClick = true, Dock = DockStyle.Fill, IntegralHeight = false,
				Height = System.Math.Min(200, 18 * System.Math.Max(1, param.Values.Count) + 4)
			};
			listBox.Items.AddRange(param.Values.Cast<object>().ToArray());
			// Stored indices outside the list are skipped, and a duplicate just checks the same
			// item again.
			foreach (int i in param.Value){
				if (i >= 0 && i < param.Values.Count){
					listBox.SetItemChecked(i, true);
				}
			}
			Control = listBox;
		}

		public override string WriteValue(){
			// Checked indices are written in ascending order, each one once.
			param.Value = listBox.CheckedIndices.Cast<int>().OrderBy(i => i).ToArray();
			return null;
		}
	}

	internal class FileControl : BuiltinControl{
		private readonly FileParam param;
		private readonly TextBox textBox;

		public FileControl(FileParam param){
			this.param = param;
			// The panel, not the text box, carries the parameter's name. The text box takes the
			// free width and the button only its own.
			TableLayoutPanel panel = new TableLayoutPanel{
				Name = param.Name, ColumnCount = 2, RowCount = 1, Dock = DockStyle.Fill, AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink
			};
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			textBox = new TextBox{Text = param.Value, Dock = DockStyle.Fill};
			Button browse = new Button{Text = "Browse", AutoSize = true};
			browse.Click += (sender, args) => Browse();
			panel.Controls.Add(textBox, 0, 0);
			panel.Controls.Add(browse, 1, 0);
			Control = panel;
		}

		private void Browse(){
			// Save selects the save dialog, and the current text seeds the file name. A cancelled
			// dialog leaves the text as it was.
			using (FileDialog dialog = param.Save ? (FileDialog) new SaveFileDialog() : new OpenFileDialog()){
				dialog.Filter = param.Filter;
				dialog.FileName = textBox.Text;
				if (dialog.ShowDialog() == DialogResult.OK){
					textBox.Text = dialog.FileName;
				}
			}
		}

		public override string WriteValue(){
			param.Value = textBox.Text;
			return null;
		}
	}

	internal class MultiFileControl : BuiltinControl{
		private readonly MultiFileParam param;
		private readonly ListBox listBox;

		public MultiFileControl(MultiFileParam param){
			this.param = param;
			TableLayoutPanel panel = new TableLayoutPanel{
				Name = param.Name, ColumnCount = 2, RowCount = 2, Dock = DockStyle.Fill, Height = 100
			};
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			listBox = new ListBox{Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false};
			listBox.Items.AddRange(param.Value.Cast<object>().ToArray());
			Button add = new Button{Text = "Add", AutoSize = true};
			Button remove = new Button{Text = "Remove", AutoSize = true};
			add.Click += (sender, args) => Add();
			remove.Click += (sender, args) => Remove();
			panel.Controls.Add(listBox, 0, 0);
			panel.SetRowSpan(listBox, 2);
			panel.Controls.Add(add, 1, 0);
			panel.Controls.Add(remove, 1, 1);
			Control = panel;
		}

		/// <summary>
		/// Chosen files are appended after the existing entries, and a file already listed is added
		/// again.
		/// </summary>
		private void Add(){
			using (OpenFileDialog dialog = new OpenFileDialog{Filter = param.Filter, Multiselect = true}){
				if (dialog.ShowDialog() == DialogResult.OK){
					listBox.Items.AddRange(dialog.FileNames.Cast<object>().ToArray());
				}
			}
		}

		private void Remove(){
			// The selection is copied to an array first, because removing items changes
			// SelectedItems while it is being enumerated.
			foreach (object item in listBox.SelectedItems.Cast<object>().ToArray()){
				listBox.Items.Remove(item);
			}
		}

		public override string WriteValue(){
			// Every item is a string, coming either from param.Value or from the dialog's
			// FileNames, so the cast holds.
			param.Value = listBox.Items.Cast<string>().ToArray();
			return null;
		}
	}

	/// <summary>
	/// A selector control above the parameter panel of the selected sub-parameters; only that panel
	/// is shown and written back.
	/// </summary>
	internal abstract class SubParamsControl : BuiltinControl{
		protected readonly TableLayoutPanel panel;
		/// <summary>
		/// One panel is built up front for each choice. Switching the selector only changes
		/// visibility, so entries in a hidden panel survive until the user switches back.
		/// </summary>
		protected readonly ParameterPanel[] subPanels;

		protected SubParamsControl(Control selector, Parameters[] subParams){
			panel = new TableLayoutPanel{
				ColumnCount = 1, RowCount = 2, Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink
			};
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			panel.Controls.Add(selector, 0, 0);
			subPanels = new ParameterPanel[subParams.Length];
			Panel host = new Panel{Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink};
			// Each sub-panel starts hidden. The subclass calls ShowSelected once its selector
			// field is set.
			for (int i = subParams.Length - 1; i >= 0; i--){
				subPanels[i] = new ParameterPanel{Dock = DockStyle.Top, Visible = false};
				subPanels[i].Init(subParams[i]);
				host.Controls.Add(subPanels[i]);
			}
			panel.Controls.Add(host, 0, 1);
			Control = panel;
		}

		protected abstract int SelectedIndex{ get; }

		/// <summary>
		/// Makes only the selected panel visible, or none when the index is out of range, such as
		/// -1 for a combo box with no selection.
		/// </summary>
		protected void ShowSelected(){
			for (int i = 0; i < subPanels.Length; i++){
				subPanels[i].Visible = i == SelectedIndex;
			}
		}

		/// <summary>
		/// Only the selected panel is checked, and its Check looks at the built-in controls inside
		/// it, nested sub-parameter panels included. No selection gives no error.
		/// </summary>
		public override string Check(){
			int i = SelectedIndex;
			return i >= 0 && i < subPanels.Length ? subPanels[i].Check() : null;
		}

		protected string WriteSubParams(){
			int i = SelectedIndex;
			// Returns the selected sub-panel's errors joined by newlines, or null. Hidden panels
			// are never written.
			return i >= 0 && i < subPanels.Length ? subPanels[i].SetParameters() : null;
		}
	}

	internal class SingleChoiceWithSubParamsControl : SubParamsControl{
		private readonly SingleChoiceWithSubParams param;
		private readonly ComboBox comboBox;

		/// <summary>
		/// The combo box is made in the chained call so that it already exists when the base
		/// constructor places it as the selector.
		/// </summary>
		public SingleChoiceWithSubParamsControl(SingleChoiceWithSubParams param) : this(param,
			SingleChoiceControl.CreateComboBox(param.Name, param.Values, param.Value)){
		}

		private SingleChoiceWithSubParamsControl(SingleChoiceWithSubParams param, ComboBox comboBox) : base(comboBox,
			param.SubParams.ToArray()){
			this.param = param;
			this.comboBox = comboBox;
			comboBox.SelectedIndexChanged += (sender, args) => ShowSelected();
			// This is called here and not in the base constructor, because SelectedIndex reads the
			// comboBox field, which is assigned only after the base constructor returns.
			ShowSelected();
		}

		protected override int SelectedIndex => comboBox.SelectedIndex;

		/// <summary>
		/// Checks first, so that neither the choice nor any sub-parameter is written while a
		/// built-in control in the selected panel is invalid. Errors from other controls can still
		/// come back from WriteSubParams after Value has been written.
		/// </summary>
		public override string WriteValue(){
			string err = Check();
			if (err != null){
				return err;
			}
			param.Value = comboBox.SelectedIndex;
			return WriteSubParams();
		}
	}

	internal class BoolWithSubParamsControl : SubParamsControl{
		private readonly BoolWithSubParams param;
		private readonly CheckBox checkBox;

		public BoolWithSubParamsControl(BoolWithSubParams param) : this(param,
			new CheckBox{Name = param.Name, Checked = param.Value, AutoSize = true}){
		}

		// Panel 0 holds SubParamsFalse and panel 1 SubParamsTrue, so the index is the check state.
		private BoolWithSubParamsControl(BoolWithSubParams param, CheckBox checkBox) : base(checkBox,
			new[]{param.SubParamsFalse, param.SubParamsTrue}){
			this.param = param;
			this.checkBox = checkBox;
			checkBox.CheckedChanged += (sender, args) => ShowSelected();
			// As in the single-choice control, the first ShowSelected has to wait until checkBox
			// is assigned.
			ShowSelected();
		}

		protected override int SelectedIndex => checkBox.Checked ? 1 : 0;

		public override string WriteValue(){
			string err = Check();
			if (err != null){
				return err;
			}
			param.Value = checkBox.Checked;
			return WriteSubParams();
		}
	}
}
