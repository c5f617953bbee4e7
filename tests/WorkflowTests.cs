/*
 * Drives PerseusWorkflowModel as the main window does, using real activities looked up by name.
 * ModelWithData registers a two-by-two input matrix. AddProcessing and AddAnalysis attach activity
 * nodes to it, and Run executes pending nodes while recording messages, new data and analysis
 * results into instance lists that each test reads afterwards. Further tests cover output naming,
 * failures, removal with events, selection completion, session files, XML export and import into a
 * new window, plugin loading and canvas clicks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLibS.Drawing;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusLib.Forms;
using PerseusLibS;
using PerseusLibS.Data;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using Xunit;

namespace Tests{
	/// <summary>
	/// The workflow model as the main window drives it, with the program's own activities
	/// (found by name through the loader) on its own matrix data.
	/// </summary>
	public class WorkflowTests{
		/// <summary>
		/// Error messages from Run and from session and removal calls. Most tests expect none.
		/// </summary>
		private readonly List<string> messages = new List<string>();
		/// <summary>
		/// The data produced by Run, in the order the model hands it out.
		/// </summary>
		private readonly List<IData2> added = new List<IData2>();
		/// <summary>
		/// Each analysis result with the id and type of the data it was computed on.
		/// </summary>
		private readonly List<(IAnalysisResult, int, DataType)> results = new List<(IAnalysisResult, int, DataType)>();

		private void Run(PerseusWorkflowModel m){
			// Only the message, new-data and analysis-result callbacks are recorded. The others
			// are ignored.
			m.Run(messages.Add, () => { }, added.Add, s => { }, i => { }, (r, id, t) => results.Add((r, id, t)), true);
		}

		private static (PerseusWorkflowModel, MatrixData) ModelWithData(){
			PerseusWorkflowModel m = new PerseusWorkflowModel();
			MatrixData d = new MatrixData{Name = "Input", ColumnNames = new List<string>{"A", "B"}, ColumnDescriptions = new List<string>{"", ""}};
			// Column A holds 1 and 2, and column B holds -3 and 0.5. With default settings,
			// "Convert to NaN" is expected to keep only -3.
			d.Values.Set(new double[,]{{1, -3}, {2, 0.5}});
			d.AddStringColumn("Protein IDs", "", new[]{"P1", "P2"});
			m.AddData(d);
			return (m, d);
		}

		/// <summary>As PerseusMainControl.Processing: parameters through the data, then the model.</summary>
		internal static void AddProcessing(PerseusWorkflowModel m, InternalData d, string name, System.Action<Parameters> set = null){
			IProcessing p = PerseusConstants.CreateProcessing(name, DataType.matrix);
			string err = null;
			Parameters param = d.GetProcessingParameters(p, ref err);
			// Lets a test change a parameter after the defaults are read and before the node is
			// added.
			set?.Invoke(param);
			m.AddProcessing(d, p, param, DataType.matrix);
		}

		private static void AddAnalysis(PerseusWorkflowModel m, InternalData d){
			IAnalysis a = PerseusConstants.CreateAnalysis("Punchcard Chart", DataType.matrix);
			string err = null;
			m.AddAnalysis(d.Id, a, d.GetAnalysisParameters(a, ref err), DataType.matrix);
		}

		[Fact]
		public void ProcessingAndAnalysisRunOnTheWorkerAndGiveNewNodes(){
			(PerseusWorkflowModel m, MatrixData d) = ModelWithData();
			AddProcessing(m, d, "Convert to NaN");
			AddAnalysis(m, d);
			Run(m);
			Assert.Empty(messages);
			// The input is unchanged because the processing writes to a new matrix.
			Assert.Equal(-3, d.Values[0, 1]);
			MatrixData processed = (MatrixData) added.Single();
			Assert.Equal(new[]{double.NaN, -3, double.NaN, double.NaN}, new[]{processed.Values[0, 0], processed.Values[0, 1], processed.Values[1, 0], processed.Values[1, 1]});
			// The output is registered in the repository under its own id.
			Assert.Same(processed, m.dataRepository[processed.Id]);
			Assert.Equal(DataNodeStatus.Ready, m.GetDataNode(processed.Id, DataType.Matrix).status);
			Assert.Equal("Punchcard Chart", results.Single().Item1.Heading);
			Assert.Equal(d.Id, results.Single().Item2);
			Assert.True(m.ContainsAnalysisResult(d.Id));
			Assert.Equal("Punchcard Chart", m.GetDataNode(d.Id, DataType.Matrix).analysisInfos.Single().name);
			// A second run finds nothing left to do.
			Run(m);
			Assert.Single(added);
			Assert.Single(results);
		}

		[Fact]
		public void DataGetNamesOfTheirOwnSoInputsArePickedByName(){
			(PerseusWorkflowModel m, MatrixData d) = ModelWithData();
			AddProcessing(m, d, "Convert to NaN");
			AddProcessing(m, d, "Convert to NaN");
			Run(m);
			// The second output with the same name gets " (2)", so every name stays unique.
			Assert.Equal(new[]{"Convert to NaN", "Convert to NaN (2)"}, added.Select(x => x.Name).OrderBy(x => x));
			// Because of the unique names, an input can be picked by name alone.
			Assert.Same(added.Single(x => x.Name.EndsWith("(2)")), m.GetMultiProcessingData(new[]{"Convert to NaN (2)"}, DataType.matrix).Single());
		}

		[Fact]
		public void AnActivitysErrorIsReportedAndItsNodesMarked(){
			(PerseusWorkflowModel m, MatrixData d) = ModelWithData();
			// -1 selects no column, so the activity fails with the message checked next.
			AddProcessing(m, d, "GRAVY", p => p.GetParam<int>("Sequence").Value = -1);
			Run(m);
			Assert.Equal(new[]{"Please specify a 'Sequence' column."}, messages);
			Assert.Empty(added);
			Assert.Equal(ActivityStatus.Failed, m.nodes.OfType<ActivityNode>().Single().status);
			// The output node of the failed activity is marked failed too, not left pending.
			Assert.Equal(DataNodeStatus.Failed, m.nodes.OfType<DataNode>().Single(n => n.id != d.Id).status);
		}

		[Fact]
		public void RemovingANodeRemovesEverythingDownstreamWithEvents(){
			(PerseusWorkflowModel m, MatrixData d) = ModelWithData();
			AddProcessing(m, d, "Convert to NaN");
			AddAnalysis(m, d);
			AddAnalysis(m, d);
			Run(m);
			List<(DataType, int)> removedData = new List<(DataType, int)>();
			List<(DataType, int, int)> removedAnalyses = new List<(DataType, int, int)>();
			m.DataRemoved += (s, x) => removedData.Add(x);
			m.AnalysisRemoved += (s, x) => removedAnalyses.Add(x);
			// Selects only the first analysis, the one with result index 0.
			m.selectedNodes.Add(m.nodes.OfType<ActivityNode>().Single(a => a.kind == ActivityKind.Analysis && a.resultIndex == 0));
			m.RemoveSelectedNodes(messages.Add, text => true);
			Assert.Equal(new[]{(DataType.Matrix, d.Id, 0)}, removedAnalyses);
			// The remaining analysis moves down to index 0, so result indices stay contiguous
			// after removal.
			Assert.Equal(0, m.nodes.OfType<ActivityNode>().Single(a => a.kind == ActivityKind.Analysis).resultIndex);
			Assert.Single(m.GetAnalysisResults(d.Id));
			m.selectedNodes.Add(m.GetDataNode(d.Id, DataType.Matrix));
			// The confirm callback refuses, so nothing is removed: input, processing, output and
			// analysis are still the four nodes.
			m.RemoveSelectedNodes(messages.Add, text => false);
			Assert.Equal(4, m.nodes.Count);
			// Confirmed removal of the input takes everything downstream with it.
			m.RemoveSelectedNodes(messages.Add, text => true);
			Assert.Empty(m.nodes);
			Assert.Empty(m.edges);
			Assert.Empty(m.dataRepository);
			// One event for the input and one for the processed data.
			Assert.Equal(2, removedData.Count);
			Assert.Contains((DataType.Matrix, d.Id), removedData);
		}

		[Fact]
		public void SelectionIsCompletedDownstreamAndUpstream(){
			(PerseusWorkflowModel m, MatrixData d) = ModelWithData();
			AddProcessing(m, d, "Convert to NaN");
			// An unconnected data node, which completion must not pull in.
			m.AddData(new MatrixData{Name = "Other"});
			ActivityNode an = m.nodes.OfType<ActivityNode>().Single();
			m.selectedNodes.Add(an);
			// Completing downstream from the activity adds its output, which is still Initial
			// because Run was never called.
			m.CompleteSetectionDownstream();
			Assert.Equal(2, m.selectedNodes.Count);
			Assert.Equal(DataNodeStatus.Initial, m.GetSelectedDataNodes().Single().status);
			m.selectedNodes.Clear();
			m.selectedNodes.Add(an);
			// Completing upstream adds only the input.
			m.CompleteSelectionUpstream();
			Assert.Equal(new[]{d.Id}, m.GetSelectedDataNodes().Select(n => n.id));
		}

		[Fact]
		public void ASessionKeepsNodesDataResultsAndSerial(){
			(PerseusWorkflowModel m, MatrixData d) = ModelWithData();
			AddProcessing(m, d, "Convert to NaN");
			AddAnalysis(m, d);
			Run(m);
			string path = Path.GetTempFileName();
			m.SaveSession(path, messages.Add);
			// Stores the serial at save time, then advances it, so the check below passes only if
			// reading restores the saved value.
			int serial = PerseusWorkflowModel.serial;
			PerseusWorkflowModel.NextId();
			PerseusWorkflowModel read = PerseusWorkflowModel.ReadSession(path, messages.Add);
			Assert.Empty(messages);
			Assert.Equal(serial, read.Serial);
			Assert.Equal(m.nodes.Count, read.nodes.Count);
			Assert.Equal(-3, ((MatrixData) read.dataRepository[added.Single().Id]).Values[0, 1]);
			Assert.Equal("Punchcard Chart", read.GetAnalysisResults(d.Id).Single().Heading);
			// A corrupt file yields null and exactly one message.
			File.WriteAllText(path, "not a session");
			Assert.Null(PerseusWorkflowModel.ReadSession(path, messages.Add));
			Assert.Single(messages);
			File.Delete(path);
		}

		[Fact]
		public void TheWorkflowGoesToXmlAndBackAndRunsAgain(){
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "A\tB\n#!{Type}E\tE\n1\t-3\n2\t0.5\n");
			PerseusWorkflowModel m = new PerseusWorkflowModel();
			IUpload upload = PerseusConstants.CreateUpload("Generic matrix upload", DataType.matrix);
			string err = null;
			Parameters param = upload.GetParameters(ref err);
			// The file is dropped onto the first drop target, as dragging onto the dialog would
			// do.
			param.GetDropTargets()[0].Drop(file);
			m.AddUpload(DataType.matrix, upload, param);
			Run(m);
			AddProcessing(m, (InternalData) added.Single(), "Convert to NaN",
				p => p.GetParamWithSubParams<int>("Invalid values should be").GetSubParameters().GetParam<double>("Threshold").Value = 1.5);
			string path = Path.GetTempFileName();
			m.WorkflowExport(path);
			// File > Import in a new window: the workflow comes back and runs.
			PerseusMainForm form = new PerseusMainForm(new PerseusWorkflowModel());
			form.Show();
			PerseusMainControl main = MainWindowTests.All(form).OfType<PerseusMainControl>().Single();
			// WorkflowImport is non-public and is reached by reflection.
			typeof(PerseusMainForm).GetMethod("WorkflowImport", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[]{path});
			PerseusWorkflowModel read = main.WorkflowModel;
			// The counts match the chain upload, uploaded data, processing and processed data.
			Assert.Equal(4, read.nodes.Count);
			Assert.Equal(3, read.edges.Count);
			// The imported workflow runs in the new window, and the check waits until both result
			// tabs exist.
			MainWindowTests.WaitFor(() => main.resultsControl.AllTabPages.Count == 2);
			File.Delete(path);
			File.Delete(file);
			Assert.Empty(messages);
			Assert.All(read.nodes.OfType<ActivityNode>(), a => Assert.NotNull(a.parameters));
			// The processed matrix is the one not named after the uploaded file.
			MatrixData processed = (MatrixData) read.dataRepository.Values.Single(x => x.Name != Path.GetFileNameWithoutExtension(file));
			// The threshold, a sub-parameter, comes back too: 1 and 0.5 stay.
			Assert.Equal(new[]{1, -3, double.NaN, 0.5}, new[]{processed.Values[0, 0], processed.Values[0, 1], processed.Values[1, 0], processed.Values[1, 1]});
			form.Dispose();
		}

		[Fact]
		public void ThePluginLoaderCreatesActiveClassesOnly(){
			// With true, only activities whose IsActive allows them are created. With false, the
			// inactive ones are also returned.
			IMatrixProcessing[] plugins = FileUtils.GetPlugins<IMatrixProcessing>(new[]{"PluginBase.dll"}, true);
			// The internal ConvertToNaN is found; PostHocTesttwowayANOVA is inactive by its IsActive.
			Assert.Contains(plugins, p => p.Name == "Convert to NaN");
			Assert.DoesNotContain(plugins, p => p.GetType().Name == "PostHocTesttwowayANOVA");
			Assert.Contains(FileUtils.GetPlugins<IMatrixProcessing>(new[]{"PluginBase.dll"}, false), p => p.GetType().Name == "PostHocTesttwowayANOVA");
			string[] headings = PerseusConstants.GetAllHeadings(plugins, "perseus/none.txt").ToArray();
			// Headings must already come back in ordinal order.
			Assert.Equal(headings.OrderBy(h => h, System.StringComparer.Ordinal), headings);
			float[] ranks = PerseusConstants.GetActivitiesByHeading(headings[0], plugins).Select(a => a.DisplayRank).ToArray();
			// Within a heading, activities come back ordered by DisplayRank.
			Assert.Equal(ranks.OrderBy(r => r), ranks);
		}

		[Fact]
		public void ClickingTheCanvasSelectsNodesAndTheTabFollows(){
			(PerseusWorkflowModel m, MatrixData d) = ModelWithData();
			AddProcessing(m, d, "Convert to NaN");
			PerseusMainForm form = new PerseusMainForm(m);
			PerseusMainControl main = MainWindowTests.All(form).OfType<PerseusMainControl>().Single();
			WorkflowPanelModel canvas = new WorkflowPanelModel{MainWindow = main};
			List<bool> updates = new List<bool>();
			m.SelectionChanged += (updateTable, index) => updates.Add(updateTable);
			DataNode dn = m.GetDataNode(d.Id, DataType.Matrix);
			ActivityNode an = m.nodes.OfType<ActivityNode>().Single();
			// Clicks 2 pixels inside the data node. The second click differs only in its fourth
			// argument, and the expected selection shows that it adds to the selection rather than
			// replacing it.
			canvas.Click(new BasicMouseEventArgs((int) dn.X + 2, (int) dn.Y + 2, true, false, false, 500, 500));
			canvas.Click(new BasicMouseEventArgs((int) an.X + 2, (int) an.Y + 2, true, true, false, 500, 500));
			Assert.Equal(new WorkflowNode[]{dn, an}, m.selectedNodes);
			// Each click raises SelectionChanged asking for a table update.
			Assert.Equal(new[]{true, true}, updates);
			// A click outside every node clears the selection.
			canvas.Click(new BasicMouseEventArgs(-5, -5, true, false, false, 500, 500));
			Assert.Empty(m.selectedNodes);
			form.Dispose();
		}
	}
}
