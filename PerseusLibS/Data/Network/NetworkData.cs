using System;
using System.Collections.Generic;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Network;

namespace PerseusLibS.Data.Network{
	/// <summary>
	/// The program's network data: a list of networks, one column each, with annotation rows over
	/// them. No activity works on it yet; each one answers with an error string.
	/// </summary>
	[Serializable]
	public class NetworkData : DataWithAnnotationRows, INetworkData{
		public override DataType DataType => DataType.Network;
		public List<INetworkInfo> Networks{ get; private set; } = new List<INetworkInfo>();

		public void AddNetworks(params INetworkInfo[] networks){
			foreach (INetworkInfo network in networks){
				Networks.Add(network);
				ColumnNames.Add(network.Name);
				ColumnDescriptions.Add(network.Description);
			}
		}

		public override IData CreateNewInstance(){
			return new NetworkData();
		}

		public override void Clear(){
			Networks = new List<INetworkInfo>();
			ClearColumnsAndRows();
		}

		private static string NotNetwork(IActivity activity){
			return "The activity " + activity?.Name + " does not work on network data.";
		}

		public override Parameters GetUploadParameters(IUpload upload, ref string errorString){
			errorString = NotNetwork(upload);
			return null;
		}

		public override Parameters GetProcessingParameters(IProcessing processing, ref string errorString){
			errorString = NotNetwork(processing);
			return null;
		}

		public override Parameters GetAnalysisParameters(IAnalysis analysis, ref string errorString){
			errorString = NotNetwork(analysis);
			return null;
		}

		public override Parameters GetMultiProcessingParameters(InternalData[] inputData, IMultiProcessing processing,
			ref string errorString){
			errorString = NotNetwork(processing);
			return null;
		}

		public override Parameters GetExportParameters(IExport export, ref string errorString){
			errorString = NotNetwork(export);
			return null;
		}

		public override Parameters GetFromMatrixParameters(IData mdata, IFromMatrix fromMatrix, ref string errorString){
			errorString = NotNetwork(fromMatrix);
			return null;
		}

		public override Parameters GetToMatrixParameters(IToMatrix toMatrix, ref string errorString){
			errorString = NotNetwork(toMatrix);
			return null;
		}

		public override Parameters GetMergeWithMatrixParameters(IData mdata, IMergeWithMatrix processing,
			ref string errorString){
			errorString = NotNetwork(processing);
			return null;
		}

		public override void Upload(IUpload upload, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotNetwork(upload);
		}

		public override void Process(IProcessing processing, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotNetwork(processing);
		}

		public override IAnalysisResult Analyze(IAnalysis analysis, Parameters param, ProcessInfo processInfo){
			processInfo.ErrString = NotNetwork(analysis);
			return null;
		}

		public override IData MultiProcess(InternalData[] inputData, IMultiProcessing processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotNetwork(processing);
			return null;
		}

		public override void Export(IExport export, Parameters param, ProcessInfo processInfo){
			processInfo.ErrString = NotNetwork(export);
		}
	}

	/// <summary>One network with its graph, its node and edge tables and the table row of each node and edge.</summary>
	[Serializable]
	public class NetworkInfo : INetworkInfo{
		public string Name{ get; set; }
		public string Description{ get; set; }
		public IGraph Graph{ get; }
		public IDataWithAnnotationColumns NodeTable{ get; }
		public IDataWithAnnotationColumns EdgeTable{ get; }
		public Dictionary<INode, int> NodeIndex{ get; }
		public Dictionary<IEdge, int> EdgeIndex{ get; }

		public NetworkInfo(string name, string description, IGraph graph, IDataWithAnnotationColumns nodeTable,
			Dictionary<INode, int> nodeIndex, IDataWithAnnotationColumns edgeTable, Dictionary<IEdge, int> edgeIndex){
			Name = name;
			Description = description;
			Graph = graph;
			NodeTable = nodeTable;
			NodeIndex = nodeIndex;
			EdgeTable = edgeTable;
			EdgeIndex = edgeIndex;
		}
	}
}
