using System;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLib.Query;
using BaseLibS.Calc;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// The Curves tab of the manual gating window: the equations whose curves are drawn on the plot,
	/// with buttons to add a formula in x (y = f(x)), a formula in y (x = f(y)) and to remove the
	/// selected one.
	/// </summary>
	public class ManualGatingLinesControl : UserControl{
		private readonly TableView tableView;
		private readonly ToolStrip toolStrip;
		public ManualGatingControl ScatterPlotControl{ get; set; }

		public ManualGatingLinesControl(){
			tableView = new TableView{Dock = DockStyle.Fill};
			toolStrip = new ToolStrip();
			toolStrip.Items.Add("y = f(x)...", null, (sender, e) => AddEquation("x", false));
			toolStrip.Items.Add("x = f(y)...", null, (sender, e) => AddEquation("y", true));
			toolStrip.Items.Add("Remove", null, RemoveButton_OnClick);
			Controls.Add(tableView);
			Controls.Add(toolStrip);
		}

		private ManualGatingResult Result => ScatterPlotControl.result;

		public void Init(){
			tableView.TableModel = Result.equationsTable;
		}

		private void AddEquation(string variable, bool inverse){
			StringQueryForm form = new StringQueryForm(variable);
			if (form.ShowDialog() != DialogResult.OK){
				return;
			}
			string error = null;
			Function function = Function.CreateFromString(form.Value, new[]{variable}, new string[0], ref error);
			if (function == null){
				MessageBox.Show("The formula cannot be read: " + error);
				return;
			}
			Result.AddEquation(function, inverse);
			Changed();
		}

		private void RemoveButton_OnClick(object sender, EventArgs e){
			int[] selected = tableView.GetSelectedRows();
			if (selected.Length == 0){
				MessageBox.Show("Please select a row.");
				return;
			}
			Array.Sort(selected);
			for (int i = selected.Length - 1; i >= 0; i--){
				Result.DeleteEquation(selected[i]);
			}
			tableView.SetSelectedRows(new int[0]);
			Changed();
		}

		private void Changed(){
			tableView.Invalidate(true);
			ScatterPlotControl.scatterPlotView.Invalidate(true);
		}
	}
}
