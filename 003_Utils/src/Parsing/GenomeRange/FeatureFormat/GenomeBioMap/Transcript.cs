using System;
using Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes;

namespace Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap
{
    /// <summary>
    /// A transcript with its exons (1-based inclusive, ascending) and the ids of its proteins.
    /// </summary>
    public class Transcript
    {
        public string Id;
        public string GeneId;
        public BioTypeEnum BioType;
        public TagEnum[] Tags;
        public string[] ProteinIds;
        public Tuple<uint, uint>[] Exons;

        /// <summary>
        /// Number of bases of all exons.
        /// </summary>
        public int Length
        {
            get
            {
                int len = 0;
                foreach (var e in Exons) len += (int) (e.Item2 - e.Item1 + 1);
                return len;
            }
        }
    }
}
