/*
 * Loads a delimited text file into the matrix: GetParameters offers one file parameter, and
 * LoadData checks that its file exists, guesses the separator from the file's header, then reads
 * it with the column types held in that parameter and names the matrix after the file. Errors are
 * reported through processInfo.ErrString.
 */
using System.IO;
using BaseLibS.Graph;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PerseusPluginLib.Load{
	/// <summary>
	/// Loads a tab- or comma-separated text file into a matrix, with the column types chosen per
	/// column (a "Type" annotation row of the file preselects them).
	/// </summary>
	public class GenericMatrixUpload : IMatrixUpload{
		public string Name => "Generic matrix upload";
		public string Description => "Load data from a tab-separated (or comma-separated) text file. The columns are " +
			"taken as main, numerical, categorical, text or multi-numerical columns as chosen.";
		public Bitmap2 DisplayImage => null;
		public bool HasButton => true;
		public bool IsActive => true;
		public float DisplayRank => 0;
		public string Url => "";
		public string[] HelpSupplTables => new string[0];
		public int NumSupplTables => 0;
		public string[] HelpDocuments => new string[0];
		public int NumDocuments => 0;

		/// <summary>
		/// The upload reads one file sequentially, so it asks for one thread.
		/// </summary>
		public int GetMaxThreads(Parameters parameters){
			return 1;
		}

		public Parameters GetParameters(ref string errorString){
			return new Parameters(new PerseusLoadMatrixParam("File"){
				Filter = "Text (Tab delimited) (*.txt;*.tsv)|*.txt;*.tsv|CSV (Comma delimited) (*.csv)|*.csv|All files (*.*)|*.*"
			});
		}

		public void LoadData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			PerseusLoadMatrixParam p = (PerseusLoadMatrixParam) param.GetParam("File");
			string file = p.File;
			// A missing or empty path sets the error and returns before any read, leaving mdata
			// unfilled.
			if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file)){
				processInfo.ErrString = "File '" + file + "' does not exist.";
				return;
			}
			// The header lines are read separately first: ',' when they look comma-separated,
			// otherwise tab.
			char separator = PerseusLoadMatrixParam.GetSeparator(file);
			using (StreamReader reader = new StreamReader(file)){
				// The parameter reads the whole file into mdata, using the column types chosen in
				// its control.
				p.LoadMatrixData(mdata, reader, separator, processInfo.Status);
			}
			mdata.Name = Path.GetFileNameWithoutExtension(file);
			mdata.Origin = file;
		}
	}
}
