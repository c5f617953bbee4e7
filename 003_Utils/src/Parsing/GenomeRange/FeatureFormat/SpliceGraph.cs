using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    /// <summary>
    /// Splice graph of one gene: Nodes are the segments between all exon (or CDS) borders of its
    /// transcripts in ascending genomic order, Topology[node, transcript] tells which transcript
    /// holds a segment, and Edges join segments that follow each other in some transcript, in
    /// transcript direction (from the higher to the lower segment on the reverse strand). Segments
    /// that touch are joined too, so a read running through their common border supports that edge.
    /// </summary>
    public class SpliceGraph
    {
        public bool Orient;
        public Node[] Nodes;
        public Edge[] Edges;
        public bool[,] Topology;
        private int[] _coverage;

        /// <summary>
        /// intervals[t] holds the 1-based inclusive (start, end) pairs of transcript t; null or empty
        /// for a transcript without any, which then has no segment.
        /// </summary>
        public SpliceGraph(bool orient, Tuple<uint, uint>[][] intervals)
        {
            Orient = orient;
            var borders = new SortedSet<uint>();
            foreach (var tr in intervals)
            {
                if (tr == null) continue;
                foreach (var iv in tr)
                {
                    borders.Add(iv.Item1);
                    borders.Add(iv.Item2 + 1);
                }
            }
            var b = borders.ToArray();
            var nodes = new List<Node>();
            var cover = new List<bool[]>();
            for (int i = 0; i + 1 < b.Length; i++)
            {
                var col = new bool[intervals.Length];
                bool any = false;
                for (int t = 0; t < intervals.Length; t++)
                {
                    if (intervals[t] == null) continue;
                    foreach (var iv in intervals[t])
                    {
                        if (iv.Item1 <= b[i] && b[i + 1] <= iv.Item2 + 1)
                        {
                            col[t] = true;
                            any = true;
                            break;
                        }
                    }
                }
                if (!any) continue;
                nodes.Add(new Node(b[i], b[i + 1]));
                cover.Add(col);
            }
            Nodes = nodes.ToArray();
            Topology = new bool[Nodes.Length, intervals.Length];
            for (int i = 0; i < Nodes.Length; i++)
                for (int t = 0; t < intervals.Length; t++)
                    Topology[i, t] = cover[i][t];
            var edges = new List<Edge>();
            var seen = new HashSet<long>();
            for (int t = 0; t < intervals.Length; t++)
            {
                int prev = -1;
                for (int i = 0; i < Nodes.Length; i++)
                {
                    if (!Topology[i, t]) continue;
                    if (prev >= 0)
                    {
                        int from = orient ? prev : i;
                        int to = orient ? i : prev;
                        if (seen.Add(((long) from << 32) | (uint) to))
                            edges.Add(new Edge(from, to));
                    }
                    prev = i;
                }
            }
            Edges = edges.ToArray();
        }

        /// <summary>
        /// Gives every edge a zeroed score per channel (sample) and clears the coverage.
        /// </summary>
        public void InitScores(int nChannels)
        {
            foreach (var e in Edges) e.Score = new int[nChannels];
            _coverage = new int[nChannels];
        }

        /// <summary>
        /// Number of reads counted on this graph in the channel.
        /// </summary>
        public double GetFullCoverage(int channel)
        {
            return _coverage[channel];
        }

        /// <summary>
        /// True when every block lies inside segments without a gap between them, and every
        /// skipped region between two blocks is an edge of the graph.
        /// </summary>
        public bool IsCompatible(Tuple<uint, uint>[] blocks)
        {
            foreach (var bl in blocks)
                if (!IsCovered(bl.Item1, bl.Item2))
                    return false;
            for (int k = 0; k + 1 < blocks.Length; k++)
                if (FindJunction(blocks[k].Item2, blocks[k + 1].Item1) == null)
                    return false;
            return true;
        }

        /// <summary>
        /// Adds one read (a fragment: the aligned blocks of each of its mates, [start, end) 1-based,
        /// ascending) to the channel: each edge it runs through (across the
        /// common border of two touching segments or over a skipped region from one segment's end
        /// to the next one's start), once per fragment, and the coverage. A read not compatible
        /// with the graph counts only when includeUncertain is set. Returns whether it was counted.
        /// </summary>
        public bool AddRead(Tuple<uint, uint>[][] mates, int channel, bool includeUncertain)
        {
            bool overlaps = false;
            bool compatible = true;
            foreach (var blocks in mates)
            {
                compatible &= IsCompatible(blocks);
                foreach (var bl in blocks)
                    foreach (var n in Nodes)
                        if (bl.Item1 < n.End && n.Start < bl.Item2)
                            overlaps = true;
            }
            if (!overlaps || (!includeUncertain && !compatible))
                return false;
            var hit = new HashSet<Edge>();
            foreach (var blocks in mates)
            {
                foreach (var bl in blocks)
                {
                    foreach (var e in Edges)
                    {
                        var lo = Nodes[Math.Min(e.NodeFrom, e.NodeTo)];
                        var hi = Nodes[Math.Max(e.NodeFrom, e.NodeTo)];
                        if (lo.End == hi.Start && bl.Item1 < lo.End && hi.Start < bl.Item2)
                            hit.Add(e);
                    }
                }
                for (int k = 0; k + 1 < blocks.Length; k++)
                {
                    var e = FindJunction(blocks[k].Item2, blocks[k + 1].Item1);
                    if (e != null) hit.Add(e);
                }
            }
            foreach (var e in hit)
                System.Threading.Interlocked.Increment(ref e.Score[channel]);
            System.Threading.Interlocked.Increment(ref _coverage[channel]);
            return true;
        }

        private bool IsCovered(uint start, uint end)
        {
            uint pos = start;
            foreach (var n in Nodes)
                if (n.Start <= pos && pos < n.End)
                    pos = n.End;
            return pos >= end;
        }

        private Edge FindJunction(uint intronStart, uint intronEnd)
        {
            foreach (var e in Edges)
            {
                var lo = Nodes[Math.Min(e.NodeFrom, e.NodeTo)];
                var hi = Nodes[Math.Max(e.NodeFrom, e.NodeTo)];
                if (lo.End == intronStart && hi.Start == intronEnd)
                    return e;
            }
            return null;
        }
    }
}
