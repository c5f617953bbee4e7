/*
 * Drives the Perseus main window end to end. Each test builds a PerseusMainForm over a
 * PerseusWorkflowModel and adds matrices as data nodes, each with a result tab. The tests then
 * check the ribbon, annotation download, session loading, exit, property editing, tab removal,
 * toolbar buttons and analysis results. All flattens a control tree. Answering closes modal
 * dialogs from a timer, and WaitFor pumps messages until a condition holds. Most tests call
 * Application.DoEvents so that queued UI work runs before they assert.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using BaseLibS.Drawing;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusLib.Forms;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using Xunit;

namespace Tests{
	public class MainWindowTests{
		/// <summary>
		/// Yields the control itself, then all its descendants depth-first through recursion.
		/// </summary>
		internal static IEnumerable<Control> All(Control c){
			return new[]{c}.Concat(c.Controls.Cast<Control>().SelectMany(All));
		}

		/// <summary>Shows a result window in a form, lets it paint, and returns every control in it.</summary>
		internal static List<Control> Open(object ui, out Form form){
			form = new Form{Size = new System.Drawing.Size(1000, 700)};
			Control c = (Control) ui;
			c.Dock = DockStyle.Fill;
			form.Controls.Add(c);
			form.Show();
			// Lets pending layout and paint run before the control tree is listed.
			Application.DoEvents();
			return All(form).ToList();
		}

		[Fact]
		public void TheStartBuildsTheWindowWithTheRibbonOfTheLoadedPlugins(){
			// As the program's Main does it.
			PerseusMainForm form = new PerseusMainForm(new PerseusWorkflowModel());
			form.Init2(new string[0]);
			form.Show();
			Application.DoEvents();
			CommandControl ribbon = All(form).OfType<CommandControl>().Single();
			TabPage matrix = All(ribbon).OfType<TabPage>().Single(t => t.Text == "Matrix");
			// The Load section must exist and must hold at least one button.
			Assert.Contains(All(matrix).OfType<CommandSectionControl>(), s => s.Text == "Load" && s.Buttons.Count > 0);
			Assert.Equal(new[]{"File", "Tools", "Window", "Help"},
				All(form).OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text));
			Assert.Contains(All(form).OfType<StatusStrip>().Single().Items.Cast<ToolStripItem>(), i => i.Text.StartsWith("Version"));
			form.Dispose();
		}

		[Fact]
		public void AnnotationsAreDownloadedFromTheSourceAndCreatedFromATable(){
			string folder = Path.Combine(Path.GetTempPath(), "annot" + Path.GetRandomFileName());
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:8732/annotations/");
			listener.Start();
			// The server thread answers exactly two requests: the index listing first, then the
			// file. Any path ending in index.txt gets "go.txt" followed by empty lines. The
			// expected names hold only "go.txt", so empty lines are dropped from the listing.
			new Thread(() => {
				for (int i = 0; i < 2; i++){
					HttpListenerContext c = listener.GetContext();
					byte[] body = System.Text.Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath.EndsWith("index.txt") ? "go.txt\n\n" : "P1\tkinase\n");
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}).Start();
			string[] names = DownloadAnnotationForm.ListFiles("http://127.0.0.1:8732/annotations/");
			DownloadAnnotationForm.Download("http://127.0.0.1:8732/annotations/", names[0], folder);
			listener.Stop();
			Assert.Equal(new[]{"go.txt"}, names);
			Assert.Equal("P1\tkinase\n", File.ReadAllText(Path.Combine(folder, "go.txt")));
			string table = Path.Combine(folder, "table.txt");
			File.WriteAllLines(table, new[]{"Gene\tId\tScore\tGO", "g1\tP1\t3\tkinase", "g2\t\t4\tnone"});
			// Column 1 (Id) is the key and column 3 (GO) is kept. Row g2 has an empty Id and is
			// absent from the expected output.
			CreateAnnotationForm.Create(table, 1, new[]{3}, Path.Combine(folder, "made.txt"));
			Assert.Equal(new[]{"Id\tGO", "P1\tkinase"}, File.ReadAllLines(Path.Combine(folder, "made.txt")));
		}

		/// <summary>Runs the action while each modal dialog that opens is answered in turn.</summary>
		internal static void Answering(Action act, Action<Form> fill, params DialogResult[] answers){
			// A WinForms timer ticks only while a message loop runs, so it keeps firing inside a
			// modal dialog that act opens. Each tick takes the first visible modal form not yet
			// answered and runs fill on it. It then sets DialogResult, which closes the dialog.
			// The seen set answers each dialog once. The final assert fails the test if fewer
			// dialogs appeared than answers were given.
			Queue<DialogResult> q = new Queue<DialogResult>(answers);
			HashSet<Form> seen = new HashSet<Form>();
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer{Interval = 50};
			t.Tick += (s, e) => {
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal && x.Visible && !seen.Contains(x));
				if (f == null || q.Count == 0 || !seen.Add(f)) return;
				fill?.Invoke(f);
				f.DialogResult = q.Dequeue();
			};
			t.Start();
			act();
			t.Stop();
			Assert.Empty(q);
		}

		internal static void WaitFor(Func<bool> done){
			// Waits up to 4 seconds (200 times 20 ms) and pumps messages so UI callbacks can run.
			// The last check fails the test if the condition never held.
			for (int i = 0; i < 200 && !done(); i++){
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done());
		}

		/// <summary>A window with the given matrices as nodes, each with its tab.</summary>
		private static PerseusMainControl Window(out PerseusMainForm form, params MatrixData[] data){
			// Each matrix is first added to the workflow model as a node, then given its tab
			// through AddNewData.
			form = new PerseusMainForm(new PerseusWorkflowModel());
			form.Show();
			PerseusMainControl main = All(form).OfType<PerseusMainControl>().Single();
			foreach (MatrixData d in data){
				main.WorkflowModel.AddData(d);
				main.AddNewData(d);
			}
			return main;
		}

		/// <summary>Each tab is its own node's: the node's id and name, in the order the nodes came.</summary>
		private static void AssertEachTabIsItsNodes(PerseusMainControl main){
			// Only nodes with Ready status are expected to have tabs. Both sides list "id name" in
			// order, so the tabs must follow the nodes' order exactly.
			Assert.Equal(main.WorkflowModel.nodes.OfType<DataNode>().Where(n => n.status == DataNodeStatus.Ready).Select(n => n.id + " " + n.Name),
				main.resultsControl.AllTabPages.Select(t => ((DataMainControl) t.Controls[0]).Id + " " + t.Text));
		}

		private static MatrixData Matrix(string name){
			// Builds one column "A" with the two rows 1 and 2.
			MatrixData d = new MatrixData{Name = name, ColumnNames = new List<string>{"A"}, ColumnDescriptions = new List<string>{""}};
			d.Values.Set(new double[,]{{1}, {2}});
			return d;
		}

		[Fact]
		public void ASessionIsOpenedOnlyWhenItLoadsAndThenReplacesTheTabs(){
			string folder = Path.Combine(Path.GetTempPath(), "sess" + Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			PerseusMainControl other = Window(out PerseusMainForm otherForm, Matrix("Other"));
			// A separate window saves a session with its one node selected. That window is
			// disposed before the window under test is built.
			other.WorkflowModel.Select(other.WorkflowModel.nodes.Single(), false);
			string otherPath = Path.Combine(folder, "other.sps");
			other.WorkflowModel.SaveSession(otherPath, null);
			otherForm.Dispose();
			PerseusMainControl main = Window(out PerseusMainForm form, Matrix("Mine"), Matrix("Mine too"));
			form.FileName = "mine";
			form.FolderPath = folder;
			main.WorkflowModel.Select(main.WorkflowModel.nodes.First(), false);
			main.WorkflowModel.FireSelectionChange();
			string bad = Path.Combine(folder, "bad.sps");
			File.WriteAllText(bad, "not a session");
			// The file is not a session, so one dialog is expected, and it is answered OK.
			Answering(() => main.LoadDrop(bad), null, DialogResult.OK);
			// The serial is set to a marker value. An unchanged 1000 below shows that the
			// cancelled load did not touch the model.
			PerseusWorkflowModel.serial = 1000;
			// Cancel at the question about the open session must leave the file name, folder,
			// serial and both tabs as they were.
			Answering(() => main.LoadDrop(otherPath), null, DialogResult.Cancel);
			Assert.Equal(("mine", folder, 1000), (form.FileName, form.FolderPath, PerseusWorkflowModel.serial));
			Assert.Equal(2, main.resultsControl.AllTabPages.Count);
			// Yes saves the open session, then its tabs make room for the loaded one's.
			Answering(() => main.LoadDrop(otherPath), null, DialogResult.Yes);
			// Yes saves under FileName plus ".sps" in FolderPath.
			Assert.True(File.Exists(Path.Combine(folder, "mine.sps")));
			Assert.Equal("other", form.FileName);
			Assert.Equal(new[]{"Other"}, main.resultsControl.AllTabPages.Select(t => t.Text));
			// The properties panel follows the loaded session's selection.
			Assert.Equal("Other", All(form).OfType<TreeView>().Single().Nodes[0].Text);
			Assert.NotEqual(1000, PerseusWorkflowModel.serial);
			form.Dispose();
		}

		[Fact]
		public void ExitKeepsTheWindowWhenTheSaveItAsksForIsCancelled(){
			Window(out PerseusMainForm form, Matrix("Unsaved"));
			// Two dialogs are answered: Yes to saving, then Cancel to the save step that follows.
			// The window must stay open.
			Answering(() => form.Close(), null, DialogResult.Yes, DialogResult.Cancel);
			Assert.True(form.Visible);
			form.Dispose();
		}

		[Fact]
		public void EditedPropertiesReachEveryOpenTabInItsNodesOwnColour(){
			MatrixData red = Matrix("Red"), blue = Matrix("Blue");
			PerseusMainControl main = Window(out PerseusMainForm form, red, blue);
			// The output of an activity that has not run has no data and no tab.
			WorkflowTests.AddProcessing(main.WorkflowModel, red, "Convert to NaN");
			main.WorkflowModel.GetDataNode(red.Id, DataType.Matrix).FillColor = Color2.FromArgb(255, 0, 0);
			main.WorkflowModel.GetDataNode(blue.Id, DataType.Matrix).FillColor = Color2.FromArgb(0, 0, 255);
			// Every data node is selected, including the activity's output, which has no tab.
			main.WorkflowModel.selectedNodes.AddRange(main.WorkflowModel.nodes.OfType<DataNode>());
			// The fill callback types the new name into the first text box of the properties
			// dialog before OK closes it.
			Answering(() => main.EditProperties(0, 0), f => All(f).OfType<TextBox>().First().Text = "Renamed", DialogResult.OK);
			Assert.All(main.WorkflowModel.nodes.OfType<DataNode>(), n => Assert.Equal("Renamed", n.altName));
			// Only the two input matrices have tabs. Each tab keeps its own node's colour, red
			// then blue, even after the shared edit.
			Assert.Equal(new[]{Color.FromArgb(255, 0, 0).ToArgb(), Color.FromArgb(0, 0, 255).ToArgb()},
				main.resultsControl.AllTabPages.Select(t => t.BackColor.ToArgb()));
			form.Dispose();
		}

		internal static ToolStripItem ToolButton(Control control, string name){
			// Searches every ToolStrip in the tree for exactly one item with the name.
			return All(control).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(b => b.Name == name);
		}

		[Fact]
		public void RemovingTheTabInFrontShowsThePageOfTheTabThatTakesItsPlace(){
			PerseusMainControl main = Window(out PerseusMainForm form, Matrix("m"), Matrix("Paste"), Matrix("Paste (2)"));
			main.WorkflowModel.Select(main.WorkflowModel.nodes.OfType<DataNode>().Single(n => n.Name == "Paste"), false);
			main.WorkflowModel.FireSelectionChange();
			// Removes the selected middle tab's node. The count is awaited below because the
			// removal may finish on later messages.
			Answering(() => ToolButton(form, "removeNodesButton").PerformClick(), null, DialogResult.OK);
			WaitFor(() => main.resultsControl.AllTabPages.Count == 2);
			TabPage front = main.resultsControl.SelectedTabContol.SelectedTab;
			// The tab after the removed one takes the front, and its page must be visible.
			Assert.Equal("Paste (2)", front.Text);
			Assert.True(front.Controls[0].Visible);
			form.Dispose();
		}

		[Fact]
		public void TheAlternativeNamesToggleRepaintsTheCanvas(){
			PerseusMainControl main = Window(out PerseusMainForm form, Matrix("m"));
			Application.DoEvents();
			bool invalidated = false;
			// The handler is attached after DoEvents, so paints that were already queued do not
			// count.
			main.workflowPanelControl.Invalidated += (s, e) => invalidated = true;
			ToolButton(form, "useAlternativeNamesButton").PerformClick();
			Assert.True(invalidated);
			form.Dispose();
		}

		[Fact]
		public void CompletingTheSelectionUpdatesThePropertiesPanel(){
			MatrixData d = Matrix("In");
			PerseusMainControl main = Window(out PerseusMainForm form, d);
			WorkflowTests.AddProcessing(main.WorkflowModel, d, "Convert to NaN");
			main.WorkflowModel.Select(main.WorkflowModel.nodes.OfType<ActivityNode>().Single(), false);
			main.WorkflowModel.FireSelectionChange();
			// Selecting the activity shows its properties panel.
			Assert.Single(All(form).OfType<ActivityPropertiesControl>());
			// Completing upstream adds the activity's input node to the selection. With two nodes
			// selected, the activity properties panel goes away.
			ToolButton(form, "completeUpstreamButton").PerformClick();
			Assert.Equal(2, main.WorkflowModel.selectedNodes.Count);
			Assert.Empty(All(form).OfType<ActivityPropertiesControl>());
			form.Dispose();
		}

		[Fact]
		public void ASupplementaryTableWithoutNameIsNamedAfterItsActivity(){
			MatrixData d = Matrix("In");
			d.ColumnNames.Add("B");
			d.ColumnDescriptions.Add("");
			// Four rows in two columns, with a category row marking the columns fw and rv.
			d.Values.Set(new double[,]{{1, 1}, {2, 2.1}, {3, 2.9}, {4, -4}});
			d.AddCategoryRow("Side", "", new[]{new[]{"fw"}, new[]{"rv"}});
			PerseusMainControl main = Window(out PerseusMainForm form, d);
			WorkflowTests.AddProcessing(main.WorkflowModel, d, "Forward-reverse analysis");
			main.WorkflowModel.Run(main.ShowMessage, main.InvalidateWorkflowDisplay, main.AddNewData, main.SetStatusString, main.SetProgress, main.ProcessResult, false);
			// Three tabs are expected: the input and two outputs. The output table without a name
			// is named after its activity with " (2)".
			WaitFor(() => main.resultsControl.AllTabPages.Count == 3);
			Assert.Equal("Forward-reverse analysis (2)", main.resultsControl.AllTabPages[2].Text);
			AssertEachTabIsItsNodes(main);
			form.Dispose();
		}

		/// <summary>An analysis whose window hands on a copy of its matrix.</summary>
		private class CopyAnalysis : IMatrixAnalysis, IAnalysisResult{
			/// <summary>
			/// AnalyzeData returns a new instance holding the matrix. CreateUiElement stores the
			/// data callback and at once hands on a clone. It returns null, so no window control is
			/// made. The stored callback lets the test hand on more data later.
			/// </summary>
			internal Action<IData> newData;
			private IMatrixData mdata;
			public string Name => "Copy";
			public string Heading => "Copy";
			public string Description => "";
			public BaseLibS.Graph.Bitmap2 DisplayImage => null;
			public bool HasButton => false;
			public bool IsActive => true;
			public float DisplayRank => 0;
			public string Url => null;
			public int GetMaxThreads(Parameters parameters) => 1;
			public Parameters GetParameters(IMatrixData mdata, ref string errorString) => new Parameters();
			public IAnalysisResult AnalyzeData(IMatrixData mdata, Parameters param, ProcessInfo processInfo){
				return new CopyAnalysis{mdata = mdata};
			}
			public object CreateUiElement(Action<string> updateStatus, Action<IData> newData){
				this.newData = newData;
				newData((IData) mdata.Clone());
				return null;
			}
		}

		[Fact]
		public void DataFromAnAnalysisWindowHangBelowItsAnalysisAfterAnotherIsRemoved(){
			MatrixData d = Matrix("In");
			PerseusMainControl main = Window(out PerseusMainForm form, d);
			PerseusWorkflowModel m = main.WorkflowModel;
			List<string> messages = new List<string>();
			// Three analyses are added and run in turn. Before the third, the first analysis is
			// removed. After each run the test waits until every activity has an outgoing edge.
			for (int i = 0; i < 3; i++){
				if (i == 2){
					m.Select(m.nodes.OfType<ActivityNode>().First(), false);
					m.RemoveSelectedNodes(messages.Add, x => true);
				}
				m.AddAnalysis(d.Id, new CopyAnalysis(), new Parameters(), DataType.matrix);
				m.Run(messages.Add, main.InvalidateWorkflowDisplay, main.AddNewData, main.SetStatusString, main.SetProgress, main.ProcessResult, false);
				WaitFor(() => m.nodes.OfType<ActivityNode>().All(a => m.edges.Any(e => e.source == a)));
			}
			// The window of the analysis that moved up hands on data once more.
			((CopyAnalysis) m.GetAnalysisResults(d.Id)[0]).newData((IData) d.Clone());
			Assert.Empty(messages);
			AssertEachTabIsItsNodes(main);
			ActivityNode[] analyses = m.nodes.OfType<ActivityNode>().OrderBy(a => a.resultIndex).ToArray();
			// The input node is expected to have no edges to data nodes. Ordered by result index,
			// the analyses have 2 and 1 data outputs. The analysis that moved up to index 0 holds
			// the extra output.
			Assert.Equal(new[]{0, 2, 1}, new WorkflowNode[]{m.GetDataNode(d.Id, DataType.Matrix)}.Concat(analyses)
				.Select(n => m.edges.Count(e => e.source == n && e.target is DataNode)));
			form.Dispose();
		}
	}
}
