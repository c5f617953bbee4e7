using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Utils.Parsing.Ngs.Sam;

namespace Utils.Parsing.Ngs
{
    /// <summary>
    /// Reader of a BAM file from its uncompressed (bgzf-decoded) stream. The header is read on
    /// construction; the alignments are read once, in file order, by GetAlignment.
    /// </summary>
    public class Bam : IDisposable
    {
        private readonly Stream _stream;
        private readonly BinaryReader _reader;
        public BamHeader Head { get; }

        /// <summary>
        /// Throws InvalidDataException when the stream does not start with the BAM magic "BAM\1".
        /// </summary>
        public Bam(Stream stream)
        {
            _stream = stream;
            _reader = new BinaryReader(stream, Encoding.ASCII);
            var magic = _reader.ReadBytes(4);
            if (magic.Length != 4 || magic[0] != 'B' || magic[1] != 'A' || magic[2] != 'M' || magic[3] != 1)
                throw new InvalidDataException("Not a BAM file.");
            var head = new BamHeader();
            head.Text = Encoding.ASCII.GetString(_reader.ReadBytes(_reader.ReadInt32()));
            int nRef = _reader.ReadInt32();
            head.Id2RefName = new string[nRef];
            head.RefLength = new int[nRef];
            for (int i = 0; i < nRef; i++)
            {
                var name = _reader.ReadBytes(_reader.ReadInt32());
                head.Id2RefName[i] = Encoding.ASCII.GetString(name, 0, name.Length - 1);
                head.RefLength[i] = _reader.ReadInt32();
            }
            Head = head;
        }

        /// <summary>
        /// Reads the next alignment; null at the end of the file.
        /// </summary>
        public SamRecord ReadRecord()
        {
            var sizeBytes = _reader.ReadBytes(4);
            if (sizeBytes.Length < 4)
                return null;
            var b = _reader.ReadBytes(BitConverter.ToInt32(sizeBytes, 0));
            var r = new SamRecord
            {
                RefId = BitConverter.ToInt32(b, 0),
                Pos = BitConverter.ToInt32(b, 4),
                Mapq = b[9],
                Flag = BitConverter.ToUInt16(b, 14),
                NextRefId = BitConverter.ToInt32(b, 20),
                NextPos = BitConverter.ToInt32(b, 24)
            };
            int lName = b[8];
            int nCigar = BitConverter.ToUInt16(b, 12);
            r.ReadName = Encoding.ASCII.GetString(b, 32, lName - 1);
            r.Cigar = new uint[nCigar];
            for (int i = 0; i < nCigar; i++)
                r.Cigar[i] = BitConverter.ToUInt32(b, 32 + lName + 4 * i);
            return r;
        }

        /// <summary>
        /// Yields every mapped read made by create: a single-end alignment alone, the two mates of a
        /// pair together once the second one is read (a mate whose partner is unmapped or never comes
        /// is given alone at the end of its reference). Secondary and supplementary alignments are
        /// left out unless includeSecondary is set.
        /// </summary>
        public IEnumerable<T> GetAlignment<T>(Func<SamRecord[], T> create, bool includeSecondary)
        {
            var waiting = new Dictionary<string, SamRecord>();
            int refId = int.MinValue;
            SamRecord r;
            while ((r = ReadRecord()) != null)
            {
                if (r.IsUnmapped || (!includeSecondary && r.IsSecondaryOrSupplementary))
                    continue;
                if (r.RefId != refId)
                {
                    foreach (var lone in Flush(waiting, create)) yield return lone;
                    refId = r.RefId;
                }
                bool mateMapped = (r.Flag & 0x8) == 0;
                if (!r.IsPaired || !mateMapped || r.NextRefId != r.RefId)
                {
                    yield return create(new[] {r});
                    continue;
                }
                if (waiting.TryGetValue(r.ReadName, out var mate))
                {
                    waiting.Remove(r.ReadName);
                    yield return create(new[] {mate, r});
                }
                else
                {
                    waiting.Add(r.ReadName, r);
                }
            }
            foreach (var lone in Flush(waiting, create)) yield return lone;
        }

        private static List<T> Flush<T>(Dictionary<string, SamRecord> waiting, Func<SamRecord[], T> create)
        {
            var res = new List<T>();
            foreach (var r in waiting.Values) res.Add(create(new[] {r}));
            waiting.Clear();
            return res;
        }

        public void Dispose()
        {
            _reader.Dispose();
            _stream.Dispose();
        }
    }
}
