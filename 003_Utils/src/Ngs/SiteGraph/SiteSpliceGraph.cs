/*
 * Finds alternative splicing events in a graph of splice sites: groups of two or more transcript
 * paths that leave one node and meet again at a later one. FindAlternativeSpliceEvents collapses
 * uninformative nodes and searches backward from each candidate terminal node. It maps every path
 * found back onto the full graph and stores the results. Each path carries a bit-array partition
 * of the transcripts that follow it. Except and Intersect compare two event arrays by their left
 * and right positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num;
using BaseLibS.Param;
namespace Utils.Ngs.SiteGraph
{
    public class SiteSpliceGraph
    {
        /// <summary>
        /// Full graph built from the input sites; the search itself runs on a collapsed graph
        /// derived from it.
        /// </summary>
        private Graph _graph;

        public Site[] Sites { get; }

        public AlternativeSpliceEvent[] AlternativeSpliceEvents { get; internal set; }

        /// <summary>
        /// Sites is filled in the graph's node order, so Sites[i] matches _graph.Nodes[i].
        /// </summary>
        public SiteSpliceGraph(Site[] sites)
        {
            _graph = new Graph(sites);
            Sites = new Site[_graph.Nodes.Length];
            for (int i = 0; i < _graph.Nodes.Length; i++)
                Sites[i] = _graph.Nodes[i].Site;
        }

        public void FindAlternativeSpliceEvents(bool onlyInternal = true)
        {
            // nodeDict maps collapsed nodes back to nodes of _graph, so that full site paths can
            // be rebuilt from the search results.
            Graph uninfor = _graph.CollapseUninformative(out var nodeDict, out var _);
            List<AlternativeSpliceEvent> events = new List<AlternativeSpliceEvent>();
            foreach (var tsnodes in FindAlternativeSpliceEventsImpl(uninfor, onlyInternal))
            {
                var paths = new SitePath[tsnodes.Length];
                for (int i = 0; i < tsnodes.Length; i++)
                {
                    Path itrpath = tsnodes[i];
                    // The yielded paths are clones, so moving their ends onto full-graph nodes
                    // here does not disturb the search; GetFullPath then expands the path between
                    // those ends.
                    itrpath.From = nodeDict[itrpath.From];
                    itrpath.To = nodeDict[itrpath.To];
                    var nodes = itrpath.GetFullPath();
                    var sites = new Site[nodes.Length];
                    for (int j = 0; j < nodes.Length; j++)
                        sites[j] = nodes[j].Site;
                    paths[i] = new SitePath(sites, itrpath.Partition);
                }
                events.Add(new AlternativeSpliceEvent(paths));
            }

            AlternativeSpliceEvents = events.ToArray();
        }

        /// <summary>
        /// Yields each event as an array of two or more paths that share start node s and end at
        /// terminal node t. With onlyInternal, the first and last nodes take no part. Example: s
        /// links straight to t for T1 and via m for T2, so the seeds are edge s-t {T1} and m-t
        /// {T2}. At m the T2 path is stepped back to s. At s both paths are selected, and their
        /// union {T1,T2} is not covered by m's {T2}, so the pair is yielded.
        /// </summary>
        private static IEnumerable<Path[]> FindAlternativeSpliceEventsImpl(Graph g, bool onlyInternal = true)
        {
            int start = onlyInternal ? 1 : 0;
            int end = onlyInternal ? g.Nodes.Length - 1 : g.Nodes.Length;
            //record all the possible options, the size is equal to the number of transcripts
            List<Path> ps = new List<Path>(g.Ntranscripts);
            List<Path> selected = new List<Path>(g.Ntranscripts);
            // One buffer of length Ntranscripts, reused for every union of partitions.
            BitArrayM temp = new BitArrayM(g.Ntranscripts,false);
            for (int t = start; t < end; t++)
            {
                var node_t = g.Nodes[t];
                var edges_t = node_t.InEdges;
                //no path could be possibly formed
                if (edges_t.Length < 2 || g.Ntranscripts < edges_t.Length) continue;
                //record all the possible options, initialized to all the in-edges of the terminal node
                foreach (var item in edges_t)
                    ps.Add(new Path(item.From, item.To, (BitArrayM) item.Partition.Clone()));
                //search backwards
                for (int s = t - 1; s >= start; s--)
                {
                    var node_s = g.Nodes[s];
                    //if the node do not exist in the transcript at all, skip
                    if (node_s.Site.Transcripts.IsIntersectEmpty(node_t.Site.Transcripts))
                        continue;
                    selected.Clear();
                    //to see whether there is any path that start from the alternative node
                    foreach (var itr_path in ps)
                        if (ReferenceEquals(itr_path.From, node_s) && itr_path.Partition.IsPartOf(node_s.Site.Transcripts))
                            selected.Add(itr_path);
                    // A single branch reaching node_s is no event, but it is still stepped further
                    // back below.
                    if (selected.Count == 0) continue;
                    if (selected.Count > 1)
                    {
                        //merge the partitions and check whether there is any internal transcript opportunities
                        selected[0].Partition.Or(selected[1].Partition, temp);
                        for (int i = 2; i < selected.Count; i++)
                            temp.Or(selected[i].Partition);

                        // If all transcripts of the merged branches also contain some node
                        // strictly between s and t, the branches are not reported from this s.
                        bool occuredBeforeTerminal = false;
                        for (int i = s + 1; i < t; i++)
                            if (temp.IsPartOf(g.Nodes[i].Site.Transcripts))
                            {
                                occuredBeforeTerminal = true;
                                break;
                            }

                        if (!occuredBeforeTerminal)
                        {
                            //select the corresponding pathes
                            Path[] finalPaths = new Path[selected.Count];
                            for (int i = 0; i < finalPaths.Length; i++)
                                finalPaths[i] = (Path)selected[i].Clone();
                            // Clones are yielded because the entries in ps keep changing as the
                            // search goes on.
                            yield return finalPaths;
                        }
                    }
                    //no more node is going to found in the further loop
                    if (node_s.Site.Transcripts.IsSame(node_t.Site.Transcripts))
                        break;
                    //continue backwards search
                    SplitPartitions(ps, selected, node_s);
                }

                // ps is emptied so it can be seeded afresh for the next terminal node.
                ps.Clear();
            }
        }
        
        /// <summary>
        /// Steps each selected path back across node's in-edges. The first in-edge sharing
        /// transcripts with the path rewrites the path in place; each further one adds a clone to
        /// paths, starting at that edge's source. Each partition is narrowed by AND with its edge
        /// partition, and clones are made before the original is narrowed. A path sharing no
        /// transcript with any in-edge stays unchanged.
        /// </summary>
        private static void SplitPartitions(List<Path> paths, List<Path> selPaths, Node node)
        {
            foreach (var itr_path in selPaths)
            {
                int intersectedID = -1;
                for (int j = 0; j < node.InEdges.Length; j++)
                {
                    if (itr_path.Partition.IsIntersectEmpty(node.InEdges[j].Partition))
                        continue;
                    if (intersectedID == -1)
                        intersectedID = j;
                    else
                    {
                        //split into another partition, that is equipped with another edge and a and part of ts
                        Path path = (Path)itr_path.Clone();
                        path.From = node.InEdges[j].From;
                        path.Partition.And(node.InEdges[j].Partition, path.Partition);
                        paths.Add(path);
                    }
                }

                if (intersectedID == -1) continue;
                //modify it self so that it's equipped with one edge and a and part of ts
                itr_path.From = node.InEdges[intersectedID].From;
                itr_path.Partition.And(node.InEdges[intersectedID].Partition, itr_path.Partition);
            }
        }

        /// <summary>
        /// Returns the events of a that have no event in b with equal left and right positions.
        /// Returns null if a is null or nothing remains, and a itself if b is null.
        /// </summary>
        public static AlternativeSpliceEvent[] Except(AlternativeSpliceEvent[] a, AlternativeSpliceEvent[] b)
        {
            if (a == null) return null;
            if (b == null) return a;
            List<AlternativeSpliceEvent> e = new List<AlternativeSpliceEvent>();
            for (int i = 0; i < a.Length; i++)
            {
                int j = 0;
                for (; j < b.Length; j++)
                    if (a[i].GetLeftPosition == b[j].GetLeftPosition &&
                        a[i].GetRightPosition == b[j].GetRightPosition)
                        break;
                if (j == b.Length)
                {
                    e.Add(a[i]);
                }
            }

            return e.Count == 0 ? null : e.ToArray();
        }

        /// <summary>
        /// Pairs each event of a with the first event of b that has equal left and right positions;
        /// unmatched events are dropped. Returns null if either input is null or nothing matches.
        /// </summary>
        public static Tuple<AlternativeSpliceEvent, AlternativeSpliceEvent>[] Intersect(AlternativeSpliceEvent[] a, AlternativeSpliceEvent[] b)
        {
            if (a == null || b == null) return null;
            List<Tuple<AlternativeSpliceEvent,AlternativeSpliceEvent>> e = new List<Tuple<AlternativeSpliceEvent, AlternativeSpliceEvent>>();
            for (int i = 0; i < a.Length; i++)
            {
                for (int j = 0; j < b.Length; j++)
                    if (a[i].GetLeftPosition == b[j].GetLeftPosition &&
                        a[i].GetRightPosition == b[j].GetRightPosition)
                    {
                        e.Add(new Tuple<AlternativeSpliceEvent, AlternativeSpliceEvent>(a[i],b[j]));
                        break;
                    }
            }

            return e.Count == 0 ? null : e.ToArray();
        }
    }
}
