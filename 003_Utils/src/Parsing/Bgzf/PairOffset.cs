using System.IO;

namespace Utils.Parsing.Bgzf
{
    public class PairOffset
    {
        public Offset From { get; }
        public Offset To { get; }

        public PairOffset(Offset firstOffset, Offset secondOffset)
        {
            From = firstOffset;
            To = secondOffset;
        }
    }

    /// <summary>
    /// Offset in a coarse and in a fine resistion.
    /// </summary>
    public class Offset
    {
        /// <summary>
        /// Coarse offset: block-start using lowest 2Byes = physical address of the bgzf block.
        /// </summary>
        public long Coffset;
        /// <summary>
        /// Fine offset: offset from the start of the block after decompression.
        /// </summary>
        public int Uoffset;

        /// <summary>
        /// Returns the offset as a long: the first 48 bits contain the physical address of the start of the compressed block, the last 16 bit contain the virtual start address of the uncompressed block.
        /// </summary>
        public long Compact => (Coffset << 16) | Uoffset;

        public Offset(BinaryReader br)
        {
            // Serialized as 8-byte Coffset then 4-byte Uoffset, not as the packed 64-bit form.
            Coffset = br.ReadInt64();
            Uoffset = br.ReadInt32();
        }

        /// <summary>
        /// C/Uoffset given: coarse (physical) for block and fine (virtual) for start of uncompressed block.
        /// </summary>
        public Offset(long cmpOffset, ushort decmpOffset)
        {
            Coffset = cmpOffset;
            Uoffset = decmpOffset;
        }

        /// <summary>
        /// Only one long given that contains both offset; first 48 Bits contain the coffset, the last 16 Bits contain the Uoffset.
        /// </summary>
        public Offset(long combinedOffset)
        {
            // Upper 48 bits are the block address, lower 16 the position inside it; e.g. 0x10005
            // gives Coffset 1, Uoffset 5.
            Coffset = combinedOffset >> 16;
            Uoffset = (ushort)(combinedOffset & 0xFFFF);
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(Coffset);
            bw.Write(Uoffset);
        }
    }
}
