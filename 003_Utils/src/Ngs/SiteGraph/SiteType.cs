namespace Utils.Ngs.SiteGraph
{
    /// <summary>
    /// Kind of a splice site, with its symbol in Site.GetSiteTypeChar by numeric value: '(' exon
    /// start, ')' exon end, '*' a site of a merged graph where transcripts both enter and leave.
    /// SemiBeginning and SemiEnd, the sites of a merged graph where transcripts only enter or only
    /// leave, are other names of ExonStart and ExonEnd, so junction and event rules that look for
    /// exon starts and ends see them. Root and Leaf are the artificial nodes before and after all
    /// sites of a graph.
    /// </summary>
    public enum SiteType
    {
        ExonStart = 0,
        ExonEnd = 1,
        SemiBeginning = ExonStart,
        SemiEnd = ExonEnd,
        DoubleJunction = 4,
        Root = 5,
        Leaf = 6
    }
}
