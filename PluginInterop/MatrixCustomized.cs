using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Parse;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Utils;

namespace PluginInterop{
	/// <summary>Looks for an executable; true with its path when found.</summary>
	public delegate bool ExecutableFinder(out string path);

	/// <summary>
	/// A matrix upload done by a script of the user's: the script runs with an external interpreter
	/// as "interpreter script dataFile outFile" and writes a tab-separated matrix to outFile, which is
	/// read back as the uploaded matrix. The column types come from a "#!{Type}" row of codes E, N,
	/// C, T, M; without one, columns holding only numbers are main columns and the others text.
	/// </summary>
	public abstract class MatrixCustomized : IMatrixUpload{
		public const string scriptName = "Script file";
		public const string dataName = "Data file";
		public abstract string Name{ get; }
		public abstract string Description{ get; }
		public abstract Bitmap2 DisplayImage{ get; }
		public bool HasButton => true;
		public bool IsActive => true;
		public float DisplayRank => 10;
		public string Url => "";
		public string[] HelpSupplTables => new string[0];
		public int NumSupplTables => 0;
		public string[] HelpDocuments => new string[0];
		public int NumDocuments => 0;
		/// <summary>The name of the interpreter's file parameter.</summary>
		protected virtual string InterpreterLabel => "Executable";
		/// <summary>The dialog filter offered when choosing the interpreter.</summary>
		protected virtual string InterpreterFilter => "Executable|*";
		/// <summary>The dialog filter offered when choosing the script.</summary>
		protected abstract string CodeFilter{ get; }

		/// <summary>The parameter for the interpreter, preset with the one found.</summary>
		protected abstract FileParam ExecutableParam();

		protected abstract bool TryFindExecutable(out string path);

		public int GetMaxThreads(Parameters parameters){
			return 1;
		}

		public Parameters GetParameters(ref string errorString){
			return new Parameters(ExecutableParam(), new FileParam(scriptName){Filter = CodeFilter},
				new FileParam(dataName){Filter = "All files (*.*)|*.*"});
		}

		public void LoadData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			string exe = param.GetParam<string>(InterpreterLabel).Value;
			string script = param.GetParam<string>(scriptName).Value;
			string data = param.GetParam<string>(dataName).Value;
			if (string.IsNullOrEmpty(exe) || !File.Exists(exe)){
				processInfo.ErrString = "The interpreter '" + exe + "' does not exist. Please specify its path.";
				return;
			}
			if (string.IsNullOrEmpty(script) || !File.Exists(script)){
				processInfo.ErrString = "The script file '" + script + "' does not exist.";
				return;
			}
			if (string.IsNullOrEmpty(data) || !File.Exists(data)){
				processInfo.ErrString = "The data file '" + data + "' does not exist.";
				return;
			}
			string outFile = Path.GetTempFileName();
			try{
				processInfo.Status("Running " + Path.GetFileName(script));
				string err = Run(exe, new[]{script, data, outFile}, out int exitCode);
				if (exitCode != 0){
					processInfo.ErrString = "The script ended with exit code " + exitCode + ": " + err.Trim();
					return;
				}
				if (new FileInfo(outFile).Length == 0){
					processInfo.ErrString = "The script wrote no matrix. " + err.Trim();
					return;
				}
				processInfo.Status("Reading matrix");
				ReadMatrix(mdata, outFile, processInfo.Status);
				mdata.Name = Path.GetFileNameWithoutExtension(data);
				mdata.Origin = data;
			} catch (Win32Exception e){
				processInfo.ErrString = "The interpreter '" + exe + "' could not be started: " + e.Message;
			} finally{
				File.Delete(outFile);
			}
		}

		/// <summary>Runs exe with the arguments, each quoted; returns what it wrote to the error stream.</summary>
		private static string Run(string exe, IEnumerable<string> args, out int exitCode){
			ProcessStartInfo info = new ProcessStartInfo(exe, string.Join(" ", args.Select(a => "\"" + a + "\""))){
				UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true
			};
			using (Process process = Process.Start(info)){
				Task<string> err = process.StandardError.ReadToEndAsync();
				process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				exitCode = process.ExitCode;
				return err.Result;
			}
		}

		private static void ReadMatrix(IMatrixData mdata, string file, Action<string> status){
			Dictionary<string, string[]> annotationRows = new Dictionary<string, string[]>();
			List<string[]> rows = new List<string[]>();
			string[] names;
			using (StreamReader reader = new StreamReader(file)){
				names = TabSep.GetTable(reader, 0, PerseusUtils.commentPrefix, PerseusUtils.commentPrefixExceptions,
					annotationRows, '\t', rows);
			}
			int[] categories = annotationRows.TryGetValue("Type", out string[] types)
				? PerseusUtils.GetCategoriesFromTypes(types)
				: Enumerable.Range(0, names.Length).Select(j => rows.All(r => r[j].Length == 0 || Parser.TryDouble(r[j], out _)) ? 0 : 3).ToArray();
			int[][] indices = Enumerable.Range(0, PerseusUtils.typeCodes.Length).Select(c => Enumerable.Range(0, names.Length).Where(j => categories[j] == c).ToArray()).ToArray();
			using (StreamReader reader = new StreamReader(file)){
				PerseusUtils.LoadMatrixData(mdata, reader, '\t', indices[0], indices[1], indices[2], indices[3], indices[4], null, status);
			}
		}
	}
}
