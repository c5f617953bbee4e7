using System.IO;
using System.Linq;
using System.Text;
using BaseLibS.Parse;
using PerseusApi.Utils;

namespace PerseusLibS{
	public static partial class PerseusConstants{
		/// <summary>The extensions of the files the program loads when they are dropped on it.</summary>
		private static readonly string[] validExtensions = {".txt", ".tsv", ".csv", ".sps"};

		/// <summary>The files with an extension the program loads (compared in lower case), in their order.</summary>
		public static string[] GetValidFiles(string[] files){
			return files.Where(f => validExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray();
		}

		/// <summary>
		/// True when the header line (the first line that is no comment) is comma separated: it
		/// holds commas and no tabs.
		/// </summary>
		public static bool GuessCsv(string text){
			using (StringReader reader = new StringReader(text ?? "")){
				string line;
				while ((line = reader.ReadLine()) != null){
					if (TabSep.IsComment(line, PerseusUtils.commentPrefix, PerseusUtils.commentPrefixExceptions)){
						continue;
					}
					return line.Contains(",") && !line.Contains("\t");
				}
			}
			return false;
		}

		/// <summary>The text as a stream of UTF-8 bytes, positioned at its start.</summary>
		public static MemoryStream ToStream(string text){
			return new MemoryStream(Encoding.UTF8.GetBytes(text ?? ""));
		}
	}
}
