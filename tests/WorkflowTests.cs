using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusLibS;
using PerseusLibS.Data;
using PerseusLibS.Workflow;
using Xunit;

namespace Tests{
	// Stand-ins until MatrixData and real plug-in activities are in this branch: data holding one
	// row of numbers, a processing that doubles them and an analysis that sums them.
	[Serializable]
	public class TinyData : InternalData{
		public double[] values = new double[0];
		public override DataType DataType => DataType.Matrix;
		public override IData CreateNewInstance() => new TinyData();
		public override void Clear() => values = new double[0];
		public override object Clone() => new TinyData{Name = Name, values = (double[]) values.Clone()};
		public override Parameters GetUploadParameters(IUpload upload, ref string errorString) => new Parameters();
		public override Parameters GetProcessingParameters(IProcessing processing, ref string errorString) => new Parameters();
		public override Parameters GetAnalysisParameters(IAnalysis analysis, ref string errorString) => new Parameters();
		public override Parameters GetMultiProcessingParameters(InternalData[] inputData, IMultiProcessing processing,
			ref string errorString) => new Parameters();
		public override Parameters GetExportParameters(IExport export, ref string errorString) => new Parameters();
		public override Parameters GetFromMatrixParameters(IData mdata, IFromMatrix fromMatrix, ref string errorString) =>
			new Parameters();
		public override Parameters GetToMatrixParameters(IToMatrix toMatrix, ref string errorString) => new Parameters();
		public override Parameters GetMergeWithMatrixParameters(IData mdata, IMergeWithMatrix processing,
			ref string errorString) => new Parameters();
		public override void Upload(IUpload upload, Parameters param, ref IData[] supplTables, ref IDocumentData[] documents,
			ProcessInfo processInfo) => values = new double[]{1};
		public override void Process(IProcessing processing, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			if (processing.Name == "Fail"){
				processInfo.ErrString = "Failed on purpose.";
				return;
			}
			values = values.Select(v => 2 * v).ToArray();
			supplTables = new IData[]{new TinyData{Name = "Suppl"}};
		}
		public override IAnalysisResult Analyze(IAnalysis analysis, Parameters param, ProcessInfo processInfo) =>
			new SumResult{sum = values.Sum()};
		public override IData MultiProcess(InternalData[] inputData, IMultiProcessing processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) => null;
		public override void Export(IExport export, Parameters param, ProcessInfo processInfo){
		}
	}

	[Serializable]
	public class SumResult : IAnalysisResult{
		public double sum;
		public string Heading => "Sum";
		public object CreateUiElement(Action<string> updateStatus, Action<IData> newData) => sum;
	}

	public abstract class TinyActivity : IProcessing, IAnalysis{
		public abstract string Name{ get; }
		public string Description => "";
		public Bitmap2 DisplayImage => null;
		public bool HasButton => false;
		public virtual bool IsActive => true;
		public virtual float DisplayRank => 0;
		public string Url => "";
		public int GetMaxThreads(Parameters parameters) => 1;
		public string[] HelpSupplTables => new string[0];
		public int NumSupplTables => 0;
		public string[] HelpDocuments => new string[0];
		public int NumDocuments => 0;
		public virtual string Heading => "";
		public string HelpOutput => "";
	}

	public class DoubleValues : TinyActivity{
		public override string Name => "Double";
	}

	public class FailingProcessing : TinyActivity{
		public override string Name => "Fail";
	}

	public class InactiveActivity : TinyActivity{
		public override string Name => "Inactive";
		public override bool IsActive => false;
	}

	public class HeadedActivity : TinyActivity{
		private readonly string name;
		private readonly string heading;
		private readonly float rank;

		public HeadedActivity() : this("", "", 0){
		}

		public HeadedActivity(string name, string heading, float rank){
			this.name = name;
			this.heading = heading;
			this.rank = rank;
		}

		public override string Name => name;
		public override string Heading => heading;
		public override float DisplayRank => rank;
	}

	public class CanvasWindow : IMainWindow{
		public bool UseAlternativeNames => false;
		public PerseusWorkflowModel WorkflowModel{ get; set; }
		public void EditParameters(float top, float left){
		}
		public void EditProperties(float top, float left){
		}
	}

	public class WorkflowTests{
		private readonly List<string> messages = new List<string>();
		private readonly List<IData2> added = new List<IData2>();
		private readonly List<(IAnalysisResult, int, DataType)> results = new List<(IAnalysisResult, int, DataType)>();

		private void Run(PerseusWorkflowModel m){
			m.Run(messages.Add, () => { }, added.Add, s => { }, i => { }, (r, id, t) => results.Add((r, id, t)), true);
		}

		private static (PerseusWorkflowModel, TinyData) ModelWithData(){
			PerseusWorkflowModel m = new PerseusWorkflowModel();
			TinyData d = new TinyData{Name = "Input", values = new double[]{1, 2}};
			m.AddData(d);
			return (m, d);
		}

		[Fact]
		public void ProcessingAndAnalysisRunOnTheWorkerAndGiveNewNodes(){
			(PerseusWorkflowModel m, TinyData d) = ModelWithData();
			m.AddProcessing(d, new DoubleValues(), new Parameters(), DataType.Matrix);
			m.AddAnalysis(d.Id, new DoubleValues(), new Parameters(), DataType.Matrix);
			Run(m);
			Assert.Empty(messages);
			Assert.Equal(new double[]{1, 2}, d.values);
			TinyData processed = (TinyData) added.Single(x => x.Name == "Double");
			Assert.Equal(new double[]{2, 4}, processed.values);
			Assert.Same(processed, m.dataRepository[processed.Id]);
			Assert.Equal(DataNodeStatus.Ready, m.GetDataNode(processed.Id, DataType.Matrix).status);
			// The supplementary table is a node of its own beside the processed data.
			Assert.Contains(added, x => x.Name == "Suppl" && m.TryGetDataNode(x.Id, DataType.Matrix, out _));
			Assert.Equal(3.0, ((SumResult) results.Single().Item1).sum);
			Assert.Equal(d.Id, results.Single().Item2);
			Assert.True(m.ContainsAnalysisResult(d.Id));
			Assert.Equal("Double", m.GetDataNode(d.Id, DataType.Matrix).analysisInfos.Single().name);
			// A second run finds nothing left to do.
			Run(m);
			Assert.Equal(2, added.Count);
			Assert.Single(results);
		}

		[Fact]
		public void AFailingActivityIsReportedAndMarked(){
			(PerseusWorkflowModel m, TinyData d) = ModelWithData();
			m.AddProcessing(d, new FailingProcessing(), new Parameters(), DataType.Matrix);
			Run(m);
			Assert.Equal(new[]{"Failed on purpose."}, messages);
			Assert.Empty(added);
			Assert.Equal(ActivityStatus.Failed, m.nodes.OfType<ActivityNode>().Single().status);
			Assert.Equal(DataNodeStatus.Failed, m.nodes.OfType<DataNode>().Single(n => n.id != d.Id).status);
		}

		[Fact]
		public void RemovingANodeRemovesEverythingDownstreamWithEvents(){
			(PerseusWorkflowModel m, TinyData d) = ModelWithData();
			m.AddProcessing(d, new DoubleValues(), new Parameters(), DataType.Matrix);
			m.AddAnalysis(d.Id, new DoubleValues(), new Parameters(), DataType.Matrix);
			m.AddAnalysis(d.Id, new DoubleValues(), new Parameters(), DataType.Matrix);
			Run(m);
			List<(DataType, int)> removedData = new List<(DataType, int)>();
			List<(DataType, int, int)> removedAnalyses = new List<(DataType, int, int)>();
			m.DataRemoved += (s, x) => removedData.Add(x);
			m.AnalysisRemoved += (s, x) => removedAnalyses.Add(x);
			ActivityNode first = m.nodes.OfType<ActivityNode>().Single(a => a.resultIndex == 0);
			m.selectedNodes.Add(first);
			m.RemoveSelectedNodes(messages.Add, text => true);
			Assert.Equal(new[]{(DataType.Matrix, d.Id, 0)}, removedAnalyses);
			Assert.Equal(0, m.nodes.OfType<ActivityNode>().Single(a => a.kind == ActivityKind.Analysis).resultIndex);
			Assert.Single(m.GetAnalysisResults(d.Id));
			m.selectedNodes.Add(m.GetDataNode(d.Id, DataType.Matrix));
			m.RemoveSelectedNodes(messages.Add, text => false);
			Assert.Equal(5, m.nodes.Count);
			m.RemoveSelectedNodes(messages.Add, text => true);
			Assert.Empty(m.nodes);
			Assert.Empty(m.edges);
			Assert.Empty(m.dataRepository);
			Assert.Equal(3, removedData.Count);
			Assert.Contains((DataType.Matrix, d.Id), removedData);
		}

		[Fact]
		public void SelectionIsCompletedDownstreamAndUpstream(){
			(PerseusWorkflowModel m, TinyData d) = ModelWithData();
			m.AddProcessing(d, new DoubleValues(), new Parameters(), DataType.Matrix);
			TinyData other = new TinyData{Name = "Other"};
			m.AddData(other);
			ActivityNode an = m.nodes.OfType<ActivityNode>().Single();
			m.selectedNodes.Add(an);
			m.CompleteSetectionDownstream();
			Assert.Equal(2, m.selectedNodes.Count);
			Assert.Equal(DataNodeStatus.Initial, m.GetSelectedDataNodes().Single().status);
			m.selectedNodes.Clear();
			m.selectedNodes.Add(an);
			m.CompleteSelectionUpstream();
			Assert.Equal(new[]{d.Id}, m.GetSelectedDataNodes().Select(n => n.id));
		}

		[Fact]
		public void ASessionKeepsNodesDataResultsAndSerial(){
			(PerseusWorkflowModel m, TinyData d) = ModelWithData();
			m.AddProcessing(d, new DoubleValues(), new Parameters(), DataType.Matrix);
			m.AddAnalysis(d.Id, new DoubleValues(), new Parameters(), DataType.Matrix);
			Run(m);
			string path = Path.GetTempFileName();
			m.SaveSession(path, messages.Add);
			int serial = PerseusWorkflowModel.serial;
			PerseusWorkflowModel.NextId();
			PerseusWorkflowModel read = PerseusWorkflowModel.ReadSession(path, messages.Add);
			Assert.Empty(messages);
			Assert.Equal(serial, read.Serial);
			Assert.Equal(m.nodes.Count, read.nodes.Count);
			Assert.Equal(new double[]{2, 4}, ((TinyData) read.dataRepository.Values.Single(x => x.Name == "Double")).values);
			Assert.Equal(3.0, ((SumResult) read.GetAnalysisResults(d.Id).Single()).sum);
			Assert.Single(read.GetDataNode(d.Id, DataType.Matrix).analysisInfos);
			File.WriteAllText(path, "not a session");
			Assert.Null(PerseusWorkflowModel.ReadSession(path, messages.Add));
			Assert.Single(messages);
			File.Delete(path);
		}

		[Fact]
		public void ThePluginLoaderCreatesActiveClassesOnly(){
			TinyActivity[] plugins = FileUtils.GetPlugins<TinyActivity>(new[]{"Tests.dll"}, true);
			Assert.Contains(plugins, p => p is DoubleValues);
			Assert.DoesNotContain(plugins, p => p is InactiveActivity);
			Assert.Contains(FileUtils.GetPlugins<TinyActivity>(new[]{"Tests.dll"}, false), p => p is InactiveActivity);
		}
	
		[Fact]
		public void HeadingsAreAlphabeticalWithoutAFileAndActivitiesGoByRank(){
			HeadedActivity[] a = {
				new HeadedActivity("b", "Normalization", 2), new HeadedActivity("a", "Filter", 0),
				new HeadedActivity("c", "Normalization", 1), new HeadedActivity("d", "", 0)
			};
			Assert.Equal(new[]{"Filter", "Normalization"}, PerseusConstants.GetAllHeadings(a, "perseus/none.txt"));
			Assert.Equal(new[]{"c", "b"}, PerseusConstants.GetActivitiesByHeading("Normalization", a).Select(x => x.Name));
			Assert.Equal(new[]{"d"}, PerseusConstants.GetActivitiesWithoutHeading(a).Select(x => x.Name));
		}

		[Fact]
		public void ClickingTheCanvasSelectsNodesAndTheTabFollows(){
			(PerseusWorkflowModel m, TinyData d) = ModelWithData();
			m.AddProcessing(d, new DoubleValues(), new Parameters(), DataType.Matrix);
			CanvasWindow w = new CanvasWindow{WorkflowModel = m};
			WorkflowPanelModel canvas = new WorkflowPanelModel{MainWindow = w};
			List<bool> updates = new List<bool>();
			m.SelectionChanged += (updateTable, index) => updates.Add(updateTable);
			DataNode dn = m.GetDataNode(d.Id, DataType.Matrix);
			ActivityNode an = m.nodes.OfType<ActivityNode>().Single();
			canvas.Click(new BasicMouseEventArgs((int) dn.X + 2, (int) dn.Y + 2, true, false, false, 500, 500));
			canvas.Click(new BasicMouseEventArgs((int) an.X + 2, (int) an.Y + 2, true, true, false, 500, 500));
			Assert.Equal(new WorkflowNode[]{dn, an}, m.selectedNodes);
			Assert.Equal(new[]{true, true}, updates);
			canvas.Click(new BasicMouseEventArgs(-5, -5, true, false, false, 500, 500));
			Assert.Empty(m.selectedNodes);
		}
	}
}
