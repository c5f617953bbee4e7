/*
 * Builds a directed graph from private node and edge types that callers see only as INode and
 * IEdge. Each edge is stored three times: in the graph's edge list, in its source's out-list and
 * in its target's in-list. The degrees and edge enumerations read those lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PerseusApi.Network{
	/// <summary>
	/// A directed graph that keeps its nodes and edges in the order they were added. Nodes and edges
	/// are compared by reference.
	/// </summary>
	[Serializable]
	public class Graph : IGraph{
		private readonly List<Node> nodes = new List<Node>();
		private readonly List<Edge> edges = new List<Edge>();

		public int NodeCount => nodes.Count;
		public int EdgeCount => edges.Count;
		public IEnumerable<IEdge> Edges => edges;

		public INode AddNode(){
			Node node = new Node();
			nodes.Add(node);
			return node;
		}

		public IEdge AddEdge(INode source, INode target){
			// Both arguments must be nodes made by a Graph's AddNode, or the cast throws.
			// Duplicate edges and self-loops are kept, and a self-loop adds one to both degrees of
			// its node.
			Node s = (Node) source;
			Node t = (Node) target;
			Edge edge = new Edge(s, t);
			edges.Add(edge);
			s.outEdges.Add(edge);
			t.inEdges.Add(edge);
			return edge;
		}

		public IEnumerator<INode> GetEnumerator(){
			return nodes.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator(){
			return GetEnumerator();
		}

		[Serializable]
		private class Node : INode{
			internal readonly List<Edge> inEdges = new List<Edge>();
			internal readonly List<Edge> outEdges = new List<Edge>();
			public int InDegree => inEdges.Count;
			public int OutDegree => outEdges.Count;
			public IEnumerable<IEdge> InEdges => inEdges;
			public IEnumerable<IEdge> OutEdges => outEdges;
		}

		[Serializable]
		private class Edge : IEdge{
			public INode Source{ get; }
			public INode Target{ get; }

			public Edge(INode source, INode target){
				Source = source;
				Target = target;
			}
		}
	}
}
