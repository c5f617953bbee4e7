using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BaseLibS.Param;

namespace BaseLib.Param{
	/// <summary>
	/// One row per visible parameter: its name (with the parameter's help as tooltip) and the
	/// control that edits it. SetParameters writes the controls' states back.
	/// </summary>
	public class ParameterPanel : UserControl{
		private readonly List<IParameterControl> controls = new List<IParameterControl>();
		private readonly ToolTip toolTip = new ToolTip{AutoPopDelay = 30000};
		private TableLayoutPanel table;

		public ParameterPanel(){
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		public void Init(Parameters parameters){
			controls.Clear();
			if (table != null){
				Controls.Remove(table);
				table.Dispose();
			}
			Parameter[] visible = parameters.GetAllParameters().Where(p => p.Visible).ToArray();
			int nameWidth = visible.Length > 0 ? visible.Max(p => p.ParamNameWidth) : 0;
			table = new TableLayoutPanel{
				ColumnCount = 2, RowCount = visible.Length, Dock = DockStyle.Top, AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink
			};
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, nameWidth));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			for (int i = 0; i < visible.Length; i++){
				Parameter p = visible[i];
				table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				Label label = new Label{Text = p.Name, AutoSize = false, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.TopLeft};
				if (!string.IsNullOrEmpty(p.Help)){
					toolTip.SetToolTip(label, p.Help);
				}
				IParameterControl pc = ParameterControls.Create(p);
				controls.Add(pc);
				if (pc.Control.Dock == DockStyle.None){
					// Controls of their own height still take the row's whole width.
					pc.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				}
				table.Controls.Add(label, 0, i);
				table.Controls.Add(pc.Control, 1, i);
			}
			Controls.Add(table);
		}

		/// <summary>
		/// Writes every control's state into its parameter. Returns the error texts (one per line)
		/// or null. When a built-in control reports an error beforehand nothing is written.
		/// </summary>
		public string SetParameters(){
			string err = Check();
			if (err != null){
				return err;
			}
			string[] errors = controls.Select(c => c.WriteValue()).Where(e => e != null).ToArray();
			return errors.Length > 0 ? string.Join("\n", errors) : null;
		}

		/// <summary>The errors the built-in controls would report, without writing anything.</summary>
		internal string Check(){
			string[] errors = controls.OfType<BuiltinControl>().Select(c => c.Check()).Where(e => e != null).ToArray();
			return errors.Length > 0 ? string.Join("\n", errors) : null;
		}
	}
}
