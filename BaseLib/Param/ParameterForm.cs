/*
 * Builds a modal dialog with help labels at the top, the parameter panel in a scrolling middle,
 * and OK, Cancel and an optional Help button at the bottom. The OK button carries no DialogResult,
 * so clicking it or pressing Enter runs Ok. Ok closes the dialog only after
 * ParameterPanel.SetParameters returns no error. Cancel and Escape close it through the Cancel
 * button's DialogResult without touching the parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLibS.Param;

namespace BaseLib.Param{
	/// <summary>
	/// The dialog that asks for the parameters of an activity. OK writes the controls' states into
	/// the parameters (an invalid entry is reported and the dialog stays open); Cancel changes
	/// nothing.
	/// </summary>
	public class ParameterForm : Form{
		private readonly ParameterPanel parameterPanel;
		private readonly Button okButton;

		public ParameterForm(Parameters parameters, string name, string description = "", string helpOutput = "",
			IList<string> helpSupplTables = null, Action openUrl = null){
			Text = name;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			TableLayoutPanel help = new TableLayoutPanel{
				Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ColumnCount = 1,
				Padding = new Padding(6)
			};
			AddHelpLine(help, description);
			if (!string.IsNullOrEmpty(helpOutput)){
				AddHelpLine(help, "Output: " + helpOutput);
			}
			if (helpSupplTables != null){
				foreach (string table in helpSupplTables){
					AddHelpLine(help, "Supplementary table: " + table);
				}
			}
			parameterPanel = new ParameterPanel{Dock = DockStyle.Top};
			parameterPanel.Init(parameters);
			Panel scroll = new Panel{Dock = DockStyle.Fill, AutoScroll = true};
			scroll.Controls.Add(parameterPanel);
			FlowLayoutPanel buttons = new FlowLayoutPanel{
				Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4)
			};
			okButton = new Button{Text = "OK", Width = 80};
			Button cancelButton = new Button{Text = "Cancel", Width = 80, DialogResult = DialogResult.Cancel};
			okButton.Click += (sender, args) => Ok();
			// The right-to-left flow puts Cancel at the right edge, OK to its left, and Help, when
			// given, further left.
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			if (openUrl != null){
				Button helpButton = new Button{Text = "Help", Width = 80};
				helpButton.Click += (sender, args) => openUrl();
				buttons.Controls.Add(helpButton);
			}
			// Docking lays out controls from the last added to the first. The Fill panel is added
			// first, so it gets the space left between the buttons and the help.
			Controls.Add(scroll);
			Controls.Add(buttons);
			Controls.Add(help);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			// As tall as the content, up to most of the screen; the parameters scroll beyond that.
			int height = help.PreferredSize.Height + parameterPanel.PreferredSize.Height + buttons.PreferredSize.Height + 8;
			// For example, help 60, parameters 400 and buttons 40 give 508. That height is kept
			// unless the work area is shorter than 635, since 508 × 5/4 = 635.
			ClientSize = new Size(700, Math.Min(height, Screen.PrimaryScreen.WorkingArea.Height * 4 / 5));
		}

		private static void AddHelpLine(TableLayoutPanel help, string text){
			if (string.IsNullOrEmpty(text)){
				return;
			}
			// The 660-pixel maximum width makes long texts wrap inside the 700-pixel client area.
			help.Controls.Add(new Label{Text = text, AutoSize = true, MaximumSize = new Size(660, 0)});
		}

		public void FocusOkButton(){
			ActiveControl = okButton;
		}

		private void Ok(){
			string err = parameterPanel.SetParameters();
			if (err != null){
				MessageBox.Show(this, err, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
