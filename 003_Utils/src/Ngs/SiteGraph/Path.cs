/*
 * A route between two nodes selected by a transcript bitmask. GetFullPath recovers the nodes in
 * between by taking, at each node, the first outgoing edge in sorted order whose partition
 * contains every bit of this partition. Paths order by start node, then end node, then partition,
 * and Clone shares the nodes but copies the partition.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Utils.Ngs.SiteGraph
{
    [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
    public class Path : IComparable<Path>, ICloneable
    {
        public Node From;
        public Node To;

        public BitArrayM Partition;

        public Path(Node nodeFrom, Node nodeTo, BitArrayM partition)
        {
            From = nodeFrom;
            To = nodeTo;
            Partition = partition;
        }

        public Node[] GetFullPath()
        {
            var path = new List<Node>();
            Node curr = From;
            Node final = To;
            path.Add(curr);
            // The loop stops on reference equality with To, so To must be the very Node object
            // reached through the edges, not an equal copy.
            while (curr != final)
            {
                foreach (var outEdge in curr.OutEdges)
                {
                    if (!Partition.IsPartOf(outEdge.Partition))
                    {
                        continue;
                    }
                    curr = outEdge.To;
                    break;
                }
                path.Add(curr);
            }


            return path.ToArray();
        }

        public int CompareTo(Path other)
        {
            var result = From.CompareTo(other.From);
            if (result != 0) return result;
            result = To.CompareTo(other.To);
            if (result != 0) return result;
            return Partition.CompareTo(other.Partition);
        }

        public object Clone()
        {
            return new Path(From,To,(BitArrayM) Partition.Clone());
        }
    }
}
