/*
 * Builds and transforms a splice-site graph. Each site becomes a node between a Root at
 * int.MinValue and a Leaf at int.MaxValue, and each transcript adds edges between consecutive
 * sites it contains, with its bit set in that edge's partition. Nodes and Edges are kept sorted by
 * their CompareTo, which graph comparison and the index work in CollapseUninformative rely on.
 * CollapseUninformative operates on a Clone, bypassing inner nodes that have one incoming and one
 * outgoing edge, and returns maps from the new objects back to the originals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Utils.Ngs.SiteGraph
{
    [SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
    [SuppressMessage("ReSharper", "TooWideLocalVariableScope")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_BuiltInTypes")]
    public class Graph : ICloneable, IComparable<Graph>
    {
        /// <summary>
        /// Both arrays are sorted by FinalSort in each constructor, and index-based code relies on
        /// that order.
        /// </summary>
        public Edge[] Edges; // already sorted
        public Node[] Nodes; // already sorted

        /// <summary>
        /// Number of transcripts
        /// </summary>
        public int Ntranscripts => Nodes[0].Site.Transcripts.Length;

        /// <summary>
        /// Keeps the given arrays without copying them and sorts them in place; the nodes' edge
        /// lists are expected to be set already, as Clone does.
        /// </summary>
        public Graph(Node[] nodes, Edge[] edges)
        {
            Nodes = nodes;
            Edges = edges;

            FinalSort();
        }

        /// <summary>
        ///     Constructor method taking sites and transcripts list and constructs a Graph object
        /// </summary>
        /// <param name="sites">
        ///     Input array sorted by position
        /// </param>
        public Graph(Site[] sites) //отсортированы
        {
            var ntranscripts = sites[0].Transcripts.Length;


            Nodes = new Node[sites.Length + 2];
            Nodes[0] = new Node(new Site(int.MinValue, SiteType.Root, new BitArrayM(ntranscripts, true)), null, null);
            // Sorts the caller's array in place, and node k then wraps sites[k - 1] in this sorted
            // order.
            Array.Sort(sites);
            for (var i = 1; i < Nodes.Length - 1; i++) Nodes[i] = new Node(sites[i - 1], null, null);
            Nodes[Nodes.Length - 1] = new Node(new Site(int.MaxValue, SiteType.Leaf, new BitArrayM(ntranscripts, true)),
                null, null);


            // Process edges

            var tmpe = new SortedSet<Edge>();

            // outerEdges[k] gathers the edges ending at node k and innerEdges[k] the edges leaving
            // it; below they become the node's InEdges and OutEdges.
            var innerEdges = new SortedSet<Edge>[Nodes.Length];
            var outerEdges = new SortedSet<Edge>[Nodes.Length];
            for (var i = 0; i < Nodes.Length; i++)
            {
                outerEdges[i] = new SortedSet<Edge>();
                innerEdges[i] = new SortedSet<Edge>();
            }

            // Example: sites A(100,{t0,t1}), B(200,{t0}) and C(300,{t0,t1}). Transcript 0 creates
            // Root→A, A→B, B→C and C→Leaf. Transcript 1 reuses Root→A, skips B because it lacks
            // t1, creates A→C and reuses C→Leaf, for 5 edges in total.
            for (var i = 0; i < ntranscripts; i++)
            {
                var first = 0;
                var next = first + 1;
                while (next != Nodes.Length)
                {
                    while (next < Nodes.Length - 1 && !sites[next - 1].Transcripts[i]) next++;
                    // Edges are matched by endpoint positions, with Root and Leaf standing at
                    // int.MinValue and int.MaxValue; next > sites.Length means next has reached
                    // the Leaf.
                    var e = Find(tmpe, first == 0 ? int.MinValue : sites[first - 1].Position,
                        next > sites.Length ? int.MaxValue : sites[next - 1].Position);
                    if (e == default(Edge))
                    {
                        e = new Edge(Nodes[first], Nodes[next], new BitArrayM(ntranscripts));
                        outerEdges[next].Add(e);
                        innerEdges[first].Add(e);
                        tmpe.Add(e);
                    }
                    e.Partition.SetValue(i, true);
                    first = next;
                    next++;
                }
            }

            Edges = tmpe.ToArray();

            for (var i = 0; i < Nodes.Length; i++)
                Nodes[i].SetInOutEdges(outerEdges[i].ToArray(), innerEdges[i].ToArray());


            FinalSort();
        }

        private void FinalSort()
        {
            Array.Sort(Nodes);
            Array.Sort(Edges);
        }

        private static Edge Find(IEnumerable<Edge> tmpe, int fromPosition, int toPosition)
        {
            foreach (var e in tmpe)
                if (e.From.Site.Position == fromPosition && e.To.Site.Position == toPosition)
                    return e;
            return default(Edge);
        }

        /// <summary>
        /// Collapse uninformative graph edges and bearings
        /// </summary>
        /// <param name="new2OldNodes">Node id to Node map</param>
        /// <param name="new2OldEdges">Edge id to Edge map</param>
        public Graph CollapseUninformative(out Dictionary<Node, Node> new2OldNodes, out Dictionary<Edge, Edge> new2OldEdges)
        {
            // All changes go to the clone, and this graph is only read. Indices line up between
            // the two because Clone sorted its copies by the same comparisons, and grp is not
            // re-sorted here.
            var grp = (Graph)Clone();
            
            var updatedEdgesInd = new List<int>();
            var deletedEdgesInd = new List<int>();

            for (int i = 1; i < Nodes.Length - 1; i++) // we can not remove first and last nodes
            {
                // Degrees are read from the original and edges from the clone. For a chain a→b→c→d
                // where b and c are both 1/1, b redirects a→b to end at c and puts it in c's
                // InEdges, so c then redirects the same edge on to d. Edges b→c and c→d are
                // dropped, and updatedEdgesInd collects the bypassed node indices.
                if (Nodes[i].InDeg != 1 || Nodes[i].OutDeg != 1) continue;
                // 3. pattern ( or )
                updatedEdgesInd.Add(i);

                var edge = grp.Nodes[i].InEdges[0];
                var remove = grp.Nodes[i].OutEdges[0];
                var node = remove.To; // *(
                edge.To = node;

                for (var j = 0; j < node.InEdges.Length; j++)
                    if (node.InEdges[j] == remove)
                    {
                        node.InEdges[j] = edge;
                        break;
                    }

                // BinarySearch compares by value, so the clone's edge finds its original's index
                // in the sorted Edges. Removed edges leave nodes taken in ascending order, and
                // Edges sorts by From first, so these indices come out ascending, which the skip
                // loop below requires.
                deletedEdgesInd.Add(Array.BinarySearch(Edges, remove));
            }

            var retNodes = new Node[Nodes.Length - updatedEdgesInd.Count];
            new2OldNodes = new Dictionary<Node, Node>(retNodes.Length);
            var retEdges = new Edge[Edges.Length - deletedEdgesInd.Count];
            new2OldEdges = new Dictionary<Edge, Edge>(retEdges.Length);
            var ind = 0;
            // ind counts the entries skipped so far, so i - ind is the compacted slot; the same
            // scheme is used for edges below.
            for (var i = 0; i < Nodes.Length; i++)
            {
                if (ind < updatedEdgesInd.Count && i == updatedEdgesInd[ind])
                {
                    ind++;
                }
                else
                {
                    retNodes[i - ind] = grp.Nodes[i];
                    new2OldNodes.Add(grp.Nodes[i],Nodes[i]);
                }
                
            }
            ind = 0;
            for (var i = 0; i < grp.Edges.Length; i++)
            {
                if (ind < deletedEdgesInd.Count && i == deletedEdgesInd[ind])
                {
                    ind++;
                }
                else
                {
                    retEdges[i - ind] = grp.Edges[i];
                    new2OldEdges.Add(grp.Edges[i],Edges[i]);
                }
            }

            grp.Nodes = retNodes;
            grp.Edges = retEdges;
            return grp;
        }


        /// <summary>
        /// Nodes are new but share their Site objects with this graph, and edges are new with
        /// cloned partitions. Each node's edge lists are rebuilt through maps that are keyed by the
        /// old objects.
        /// </summary>
        public object Clone()
        {
            Node[] retNodes = new Node[Nodes.Length];
            Edge[] retEdges = new Edge[Edges.Length];
            Dictionary<Node, Node> new2OldNodes = new Dictionary<Node, Node>();
            Dictionary<Edge, Edge> new2OldEdges = new Dictionary<Edge, Edge>();


            for (int i = 0; i < Nodes.Length; i++)
            {
                retNodes[i] = new Node(Nodes[i].Site, null, null);
                new2OldNodes.Add(Nodes[i],retNodes[i]);
            }
                

            for (int i = 0; i < Edges.Length; i++)
            {
                retEdges[i] = new Edge(new2OldNodes[Edges[i].From], new2OldNodes[Edges[i].To], (BitArrayM) Edges[i].Partition.Clone());
                new2OldEdges.Add(Edges[i], retEdges[i]);
            }

            for (int i = 0; i < Nodes.Length; i++)
            {
                Edge[] ine = new Edge[Nodes[i].InEdges.Length];
                Edge[] oute = new Edge[Nodes[i].OutEdges.Length];
                for (int j = 0; j < ine.Length; j++)
                    ine[j] = new2OldEdges[Nodes[i].InEdges[j]];

                for (int j = 0; j < oute.Length; j++)
                    oute[j] = new2OldEdges[Nodes[i].OutEdges[j]];

                retNodes[i].SetInOutEdges(ine, oute);
            }

          


            return new Graph(retNodes,retEdges);
        }
        public int CompareTo(Graph other)
        {
            var result = Nodes.Length.CompareTo(other.Nodes.Length);
            if (result != 0) return result;

            for (var i = 0; i < Nodes.Length; i++)
            {
                result = Nodes[i].CompareTo(other.Nodes[i]);
                if (result != 0) return result;
            }

            result = Edges.Length.CompareTo(other.Edges.Length);
            if (result != 0) return result;


            for (var i = 0; i < Edges.Length; i++)
            {
                result = Edges[i].CompareTo(other.Edges[i]);
                if (result != 0) return result;
            }


            return 0;
        }
    }
}
