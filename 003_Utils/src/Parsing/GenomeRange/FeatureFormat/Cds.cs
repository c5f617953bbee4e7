namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    /// <summary>
    /// A coding segment, 1-based with Start and End both inclusive as in the GTF.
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
        public uint Length => End - Start + 1;
    }
}
