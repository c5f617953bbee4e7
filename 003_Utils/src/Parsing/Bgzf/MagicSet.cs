namespace Utils.Parsing.Bgzf
{
    /// <summary>
    /// The four bytes that open each kind of index file.
    /// </summary>
    public static class MagicSet
    {
        /// <summary>
        /// BAM index: "BAI\1".
        /// </summary>
        public static readonly byte[] Bai = {(byte) 'B', (byte) 'A', (byte) 'I', 1};

        /// <summary>
        /// Tabix index: "TBI\1".
        /// </summary>
        public static readonly byte[] Tabix = {(byte) 'T', (byte) 'B', (byte) 'I', 1};
    }
}
