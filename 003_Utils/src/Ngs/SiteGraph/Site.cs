/*
 * A splice site made of a position, a SiteType and the bitmask of transcripts containing it. Sites
 * order by position and, at equal positions, by the SiteType enum order.
 */
using System;

// ReSharper disable InconsistentNaming

namespace Utils.Ngs.SiteGraph
{
    public class Site : IComparable<Site>
    {
        public int Position;
        public SiteType Type;

        public BitArrayM Transcripts;

        public Site(int pos, SiteType type, BitArrayM transcripts)
        {
            Position = pos;
            Type = type;
            Transcripts = transcripts;
        }

        public int CompareTo(Site other)
        {
            if (other == null) return 1;
            var result = Position.CompareTo(other.Position);
            return result == 0 ? Type.CompareTo(other.Type) : result;
        }
        
        public  static char StartTypeChar = '[';
        public static char EndTypeChar = ']';
        private static string siteType2Char = "(){}*";
        /// <summary>
        /// Indexes siteType2Char by the enum's integer value, so SiteType values must fall in 0 to
        /// 4.
        /// </summary>
        public static char GetSiteTypeChar(SiteType st) => siteType2Char[(int) st];
    }

    
}
