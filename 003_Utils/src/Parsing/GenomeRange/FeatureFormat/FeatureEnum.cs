namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    /// <summary>
    /// Which features of a gene reads are counted on: its exons, its coding sequences, or the
    /// edges of its protein splice graph.
    /// </summary>
    public enum FeatureEnum
    {
        Exon,
        Cds,
        Splicing
    }

    /// <summary>
    /// How the strand of a read relates to the strand of the feature it comes from.
    /// </summary>
    public enum StrandSpecificityEnum
    {
        NotStranded,
        Forwardstranded,
        ReverseStranded
    }
}
