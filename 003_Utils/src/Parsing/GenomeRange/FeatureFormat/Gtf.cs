using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Utils.Parsing.GenomeRange.FeatureFormat
{
    /// <summary>
    /// One line of a GTF file. Start and End are 1-based and inclusive as in the file; Attributes
    /// holds every key of the ninth column, a key given more than once (like "tag") keeps all its
    /// values in file order.
    /// </summary>
    public class GtfRecord
    {
        public string Chr;
        public string Source;
        public string Feature;
        public uint Start;
        public uint End;
        public bool Orientation;
        public Dictionary<string, List<string>> Attributes = new Dictionary<string, List<string>>();

        public string GetAttribute(string key)
        {
            return Attributes.TryGetValue(key, out var v) ? v[0] : null;
        }

        public string[] GetAttributes(string key)
        {
            return Attributes.TryGetValue(key, out var v) ? v.ToArray() : new string[0];
        }
    }

    /// <summary>
    /// Reader of GTF genome annotations, plain or gzipped (recognised by the gzip magic bytes).
    /// </summary>
    public class Gtf
    {
        /// <summary>
        /// Yields the records of the stream in file order; comment lines starting with '#' and
        /// empty lines are skipped. A line with fewer than nine tab-separated columns or with
        /// unreadable coordinates throws a FormatException naming the line.
        /// </summary>
        public IEnumerable<GtfRecord> GetIEnumerable(Stream stream)
        {
            var buffered = new BufferedStream(stream);
            Stream s = buffered;
            var magic = new byte[2];
            int n = buffered.Read(magic, 0, 2);
            buffered.Seek(-n, SeekOrigin.Current);
            if (n == 2 && magic[0] == 0x1f && magic[1] == 0x8b)
            {
                s = new GZipStream(buffered, CompressionMode.Decompress, true);
            }
            using (var reader = new StreamReader(s))
            {
                string line;
                int lineNumber = 0;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;
                    if (line.Length == 0 || line[0] == '#')
                        continue;
                    yield return Parse(line, lineNumber);
                }
            }
        }

        public static GtfRecord Parse(string line, int lineNumber)
        {
            var words = line.Split('\t');
            if (words.Length < 9)
                throw new FormatException($"GTF line {lineNumber} has {words.Length} columns instead of 9.");
            if (!uint.TryParse(words[3], out var start) || !uint.TryParse(words[4], out var end) || start == 0 || end < start)
                throw new FormatException($"GTF line {lineNumber} has invalid coordinates {words[3]}..{words[4]}.");
            var r = new GtfRecord
            {
                Chr = words[0],
                Source = words[1],
                Feature = words[2],
                Start = start,
                End = end,
                Orientation = words[6] != "-"
            };
            foreach (var field in words[8].Split(';'))
            {
                var f = field.Trim();
                if (f.Length == 0)
                    continue;
                int sp = f.IndexOf(' ');
                if (sp < 0)
                    continue;
                var key = f.Substring(0, sp);
                var value = f.Substring(sp + 1).Trim().Trim('"');
                if (!r.Attributes.TryGetValue(key, out var values))
                {
                    values = new List<string>();
                    r.Attributes.Add(key, values);
                }
                values.Add(value);
            }
            return r;
        }
    }
}
