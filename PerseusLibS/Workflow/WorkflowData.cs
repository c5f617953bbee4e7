using System;
using System.Collections.Generic;

namespace PerseusLibS.Workflow{
	/// <summary>A workflow without its data, as written to and read from an XML file.</summary>
	[Serializable]
	public class WorkflowData{
		public List<WorkflowNodeData> Nodes{ get; set; } = new List<WorkflowNodeData>();
		public List<WorkflowEdgeData> Edges{ get; set; } = new List<WorkflowEdgeData>();
	}

	[Serializable]
	public class WorkflowNodeData{
		public int Id{ get; set; }
		/// <summary>"Data", "Visualization" or "Activity".</summary>
		public string NodeType{ get; set; }
		public string Name{ get; set; }
		public string DataType{ get; set; }
		/// <summary>The kind of activity (ActivityNode.TypeName) of an activity node.</summary>
		public string ActivityType{ get; set; }
		public List<WorkflowParameterData> Parameters{ get; set; } = new List<WorkflowParameterData>();
	}

	[Serializable]
	public class WorkflowParameterData{
		public string Name{ get; set; }
		public string Value{ get; set; }
	}

	[Serializable]
	public class WorkflowEdgeData{
		public int Source{ get; set; }
		public int Target{ get; set; }
	}
}
