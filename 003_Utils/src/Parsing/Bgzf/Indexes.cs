using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Utils.Parsing.Bgzf
{
    /// <summary>
    /// Used with bai-Files.
    /// </summary>
    public class Indexes
    {
        private readonly Index[] _array;

        public Index this[int i]
        {
            get => _array[i];
        }

        /// <summary>
        /// array of all indexes
        /// </summary>
        public Indexes(Index[] a)
        {
            _array = a;
        }

        public Indexes(BinaryReader br)
        {
            // Layout is a 32-bit entry count followed by that many Index records, matching what
            // Write produces.
            int count = br.ReadInt32();
            // The count check is only a coarse bound: each entry needs more than one byte, so this
            // rejects counts that could never fit but still lets the per-entry reads fail at end
            // of stream.
            if (count < 0 || (br.BaseStream.CanSeek && count > br.BaseStream.Length - br.BaseStream.Position))
                throw new FormatException("Invalid index count");
            _array = new Index[count];
            for (int i = 0; i < _array.Length; i++)
                _array[i] = new Index(br);
        }

        public void Write(BinaryWriter bw)
        {
            // Write is the exact inverse of the reading constructor, so the two must change
            // together.
            bw.Write(_array.Length);
            foreach (var index in _array)
                index.Write(bw);
        }
    }

    /// <summary>
    /// Used with bai-Files.
    /// </summary>
    public class Index
    {
        /// <summary>
        /// chromosome name
        /// </summary>
        public string Name;
        /// <summary>
        /// offset of (line-start of line) = coffset(block-start as vOffset to bgzf) + offset(line-start as vOffset to uncompressed block)
        /// </summary>
        public Offset Offset;

        public Index(string name, Offset offset)
        {
            Name = name;
            Offset = offset;
        }

        /// <summary>
        /// Reads a length-prefixed string then an Offset; must mirror Write field by field and in
        /// the same order.
        /// </summary>
        public Index(BinaryReader br)
        {
            Name = br.ReadString();
            Offset = new Offset(br);
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(Name);
            Offset.Write(bw);
        }
    }

    /// <summary>
    /// Used with tbi-Files.
    /// </summary>
    public class IndexesShort
    {
        private readonly IndexShort[] _array;

        public int Length
        {
            get { return _array.Length; }
        }

        public IndexShort this[int i]
        {
            get { return _array[i]; }
        }

        /// <summary>
        /// array of all indexes
        /// </summary>
        public IndexesShort(IndexShort[] a)
        {
            _array = a;
        }

        public IndexesShort(BinaryReader br)
        {
            int count = br.ReadInt32();
            // Coarse bound only; a non-seekable stream skips the check entirely and relies on
            // reads failing later.
            if (count < 0 || (br.BaseStream.CanSeek && count > br.BaseStream.Length - br.BaseStream.Position))
                throw new FormatException("Invalid index count");
            _array = new IndexShort[count];
            for (int i = 0; i < _array.Length; i++)
                _array[i] = new IndexShort(br);
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(_array.Length);
            foreach (var index in _array)
                index.Write(bw);
        }
    }

    /// <summary>
    /// Used with tbi-Files.
    /// </summary>
    public class IndexShort
    {
        /// <summary>
        /// chromosome name
        /// </summary>
        public string Name;
        /// <summary>
        /// offset of (line-start of line)
        /// </summary> 
        public long Offset;

        /// <summary>
        /// 12 bytes are the 4-byte length prefix plus the 8-byte offset, with one byte assumed per
        /// name character; a name with characters outside single-byte encoding makes this smaller
        /// than what Write emits.
        /// </summary>
        public int Size => 12 + Name.Length;

        public IndexShort(string name, long offset)
        {
            this.Name = name;
            this.Offset = offset;
        }

        public IndexShort(BinaryReader br)
        {
            // The name is stored as an explicit char count rather than BinaryReader's string
            // prefix, so ReadString cannot replace this loop.
            int nameLength = br.ReadInt32();
            if (nameLength < 0 || (br.BaseStream.CanSeek && nameLength > br.BaseStream.Length - br.BaseStream.Position))
                throw new FormatException("Invalid name length");
            var cs = new char[nameLength];
            for (int i = 0; i < cs.Length; i++)
                cs[i] = br.ReadChar();

            Name = new string(cs);
            Offset = br.ReadInt64();
        }

        public void Write(BinaryWriter bw)
        {
            // Writes the char count first and then each char through the writer's encoding, so the
            // reading constructor must use the same encoding.
            bw.Write(Name.Length);
            foreach (char c in Name)
                bw.Write(c);
            bw.Write(Offset);
        }
    }

    /// <summary>
    /// Object model for the IndexHandle.
    /// </summary>
    public class IndexHandle
    {
        // Dictionary containig mapping of the Magic tokens to string names of the index types.
        private static readonly Dictionary<int, string> FormatDict = new Dictionary<int, string>()
        {
            {0, "GFF"}, {1, "SAM"}, {2, "VCF"}, {16, "BED"}
        };

        // Compare if the magic of the index is correct
        private static bool IsIt(Stream stream, byte[] magicArray)
        {
            // Always rewinds, so after a successful match the stream sits just past the 4-byte
            // magic and the caller continues reading from there.
            stream.Seek(0, SeekOrigin.Begin);
            var array = new byte[4];
            stream.Read(array, 0, 4);

            return array.SequenceEqual(magicArray);
        }

        private readonly byte[] _buffer = new byte[32];

        // Identify the index and read appropriate format.
        private void BaiOrTabix()
        {
            // Bai is tested first; each test rewinds and rereads the first four bytes, so the
            // order only matters if the two magics could match the same bytes.
            if (IsIt(_readStream, MagicSet.Bai))
                BaiReader();
            else if (IsIt(_readStream, MagicSet.Tabix))
                TabixReader();
            else
                throw new System.FormatException("Invalid index File");
        }

        // Read BAI file of format 1.1
        private void BaiReader()
        {
            // The bai header after the magic is just the reference count; the body follows
            // immediately.
            _readStream.Read(_buffer, 0, 4);
            IndexBodyReader(System.BitConverter.ToInt32(_buffer, 0));
        }

        // Read TBI file of format 1.0
        private void TabixReader()
        {
            // Reads the fixed 32-byte tabix header: reference count at 0, format code at 4, names
            // length at 28.
            _readStream.Read(_buffer, 0, 32);
            int numberRefSeqs = System.BitConverter.ToInt32(_buffer, 0);
            // Only format codes present in FormatDict are accepted; the name is looked up but
            // discarded.
            if (!FormatDict.TryGetValue(System.BitConverter.ToInt32(_buffer, 4), out _))
                throw new Exception("Tabix: Invalid format");

            int lengthNames = System.BitConverter.ToInt32(_buffer, 28);
            CheckCount(lengthNames, 1);
            var tempNameArray = new byte[lengthNames];
            _readStream.Read(tempNameArray, 0, lengthNames);
            // Names are NUL-terminated, so splitting leaves a trailing empty entry that the loop
            // skips; ids are the split positions.
            string[] tempNames = Encoding.UTF8.GetString(tempNameArray).Split('\0');

            for (int i = 0; i < tempNames.Count(); i++)
                if (tempNames[i] != "")
                    RefName2Id.Add(tempNames[i], i);

            IndexBodyReader(numberRefSeqs);
        }

        public IndexHandle()
        {
            RefName2Id = new Dictionary<string, int>();
            RefIndexes = new List<ReferenceIndex>();
        }

        // Reads an uncompressed bai or tabix index from the stream.
        public IndexHandle(Stream readStream) : this()
        {
            _readStream = readStream;
            BaiOrTabix();
        }

        // Ensures that count entries of entrySize bytes each fit into the rest of the stream.
        private void CheckCount(int count, int entrySize)
        {
            // Dividing the remaining length avoids overflow from multiplying count by entrySize,
            // e.g. 100 bytes left with entrySize 16 allows at most 6 entries.
            if (count < 0 || count > (_readStream.Length - _readStream.Position) / entrySize)
                throw new System.FormatException("Invalid index File");
        }

        // input: Uncompressed index in .BAM format
        private void IndexBodyReader(int numberRefSeqs)
        {
            // Eight bytes is the smallest a reference can take here: a 4-byte bin count and a
            // 4-byte interval count.
            CheckCount(numberRefSeqs, 8);
            for (int refIndex = 0; refIndex < numberRefSeqs; refIndex++)
            {
                RefIndexes.Add(new ReferenceIndex());
        
                _readStream.Read(_buffer, 0, 4);
                var numberBins = System.BitConverter.ToInt32(_buffer, 0);
                CheckCount(numberBins, 8);
                for (int bin = 0; bin < numberBins; bin++)
                {
                    _readStream.Read(_buffer, 0, 8);
                    var newBin = new Bin(System.BitConverter.ToUInt32(_buffer, 0));
                    int numberChunks = System.BitConverter.ToInt32(_buffer, 4);
                    // Bins below MaxBins are ordinary bins with chunk lists; bin MaxBins carries
                    // the per-reference metadata instead of chunks.
                    if (newBin.BinNumber < MaxBins)
                    {
                        CheckCount(numberChunks, 16);
                        for (int chunk = 0; chunk < numberChunks; chunk++)
                        {
                            _readStream.Read(_buffer, 0, 16);
                            ulong chunkStart = System.BitConverter.ToUInt64(_buffer, 0);
                            ulong chunkEnd = System.BitConverter.ToUInt64(_buffer, 8);
                            newBin.Chunks.Add(new Chunk(chunkStart, chunkEnd));
                        }

                        RefIndexes.Last().Bins.Add(newBin.BinNumber, newBin);
                    }
                    else if (newBin.BinNumber == MaxBins)
                    {
                        // The metadata bin's chunk count is not used; its payload is read as four
                        // fixed 64-bit values.
                        _readStream.Read(_buffer, 0, 32);
                        RefIndexes.Last().FirstOffset = System.BitConverter.ToUInt64(_buffer, 0);
                        RefIndexes.Last().LastOffset = System.BitConverter.ToUInt64(_buffer, 8);
                        RefIndexes.Last().MappedReadsCount = System.BitConverter.ToUInt64(_buffer, 16);
                        RefIndexes.Last().UnMappedReadsCount = System.BitConverter.ToUInt64(_buffer, 24);
                    }
                    else
                        throw new System.Exception("BAM Index is incorrectly formatted. Bin number specified is higher than the maximum allowed.");
                }

                _readStream.Read(_buffer, 0, 4);
                int numberIntervals = System.BitConverter.ToInt32(_buffer, 0);
                CheckCount(numberIntervals, 8);
                for (int interval = 0; interval < numberIntervals; interval++)
                {
                    _readStream.Read(_buffer, 0, 8);
                    RefIndexes.Last().LinearIndex.Add(System.BitConverter.ToUInt64(_buffer, 0));
                }
            }

            // The trailing unplaced-unmapped count is optional, so a stream ending here leaves it
            // at zero.
            if (_readStream.Position == _readStream.Length)
                return;

            _readStream.Read(_buffer, 0, 8);
            NumberUnplacedUnmappedReads = System.BitConverter.ToUInt64(_buffer, 0);
        }

        public void WriteBai(Stream streamIndex)
        {
            // Disposing the writer also closes streamIndex.
            using (var writer = new BinaryWriter(streamIndex))
            {
                writer.Write(MagicSet.Bai);
                writer.Write(RefIndexes.Count);
                foreach (ReferenceIndex refIndex in RefIndexes)
                {
                    // A reference with no bins is written with zero bins and no metadata bin, so
                    // its offsets and read counts are lost on reread.
                    if (refIndex.Bins.Count == 0)
                    {
                        writer.Write(0);
                    }
                    else
                    {
                        // One more than the stored bins because the metadata bin is appended after
                        // them by WriteBin37450.
                        writer.Write(refIndex.Bins.Count + 1);
                        // Bins are written sorted by number, independent of dictionary order.
                        foreach (var bin in from b in refIndex.Bins.Keys orderby b select b)
                        {
                            writer.Write(refIndex.Bins[bin].BinNumber);
                            writer.Write(refIndex.Bins[bin].Chunks.Count);
                            foreach (var chunk in refIndex.Bins[bin].Chunks)
                            {
                                writer.Write(chunk.Start);
                                writer.Write(chunk.End);
                            }
                        }

                        refIndex.WriteBin37450(writer);
                    }

                    writer.Write(refIndex.LinearIndex.Count);
                    foreach (ulong li in refIndex.LinearIndex)
                    {
                        writer.Write(li);
                    }
                }
                writer.Write(NumberUnplacedUnmappedReads);
            }
        }

        /// <summary>
        /// List of all reference sequences.
        /// </summary>
        public IList<ReferenceIndex> RefIndexes { get; }

        /// <summary>
        /// Number of unplaced and unmapped Reads.
        /// </summary>
        public ulong NumberUnplacedUnmappedReads;
        private readonly Stream _readStream;
        private const int MaxBins = 37450;

        /// <summary>
        /// Mapping of Chromosome names to id.
        /// </summary>
        internal Dictionary<string, int> RefName2Id { get; }
    }

    /// <summary>
    /// Creation of new indexes; fill only best version of the index (ordered by time): csi -> tbi -> bai
    /// </summary>
    public class IndexMaker
    {
        /// <summary>
        /// Index makers of all reference sequences.
        /// </summary>
        public readonly IList<ReferenceIndexMaker> RefIndexes = new List<ReferenceIndexMaker>();

        /// <summary>
        /// Number of unplaced and unmapped Reads.
        /// </summary>
        public ulong NumberUnplacedUnmappedReads;

        /// <summary>
        /// Each maker's Finish nulls its internal array, so a maker must not be finished twice.
        /// </summary>
        public IndexHandle FinishIndexMaking()
        {
            var iHandle = new IndexHandle();
            foreach (ReferenceIndexMaker refMaker in RefIndexes)
                iHandle.RefIndexes.Add(refMaker.Finish());
            
            iHandle.NumberUnplacedUnmappedReads = NumberUnplacedUnmappedReads;
            return iHandle;
        }
    }

    /// <summary>
    /// Describe chunks of one Bin.
    /// </summary>
    public class Chunk
    {
        public ulong Start;
        public ulong End;

        /// <summary>
        /// Make chunk with start- and endoffset or with only a startoffset (end = 0).
        /// </summary>
        public Chunk(ulong stOffset, ulong endOffset)
        {
            Start = stOffset;
            End = endOffset;
        }

        /// <summary>
        /// End 0 marks a chunk whose end is not yet known.
        /// </summary>
        public Chunk(ulong stOffset)
        {
            Start = stOffset;
            End = 0;
        }
    }

    /// <summary>
    /// Object to model one bin for the specific reference sequence.
    /// </summary>
    public struct Bin
    {
        /// <summary>
        /// Number of the bin (bins sit on certain fixed regions of the reference sequence that could get compare by bin number).
        /// </summary>
        public uint BinNumber;
        /// <summary>
        /// Bin is a struct but Chunks is a shared list reference, so copies of a Bin alter the same
        /// chunk list.
        /// </summary>
        public List<Chunk> Chunks;

        /// <summary>
        /// Create bin without chunks.
        /// </summary>
        public Bin(uint binNumber)
        {
            BinNumber = binNumber;
            Chunks = new List<Chunk>();
        }

        public Bin(uint binNumber, List<Chunk> chunks)
        {
            BinNumber = binNumber;
            Chunks = chunks;
        }
    }

    /// <summary>
    /// Object modeling the index for one reference sequence.
    /// </summary>
    public class ReferenceIndex
    {
        /// <summary>
        /// Mapping of the bin number to its model.
        /// </summary>
        public Dictionary<uint, Bin> Bins;

        /// <summary>
        /// List of offsets if specific interval is queried.
        /// </summary>
        public List<ulong> LinearIndex;

        /// <summary>
        /// Number of mapped reads.
        /// </summary>
        public ulong MappedReadsCount;

        /// <summary>
        /// Number of unmapped reads.
        /// </summary>
        public ulong UnMappedReadsCount;

        /// <summary>
        /// First offset of this reference sequence.
        /// </summary>
        public ulong FirstOffset;

        /// <summary>
        /// Last offset of this reference sequence.
        /// </summary>
        public ulong LastOffset;

        public ReferenceIndex() { Bins = new Dictionary<uint, Bin>(); LinearIndex = new List<ulong>(); }

        // Returns a ReferenceIndex holding the same values as the given ReferenceIndexMaker.
        public ReferenceIndex(ReferenceIndexMaker temp)
        {
            // Bins is shared, not copied; LinearIndex must be a List or the cast throws, which
            // Finish guarantees.
            Bins = temp.Bins;
            LinearIndex = (List<ulong>)temp.LinearIndex;
            MappedReadsCount = temp.MappedReadsCount;
            UnMappedReadsCount = temp.UnMappedReadsCount;
            FirstOffset = temp.FirstOffset;
            LastOffset = temp.LastOffset;
        }

        public void WriteBin37450(BinaryWriter stream)
        {
            stream.Write((uint)37450);
            // The metadata bin always declares two chunks, i.e. the four 64-bit values that
            // follow.
            stream.Write(2);
            stream.Write(FirstOffset);
            stream.Write(LastOffset);
            stream.Write(MappedReadsCount);
            stream.Write(UnMappedReadsCount);
        }
    }

    /// <summary>
    /// Object modeling the index for one reference sequence.
    /// </summary>
    public class ReferenceIndexMaker
    {
        /// <summary>
        /// Mapping of the bin number to its model.
        /// </summary>
        public Dictionary<uint, Bin> Bins { get; private set; }

        /// <summary>
        /// List of offsets if specific interval is queried.
        /// </summary>
        public IList<ulong> LinearIndex;
        /// <summary>
        /// Number of mapped reads.
        /// </summary>
        public ulong MappedReadsCount;

        /// <summary>
        /// Number of unmapped reads.
        /// </summary>
        public ulong UnMappedReadsCount;

        /// <summary>
        /// First offset of this reference sequence.
        /// </summary>
        public ulong FirstOffset;

        /// <summary>
        /// Last offset of this reference sequence.
        /// </summary>
        public ulong LastOffset;

        private ulong[] _linearIndexArray;
        private uint _largestBinSeen;

        public ReferenceIndexMaker(uint refSeqLength)
        {
            Bins = new Dictionary<uint, Bin>();
            // Must be aproximatly (refSs >> 14 ) elements long, fill the rest with zeroes
            _linearIndexArray = new ulong[(4681 + (int)(refSeqLength >> 14))];
            _largestBinSeen = 0;
            // Starts at the maximum so the first real offset compared against it will replace it.
            FirstOffset = ulong.MaxValue;
            LastOffset = 0;
        }

        /// <summary>
        /// Finishes the index by strinping unnecessary information: Adjust the size of the LinearIndex to its last entry; for missing values in the linear index use the first offset;
        /// chunk information are clustered by offset - if offsets are on on the same block make one chunk out of it.
        /// </summary>
        /// <returns>Reference Object that containing just necessary information.</returns>
        public ReferenceIndex Finish()
        {
            if (_largestBinSeen != 0)
            {
                // Trims to one past the largest bin seen; zero means nothing was recorded and the
                // list ends up empty.
                Array.Resize(ref _linearIndexArray, (int)_largestBinSeen + 1);

                // Set non-set values by the value of the previoius entry.
                ulong prevValue = FirstOffset;
                for (int i = 0; i < _linearIndexArray.Length; ++i)
                {
                    // Zero means unset, so gaps take the last preceding nonzero entry, or
                    // FirstOffset before any is found.
                    if (_linearIndexArray[i] == 0)
                    {
                        _linearIndexArray[i] = prevValue;
                    }
                    else
                        prevValue = _linearIndexArray[i];
                }
            }
            else
                Array.Resize(ref _linearIndexArray, 0);
            
            LinearIndex = _linearIndexArray.ToList();
            _linearIndexArray = null;

            // Strip the Chunks
            foreach (Bin bin in Bins.Values)
            {
                // Compacts in place: curChunk is the last kept chunk, pos counts merged chunks to
                // drop from the tail afterwards.
                int curChunk = 0, pos = 0;
                // Go through each chunk in the bin.
                for (int chunk = 1; chunk < bin.Chunks.Count; ++chunk)
                {
                    // If chunks in same it must have different pos (only 16 bit) but they are in the same block.
                    if (((bin.Chunks[curChunk].End) >> 16) == (bin.Chunks[chunk].End >> 16))
                    {
                        bin.Chunks[curChunk].End = bin.Chunks[chunk].End;
                        ++pos;
                    }
                    else
                    {
                        // Chunk is a class, so this moves the reference; the merged originals are
                        // removed by the loop below.
                        bin.Chunks[++curChunk] = bin.Chunks[chunk];
                    }
                }
                while (pos-- != 0)
                {
                    bin.Chunks.RemoveAt(bin.Chunks.Count - 1);
                }
            }

            return new ReferenceIndex(this);
        }
    }
}
