/*
 * Decompresses a bgzf file block by block into a forward-only read stream. Read serves bytes from
 * the current decompressed block and calls ReadBlock once that block is used up. ReadBlock parses
 * the 18-byte header, reads the rest of the block, inflates its deflate payload and replaces
 * _block. _position counts the bytes handed out, because seeking and length are not supported. The
 * wrapped stream is buffered and is disposed with this one unless leaveOpen is set.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Utils.Parsing.Bgzf
{
    /// <summary>
    /// Reads a bgzf file (a series of gzip members of at most 64 kB, each giving its compressed
    /// size in the "BC" extra field) as one uncompressed stream. Only decompression is provided.
    /// </summary>
    public class BgzfStream : Stream
    {
        private readonly Stream _stream;
        private readonly bool _leaveOpen;
        /// <summary>
        /// Starts empty so that the first Read finds _blockPos equal to _block.Length and loads a
        /// block.
        /// </summary>
        private byte[] _block = new byte[0];
        private int _blockPos;
        /// <summary>
        /// The 10-byte gzip header plus the 8-byte extra field (XLEN, the BC subfield and BSIZE),
        /// reused for every block.
        /// </summary>
        private readonly byte[] _header = new byte[18];
        private long _position;

        public BgzfStream(Stream stream, CompressionMode mode, CompressionLevel level, bool leaveOpen, int bufferSize)
        {
            if (mode != CompressionMode.Decompress)
                throw new NotSupportedException("Bgzf streams are read only.");
            _stream = new BufferedStream(stream, bufferSize);
            _leaveOpen = leaveOpen;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int done = 0;
            while (done < count)
            {
                // When ReadBlock returns false the input has ended, so Read returns fewer than
                // count bytes, or 0 once everything has been read.
                if (_blockPos == _block.Length && !ReadBlock())
                    break;
                int n = Math.Min(count - done, _block.Length - _blockPos);
                Buffer.BlockCopy(_block, _blockPos, buffer, offset + done, n);
                _blockPos += n;
                done += n;
            }
            _position += done;
            return done;
        }

        /// <summary>
        /// Reads the next block with data; false at the end of the file. A block whose header is
        /// not bgzf throws InvalidDataException.
        /// </summary>
        private bool ReadBlock()
        {
            while (true)
            {
                int n = ReadFully(_header, 0, _header.Length);
                if (n == 0)
                    return false;
                if (n < _header.Length || _header[0] != 0x1f || _header[1] != 0x8b || _header[2] != 8 || (_header[3] & 4) == 0)
                    throw new InvalidDataException("Not a bgzf block.");
                // XLEN is little-endian, and bgzf requires exactly one 6-byte BC subfield.
                int xlen = _header[10] | (_header[11] << 8);
                if (xlen != 6 || _header[12] != 'B' || _header[13] != 'C')
                    throw new InvalidDataException("Bgzf block without the BC field.");
                // BSIZE stores the total block size minus 1: for example 27 gives a 28-byte block,
                // which leaves 10 bytes after the header.
                int bsize = (_header[16] | (_header[17] << 8)) + 1;
                var rest = new byte[bsize - _header.Length];
                if (ReadFully(rest, 0, rest.Length) != rest.Length)
                    throw new InvalidDataException("Truncated bgzf block.");
                // The last 8 bytes are the CRC32 and ISIZE trailer. ISIZE, the uncompressed
                // length, sizes data, and the trailer is kept out of the deflate input.
                int isize = BitConverter.ToInt32(rest, rest.Length - 4);
                var data = new byte[isize];
                using (var ds = new DeflateStream(new MemoryStream(rest, 0, rest.Length - 8), CompressionMode.Decompress))
                {
                    int got = 0, r;
                    while (got < isize && (r = ds.Read(data, got, isize - got)) > 0)
                        got += r;
                    if (got != isize)
                        throw new InvalidDataException("Bgzf block shorter than its stated size.");
                }
                _block = data;
                _blockPos = 0;
                // An empty block, such as the end-of-file marker, yields no data, so the loop goes
                // on to the next header.
                if (isize > 0)
                    return true;
            }
        }

        private int ReadFully(byte[] buffer, int offset, int count)
        {
            int done = 0, r;
            // Loops because one Read may return fewer bytes than asked for, so a short result
            // means the input has ended.
            while (done < count && (r = _stream.Read(buffer, offset + done, count - done)) > 0)
                done += r;
            return done;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_leaveOpen)
                _stream.Dispose();
            base.Dispose(disposing);
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => _position;
            // Position only reports the total number of bytes returned by Read.
            set => throw new NotSupportedException();
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
