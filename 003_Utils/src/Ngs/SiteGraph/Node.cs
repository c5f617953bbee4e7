/*
 * A graph node that wraps a Site and holds incoming and outgoing edge arrays. SetInOutEdges copies
 * and sorts the given arrays, so later edits to the caller's arrays do not reach the node, and a
 * null argument leaves that side null. Nodes order by their Site alone.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Utils.Ngs.SiteGraph
{
    [SuppressMessage("ReSharper", "ParameterOnlyUsedForPreconditionCheck.Local")]
    [SuppressMessage("ReSharper", "ParameterHidesMember")]
    public class Node : IComparable<Node>
    {
        public Site Site;

        public Node(Site s, Edge[] inEdge, Edge[] outEdge)
        {
            Site = s;
            SetInOutEdges(inEdge, outEdge);
        }

        public Edge[] InEdges { get; private set; }

        public Edge[] OutEdges { get; private set; }

        /// <summary>
        /// -1 marks edges that were never set, as distinct from 0 for a node set with no edges;
        /// CollapseUninformative bypasses only nodes whose degrees are both exactly 1.
        /// </summary>
        public int InDeg => InEdges?.Length ?? -1;

        public int OutDeg => OutEdges?.Length ?? -1;

        public void SetInOutEdges(Edge[] inEdge, Edge[] outEdge)
        {
            if (inEdge != null)
            {
                InEdges = new Edge[inEdge.Length];
                inEdge.CopyTo(InEdges, 0);
                Array.Sort(InEdges, (x, y) => x.CompareTo(y));
            }
            else
            {
                InEdges = null;
            }

            if (outEdge != null)
            {
                OutEdges = new Edge[outEdge.Length];
                outEdge.CopyTo(OutEdges, 0);
                Array.Sort(OutEdges, (x, y) => x.CompareTo(y));
            }
            else
            {
                OutEdges = null;
            }
        }

        public int CompareTo(Node other)
        {
            if (other == null) return 1;

            return Site.CompareTo(other.Site);
        }
    }
}
