using System;
using System.IO;
using System.IO.Compression;

namespace BaseLibS.Util {
	public static partial class FileUtils {
		/// <summary>
		/// A reader of the text file; a file whose name ends with ".gz" is read through gzip
		/// decompression.
		/// </summary>
		public static StreamReader GetReader(string filename) {
			Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
			if (filename.EndsWith(".gz", StringComparison.OrdinalIgnoreCase)) {
				stream = new GZipStream(stream, CompressionMode.Decompress);
			}
			return new StreamReader(stream);
		}
	}
}
