/*
 * Stores letter codes packed into 64-bit words, BitsPerLetter bits per letter, lowest bit first,
 * so a letter may straddle two words. The indexer does all bit access: the string constructor
 * fills it through Alphabet.Encode, and Substring reads it back through Alphabet.Decode. Write
 * stores the length, the word count and the words, and Read restores them in that order.
 */
using System.IO;
using System.Text;
using Utils.Parsing.Dna;

namespace Utils.MultiDimArrays
{
    /// <summary>
    /// A sequence over an alphabet (Set), packed with Set.BitsPerLetter bits per letter.
    /// </summary>
    public class BitArrayX
    {
        private readonly ulong[] _bits;
        public Set Alphabet { get; }
        public int Length { get; }

        public BitArrayX(Set alphabet, int length)
        {
            Alphabet = alphabet;
            Length = length;
            // The bit count is rounded up to whole words, and the long keeps it from overflowing;
            // for example 22 letters at 3 bits are 66 bits, so 2 words.
            _bits = new ulong[((long) length * alphabet.BitsPerLetter + 63) / 64];
        }

        public BitArrayX(Set alphabet, string sequence) : this(alphabet, sequence.Length)
        {
            for (int i = 0; i < sequence.Length; i++)
                this[i] = alphabet.Encode(sequence[i]);
        }

        /// <summary>
        /// Letter code at the 0-based position.
        /// </summary>
        public int this[int i]
        {
            get
            {
                int w = Alphabet.BitsPerLetter;
                // Bit k of letter i lies at i·w + k, in word bit >> 6 at position bit & 63; with w
                // = 3, letter 21 takes bits 63, 64 and 65, across two words.
                long bit = (long) i * w;
                int code = 0;
                for (int k = 0; k < w; k++, bit++)
                    if ((_bits[bit >> 6] & (1UL << (int) (bit & 63))) != 0)
                        code |= 1 << k;
                return code;
            }
            set
            {
                int w = Alphabet.BitsPerLetter;
                long bit = (long) i * w;
                for (int k = 0; k < w; k++, bit++)
                {
                    // Clearing the zero bits lets a position be overwritten; only the low w bits
                    // of value are stored.
                    if ((value & (1 << k)) != 0)
                        _bits[bit >> 6] |= 1UL << (int) (bit & 63);
                    else
                        _bits[bit >> 6] &= ~(1UL << (int) (bit & 63));
                }
            }
        }

        /// <summary>
        /// The letters of the 0-based positions [start, start + count).
        /// </summary>
        public string Substring(int start, int count)
        {
            var sb = new StringBuilder(count);
            for (int i = start; i < start + count; i++)
                sb.Append(Alphabet.Decode(this[i]));
            return sb.ToString();
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(Length);
            bw.Write(_bits.Length);
            foreach (var b in _bits) bw.Write(b);
        }

        public static BitArrayX Read(BinaryReader br, Set alphabet)
        {
            // The alphabet is not stored, so it must have the same BitsPerLetter as the one
            // written.
            var x = new BitArrayX(alphabet, br.ReadInt32());
            int n = br.ReadInt32();
            for (int i = 0; i < n; i++) x._bits[i] = br.ReadUInt64();
            return x;
        }
    }
}
