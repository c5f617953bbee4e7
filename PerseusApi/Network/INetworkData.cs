using System.Collections.Generic;
using PerseusApi.Generic;

namespace PerseusApi.Network{
	/// <summary>
	/// Network data: a collection of networks, each one a column whose annotation rows hold one
	/// value per network.
	/// </summary>
	public interface INetworkData : IData, IDataWithAnnotationRows{
		/// <summary>The networks, in the order of the columns.</summary>
		List<INetworkInfo> Networks{ get; }

		/// <summary>Appends the networks as new columns named after them.</summary>
		void AddNetworks(params INetworkInfo[] networks);
	}

	public interface INetworkActivity : IActivity{
	}

	/// <summary>
	/// One network: its graph with a node table and an edge table, NodeIndex and EdgeIndex giving
	/// the table row of each node and edge.
	/// </summary>
	public interface INetworkInfo{
		string Name{ get; set; }
		string Description{ get; set; }
		IGraph Graph{ get; }
		IDataWithAnnotationColumns NodeTable{ get; }
		IDataWithAnnotationColumns EdgeTable{ get; }
		Dictionary<INode, int> NodeIndex{ get; }
		Dictionary<IEdge, int> EdgeIndex{ get; }
	}

	/// <summary>A directed graph; enumerating it gives its nodes in the order they were added.</summary>
	public interface IGraph : IEnumerable<INode>{
		int NodeCount{ get; }
		int EdgeCount{ get; }
		IEnumerable<IEdge> Edges{ get; }
		INode AddNode();
		/// <summary>A new edge from source to target; both must be nodes of this graph.</summary>
		IEdge AddEdge(INode source, INode target);
	}

	public interface INode{
		int InDegree{ get; }
		int OutDegree{ get; }
		IEnumerable<IEdge> InEdges{ get; }
		IEnumerable<IEdge> OutEdges{ get; }
	}

	public interface IEdge{
		INode Source{ get; }
		INode Target{ get; }
	}
}
