using System;
using System.Collections.Generic;
using System.IO;

namespace BaseLibS.Util {
	public static partial class FileUtils {
		/// <summary>
		/// The folder "conf" beside the program's assemblies, where it keeps the data files it
		/// reads (annotations, ortholog tables, ...).
		/// </summary>
		public static string GetConfigPath() {
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "conf");
		}

		/// <summary>
		/// Paths of the files in folder (and its subfolders when recursive) whose names end with one
		/// of the suffixes, compared without regard to case.
		/// </summary>
		public static string[] GetAllFilesWithSuffix(string folder, string[] suffixes, bool recursive) {
			var result = new List<string>();
			var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			foreach (string file in Directory.GetFiles(folder, "*", option)) {
				foreach (string suffix in suffixes) {
					if (file.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)) {
						result.Add(file);
						break;
					}
				}
			}
			return result.ToArray();
		}
	}
}
