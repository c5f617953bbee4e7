namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    public partial class Edge
    {
        /// <summary>
        /// Index in SpliceGraph.Nodes of the segment the edge leaves, in transcript direction.
        /// </summary>
        public int NodeFrom;
        /// <summary>
        /// Index in SpliceGraph.Nodes of the segment the edge enters.
        /// </summary>
        public int NodeTo;

        public Edge(int nodeFrom, int nodeTo)
        {
            NodeFrom = nodeFrom;
            NodeTo = nodeTo;
        }
    }
}
