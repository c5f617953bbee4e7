/*
 * Classifies alternative splicing events built from parallel site paths and counts how much each
 * alternative is supported. GetType chooses an event kind from the number of paths, their site
 * counts, the types of the first and last sites of sp[0], and whether any interior site repeats.
 * For events that open toward Root or Leaf it calls the two-path GetJunction to tell skipping from
 * intron retention. The array GetJunction lists, for each path, the junctions only that path has,
 * plus self pairs for sites lying inside a single path's span. GetCount sums per-sample edge
 * scores over those lists, and BinarySearchSiteIn is the containment test behind the two-path
 * GetJunction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils.Ngs.SiteGraph
{
    public static class AlternativeSpliceEventEnumUtils
    {
        /// <summary>
        /// Site signals are in a format <start position - site - end position>
        /// site must have unique occurences within a list of SitePaths
        /// </summary>
        /// <param name="sps">
        /// SitePaths signals that must not intersect
        /// </param>
        /// <returns>True, if unique</returns>
        private static bool AreInternalSitesUnique(SitePath[] sps)
        {
            // Site has no Equals override, so repeats are matched by instance. Indices run from
            // Length - 2 down to 1, so a 2-site path adds nothing. For example, [a,b,c] with
            // [a,d,c] gives true, while [a,b,c] twice gives false.
            HashSet<Site> hs = new HashSet<Site>();
            foreach (var sp in sps)
                for (int index = sp.Sites.Length - 2; index > 0; index--)
                {
                    // the first one and the last one are reduntadant, since they are identical for all paths
                    if (hs.Contains(sp.Sites[index]))
                        return false;

                    hs.Add(sp.Sites[index]);
                }

            return true;
        }

        /// <summary>
        /// Find all junctions within a site path, i.e. ( ) or ) ( conjunctions
        /// </summary>
        /// <param name="ps">
        /// Site Paths to search for junctions
        /// </param>
        /// <returns>
        /// All junctions found within site paths. If Key == Value then it is an intron retention event
        /// </returns>
        public static List<KeyValuePair<Site, Site>>[] GetJunction(SitePath[] ps)
        {
            // There is one list per path, indexed like ps, and GetCount uses each pair as a
            // two-level key into its counts.
            var junctions = new List<KeyValuePair<Site, Site>>[ps.Length];
            // retrieve all junctions
            for (int i = 0; i < ps.Length; i++)
                junctions[i] = new List<KeyValuePair<Site, Site>>();

            // 1. Dictionary keeps Phase 2 and 3 introns
            // 2. Dictionary keeps Phase 0 and 1 introns
            // 3. Dictionary keeps all starts and ends
            var dicInExonJunc = new Dictionary<KeyValuePair<Site, Site>, List<int>>();
            // dicIeIsJunc maps each ExonStart directly followed by ExonEnd to the indices of the
            // paths holding that pair; dicInExonJunc does the same for ExonEnd followed by
            // ExonStart. KeyValuePair equality compares the two Site references, so paths share a
            // key only through the same Site objects.
            var dicIeIsJunc = new Dictionary<KeyValuePair<Site, Site>, List<int>>();
            var dicStartEnd = new Dictionary<Site, List<int>>();
            KeyValuePair<Site, Site> key;
            // Pairs are indexed first because whether a pair belongs to a single path is known
            // only after every path has been seen.
            for (int i = 0; i < ps.Length; i++)
            for (int j = 0; j < ps[i].Sites.Length; j++)
            {
                // 1. Find ( )
                if (ps[i].Sites[j].Type == SiteType.Root || ps[i].Sites[j].Type == SiteType.Leaf)
                {
                    // skip
                }
                else
                {
                    if (ps[i].Sites[j].Type == SiteType.ExonEnd && j + 1 != ps[i].Sites.Length &&
                        ps[i].Sites[j + 1].Type == SiteType.ExonStart)
                    {
                        key = new KeyValuePair<Site, Site>(ps[i].Sites[j], ps[i].Sites[j + 1]);

                        if (!dicInExonJunc.ContainsKey(key))
                            dicInExonJunc.Add(key, new List<int>());

                        dicInExonJunc[key].Add(i);
                    }

                    if (ps[i].Sites[j].Type == SiteType.ExonStart && j + 1 != ps[i].Sites.Length &&
                        ps[i].Sites[j + 1].Type == SiteType.ExonEnd)
                    {
                        key = new KeyValuePair<Site, Site>(ps[i].Sites[j], ps[i].Sites[j + 1]);

                        if (!dicIeIsJunc.ContainsKey(key))
                            dicIeIsJunc.Add(key, new List<int>());

                        dicIeIsJunc[key].Add(i);
                    }

                    if (!dicStartEnd.ContainsKey(ps[i].Sites[j]))
                        dicStartEnd.Add(ps[i].Sites[j], new List<int>());

                    dicStartEnd[ps[i].Sites[j]].Add(i);
                }
            }


            // join the info
            KeyValuePair<Site, Site> kvp;
            // The second pass keeps, per path, only what sets that path apart. Example: path 0 is
            // )100 (500 and path 1 is )100 (200 )300 (500. The end-start pairs (100,500),
            // (100,200) and (300,500) each occur in one path, so path 0 gets (100,500) and path 1
            // gets the other two. No site lies strictly inside the only start-end span (200,300),
            // so no self pairs are added.
            for (int i = 0; i < ps.Length; i++)
            {
                for (int j = 0; j < ps[i].Sites.Length; j++)
                {
                    // 1. Find ( 
                    if (ps[i].Sites[j].Type == SiteType.Root || ps[i].Sites[j].Type == SiteType.Leaf)
                    {
                        // skip
                    }
                    else
                    {
                        // 2.find )(
                        if (ps[i].Sites[j].Type == SiteType.ExonEnd && j + 1 != ps[i].Sites.Length &&
                            ps[i].Sites[j + 1].Type == SiteType.ExonStart)
                        {
                            kvp = new KeyValuePair<Site, Site>(ps[i].Sites[j], ps[i].Sites[j + 1]);

                            // Pairs shared by several paths are dropped. The key always exists
                            // because the first pass recorded every such pair.
                            if (dicInExonJunc[kvp].Count == 1)
                                junctions[i].Add(kvp);
                        }
                        // 3.find end )( junction
                        int index = -1;
                        // The else binds to the inner if. A site strictly inside a span sets index
                        // only if that span belongs to one path and nothing was found before. A
                        // second containing span, or a span shared by several paths, resets index
                        // to -1 and ends the scan, so no self pair is added.
                        foreach (var kvpVal in dicIeIsJunc)
                        {
                            if (kvpVal.Key.Key.Position < ps[i].Sites[j].Position &&
                                ps[i].Sites[j].Position < kvpVal.Key.Value.Position)

                                if (kvpVal.Value.Count == 1 && index == -1)
                                    index = kvpVal.Value[0];
                                else
                                {
                                    index = -1;break;
                                }
                        }

                        // Example: path 0 is (100 )500 and path 1 is (100 )200 (300 )500. Sites
                        // 200 and 300 lie only inside path 0's span (100,500), so path 0 gets
                        // (200,200) and (300,300), while path 1 gets its junction (200,300).
                        if (index != -1)
                            junctions[index].Add(new KeyValuePair<Site, Site>(ps[i].Sites[j], ps[i].Sites[j]));
                    }
                }

            }
            return junctions;
        }

        /// <summary>
        /// j0 collects p0's end-start junctions plus, as self pairs, the p1 sites that fall inside
        /// a p0 pair found by BinarySearchSiteIn; j1 collects the same with the roles swapped. The
        /// result is true only when both arrays are non-empty.
        /// </summary>
        public static bool GetJunction(SitePath p0, SitePath p1, out Site[] j0, out Site[] j1)
        {
            var levs0 = new List<Site>();
            var levs1 = new List<Site>();
            for (int j = 0; j < p0.Sites.Length; j++)
            {
                // 1. Find ( 
                if (p0.Sites[j].Type == SiteType.Root || p0.Sites[j].Type == SiteType.Leaf)
                {
                    // skip
                }
                else
                {
                    // 2.find )(
                    if (p0.Sites[j].Type == SiteType.ExonEnd && j + 1 != p0.Sites.Length &&
                        p0.Sites[j+1].Type == SiteType.ExonStart)
                    {
                        levs0.Add(p0.Sites[j]);
                        levs0.Add(p0.Sites[j + 1]);
                    }

                    // 3.find end )( junction
                    var index = BinarySearchSiteIn(p1, p0.Sites[j]);
                    // The pair must not start at Root or end at Leaf, so spans open to the graph
                    // ends are ignored. index + 1 is always valid because BinarySearchSiteIn only
                    // returns an i with i + 1 < Length.
                    if (index != -1 && p1.Sites[index].Type != SiteType.Root &&  p1.Sites[index + 1].Type != SiteType.Leaf)
                    {
                        // The site is added twice so that it sits in j1 as a (site, site) pair, in
                        // the same layout as the two junction sites above.
                        levs1.Add(p0.Sites[j]);
                        levs1.Add(p0.Sites[j]);
                    }

                }

            }

            for (int j = 0; j < p1.Sites.Length-1; j++)
            {
                // 1. Find ( 
                if (p1.Sites[j].Type == SiteType.Root || p1.Sites[j].Type == SiteType.Leaf)
                {
                    // skip
                }
                else
                {
                    // 2.find )(
                    if (p1.Sites[j].Type == SiteType.ExonEnd && j + 1 != p1.Sites.Length &&
                        p1.Sites[j + 1].Type == SiteType.ExonStart)
                    {
                        levs1.Add(p1.Sites[j]);
                        levs1.Add(p1.Sites[j + 1]);
                    }

                    // 3.find end )( junction
                    var index = BinarySearchSiteIn(p0, p1.Sites[j]);
                    if (index != -1 && p0.Sites[index].Type != SiteType.Root && p0.Sites[index + 1].Type != SiteType.Leaf)
                    {
                        levs0.Add(p1.Sites[j]);
                        levs0.Add(p1.Sites[j]);
                    }

                }

            }
            j0 = levs0.ToArray();
            j1 = levs1.ToArray();

            // Example: p0 = )100 (500 and p1 = )100 (200 )300 (500 give j0 = [100,500] and j1 =
            // [100,200,300,500], so the result is true.
            return j0.Length != 0 && j1.Length != 0; // if ( )(  ) and ) )
        }

        public static AlternativeSpliceEventEnum GetType(SitePath[] sp)
        {
            if (sp.Length > 2)
                return AlternativeSpliceEventEnum.Other;

            Site start = sp[0].Sites[0];
            Site end = sp[0].Sites[sp[0].Sites.Length - 1];

            // 1
            if (start.Type == SiteType.Root && end.Type == SiteType.Leaf)
                return AlternativeSpliceEventEnum.Other;

            // remember: types are already defined by now

            Site[] j0, j1;
            // For an event open toward the graph start whose path ends at ExonStart, the length of
            // sp[0] decides. Root )100 (300 has 3 sites and gives SkippedIn, while Root (300 gives
            // IntronRetentionIn. Otherwise the two-path GetJunction decides.
            if (start.Type == SiteType.Root)
            {
                if (AreInternalSitesUnique(sp))
                {
                    // <> 5,6
                    if (end.Type == SiteType.ExonStart)
                        return sp[0].Sites.Length > 2
                            ? AlternativeSpliceEventEnum.SkippedIn
                            : AlternativeSpliceEventEnum.IntronRetentionIn;
                    return GetJunction(sp[0], sp[1], out j0, out j1)
                        ? AlternativeSpliceEventEnum.SkippedIn
                        : AlternativeSpliceEventEnum.IntronRetentionIn;


                }

                return AlternativeSpliceEventEnum.Other;

            }

            if (end.Type == SiteType.Leaf)
            {
                if (AreInternalSitesUnique(sp))
                {
                    // >< 7,8
                    if (start.Type == SiteType.ExonEnd)
                        return sp[0].Sites.Length > 2
                            ? AlternativeSpliceEventEnum.SkippedOut
                            : AlternativeSpliceEventEnum.IntronRetentionOut;
                    // Only the boolean result is used here, so the swapped order of the out
                    // arguments does not matter.
                    return GetJunction(sp[0], sp[1], out j1, out j0)
                        ? AlternativeSpliceEventEnum.SkippedOut
                        : AlternativeSpliceEventEnum.IntronRetentionOut;
                }
                return AlternativeSpliceEventEnum.Other;
            }


            // In this branch a 2-site sp[0] is the short path. Example: )100 (500 against )100
            // (200 )300 (500 gives SkippedExon, and (100 )500 against (100 )200 (300 )500 gives
            // RetainedIntron. RetainedIntron needs exactly 4 sites in sp[1], while SkippedExon
            // needs at least 4.
            if (sp[0].Sites.Length == 2)
            {
                // ] ] 1,2
                if (sp[1].Sites.Length >= 4 && start.Type == SiteType.ExonEnd && end.Type == SiteType.ExonStart)
                    return AlternativeSpliceEventEnum.SkippedExon;
                // ) ) 
                if (sp[1].Sites.Length == 4 && start.Type == SiteType.ExonStart && end.Type == SiteType.ExonEnd)
                    return AlternativeSpliceEventEnum.RetainedIntron;
            }
            else if (sp[0].Sites.Length == 3 && sp[1].Sites.Length == 3)
            {
                // ] ] 3, 4
                if (start.Type == SiteType.ExonEnd)
                    return AlternativeSpliceEventEnum.AltAcceptor;

                // This is reached only when the start is not ExonEnd. Example: (100 )200 (500
                // against (100 )300 (500 differ only at the ExonEnd and give AltDonor.
                if (end.Type == SiteType.ExonStart)
                    return AlternativeSpliceEventEnum.AltDonor;

            }
                // Mutually Exclusive 
            else if (start.Type == SiteType.ExonEnd && end.Type == SiteType.ExonStart && AreInternalSitesUnique(sp))
            {
                return AlternativeSpliceEventEnum.MutuallyExclusiveExons;
            }

            return AlternativeSpliceEventEnum.Other;
        }

        /// <summary>
        ///     Считает количество поддержки для опереденной структуры альтернативного сплайсинга
        /// </summary>
        /// <param name="e"> Струтура альтернативного сплайсинга </param>
        /// <param name="counts"> Количество поддержки в каждом из образцов </param>
        /// <param name="n"> Количество файлов с образцами </param>
        /// <returns> Двумерный массив количества поддержек </returns>
        public static int[,] GetCount(AlternativeSpliceEvent e,
            Dictionary<Site, Dictionary<Site, Parsing.GenomeRange.FeatureFormat.Edge>> counts, int n)
        {
            // Counts are built only for events with exactly two paths; any other path count yields
            // null.
            var juncts = GetJunction(e.SitePaths);
            // 1. check junction 
            if (juncts.Length != 2)
            {
                return null;
            }
            int[,] ret = new int[2, n];
            List<Parsing.GenomeRange.FeatureFormat.Edge>[] edsLs = new List<Parsing.GenomeRange.FeatureFormat.Edge>[juncts.Length];
            
            for (int i = 0; i < juncts.Length; i++)
            {
                edsLs[i] = new List<Parsing.GenomeRange.FeatureFormat.Edge>();
                foreach (var kvp in juncts[i])
                {
                    if (counts.ContainsKey(kvp.Key))
                        if (counts[kvp.Key].ContainsKey(kvp.Value))
                            edsLs[i].Add(counts[kvp.Key][kvp.Value]);    
                }
            }

            
            // Row i sums, for each sample j, Score[j] over the edges found for path i, and a path
            // with no matched edges keeps zeros. Example: edges scoring {3,1} and {2,0} with n = 2
            // give the row {5,1}.
            for (int i = 0; i < ret.GetLength(0); i++)
            for (int j = 0; j < ret.GetLength(1); j++)
                   for (int k = 0; k < edsLs[i].Count; k++)
                    ret[i, j] += edsLs[i][k].Score[j];
            return ret;
        }
        /// <summary>
        /// Scans sites in pairs (i, i + 1), stepping by 2, and returns the first i whose positions
        /// strictly enclose the site's position, or -1 if none do. Example: for )100 (200 )300 (500
        /// the scan starts at 1, so 250 returns 1 and 150 returns -1, because the pair (100,200) is
        /// never tested.
        /// </summary>
        public static int BinarySearchSiteIn(SitePath path,Site site)
        {
            for (int i = path.Sites[0].Type == SiteType.ExonStart ? 0 : 1; i + 1 < path.Sites.Length; i += 2)
            {
                if (path.Sites[i].Position < site.Position && site.Position < path.Sites[i + 1].Position)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
