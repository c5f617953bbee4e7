/*
 * An ordered run of sites together with the bitmask of transcripts that follow it. Both ordering
 * methods compare only the interior sites, skipping the first and last, and ToString lists every
 * position separated by semicolons.
 */
using System;
using System.Collections.Generic;

namespace Utils.Ngs.SiteGraph
{
    public class SitePath : IComparable<SitePath>
    {
        public Site[] Sites;
        public BitArrayM Partition;

        public SitePath(Site[] sites, BitArrayM partition)
        {
            Sites = sites;
            Partition = partition;
        }

        public int CompareTo(SitePath other)
        {
            int len0 = Sites.Length - 1;
            int len1 = other.Sites.Length - 1;
            int i = 1;
            for (; i < len0 && i < len1; i++)
            {
                int res = Sites[i].CompareTo(other.Sites[i]);
                if (res != 0)
                {
                    return res;
                }
            }

            // When the interior prefixes are equal, paths of the same length fall back to the
            // partition, and otherwise the path whose interior ran out first is smaller. Example:
            // 4 sites against 3 give len0 = 3 and len1 = 2, the loop stops at i = 2 = len1, and
            // the 4-site path is greater.
            if (len1 == len0)
            {
                return Partition.CompareTo(other.Partition); 
            }

            if (i == len0)
            {
                return -1;
            }

            if (i == len1)
            {
                return 1;
            }

            return Partition.CompareTo(other.Partition);

        }

        /// <summary>
        /// Works like CompareTo without the length and partition steps, so a path whose interior is
        /// a prefix of the other's compares as 0.
        /// </summary>
        public int CompareJustSites(SitePath other)
        {
            int len0 = Sites.Length - 1;
            int len1 = other.Sites.Length - 1;
            int i = 1;
            for (; i < len0 && i < len1; i++)
            {
                int res = Sites[i].CompareTo(other.Sites[i]);
                if (res != 0)
                {
                    return res;
                }
            }

            return 0;
            
        }


        public override string ToString()
        {
            List<string> ss = new List<string>();
            for (int i = 0; i < Sites.Length; i++)
                ss.Add(Sites[i].Position.ToString());

            return String.Join(";", ss);
        }
    }
}
