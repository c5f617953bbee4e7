using System;
using System.Collections.Generic;

namespace Utils.Ngs.SiteGraph
{
    /// <summary>
    /// Two or more site paths that leave one site and meet again at another.
    /// </summary>
    public class AlternativeSpliceEvent
    {
        /// <summary>
        /// Sorted by SitePath.CompareTo, so a path whose interior is a prefix of another's (the
        /// direct link of a skipped exon or a retained intron) comes first.
        /// </summary>
        public SitePath[] SitePaths { get; }

        public AlternativeSpliceEventEnum Type { get; }

        public AlternativeSpliceEvent(SitePath[] sitePaths)
        {
            SitePaths = sitePaths;
            Array.Sort(SitePaths);
            Type = AlternativeSpliceEventEnumUtils.GetType(SitePaths);
        }

        /// <summary>
        /// Dimension: the number of alternative paths.
        /// </summary>
        public int D => SitePaths.Length;

        public int GetLeftPosition => SitePaths[0].Sites[0].Position;

        public int GetRightPosition => SitePaths[0].Sites[SitePaths[0].Sites.Length - 1].Position;

        /// <summary>
        /// The paths separated by ',', each as its sites in order, a site as its position followed by
        /// its symbol; Root and Leaf are written as Site.StartTypeChar and Site.EndTypeChar without a
        /// position. For example "100)300(,100)200(250)300(" for a skipped exon.
        /// </summary>
        public string Code
        {
            get
            {
                var paths = new List<string>();
                foreach (var path in SitePaths)
                {
                    var s = new System.Text.StringBuilder();
                    foreach (var site in path.Sites)
                    {
                        if (site.Type == SiteType.Root)
                            s.Append(Site.StartTypeChar);
                        else if (site.Type == SiteType.Leaf)
                            s.Append(Site.EndTypeChar);
                        else
                            s.Append(site.Position).Append(Site.GetSiteTypeChar(site.Type));
                    }
                    paths.Add(s.ToString());
                }
                return string.Join(",", paths);
            }
        }
    }
}
