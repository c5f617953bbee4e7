namespace Utils.Ngs.SiteGraph
{
    /// <summary>
    /// Classes of alternative splice events, as told apart by AlternativeSpliceEventEnumUtils.GetType.
    /// The names are shown as they are in result tables.
    /// </summary>
    public enum AlternativeSpliceEventEnum
    {
        Other = 0,
        SkippedExon = 1,
        RetainedIntron = 2,
        AltAcceptor = 3,
        AltDonor = 4,
        SkippedIn = 5,
        IntronRetentionIn = 6,
        SkippedOut = 7,
        IntronRetentionOut = 8,
        MutuallyExclusiveExons = 9
    }
}
