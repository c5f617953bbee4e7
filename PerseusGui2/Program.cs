using System;
using System.Windows.Forms;
using PerseusLib.Forms;
using PerseusLibS.Workflow;

namespace PerseusGui2{
	/// <summary>The program's start: the main window around a new workflow model.</summary>
	static class Program{
		[STAThread]
		static void Main(string[] args){
			PerseusMainForm form = new PerseusMainForm(new PerseusWorkflowModel());
			form.Init2(args);
			Application.Run(form);
		}
	}
}
