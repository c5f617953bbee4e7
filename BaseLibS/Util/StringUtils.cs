using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BaseLibS.Util{
	public static class StringUtils{
		public static string Concat(string separator, string[] items){
			return string.Join(separator, items);
		}

		public static string Concat<T>(string separator, IEnumerable<T> items){
			return string.Join(separator, items);
		}

		/// <summary>1234567 gives "1,234,567".</summary>
		public static string WithDecimalSeparators(int n){
			return n.ToString("N0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Splits the text into lines of at most width characters, breaking at spaces; a word
		/// longer than width stands on a line of its own. Null gives no lines.
		/// </summary>
		public static string[] Wrap(string text, int width){
			List<string> lines = new List<string>();
			if (string.IsNullOrEmpty(text)){
				return lines.ToArray();
			}
			StringBuilder line = new StringBuilder();
			foreach (string word in text.Split(' ')){
				if (line.Length > 0 && line.Length + 1 + word.Length > width){
					lines.Add(line.ToString());
					line.Clear();
				}
				if (line.Length > 0){
					line.Append(' ');
				}
				line.Append(word);
			}
			lines.Add(line.ToString());
			return lines.ToArray();
		}

		/// <summary>The text wrapped at 75 characters into lines, for tool tips.</summary>
		public static string ReturnAtWhitespace(this string text){
			return string.Join("\n", Wrap(text, 75).Where(s => s.Length > 0));
		}
	}
}
