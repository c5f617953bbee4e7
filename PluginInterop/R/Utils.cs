using System;
using System.IO;
using System.Linq;
using BaseLibS.Param;

namespace PluginInterop.R{
	/// <summary>Finding the R interpreter that runs scripts of the user's.</summary>
	public static class Utils{
		/// <summary>
		/// Looks for Rscript in the bin folder of R_HOME, then in the folders of PATH; true with the
		/// first one found in path, else false with path null.
		/// </summary>
		public static bool TryFindRExecutable(out string path){
			string name = Environment.OSVersion.Platform == PlatformID.Win32NT ? "Rscript.exe" : "Rscript";
			string home = Environment.GetEnvironmentVariable("R_HOME");
			string[] folders = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator);
			if (!string.IsNullOrEmpty(home)){
				folders = new[]{Path.Combine(home, "bin")}.Concat(folders).ToArray();
			}
			foreach (string folder in folders.Where(f => f.Length > 0)){
				string file = Path.Combine(folder, name);
				if (File.Exists(file)){
					path = file;
					return true;
				}
			}
			path = null;
			return false;
		}

		/// <summary>
		/// The file parameter for an executable, preset with the one tryFind finds. Its help tells
		/// whether one was found, so a missing interpreter shows before the upload runs.
		/// </summary>
		public static FileParam CreateCheckedFileParam(string label, string filter, ExecutableFinder tryFind){
			bool found = tryFind(out string path);
			return new FileParam(label, found ? path : ""){
				Filter = filter,
				Help = found ? "Found at " + path + "; another may be chosen." : "Not found. Please specify the path of the executable."
			};
		}
	}
}
