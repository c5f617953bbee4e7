using System.Threading;

namespace Utils.Parsing.Bgzf
{
    /// <summary>
    /// Object to speed up the process of finding the wanted vOffsets to random start points in compressed (bgzf) data.
    /// </summary>
    public struct UnCompressedBlocks
    {
        // Holding the bytes of the uncompressed blocks.
        public byte[][] UnCompressArray;
        /// <summary>
        /// Holds blocks of uncompressed data for a range of rows starting at RowFrom; BlockCount
        /// stays at or below BlockCountMax.
        /// </summary>
        public Block1[] Blocks;
        public int RowFrom;
        public int CurColumn;
        public int BlockCount; // uncompressed blocks in those rows
        public int BlockCountMax;

        public UnCompressedBlocks(byte[][] unCompressArray, Block1[] blocks, int rowFrom, int blockCountMax)
        {
            UnCompressArray = unCompressArray;
            Blocks = blocks;
            RowFrom = rowFrom;
            // Starts at the first column with no blocks counted yet.
            CurColumn = 0;
            BlockCount = 0;
            BlockCountMax = blockCountMax;
        }
    }

    /// <summary>
    /// A structure to handle inconsecutive reading and processing of bgzf-blocks.
    /// </summary>
    public struct UnCompressingObject
    {
        public readonly byte[] CompressArray;
        public readonly int Start;
        public readonly int Count;
        public readonly byte[] DeCompressArray;
        public readonly int Length;
        /// <summary>
        /// Signalled to tell the waiting side that this unit of (de)compression is finished.
        /// </summary>
        public readonly ManualResetEventSlim Setter;

        /// <summary>
        /// For inconsecutive (de)compressing
        /// </summary>
        public UnCompressingObject(ref byte[] compressArray, int start, int count, ref byte[] deCompressAray, int len,
            ManualResetEventSlim setter)
        {
            CompressArray = compressArray;
            Start = start;
            Count = count;
            DeCompressArray = deCompressAray;
            Length = len;
            Setter = setter;
        }
    }
}
