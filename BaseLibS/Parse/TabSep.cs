using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLibS.Util;

namespace BaseLibS.Parse{
	/// <summary>
	/// Reads separated text tables: a header row of column names, then data rows. Lines starting
	/// with a comment prefix (and with none of the exceptions, such as "#N/A") are no data; those of
	/// the form "#!{Name}value1[sep]value2..." are annotation rows, one value per column.
	/// </summary>
	public static class TabSep{
		private static readonly string[] defaultCommentPrefix = {"#"};

		/// <summary>
		/// The names of the header row. Reading stops at the first data row; the annotation rows
		/// met before it land in annotationRows, keyed by their name.
		/// </summary>
		public static string[] GetColumnNames(TextReader reader, int nskip, string[] commentPrefix,
			string[] commentPrefixExceptions, Dictionary<string, string[]> annotationRows, char separator){
			return Read(reader, nskip, commentPrefix, commentPrefixExceptions, annotationRows, separator, null);
		}

		public static string[] GetColumnNames(StreamReader reader, int nskip, string[] commentPrefix,
			string[] commentPrefixExceptions, Dictionary<string, string[]> annotationRows, char separator){
			return Read(reader, nskip, commentPrefix, commentPrefixExceptions, annotationRows, separator, null);
		}

		public static string[] GetColumnNames(string file, char separator = '\t'){
			using (StreamReader reader = new StreamReader(file)){
				return Read(reader, 0, defaultCommentPrefix, new string[0], null, separator, null);
			}
		}

		/// <summary>
		/// The whole table: returns the column names, and fills rows with the data rows (each cut or
		/// padded with empty cells to the number of columns) and annotationRows with the annotation
		/// rows wherever they stand.
		/// </summary>
		public static string[] GetTable(TextReader reader, int nskip, string[] commentPrefix,
			string[] commentPrefixExceptions, Dictionary<string, string[]> annotationRows, char separator,
			List<string[]> rows){
			return Read(reader, nskip, commentPrefix, commentPrefixExceptions, annotationRows, separator, rows);
		}

		/// <summary>The numbers of the named column, NaN where a cell is empty or no number.</summary>
		public static double[] GetDoubleColumn(string columnName, string file, char separator = '\t'){
			List<string[]> rows = new List<string[]>();
			string[] names;
			using (StreamReader reader = new StreamReader(file)){
				names = Read(reader, 0, defaultCommentPrefix, new string[0], null, separator, rows);
			}
			int index = Array.IndexOf(names, columnName);
			if (index < 0){
				throw new ArgumentException("Column " + columnName + " not found in " + file + ".");
			}
			return rows.Select(r => Parser.Double(r[index])).ToArray();
		}

		public static bool IsComment(string line, string[] commentPrefix, string[] commentPrefixExceptions){
			return commentPrefix != null && commentPrefix.Any(line.StartsWith) &&
				(commentPrefixExceptions == null || !commentPrefixExceptions.Any(line.StartsWith));
		}

		private static string[] Read(TextReader reader, int nskip, string[] commentPrefix,
			string[] commentPrefixExceptions, Dictionary<string, string[]> annotationRows, char separator,
			List<string[]> rows){
			for (int i = 0; i < nskip; i++){
				reader.ReadLine();
			}
			string[] names = null;
			List<KeyValuePair<string, string[]>> annot = new List<KeyValuePair<string, string[]>>();
			string line;
			while ((line = reader.ReadLine()) != null){
				if (IsComment(line, commentPrefix, commentPrefixExceptions)){
					if (line.StartsWith("#!{") && line.IndexOf('}') > 0){
						int end = line.IndexOf('}');
						annot.Add(new KeyValuePair<string, string[]>(line.Substring(3, end - 3),
							line.Substring(end + 1).Split(separator)));
					}
					continue;
				}
				if (names == null){
					names = line.Split(separator);
					continue;
				}
				if (rows == null){
					break;
				}
				rows.Add(Fit(line.Split(separator), names.Length));
			}
			names = names ?? new string[0];
			if (annotationRows != null){
				foreach (KeyValuePair<string, string[]> a in annot){
					annotationRows[a.Key] = Fit(a.Value, names.Length);
				}
			}
			return names;
		}

		private static string[] Fit(string[] cells, int n){
			if (cells.Length == n){
				return cells;
			}
			string[] result = new string[n];
			for (int i = 0; i < n; i++){
				result[i] = i < cells.Length ? cells[i] : "";
			}
			return result;
		}
	}
}
