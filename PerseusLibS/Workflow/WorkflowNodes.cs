using System;
using System.Collections.Generic;
using BaseLibS.Drawing;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusLibS.Data;

namespace PerseusLibS.Workflow{
	/// <summary>A box on the workflow canvas.</summary>
	[Serializable]
	public abstract class WorkflowNode{
		public int id;
		public string Name{ get; set; }
		public float X{ get; set; }
		public float Y{ get; set; }
		public abstract float Width{ get; }
		public abstract float Height{ get; }

		public bool Contains(float x, float y){
			return x >= X && x <= X + Width && y >= Y && y <= Y + Height;
		}
	}

	public enum DataNodeStatus{
		/// <summary>Not calculated yet.</summary>
		Initial,
		Calculating,
		Ready,
		Failed,
		/// <summary>Intermediate result whose data was dropped.</summary>
		hidden
	}

	public enum ActivityStatus{
		Waiting,
		Running,
		Done,
		Failed
	}

	public enum ActivityKind{
		Upload,
		Processing,
		Analysis,
		MultiProcessing,
		Export,
		FromMatrix,
		ToMatrix,
		MergeWithMatrix
	}

	/// <summary>One analysis run on a data node: shown as a tab after the data tab.</summary>
	[Serializable]
	public class AnalysisInfo{
		public string name;
		public Parameters parameters;
		public TimeSpan timeSpan;
		/// <summary>Data nodes created from the analysis result window.</summary>
		public List<DataNode> resultNodes = new List<DataNode>();
	}

	[Serializable]
	public class DataNode : WorkflowNode{
		public DataType DataType{ get; set; }
		public DataNodeStatus status = DataNodeStatus.Initial;
		/// <summary>0 or negative: the data tab; n above 0: analysisInfos[n - 1].</summary>
		public int selectedComponent = -1;
		public List<AnalysisInfo> analysisInfos = new List<AnalysisInfo>();
		public string altName = "";
		public string description = "";
		public Color2 FillColor{ get; set; }
		public Color2 LineColor{ get; set; } = Color2.Black;
		internal PerseusWorkflowModel model;
		public override float Width => 130;
		public override float Height => 32;

		public DataNode(PerseusWorkflowModel model, int id, string name, DataType type){
			this.model = model;
			this.id = id;
			Name = name;
			DataType = type;
			FillColor = PerseusConstants.GetFillColor(type);
		}

		public string GetDisplayName(bool useAltNames){
			return useAltNames && !string.IsNullOrEmpty(altName) ? altName : Name;
		}

		/// <summary>The data nodes created from the analysis result with the given index.</summary>
		public IList<DataNode> AnalysisResults(int index){
			return index >= 0 && index < analysisInfos.Count ? analysisInfos[index].resultNodes : new List<DataNode>();
		}

		/// <summary>Replaces the data of this node in the repository.</summary>
		public void SetData(IData2 data){
			data.Id = id;
			Name = data.Name;
			altName = data.AltName;
			description = data.Description;
			model.dataRepository[id] = data;
			status = DataNodeStatus.Ready;
		}
	}

	/// <summary>The view made by a visualization from several data nodes; its data sits in the repository.</summary>
	[Serializable]
	public class VisualizationDataNode : DataNode{
		public Parameters parameters;
		public TimeSpan timeSpan;
		[NonSerialized] internal IVisualization visualization;
		internal string visualizationName;
		/// <summary>Parameter values read from a workflow file, applied once the parameters exist.</summary>
		public List<string[]> parameterStrings;

		public VisualizationDataNode(PerseusWorkflowModel model, int id, IVisualization visualization,
			Parameters parameters, DataType type) : base(model, id, visualization.Name, type){
			this.visualization = visualization;
			visualizationName = visualization.Name;
			this.parameters = parameters;
		}

		internal IVisualization Visualization =>
			visualization ?? (visualization = PerseusConstants.CreateVisualization(visualizationName));
	}

	[Serializable]
	public class ActivityNode : WorkflowNode{
		public Parameters parameters;
		public TimeSpan timeSpan;
		public ActivityKind kind;
		public ActivityStatus status = ActivityStatus.Waiting;
		/// <summary>The data type the activity was chosen for.</summary>
		public DataType DataType{ get; set; }
		/// <summary>For an analysis that has run: the index of its result on the input data node.</summary>
		public int resultIndex = -1;
		/// <summary>Parameter values read from a workflow file, applied once the parameters exist.</summary>
		public List<string[]> parameterStrings;
		[NonSerialized] private IActivity activity;
		public override float Width => 110;
		public override float Height => 22;

		public ActivityNode(int id, IActivity activity, ActivityKind kind, Parameters parameters, DataType type){
			this.id = id;
			this.activity = activity;
			Name = activity.Name;
			this.kind = kind;
			this.parameters = parameters;
			DataType = type;
		}

		public string TypeName => kind.ToString();

		/// <summary>The activity; after a session was read it is created anew from its name.</summary>
		public IActivity Activity{
			get{
				if (activity == null){
					activity = CreateActivity(kind, Name, DataType);
				}
				return activity;
			}
		}

		internal static IActivity CreateActivity(ActivityKind kind, string name, DataType type){
			switch (kind){
				case ActivityKind.Upload: return PerseusConstants.CreateUpload(name, type);
				case ActivityKind.Processing: return PerseusConstants.CreateProcessing(name, type);
				case ActivityKind.Analysis: return PerseusConstants.CreateAnalysis(name, type);
				case ActivityKind.MultiProcessing: return PerseusConstants.CreateMultiProcessing(name, type);
				case ActivityKind.Export: return PerseusConstants.CreateExport(name, type);
				case ActivityKind.FromMatrix: return PerseusConstants.CreateFromMatrix(name, type);
				case ActivityKind.ToMatrix: return PerseusConstants.CreateToMatrix(name, type);
				default: return PerseusConstants.CreateMergeWithMatrix(name, type);
			}
		}
	}

	[Serializable]
	public class Edge{
		public WorkflowNode source;
		public WorkflowNode target;

		public Edge(WorkflowNode source, WorkflowNode target){
			this.source = source;
			this.target = target;
		}
	}

	/// <summary>What the canvas needs of the main window.</summary>
	public interface IMainWindow{
		bool UseAlternativeNames{ get; }
		PerseusWorkflowModel WorkflowModel{ get; }
		void EditParameters(float top, float left);
		void EditProperties(float top, float left);
	}
}
