/*
 * A directed link between two nodes that carries a transcript bitmask, where Graph sets bit i when
 * transcript i passes along it. Edges order by source node, then target node, then bitmask, and
 * Graph's sorting and binary search depend on this order.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Utils.Ngs.SiteGraph
{
    [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
    public class Edge : IComparable<Edge>
    {
        public Node From;
        public BitArrayM Partition;
        public Node To;

        public Edge(Node from, Node to, BitArrayM partition)
        {
            From = from;
            To = to;
            Partition = partition;
        }

        public int CompareTo(Edge other)
        {
            if (other == null) return 1;

            var result = From.CompareTo(other.From);
            if (result == 0) result = To.CompareTo(other.To);
            if (result == 0) result = Partition.CompareTo(other.Partition);
            return result;
        }
    }
}
