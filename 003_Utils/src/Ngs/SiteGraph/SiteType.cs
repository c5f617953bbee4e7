namespace Utils.Ngs.SiteGraph
{
    /// <summary>
    /// Kind of a splice site. The first five have a symbol in Site.GetSiteTypeChar, in this order:
    /// '(' exon start, ')' exon end, '{' and '}' sites of a merged graph where transcripts only
    /// enter or only leave, '*' a site where they do both. Root and Leaf are the artificial nodes
    /// before and after all sites of a graph.
    /// </summary>
    public enum SiteType
    {
        ExonStart = 0,
        ExonEnd = 1,
        SemiBeginning = 2,
        SemiEnd = 3,
        DoubleJunction = 4,
        Root = 5,
        Leaf = 6
    }
}
