using System;
using System.Collections.Generic;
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
