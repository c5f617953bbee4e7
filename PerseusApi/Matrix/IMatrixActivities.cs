/*
 * Ties each generic activity kind to matrix data: upload, processing, analysis, multi-input
 * processing and export. Most kinds build their Parameters from the input with GetParameters
 * before the run method receives them together with a ProcessInfo. Supplementary tables and
 * documents are passed by ref, so a run can hand back newly made arrays.
 */
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;

namespace PerseusApi.Matrix{
	/// <summary>Activities on matrix data; the program puts them on the Matrix tab.</summary>
	public interface IMatrixActivity : IActivity{
	}

	public interface IMatrixUpload : IUpload, IMatrixActivity{
		/// <summary>
		/// LoadData returns nothing, so the loaded matrix is whatever it writes into the mdata it
		/// is given.
		/// </summary>
		void LoadData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo);
	}

	public interface IMatrixProcessing : IProcessing, IMatrixActivity{
		Parameters GetParameters(IMatrixData mdata, ref string errorString);
		/// <summary>
		/// Returns void, so the result is what the method leaves in mdata and in the ref arrays.
		/// </summary>
		void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo);
	}

	public interface IMatrixAnalysis : IAnalysis, IMatrixActivity{
		Parameters GetParameters(IMatrixData mdata, ref string errorString);
		IAnalysisResult AnalyzeData(IMatrixData mdata, Parameters param, ProcessInfo processInfo);
	}

	public interface IMatrixMultiProcessing : IMultiProcessing, IMatrixActivity{
		Parameters GetParameters(IMatrixData[] inputData, ref string errorString);
		/// <summary>
		/// Unlike single-input processing, this returns its result matrix instead of changing one
		/// of the inputs.
		/// </summary>
		IMatrixData ProcessData(IMatrixData[] inputData, Parameters param, ref IMatrixData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo);
	}

	public interface IMatrixExport : IExport, IMatrixActivity{
		Parameters GetParameters(IMatrixData mdata, ref string errorString);
		void Export(Parameters parameters, IMatrixData data, ProcessInfo processInfo);
	}
}
