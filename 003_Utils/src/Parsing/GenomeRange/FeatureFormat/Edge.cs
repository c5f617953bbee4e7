namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    /// <summary>
    /// An edge of a splice graph with its read support.
    /// </summary>
    public partial class Edge
    {
        /// <summary>
        /// Read support of the edge, one entry per sample.
        /// </summary>
        public int[] Score;
    }
}
