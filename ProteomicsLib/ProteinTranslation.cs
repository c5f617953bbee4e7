using System.Text;

namespace ProteomicsLib
{
    /// <summary>
    /// Translation of coding DNA into protein with the standard genetic code: '*' for a stop
    /// codon, 'X' for a codon holding a letter other than A, C, G, T (or U); bases left over after
    /// the last whole codon are ignored.
    /// </summary>
    public static class ProteinTranslation
    {
        // Indexed by 16 * first + 4 * second + third with T=0, C=1, A=2, G=3.
        private const string Code = "FFLLSSSSYY**CC*WLLLLPPPPHHQQRRRRIIIMTTTTNNKKSSRRVVVVAAAADDEEGGGG";

        public static string Translate(string dna)
        {
            var sb = new StringBuilder(dna.Length / 3);
            for (int i = 0; i + 2 < dna.Length; i += 3)
            {
                int a = Base(dna[i]), b = Base(dna[i + 1]), c = Base(dna[i + 2]);
                sb.Append(a < 0 || b < 0 || c < 0 ? 'X' : Code[16 * a + 4 * b + c]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The reverse complement of a DNA sequence; letters other than A, C, G, T become N.
        /// </summary>
        public static string ReverseComplement(string dna)
        {
            var sb = new StringBuilder(dna.Length);
            for (int i = dna.Length - 1; i >= 0; i--)
            {
                switch (char.ToUpperInvariant(dna[i]))
                {
                    case 'A': sb.Append('T'); break;
                    case 'C': sb.Append('G'); break;
                    case 'G': sb.Append('C'); break;
                    case 'T': sb.Append('A'); break;
                    default: sb.Append('N'); break;
                }
            }
            return sb.ToString();
        }

        private static int Base(char c)
        {
            switch (char.ToUpperInvariant(c))
            {
                case 'T':
                case 'U': return 0;
                case 'C': return 1;
                case 'A': return 2;
                case 'G': return 3;
                default: return -1;
            }
        }
    }
}
