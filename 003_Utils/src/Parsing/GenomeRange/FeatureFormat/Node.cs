namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    /// <summary>
    /// A segment of a splice graph, [Start, End) in 1-based coordinates: End is the first base
    /// after the segment, so segments that touch share a coordinate.
    /// </summary>
    public class Node
    {
        public uint Start;
        public uint End;

        public Node(uint start, uint end)
        {
            Start = start;
            End = end;
        }
    }
}
