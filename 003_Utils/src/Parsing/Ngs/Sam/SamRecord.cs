using System;
using System.Collections.Generic;

namespace Utils.Parsing.Ngs.Sam
{
    /// <summary>
    /// One alignment of a BAM file. Pos is 0-based as in BAM; Cigar holds the operations as
    /// stored, length in the upper 28 bits and the operation (0..8 for "MIDNSHP=X") in the lower 4.
    /// </summary>
    public class SamRecord
    {
        public int RefId;
        public int Pos;
        public byte Mapq;
        public ushort Flag;
        public string ReadName;
        public uint[] Cigar;
        public int NextRefId;
        public int NextPos;

        public bool IsPaired => (Flag & 0x1) != 0;
        public bool IsUnmapped => (Flag & 0x4) != 0;
        public bool IsReverse => (Flag & 0x10) != 0;
        public bool IsFirstMate => (Flag & 0x40) != 0;
        public bool IsSecondaryOrSupplementary => (Flag & 0x900) != 0;

        /// <summary>
        /// The aligned blocks on the reference as [start, end) in 1-based coordinates, ascending;
        /// a skipped region (N) starts a new block, a deletion (D) stays within its block.
        /// </summary>
        public Tuple<uint, uint>[] GetBlocks()
        {
            var blocks = new List<Tuple<uint, uint>>();
            uint pos = (uint) Pos + 1;
            uint start = pos;
            foreach (var c in Cigar)
            {
                uint len = c >> 4;
                switch (c & 0xf)
                {
                    case 0:
                    case 2:
                    case 7:
                    case 8:
                        pos += len;
                        break;
                    case 3:
                        if (pos > start) blocks.Add(Tuple.Create(start, pos));
                        pos += len;
                        start = pos;
                        break;
                }
            }
            if (pos > start) blocks.Add(Tuple.Create(start, pos));
            return blocks.ToArray();
        }
    }

    /// <summary>
    /// A read: a single-end alignment in SeqL with SeqR null, or the two mates of a pair, the
    /// leftmost in SeqL.
    /// </summary>
    public class Record2
    {
        public SamRecord SeqL;
        public SamRecord SeqR;

        public Record2(SamRecord[] mates)
        {
            SeqL = mates[0];
            SeqR = mates.Length > 1 ? mates[1] : null;
            if (SeqR != null && SeqR.Pos < SeqL.Pos)
            {
                SeqL = mates[1];
                SeqR = mates[0];
            }
        }

        /// <summary>
        /// Strand of the fragment: that of the single read or of the first mate of a pair.
        /// </summary>
        public bool Orientation
        {
            get
            {
                var first = SeqR == null || SeqL.IsFirstMate ? SeqL : SeqR;
                return !first.IsReverse;
            }
        }

        public Tuple<uint, uint>[][] GetBlocks()
        {
            return SeqR == null ? new[] {SeqL.GetBlocks()} : new[] {SeqL.GetBlocks(), SeqR.GetBlocks()};
        }

        /// <summary>
        /// 1-based start of the leftmost and end (exclusive) of the rightmost block.
        /// </summary>
        public uint Start => (uint) SeqL.Pos + 1;

        public uint End
        {
            get
            {
                uint end = 0;
                foreach (var mate in GetBlocks())
                    if (mate.Length > 0) end = Math.Max(end, mate[mate.Length - 1].Item2);
                return end;
            }
        }
    }

    /// <summary>
    /// The header of a BAM file: its text and the names and lengths of the references, indexed
    /// by reference id.
    /// </summary>
    public class BamHeader
    {
        public string Text;
        public string[] Id2RefName;
        public int[] RefLength;
    }
}
