namespace Utils.Parsing.Bgzf
{
    /// <summary>
    /// One bgzf block: where it starts in the compressed file and how many bytes it holds once
    /// uncompressed.
    /// </summary>
    public struct Block1
    {
        public long Coffset;
        public int UncompressedLength;
    }
}
