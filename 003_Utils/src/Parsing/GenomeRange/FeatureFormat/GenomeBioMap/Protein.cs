using System.Text;
using ProteomicsLib;
using Utils.MultiDimArrays;

namespace Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap
{
    /// <summary>
    /// The protein coded by the CDSs of one transcript; Cdss are in ascending genomic order
    /// whatever the strand.
    /// </summary>
    public class Protein
    {
        public string Id;
        public string TranscriptId;
        public Cds[] Cdss;
        public string Sequence;

        /// <summary>
        /// Number of amino acids the CDSs code for.
        /// </summary>
        public uint Length
        {
            get
            {
                uint len = 0;
                foreach (var c in Cdss) len += c.Length;
                return len / 3;
            }
        }

        /// <summary>
        /// Translates the CDSs read from the chromosome sequence: joined in ascending order on the
        /// forward strand, reverse-complemented on the reverse strand.
        /// </summary>
        public void SetSequence(BitArrayX chromosome, bool orientation)
        {
            var sb = new StringBuilder();
            foreach (var c in Cdss)
                sb.Append(chromosome.Substring((int) c.Start - 1, (int) c.Length));
            var dna = orientation ? sb.ToString() : ProteinTranslation.ReverseComplement(sb.ToString());
            Sequence = ProteinTranslation.Translate(dna);
        }
    }
}
