using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils.MultiDimArrays;
using Utils.Parsing.Dna;

namespace Utils.Parsing.FastA
{
    /// <summary>
    /// A FASTA file converted to packed sequences for fast access by name. The binary layout: the
    /// alphabet letters, the record count, then per record its name and its offset in the file,
    /// then the packed sequences. Sequences are read from the file when asked for.
    /// </summary>
    public class FastaBinary
    {
        private readonly BinaryReader _reader;
        private readonly Set _set;
        private readonly Dictionary<string, long> _offsets = new Dictionary<string, long>();

        public FastaBinary(BinaryReader reader)
        {
            _reader = reader;
            _set = new Set(reader.ReadString());
            int n = reader.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var name = reader.ReadString();
                _offsets[name] = reader.ReadInt64();
            }
        }

        /// <summary>
        /// The sequence of the named record; a name not in the file throws KeyNotFoundException.
        /// </summary>
        public BitArrayX this[string name]
        {
            get
            {
                if (!_offsets.TryGetValue(name, out long offset))
                    throw new KeyNotFoundException($"Sequence '{name}' is not in the genome fasta file.");
                lock (_reader)
                {
                    _reader.BaseStream.Seek(offset, SeekOrigin.Begin);
                    return BitArrayX.Read(_reader, _set);
                }
            }
        }

        /// <summary>
        /// Writes the records of the FASTA text to the binary file, packed in the given alphabet.
        /// </summary>
        public static void FastaBinaryMaker(StreamReader fasta, BinaryWriter binary, Set set)
        {
            var records = FastaReader.Read(fasta).ToArray();
            binary.Write(set.Letters);
            binary.Write(records.Length);
            var offsetPositions = new long[records.Length];
            for (int i = 0; i < records.Length; i++)
            {
                binary.Write(records[i].Key);
                binary.Flush();
                offsetPositions[i] = binary.BaseStream.Position;
                binary.Write(0L);
            }
            for (int i = 0; i < records.Length; i++)
            {
                binary.Flush();
                long start = binary.BaseStream.Position;
                new BitArrayX(set, records[i].Value).Write(binary);
                binary.Flush();
                long end = binary.BaseStream.Position;
                binary.BaseStream.Seek(offsetPositions[i], SeekOrigin.Begin);
                binary.Write(start);
                binary.Flush();
                binary.BaseStream.Seek(end, SeekOrigin.Begin);
            }
            binary.Flush();
        }
    }
}
