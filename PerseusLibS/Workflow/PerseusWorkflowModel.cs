/*
 * Keeps a workflow graph of data nodes, activity nodes and visualization nodes joined by edges,
 * together with the data of ready data nodes in dataRepository and the analysis results of each
 * analysed node. The Add methods append nodes and edges and relayout; Run starts one background
 * worker that repeatedly takes the first activity or visualization whose inputs all hold data,
 * executes it and stores its outputs under the ids of its output nodes. RunLock guards the graph
 * and the run state shared by the worker and callers. Sessions are saved and read with
 * BinaryFormatter; workflow files carry nodes, edges and parameter strings as XML without data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Xml.Serialization;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusLibS.Data;

namespace PerseusLibS.Workflow{
	/// <summary>
	/// The workflow: data nodes and the activity nodes between them, the data of the data nodes
	/// (keyed by id) and the analysis results. A session is this model serialized.
	/// </summary>
	[Serializable]
	public partial class PerseusWorkflowModel{
		/// <summary>The last id given out; new data and nodes get the next one.</summary>
		public static int serial;
		/// <summary>The value of serial when the session was saved.</summary>
		public int Serial{ get; set; }
		// The session's name and folder are those of the file it is read from, so a session file
		// does not hold them.
		[NonSerialized] public string fileName = "";
		[NonSerialized] public string folderPath = "";
		/// <summary>
		/// All nodes in insertion order; the run takes the first ready node in this order, and the
		/// layout places the nodes of a layer by it.
		/// </summary>
		public List<WorkflowNode> nodes = new List<WorkflowNode>();
		/// <summary>
		/// Directed edges from source to target; inputs and outputs of a node are found by scanning
		/// this list, so each query is linear in the edge count.
		/// </summary>
		public List<Edge> edges = new List<Edge>();
		/// <summary>
		/// When set through SetSelection it follows the order of nodes.
		/// </summary>
		public List<WorkflowNode> selectedNodes = new List<WorkflowNode>();
		/// <summary>
		/// Data by node id; a data node holds data only when its id is a key here and its status is
		/// Ready, as HasData checks.
		/// </summary>
		public Dictionary<int, IData2> dataRepository = new Dictionary<int, IData2>();
		/// <summary>
		/// Analysis results keyed by the id of the analysed data node; an analysis node's
		/// resultIndex is its position both in this list and in that node's analysisInfos, which
		/// are kept in step.
		/// </summary>
		private readonly Dictionary<int, List<IAnalysisResult>> analysisResults = new Dictionary<int, List<IAnalysisResult>>();
		/// <summary>When set, the data of intermediate nodes is dropped after a run.</summary>
		public bool DropResults{ get; set; }
		/// <summary>
		/// Listeners get whether the canvas made the choice, and the component index of the single
		/// selected data node or -1.
		/// </summary>
		[field: NonSerialized] public event Action<bool, int> SelectionChanged;
		/// <summary>
		/// Raised outside the lock with the data type and id of data taken out of dataRepository.
		/// </summary>
		[field: NonSerialized] public event EventHandler<(DataType, int)> DataRemoved;
		/// <summary>
		/// Carries the data type, the id of the analysed node and the index of the removed result.
		/// </summary>
		[field: NonSerialized] public event EventHandler<(DataType, int, int)> AnalysisRemoved;
		/// <summary>
		/// The worker while a run goes on; TryTakeReady sets it to null when nothing is left, and
		/// so does Abort.
		/// </summary>
		[NonSerialized] private Thread runThread;
		/// <summary>
		/// The activity the worker is executing, used by Abort and CancelSelectedActivity.
		/// </summary>
		[NonSerialized] private ActivityNode runningNode;
		/// <summary>
		/// NonSerialized fields get no initializer on deserialization, so this is null after
		/// ReadSession and RunLock creates it on first use.
		/// </summary>
		[NonSerialized] private object runLock = new object();
		/// <summary>
		/// Layout spacing: distance between layers, distance between the nodes of one layer, and
		/// the outer margin.
		/// </summary>
		public const float layerDistance = 60;
		public const float nodeDistance = 150;
		public const float margin = 10;

		/// <summary>
		/// Recreates the lock object when deserialization left the field null.
		/// </summary>
		private object RunLock => runLock ?? (runLock = new object());

		public static int NextId(){
			// Interlocked keeps ids unique across threads; serial is static, so every model in the
			// process shares one counter.
			return Interlocked.Increment(ref serial);
		}

		/// <summary>
		/// The name, or with " (2)", " (3)", ... added when another data node has it already: data
		/// are picked by name (the inputs of a multi-processing, the matrix to merge with).
		/// </summary>
		private string UniqueName(string name, DataNode self){
			// Example: when data nodes A and A (2) exist, a new A becomes A (3); self is skipped,
			// so a node may keep its own name.
			string unique = name;
			for (int i = 2; nodes.OfType<DataNode>().Any(n => n != self && n.Name == unique); i++){
				unique = name + " (" + i + ")";
			}
			return unique;
		}

		public void AddData(IData2 data){
			// The fresh id is the id of the new node and the key of the data in dataRepository.
			data.Id = NextId();
			data.Name = UniqueName(data.Name, null);
			// Added data is ready at once: its node starts Ready, while activity outputs start
			// without data until a run fills them.
			nodes.Add(new DataNode(this, data.Id, data.Name, data.DataType){
				status = DataNodeStatus.Ready, altName = data.AltName, description = data.Description
			});
			dataRepository[data.Id] = data;
			Relayout();
		}

		private ActivityNode AddActivity(IActivity activity, ActivityKind kind, Parameters parameters, DataType type,
			IEnumerable<int> inputIds, DataType? outputType){
			// The activity node gets its id first; the output node, when there is one, gets the
			// next.
			ActivityNode an = new ActivityNode(NextId(), activity, kind, parameters, type);
			nodes.Add(an);
			foreach (int inputId in inputIds){
				// Each input id must belong to an existing data node, else First throws.
				DataNode input = nodes.OfType<DataNode>().First(n => n.id == inputId);
				edges.Add(new Edge(input, an));
			}
			// Analyses and exports pass no output type and so get no output node.
			if (outputType != null){
				// The output node is named after the activity and has no data until Run fills it.
				DataNode output = new DataNode(this, NextId(), activity.Name, outputType.Value);
				nodes.Add(output);
				edges.Add(new Edge(an, output));
			}
			Relayout();
			return an;
		}

		public void AddUpload(DataType type, IUpload upload, Parameters parameters){
			// With no inputs, an upload qualifies in TryTakeReady whenever its status is Waiting.
			AddActivity(upload, ActivityKind.Upload, parameters, type, new int[0], type);
		}

		public void AddProcessing(InternalData data, IProcessing processing, Parameters parameters, DataType type){
			AddActivity(processing, ActivityKind.Processing, parameters, type, new[]{data.Id}, type);
		}

		public void AddAnalysis(int dataId, IAnalysis analysis, Parameters parameters, DataType type){
			AddActivity(analysis, ActivityKind.Analysis, parameters, type, new[]{dataId}, null);
		}

		public void AddMultiProcessing(InternalData[] data, IMultiProcessing processing, Parameters parameters){
			// The first data item decides the data type of the activity and its output; edges keep
			// the order of the inputs, which Execute reads back.
			AddActivity(processing, ActivityKind.MultiProcessing, parameters, data[0].DataType, data.Select(d => d.Id),
				data[0].DataType);
		}

		public void AddExport(InternalData data, IExport export, Parameters parameters){
			AddActivity(export, ActivityKind.Export, parameters, data.DataType, new[]{data.Id}, null);
		}

		/// <summary>Data of the given type made from a matrix.</summary>
		public void AddFromMatrix(InternalData mdata, IFromMatrix fromMatrix, Parameters parameters, DataType type){
			AddActivity(fromMatrix, ActivityKind.FromMatrix, parameters, type, new[]{mdata.Id}, type);
		}

		/// <summary>A matrix made from data of the given type.</summary>
		public void AddToMatrix(InternalData data, IToMatrix toMatrix, Parameters parameters, DataType type){
			AddActivity(toMatrix, ActivityKind.ToMatrix, parameters, type, new[]{data.Id}, DataType.Matrix);
		}

		public void AddMergeWithMatrix(InternalData data, IMatrixData mdata, IMergeWithMatrix processing,
			Parameters parameters, DataType type){
			// The edge order puts the data before the matrix, which Execute reads as inputs[0] and
			// inputs[1].
			AddActivity(processing, ActivityKind.MergeWithMatrix, parameters, type, new[]{data.Id, mdata.Id}, type);
		}

		public void AddVisualization(InternalData[] data, IVisualization visualization, Parameters parameters){
			// A visualization is itself a data node that gets its result when run; its type is
			// that of the first input.
			VisualizationDataNode vn = new VisualizationDataNode(this, NextId(), visualization, parameters, data[0].DataType);
			nodes.Add(vn);
			foreach (InternalData d in data){
				edges.Add(new Edge(nodes.OfType<DataNode>().First(n => n.id == d.Id), vn));
			}
			Relayout();
		}

		public IEnumerable<WorkflowNode> Inputs(WorkflowNode node){
			// Sources in edge order, copied to an array so the result stays fixed when edges are
			// added later.
			return edges.Where(e => e.target == node).Select(e => e.source).ToArray();
		}

		public IEnumerable<WorkflowNode> Outputs(WorkflowNode node){
			return edges.Where(e => e.source == node).Select(e => e.target).ToArray();
		}

		private bool HasData(DataNode dn){
			// Ready status alone is not enough; the id must also be in dataRepository.
			return dn.status == DataNodeStatus.Ready && dataRepository.ContainsKey(dn.id);
		}

		/// <summary>
		/// Runs every activity that is ready, one after the other in dependency order, on one
		/// worker thread. With wait the call returns when the run has finished.
		/// </summary>
		public void Run(Action<string> showMessage, Action invalidate, Action<IData2> addNewData, Action<string> setStatus,
			Action<int> setProgress, Action<IAnalysisResult, int, DataType> processResult, bool wait){
			Thread t;
			// Under the lock Run either relies on the running worker or starts one; TryTakeReady
			// clears runThread under the same lock, so a node added after the worker's last check
			// gets a new worker.
			lock (RunLock){
				if (runThread != null){
					// The running worker picks up the new nodes before it ends.
					t = runThread;
				} else{
					t = new Thread(() => {
						// Nodes are taken one at a time until none is ready; a failed activity
						// leaves its outputs Failed, so nodes depending on them never become
						// ready.
						while (TryTakeReady(out WorkflowNode node)){
							Execute(node, showMessage, invalidate, addNewData, setStatus, setProgress, processResult);
						}
						// Intermediate data is dropped only after the whole run, so every activity
						// of this run can still read it.
						if (DropResults){
							DropIntermediateResults();
						}
						invalidate?.Invoke();
					}){IsBackground = true, Name = "Workflow"};
					// Set while the lock is held, so the worker's first TryTakeReady waits until
					// runThread is set.
					runThread = t;
					t.Start();
				}
			}
			if (wait){
				// With wait the caller blocks until the worker ends, including nodes other callers
				// added meanwhile.
				t.Join();
			}
		}

		private bool TryTakeReady(out WorkflowNode node){
			lock (RunLock){
				// The first node, in node order, that is a Waiting activity or an Initial
				// visualization whose every input holds data; the Add methods only link data nodes
				// as inputs, and an upload with no inputs passes All.
				node = nodes.FirstOrDefault(n => n is ActivityNode an && an.status == ActivityStatus.Waiting &&
						Inputs(an).Cast<DataNode>().All(HasData) ||
					n is VisualizationDataNode vn && vn.status == DataNodeStatus.Initial &&
					Inputs(vn).Cast<DataNode>().All(HasData));
				if (node == null){
					runThread = null;
					return false;
				}
				if (node is ActivityNode a){
					// Statuses change before the lock is released, so the same node cannot be
					// taken twice.
					a.status = ActivityStatus.Running;
					runningNode = a;
					foreach (DataNode o in Outputs(a).OfType<DataNode>()){
						// Output nodes show Calculating while their activity runs.
						o.status = DataNodeStatus.Calculating;
					}
				} else{
					((DataNode) node).status = DataNodeStatus.Calculating;
				}
				return true;
			}
		}

		private void Execute(WorkflowNode node, Action<string> showMessage, Action invalidate, Action<IData2> addNewData,
			Action<string> setStatus, Action<int> setProgress, Action<IAnalysisResult, int, DataType> processResult){
			invalidate?.Invoke();
			// Inputs are read in edge order; each is in dataRepository, as TryTakeReady checked.
			InternalData[] inputs = Inputs(node).Select(n => (InternalData) dataRepository[n.id]).ToArray();
			Stopwatch sw = Stopwatch.StartNew();
			string err;
			try{
				// Activity nodes and visualization nodes go to their own Execute overloads, which
				// return an error string or null.
				err = node is ActivityNode an
					? Execute(an, inputs, addNewData, setStatus, setProgress, processResult)
					: Execute((VisualizationDataNode) node, inputs, addNewData, setStatus, setProgress);
			} catch (ThreadAbortException){
				// An abort is passed on rather than recorded as an error; Abort has already set
				// the statuses.
				throw;
			} catch (Exception e){
				// Any other exception becomes the error message, failing the node like a returned
				// error.
				err = e.Message;
			}
			lock (RunLock){
				runningNode = null;
				// Null or empty err means success.
				bool failed = !string.IsNullOrEmpty(err);
				if (node is ActivityNode a){
					a.timeSpan = sw.Elapsed;
					a.status = failed ? ActivityStatus.Failed : ActivityStatus.Done;
					// Only outputs still Calculating change, so those AddResult already made Ready
					// are left as they are.
					foreach (DataNode o in Outputs(a).OfType<DataNode>().Where(o => o.status == DataNodeStatus.Calculating)){
						o.status = failed ? DataNodeStatus.Failed : DataNodeStatus.Ready;
					}
				} else{
					VisualizationDataNode vn = (VisualizationDataNode) node;
					vn.timeSpan = sw.Elapsed;
					vn.status = failed ? DataNodeStatus.Failed : DataNodeStatus.Ready;
				}
				if (failed){
					// showMessage is called while RunLock is held.
					showMessage?.Invoke(err);
				}
			}
			// Status text and progress are reset after every node, whatever its outcome.
			setStatus?.Invoke("");
			setProgress?.Invoke(0);
			invalidate?.Invoke();
		}

		private static ProcessInfo CreateProcessInfo(IActivity activity, Parameters param, Action<string> setStatus,
			Action<int> setProgress){
			// At least one thread, even when the activity reports zero or fewer.
			int n = Math.Max(1, activity.GetMaxThreads(param));
			return new ProcessInfo(new Settings{Nthreads = n}, setStatus, setProgress, n);
		}

		/// <summary>The parameters of an activity read from a workflow file are made from its input now.</summary>
		private static Parameters GetParameters(ActivityNode an, InternalData[] inputs){
			// Parameters set earlier are reused; nodes made by SetData have none, and theirs are
			// built here once and cached on the node.
			if (an.parameters != null){
				return an.parameters;
			}
			string err = null;
			Parameters p;
			// Each kind asks its input data for the parameters; the default branch serves
			// MergeWithMatrix with inputs[0] as data and inputs[1] as the matrix.
			switch (an.kind){
				case ActivityKind.Upload:
					p = ((IUpload) an.Activity).GetParameters(ref err);
					break;
				case ActivityKind.Processing:
					p = inputs[0].GetProcessingParameters((IProcessing) an.Activity, ref err);
					break;
				case ActivityKind.Analysis:
					p = inputs[0].GetAnalysisParameters((IAnalysis) an.Activity, ref err);
					break;
				case ActivityKind.MultiProcessing:
					p = inputs[0].GetMultiProcessingParameters(inputs, (IMultiProcessing) an.Activity, ref err);
					break;
				case ActivityKind.Export:
					p = inputs[0].GetExportParameters((IExport) an.Activity, ref err);
					break;
				case ActivityKind.FromMatrix:
					// FromMatrix parameters come from a new empty instance of the target data
					// type, since the input is a matrix.
					p = PerseusConstants.Create(an.DataType).GetFromMatrixParameters(inputs[0], (IFromMatrix) an.Activity, ref err);
					break;
				case ActivityKind.ToMatrix:
					p = inputs[0].GetToMatrixParameters((IToMatrix) an.Activity, ref err);
					break;
				default:
					p = inputs[0].GetMergeWithMatrixParameters(inputs[1], (IMergeWithMatrix) an.Activity, ref err);
					break;
			}
			// Cached on the node, so later runs skip the build.
			an.parameters = ApplyStrings(p, err, an.parameterStrings);
			return an.parameters;
		}

		private static Parameters ApplyStrings(Parameters p, string err, List<string[]> parameterStrings){
			// An error while building the parameters is thrown; Execute catches it and shows it as
			// the node's failure.
			if (!string.IsNullOrEmpty(err)){
				throw new InvalidOperationException(err);
			}
			// Name/value pairs are applied in their stored order.
			foreach (string[] nameValue in parameterStrings ?? new List<string[]>()){
				// Looked up anew each time: a sub-parameter is found once its parent's choice is set.
				Parameter param = Flatten(p, "").FirstOrDefault(x => x.Item1 == nameValue[0]).Item2;
				// FirstOrDefault on the tuples gives (null, null) when no name matches, so unknown
				// names are skipped.
				if (param != null){
					param.StringValue = nameValue[1];
				}
			}
			return p;
		}

		/// <summary>
		/// Each parameter with its name, and after it the chosen sub-parameters named
		/// "parameter/sub-parameter".
		/// </summary>
		private static IEnumerable<(string, Parameter)> Flatten(Parameters p, string prefix){
			// Only sub-parameters of int and bool parameters with sub-parameters are descended
			// into.
			foreach (Parameter param in p.GetAllParameters()){
				yield return (prefix + param.Name, param);
				// Example: parameter A whose current choice has sub-parameter B yields "A" and
				// then "A/B"; deeper levels add further "/" parts.
				Parameters sub = (param as ParameterWithSubParams<int>)?.GetSubParameters() ??
								(param as ParameterWithSubParams<bool>)?.GetSubParameters();
				if (sub != null){
					foreach ((string, Parameter) x in Flatten(sub, prefix + param.Name + "/")){
						yield return x;
					}
				}
			}
		}

		private string Execute(ActivityNode an, InternalData[] inputs, Action<IData2> addNewData, Action<string> setStatus,
			Action<int> setProgress, Action<IAnalysisResult, int, DataType> processResult){
			// Parameters come first, so a failed build ends the node before any work.
			Parameters param = GetParameters(an, inputs);
			ProcessInfo pi = CreateProcessInfo(an.Activity, param, setStatus, setProgress);
			// The activity may fill suppl and documents with extra data; each item becomes its own
			// node below the activity.
			IData[] suppl = null;
			IDocumentData[] documents = null;
			IData result = null;
			switch (an.kind){
				case ActivityKind.Upload:
					// An upload fills a new empty instance of the node's data type.
					InternalData d = PerseusConstants.Create(an.DataType);
					d.Upload((IUpload) an.Activity, param, ref suppl, ref documents, pi);
					// An upload that sets no name gets the activity's name.
					if (string.IsNullOrEmpty(d.Name)){
						d.Name = an.Name;
					}
					result = d;
					break;
				case ActivityKind.Processing:
					// Processing runs on the object returned by Clone, not on the input object
					// itself.
					InternalData c = (InternalData) inputs[0].Clone();
					c.Process((IProcessing) an.Activity, param, ref suppl, ref documents, pi);
					c.Name = an.Name;
					result = c;
					break;
				case ActivityKind.MultiProcessing:
					// MultiProcess is called on the first input with all inputs and returns the
					// new data.
					result = inputs[0].MultiProcess(inputs, (IMultiProcessing) an.Activity, param, ref suppl, ref documents, pi);
					break;
				case ActivityKind.FromMatrix:
					InternalData f = PerseusConstants.Create(an.DataType);
					f.FromMatrix(inputs[0], (IFromMatrix) an.Activity, param, ref suppl, ref documents, pi);
					result = f;
					break;
				case ActivityKind.ToMatrix:
					result = inputs[0].ToMatrix((IToMatrix) an.Activity, param, ref suppl, ref documents, pi);
					break;
				case ActivityKind.MergeWithMatrix:
					InternalData m = (InternalData) inputs[0].Clone();
					m.MergeWithMatrix(inputs[1], (IMergeWithMatrix) an.Activity, param, ref suppl, ref documents, pi);
					m.Name = an.Name;
					result = m;
					break;
				case ActivityKind.Export:
					// An export yields no result and has no output node.
					inputs[0].Export((IExport) an.Activity, param, pi);
					break;
				case ActivityKind.Analysis:
					// This stopwatch times Analyze and the storing; the one in the calling Execute
					// times the whole node.
					Stopwatch sw = Stopwatch.StartNew();
					IAnalysisResult ar = inputs[0].Analyze((IAnalysis) an.Activity, param, pi);
					// On an analysis error nothing is stored.
					if (!string.IsNullOrEmpty(pi.ErrString)){
						return pi.ErrString;
					}
					// The analysed node is the activity's only input.
					DataNode inNode = (DataNode) Inputs(an).First();
					lock (RunLock){
						if (!analysisResults.ContainsKey(inNode.id)){
							analysisResults[inNode.id] = new List<IAnalysisResult>();
						}
						// Result and info are appended together, so their indices agree;
						// resultIndex records the position for later removal.
						analysisResults[inNode.id].Add(ar);
						inNode.analysisInfos.Add(new AnalysisInfo{name = an.Name, parameters = param, timeSpan = sw.Elapsed});
						an.resultIndex = inNode.analysisInfos.Count - 1;
					}
					// The callback runs outside the lock with the analysed node's id and type.
					processResult?.Invoke(ar, inNode.id, inNode.DataType);
					return null;
			}
			// An error reported through ProcessInfo fails the node even when a result was made,
			// and the result is not stored.
			if (!string.IsNullOrEmpty(pi.ErrString)){
				return pi.ErrString;
			}
			if (result != null){
				// The main result goes to the first output node, the one AddActivity made.
				DataNode output = Outputs(an).OfType<DataNode>().First();
				AddResult(output, (IData2) result, addNewData);
			}
			// Null items are skipped, and supplementary data comes before documents; each gets a
			// new node and edge under the lock, then AddResult.
			foreach (IData s in (suppl ?? new IData[0]).Concat(documents ?? new IData[0]).Where(x => x != null)){
				DataNode sn;
				lock (RunLock){
					// A nameless item takes the activity's name, which AddResult then makes
					// unique.
					sn = new DataNode(this, NextId(), string.IsNullOrEmpty(s.Name) ? an.Name : s.Name, s.DataType);
					nodes.Add(sn);
					edges.Add(new Edge(an, sn));
					Relayout();
				}
				AddResult(sn, (IData2) s, addNewData);
			}
			return null;
		}

		private void AddResult(DataNode node, IData2 data, Action<IData2> addNewData){
			lock (RunLock){
				// The data takes the node's id, so dataRepository, events and GetDataNode agree.
				data.Id = node.id;
				if (string.IsNullOrEmpty(data.Name)){
					data.Name = node.Name;
				}
				// Node and data get the same unique name; the node itself is skipped in the check,
				// e.g. output Filter beside another Filter becomes Filter (2).
				node.Name = data.Name = UniqueName(data.Name, node);
				// The node's type follows the data, which may differ from the type given when the
				// node was made.
				node.DataType = data.DataType;
				node.status = DataNodeStatus.Ready;
				dataRepository[node.id] = data;
			}
			// addNewData runs outside the lock.
			addNewData?.Invoke(data);
		}

		private string Execute(VisualizationDataNode vn, InternalData[] inputs, Action<IData2> addNewData,
			Action<string> setStatus, Action<int> setProgress){
			// Visualization parameters are built from the inputs once and cached on the node.
			if (vn.parameters == null){
				string err = null;
				Parameters p = vn.Visualization.GetParameters(inputs, ref err);
				vn.parameters = ApplyStrings(p, err, vn.parameterStrings);
			}
			ProcessInfo pi = CreateProcessInfo(vn.Visualization, vn.parameters, setStatus, setProgress);
			IData result = vn.Visualization.CreateVisualization(inputs, vn.parameters, pi);
			if (!string.IsNullOrEmpty(pi.ErrString)){
				return pi.ErrString;
			}
			// A null result is a failure with a message naming the node.
			if (result == null){
				return vn.Name + " gave no result.";
			}
			AddResult(vn, (IData2) result, addNewData);
			return null;
		}

		/// <summary>Intermediate data, all of whose downstream activities are done, is dropped.</summary>
		private void DropIntermediateResults(){
			List<DataNode> drop;
			lock (RunLock){
				// A data node is dropped when it holds data, has at least one output, and each
				// output is a Done activity that is no analysis; an input of a visualization or an
				// analysis keeps its data.
				drop = nodes.OfType<DataNode>().Where(dn => HasData(dn) && Outputs(dn).Any() &&
					Outputs(dn).All(o => o is ActivityNode a && a.status == ActivityStatus.Done && a.kind != ActivityKind.Analysis)).ToList();
				foreach (DataNode dn in drop){
					dataRepository.Remove(dn.id);
					// hidden is not Ready, so HasData is false for the node afterwards.
					dn.status = DataNodeStatus.hidden;
				}
			}
			foreach (DataNode dn in drop){
				// Events fire outside the lock.
				DataRemoved?.Invoke(this, (dn.DataType, dn.id));
			}
		}

		/// <summary>Stops the run at once.</summary>
		public void Abort(){
			Thread t;
			lock (RunLock){
				// runThread is cleared so the next Run starts a new worker.
				t = runThread;
				runThread = null;
				// The running activity and its outputs are marked Failed here, as the aborted
				// worker does not reach Execute's status update.
				if (runningNode != null){
					runningNode.status = ActivityStatus.Failed;
					foreach (DataNode o in Outputs(runningNode).OfType<DataNode>()){
						o.status = DataNodeStatus.Failed;
					}
					runningNode = null;
				}
				// Visualizations being calculated fail as well.
				foreach (VisualizationDataNode vn in nodes.OfType<VisualizationDataNode>()
					.Where(v => v.status == DataNodeStatus.Calculating)){
					vn.status = DataNodeStatus.Failed;
				}
			}
			t?.Abort();
		}

		public void CancelSelectedActivity(Action<string> showMessage, Func<string, bool> confirm){
			// A snapshot of runningNode; cancelling needs that activity among the selected nodes.
			ActivityNode running = runningNode;
			if (running == null || !selectedNodes.Contains(running)){
				showMessage?.Invoke("No running activity is selected.");
				return;
			}
			// Without a confirm callback the run is stopped without asking.
			if (confirm == null || confirm("Do you really want to stop " + running.Name + "?")){
				Abort();
			}
		}

		public bool ContainsAnalysisResult(int id){
			// True only when the node has at least one stored analysis result.
			return analysisResults.ContainsKey(id) && analysisResults[id].Count > 0;
		}

		public IList<IAnalysisResult> GetAnalysisResults(int id){
			// Returns the stored list itself, so the caller's changes reach the model; an unknown
			// id gets a new empty list.
			return analysisResults.TryGetValue(id, out List<IAnalysisResult> r) ? r : new List<IAnalysisResult>();
		}

		private HashSet<WorkflowNode> Closure(IEnumerable<WorkflowNode> start, Func<WorkflowNode, IEnumerable<WorkflowNode>> next){
			// Depth-first walk from the start nodes along next; the set holds the result and stops
			// revisits, so cycles end, and the start nodes are included.
			HashSet<WorkflowNode> result = new HashSet<WorkflowNode>();
			Stack<WorkflowNode> todo = new Stack<WorkflowNode>(start);
			while (todo.Count > 0){
				WorkflowNode n = todo.Pop();
				if (result.Add(n)){
					foreach (WorkflowNode m in next(n)){
						todo.Push(m);
					}
				}
			}
			return result;
		}

		private void SetSelection(IEnumerable<WorkflowNode> selection){
			// Keeps the order of nodes and drops anything not in nodes.
			List<WorkflowNode> s = nodes.Where(selection.Contains).ToList();
			selectedNodes.Clear();
			selectedNodes.AddRange(s);
		}

		public void CompleteSetectionDownstream(){
			// Adds every node reachable forward along edges.
			SetSelection(Closure(selectedNodes, Outputs));
		}

		public void CompleteSelectionUpstream(){
			// Adds every node reachable backward along edges.
			SetSelection(Closure(selectedNodes, Inputs));
		}

		/// <summary>Removes the selected nodes with everything downstream of them.</summary>
		public void RemoveSelectedNodes(Action<string> showMessage, Func<string, bool> confirm){
			if (selectedNodes.Count == 0){
				showMessage?.Invoke("Please select the nodes to remove.");
				return;
			}
			// Removal always takes everything downstream; e.g. a selected data node takes the
			// activities using it and their outputs.
			HashSet<WorkflowNode> remove = Closure(selectedNodes, Outputs);
			// A removal touching the running activity is refused as a whole.
			if (runningNode != null && remove.Contains(runningNode)){
				showMessage?.Invoke("A running activity cannot be removed.");
				return;
			}
			if (confirm != null && !confirm("Do you really want to remove " + remove.Count + " node(s)?")){
				return;
			}
			List<(DataType, int)> removedData = new List<(DataType, int)>();
			List<(DataType, int, int)> removedAnalyses = new List<(DataType, int, int)>();
			lock (RunLock){
				// Descending resultIndex keeps the indices still to be removed valid; analyses
				// whose input node is removed too are skipped, since its whole result list goes
				// below.
				foreach (ActivityNode an in remove.OfType<ActivityNode>()
					.Where(a => a.kind == ActivityKind.Analysis && a.resultIndex >= 0).OrderByDescending(a => a.resultIndex)){
					DataNode inNode = (DataNode) Inputs(an).First();
					if (remove.Contains(inNode)){
						continue;
					}
					removedAnalyses.Add((inNode.DataType, inNode.id, an.resultIndex));
					RemoveAnalysisResult(inNode, an.resultIndex);
				}
				// Each removed data node is reported, whether or not it held data, and its
				// analysis results go with it.
				foreach (DataNode dn in remove.OfType<DataNode>()){
					dataRepository.Remove(dn.id);
					analysisResults.Remove(dn.id);
					removedData.Add((dn.DataType, dn.id));
				}
				nodes.RemoveAll(remove.Contains);
				// Edges touching a removed node go too.
				edges.RemoveAll(e => remove.Contains(e.source) || remove.Contains(e.target));
				foreach (DataNode dn in nodes.OfType<DataNode>()){
					foreach (AnalysisInfo ai in dn.analysisInfos){
						// Analyses on the remaining nodes drop their references to removed result
						// nodes.
						ai.resultNodes.RemoveAll(remove.Contains);
					}
				}
				selectedNodes.Clear();
				Relayout();
			}
			// Events fire outside the lock, analyses before data.
			foreach ((DataType, int, int) a in removedAnalyses){
				AnalysisRemoved?.Invoke(this, a);
			}
			foreach ((DataType, int) d in removedData){
				DataRemoved?.Invoke(this, d);
			}
			// The selection is empty now, so listeners get -1.
			FireSelectionChange();
		}

		/// <summary>Removes an analysis result of a data node; later results move up by one.</summary>
		private void RemoveAnalysisResult(DataNode inNode, int index){
			// Info and result list shrink together, keeping positions in step.
			inNode.analysisInfos.RemoveAt(index);
			if (analysisResults.TryGetValue(inNode.id, out List<IAnalysisResult> r) && index < r.Count){
				r.RemoveAt(index);
			}
			// Example: selectedComponent 3 with index 1 removed becomes 2; a value equal to index
			// stays.
			if (inNode.selectedComponent > index){
				inNode.selectedComponent = Math.Max(0, inNode.selectedComponent - 1);
			}
			// Analysis nodes on this input pointing past index move down by one; the one pointing
			// at it gets -1, meaning no result.
			foreach (ActivityNode a in Outputs(inNode).OfType<ActivityNode>()){
				if (a.resultIndex == index){
					a.resultIndex = -1;
				} else if (a.resultIndex > index){
					a.resultIndex--;
				}
			}
		}

		/// <summary>
		/// The selected activities are to run again: their results are discarded (their output data
		/// nodes go back to Initial) and the next run calculates them anew.
		/// </summary>
		public void InvalidateResults(Action<string> showMessage, Func<string, bool> confirm){
			ActivityNode[] activities = GetSelectedActivityNodes();
			VisualizationDataNode[] visualizations = selectedNodes.OfType<VisualizationDataNode>().ToArray();
			if (activities.Length + visualizations.Length == 0){
				showMessage?.Invoke("Please select the activities whose results are to be calculated again.");
				return;
			}
			// Any running activity blocks the whole invalidation.
			if (activities.Any(a => a.status == ActivityStatus.Running)){
				showMessage?.Invoke("A running activity cannot be invalidated.");
				return;
			}
			if (confirm != null && !confirm("Do you really want to discard the results of " +
				(activities.Length + visualizations.Length) + " activities?")){
				return;
			}
			List<(DataType, int)> removedData = new List<(DataType, int)>();
			List<(DataType, int, int)> removedAnalyses = new List<(DataType, int, int)>();
			lock (RunLock){
				// Descending resultIndex keeps the remaining indices valid while results are
				// removed.
				foreach (ActivityNode an in activities.OrderByDescending(a => a.resultIndex)){
					if (an.kind == ActivityKind.Analysis && an.resultIndex >= 0){
						DataNode inNode = (DataNode) Inputs(an).First();
						removedAnalyses.Add((inNode.DataType, inNode.id, an.resultIndex));
						RemoveAnalysisResult(inNode, an.resultIndex);
					}
					// Back to Waiting, so the next Run takes it again once its inputs hold data.
					an.status = ActivityStatus.Waiting;
					an.timeSpan = TimeSpan.Zero;
					foreach (DataNode dn in Outputs(an).OfType<DataNode>()){
						// Only outputs that held data are reported; all of them go back to
						// Initial.
						if (dataRepository.Remove(dn.id)){
							removedData.Add((dn.DataType, dn.id));
						}
						dn.status = DataNodeStatus.Initial;
					}
				}
				foreach (VisualizationDataNode vn in visualizations){
					if (dataRepository.Remove(vn.id)){
						removedData.Add((vn.DataType, vn.id));
					}
					vn.status = DataNodeStatus.Initial;
				}
			}
			foreach ((DataType, int, int) a in removedAnalyses){
				AnalysisRemoved?.Invoke(this, a);
			}
			foreach ((DataType, int) d in removedData){
				DataRemoved?.Invoke(this, d);
			}
		}

		/// <summary>Lays the nodes out in layers by their depth (the longest path from a start node).</summary>
		public void Relayout(){
			// Depths are memoised; storing 0 before recursing stops endless recursion on a cycle.
			Dictionary<WorkflowNode, int> depth = new Dictionary<WorkflowNode, int>();
			int Depth(WorkflowNode n){
				if (depth.TryGetValue(n, out int d)){
					return d;
				}
				depth[n] = 0;
				IEnumerable<WorkflowNode> inputs = Inputs(n);
				// Example: a data node without inputs has depth 0, an activity on it 1 and its
				// output 2; a node with inputs at depths 1 and 3 gets 4.
				d = inputs.Any() ? inputs.Max(Depth) + 1 : 0;
				depth[n] = d;
				return d;
			}
			foreach (WorkflowNode n in nodes){
				Depth(n);
			}
			// A layer is filled left to right in node order, each node centred in a data node
			// sized cell; a node 100 wide at position 1 gets X = 10 + 150 + 15 = 175.
			foreach (IGrouping<int, WorkflowNode> layer in nodes.GroupBy(n => depth[n])){
				int i = 0;
				foreach (WorkflowNode n in layer){
					n.X = margin + i * nodeDistance + (DataNodeWidth - n.Width) / 2;
					n.Y = margin + layer.Key * layerDistance + (DataNodeHeight - n.Height) / 2;
					i++;
				}
			}
		}

		/// <summary>
		/// The cell size every node is centred in, whatever its own size.
		/// </summary>
		private const float DataNodeWidth = 130;
		private const float DataNodeHeight = 32;

		public DataNode[] GetSelectedDataNodes(){
			return selectedNodes.OfType<DataNode>().ToArray();
		}

		public DataNode[] GetSelectedDataNodes(DataType type){
			return selectedNodes.OfType<DataNode>().Where(n => n.DataType == type).ToArray();
		}

		public ActivityNode[] GetSelectedActivityNodes(){
			return selectedNodes.OfType<ActivityNode>().ToArray();
		}

		public DataNode GetDataNode(int id, DataType type){
			// Id and type must both match.
			return nodes.OfType<DataNode>().FirstOrDefault(n => n.id == id && n.DataType == type);
		}

		public bool TryGetDataNode(int id, DataType type, out DataNode node){
			node = GetDataNode(id, type);
			return node != null;
		}

		/// <summary>
		/// The first data node in node order whose name or altName matches, of the type when one is
		/// given, and that holds data; its data, or null.
		/// </summary>
		private InternalData GetData(string name, DataType? type){
			DataNode node = nodes.OfType<DataNode>().FirstOrDefault(n => (n.Name == name || n.altName == name) &&
				(type == null || n.DataType == type) && dataRepository.ContainsKey(n.id));
			return node == null ? null : (InternalData) dataRepository[node.id];
		}

		public IMatrixData GetMatrixData(string name){
			return GetData(name, DataType.Matrix) as IMatrixData;
		}

		public InternalData[] GetMultiProcessingData(string[] names, DataType type){
			// Names without data are dropped, so the result can be shorter than names.
			return names.Select(n => GetData(n, type)).Where(d => d != null).ToArray();
		}

		public InternalData[] GetVisualizationData(string[] names){
			return names.Select(n => GetData(n, null)).Where(d => d != null).ToArray();
		}

		public bool HasDataOfType(DataType type){
			return nodes.OfType<DataNode>().Any(n => n.DataType == type && dataRepository.ContainsKey(n.id));
		}

		/// <summary>The data tab with the given component was chosen: its node alone is selected.</summary>
		public void SelectFromData(int id, DataType type, int selectedIndex){
			// An unknown id or type leaves the selection as it is and raises no event.
			DataNode node = GetDataNode(id, type);
			if (node == null){
				return;
			}
			selectedNodes.Clear();
			selectedNodes.Add(node);
			// false marks the change as not coming from the canvas; listeners get the index passed
			// in.
			SelectionChanged?.Invoke(false, selectedIndex);
		}

		/// <summary>Tells the listeners that the selection changed, keeping the component of a selected data node.</summary>
		public void FireSelectionChange(){
			// -1 unless exactly one data node is selected.
			int index = selectedNodes.Count == 1 && selectedNodes[0] is DataNode dn ? dn.selectedComponent : -1;
			SelectionChanged?.Invoke(false, index);
		}

		/// <summary>A node was chosen on the canvas: the data tab follows it.</summary>
		public void Select(WorkflowNode node, bool add){
			// Without add the click replaces the selection, with add it toggles the node; a null
			// node without add clears it.
			if (!add){
				selectedNodes.Clear();
			}
			if (node != null){
				if (selectedNodes.Contains(node)){
					selectedNodes.Remove(node);
				} else{
					selectedNodes.Add(node);
				}
			}
			int index = selectedNodes.Count == 1 && selectedNodes[0] is DataNode dn ? dn.selectedComponent : -1;
			// true tells listeners the canvas made the choice.
			SelectionChanged?.Invoke(true, index);
		}

		public string GetCommonAltName(DataNode[] dataNodes){
			// The shared alt name when all nodes agree, with null counted as empty; otherwise, or
			// for an empty array, the empty string.
			return dataNodes.Select(n => n.altName ?? "").Distinct().Count() == 1 ? dataNodes[0].altName ?? "" : "";
		}

		public string GetCommonDescription(DataNode[] dataNodes){
			return dataNodes.Select(n => n.description ?? "").Distinct().Count() == 1 ? dataNodes[0].description ?? "" : "";
		}

		/// <summary>Data made in the window of an analysis result becomes a new node below that analysis.</summary>
		public void AddDataFromAnalysis(IData2 data, DataNode inNode, int resultIndex){
			lock (RunLock){
				// A new id and a unique name, as in AddData.
				data.Id = NextId();
				data.Name = UniqueName(data.Name, null);
				DataNode dn = new DataNode(this, data.Id, data.Name, data.DataType){
					status = DataNodeStatus.Ready, altName = data.AltName, description = data.Description
				};
				nodes.Add(dn);
				// The new node hangs under the analysis node holding that result, or under the
				// analysed node when none does.
				ActivityNode an = Outputs(inNode).OfType<ActivityNode>().FirstOrDefault(a => a.resultIndex == resultIndex);
				edges.Add(new Edge((WorkflowNode) an ?? inNode, dn));
				// It is also added to the result node list inNode.AnalysisResults returns for that
				// index.
				inNode.AnalysisResults(resultIndex).Add(dn);
				dataRepository[data.Id] = data;
				Relayout();
			}
		}

		public void SaveSession(string path, Action<string> showMessage){
			try{
				// The static id counter is stored in the session.
				Serial = serial;
				using (FileStream s = new FileStream(path, FileMode.Create)){
					// BinaryFormatter writes the model except its NonSerialized fields and events,
					// so data and analysis results go into the file.
					new BinaryFormatter().Serialize(s, this);
				}
			} catch (Exception e){
				// A failure is only reported through showMessage.
				showMessage?.Invoke("The session could not be saved: " + e.Message);
			}
		}

		public static PerseusWorkflowModel ReadSession(string path, Action<string> showMessage){
			try{
				using (FileStream s = new FileStream(path, FileMode.Open, FileAccess.Read)){
					// A read error and a file holding another object type end in the same message
					// and null.
					if (new BinaryFormatter().Deserialize(s) is PerseusWorkflowModel m){
						return m;
					}
				}
			} catch (Exception){
			}
			showMessage?.Invoke(path + " is not a session file.");
			return null;
		}

		/// <summary>Writes the nodes, their parameters and the edges, without data, as XML.</summary>
		public void WorkflowExport(string path){
			WorkflowData data = new WorkflowData();
			foreach (WorkflowNode n in nodes){
				// Nodes are written with their current ids; SetData maps them to new ids when
				// reading.
				WorkflowNodeData nd = new WorkflowNodeData{Id = n.id, Name = n.Name};
				Parameters p = null;
				switch (n){
					case ActivityNode an:
						nd.NodeType = "Activity";
						nd.DataType = an.DataType.ToString();
						nd.ActivityType = an.TypeName;
						// Parameters are written as flattened name/value pairs; a node whose
						// parameters are still null writes none.
						p = an.parameters;
						break;
					case VisualizationDataNode vn:
						nd.NodeType = "Visualization";
						nd.DataType = vn.DataType.ToString();
						nd.ActivityType = vn.visualizationName;
						p = vn.parameters;
						break;
					case DataNode dn:
						nd.NodeType = "Data";
						nd.DataType = dn.DataType.ToString();
						break;
				}
				if (p != null){
					foreach ((string name, Parameter param) in Flatten(p, "")){
						nd.Parameters.Add(new WorkflowParameterData{Name = name, Value = param.StringValue});
					}
				}
				data.Nodes.Add(nd);
			}
			foreach (Edge e in edges){
				data.Edges.Add(new WorkflowEdgeData{Source = e.source.id, Target = e.target.id});
			}
			using (FileStream s = new FileStream(path, FileMode.Create)){
				new XmlSerializer(typeof(WorkflowData)).Serialize(s, data);
			}
		}

		/// <summary>
		/// Replaces the workflow by the one read from XML. The nodes get new ids and no data; the
		/// parameters of activities are made from their input when they run.
		/// </summary>
		public void SetData(WorkflowData data){
			// Ids of data nodes holding data are taken before clearing, so DataRemoved can be
			// raised for each.
			List<(DataType, int)> removedData = nodes.OfType<DataNode>().Where(n => dataRepository.ContainsKey(n.id))
				.Select(n => (n.DataType, n.id)).ToList();
			nodes.Clear();
			edges.Clear();
			selectedNodes.Clear();
			dataRepository.Clear();
			analysisResults.Clear();
			foreach ((DataType, int) d in removedData){
				DataRemoved?.Invoke(this, d);
			}
			Dictionary<int, WorkflowNode> byOldId = new Dictionary<int, WorkflowNode>();
			foreach (WorkflowNodeData nd in data.Nodes){
				// Enum.Parse throws on a name that is not a DataType.
				DataType type = (DataType) Enum.Parse(typeof(DataType), nd.DataType);
				List<string[]> strings = nd.Parameters.Select(p => new[]{p.Name, p.Value}).ToList();
				WorkflowNode n;
				switch (nd.NodeType){
					case "Activity":
						// For activities, ActivityType is parsed as an ActivityKind name.
						ActivityKind kind = (ActivityKind) Enum.Parse(typeof(ActivityKind), nd.ActivityType);
						// Parameters stay null and the strings are kept, so GetParameters builds
						// them from the input at run time.
						n = new ActivityNode(NextId(), ActivityNode.CreateActivity(kind, nd.Name, type), kind, null, type){
							parameterStrings = strings
						};
						break;
					case "Visualization":
						IVisualization v = PerseusConstants.CreateVisualization(nd.ActivityType);
						n = new VisualizationDataNode(this, NextId(), v, null, type){parameterStrings = strings};
						break;
					default:
						n = new DataNode(this, NextId(), nd.Name, type);
						break;
				}
				// Old ids from the file map to the new nodes for rebuilding edges; an edge naming
				// an unknown id throws KeyNotFoundException.
				byOldId[nd.Id] = n;
				nodes.Add(n);
			}
			foreach (WorkflowEdgeData e in data.Edges){
				edges.Add(new Edge(byOldId[e.Source], byOldId[e.Target]));
			}
			Relayout();
		}
	}
}
