namespace Utils.Parsing.Dna
{
    /// <summary>
    /// An alphabet of sequence letters, each stored as its index in Letters with BitsPerLetter bits.
    /// DnaN holds A, C, G, T and N; a letter outside the alphabet (any case) is stored as its last
    /// letter.
    /// </summary>
    public class Set
    {
        public static readonly Set DnaN = new Set("ACGTN");

        public string Letters { get; }
        public int BitsPerLetter { get; }

        public Set(string letters)
        {
            Letters = letters;
            int bits = 1;
            while ((1 << bits) < letters.Length) bits++;
            BitsPerLetter = bits;
        }

        public int Encode(char c)
        {
            int i = Letters.IndexOf(char.ToUpperInvariant(c));
            return i < 0 ? Letters.Length - 1 : i;
        }

        public char Decode(int code)
        {
            return Letters[code];
        }
    }
}
