using System;
using PerseusApi.Document;
using PerseusApi.Generic;
using BaseLibS.Param;

namespace PerseusLibS.Data.Matrix{
	/// <summary>
	/// A text document, as processings give it beside their data. No activity works on it; each
	/// one answers with an error string.
	/// </summary>
	[Serializable]
	public class DocumentData : DataWithAnnotationRows, IDocumentData{
		public override DataType DataType => DataType.Document;
		public string Text{ get; set; } = "";

		public override IData CreateNewInstance(){
			return new DocumentData();
		}

		public override void Clear(){
			Text = "";
			ClearColumnsAndRows();
		}

		private static string NotDocument(IActivity activity){
			return "The activity " + activity?.Name + " does not work on documents.";
		}

		public override Parameters GetUploadParameters(IUpload upload, ref string errorString){
			errorString = NotDocument(upload);
			return null;
		}

		public override Parameters GetProcessingParameters(IProcessing processing, ref string errorString){
			errorString = NotDocument(processing);
			return null;
		}

		public override Parameters GetAnalysisParameters(IAnalysis analysis, ref string errorString){
			errorString = NotDocument(analysis);
			return null;
		}

		public override Parameters GetMultiProcessingParameters(InternalData[] inputData, IMultiProcessing processing,
			ref string errorString){
			errorString = NotDocument(processing);
			return null;
		}

		public override Parameters GetExportParameters(IExport export, ref string errorString){
			errorString = NotDocument(export);
			return null;
		}

		public override Parameters GetFromMatrixParameters(IData mdata, IFromMatrix fromMatrix, ref string errorString){
			errorString = NotDocument(fromMatrix);
			return null;
		}

		public override Parameters GetToMatrixParameters(IToMatrix toMatrix, ref string errorString){
			errorString = NotDocument(toMatrix);
			return null;
		}

		public override Parameters GetMergeWithMatrixParameters(IData mdata, IMergeWithMatrix processing,
			ref string errorString){
			errorString = NotDocument(processing);
			return null;
		}

		public override void Upload(IUpload upload, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotDocument(upload);
		}

		public override void Process(IProcessing processing, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotDocument(processing);
		}

		public override IAnalysisResult Analyze(IAnalysis analysis, Parameters param, ProcessInfo processInfo){
			processInfo.ErrString = NotDocument(analysis);
			return null;
		}

		public override IData MultiProcess(InternalData[] inputData, IMultiProcessing processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotDocument(processing);
			return null;
		}

		public override void Export(IExport export, Parameters param, ProcessInfo processInfo){
			processInfo.ErrString = NotDocument(export);
		}
	}
}
