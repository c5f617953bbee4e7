namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    /// <summary>
    /// A coding segment [Start, End) in 1-based coordinates: End is the first base after it (the
    /// GTF end plus one), as for the nodes of a splice graph.
    /// </summary>
    public class Cds
    {
        public uint Start;
        public uint End;

        public Cds(uint start, uint end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Number of bases.
        /// </summary>
        public uint Length => End - Start;
    }
}
