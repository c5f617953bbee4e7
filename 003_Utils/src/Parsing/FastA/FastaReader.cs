using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utils.Parsing.FastA
{
    /// <summary>
    /// Reads the records of a FASTA text: the name is the first word after '>', the sequence the
    /// following lines joined without white space. Lines before the first '>' are ignored.
    /// </summary>
    public static class FastaReader
    {
        public static IEnumerable<KeyValuePair<string, string>> Read(TextReader reader)
        {
            string name = null;
            var seq = new StringBuilder();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith(">"))
                {
                    if (name != null)
                        yield return new KeyValuePair<string, string>(name, seq.ToString());
                    var header = line.Substring(1).Trim();
                    int sp = header.IndexOfAny(new[] {' ', '\t'});
                    name = sp < 0 ? header : header.Substring(0, sp);
                    seq.Clear();
                }
                else if (name != null)
                {
                    seq.Append(line.Trim());
                }
            }
            if (name != null)
                yield return new KeyValuePair<string, string>(name, seq.ToString());
        }
    }
}
