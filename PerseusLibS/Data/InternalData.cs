using System;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;

namespace PerseusLibS.Data{
	/// <summary>Data as the program holds it in its repository, keyed by Id.</summary>
	public interface IData2 : IData{
	}

	/// <summary>
	/// The program's data of every type. Each type hands the generic activities on to its own
	/// typed interface (a matrix to IMatrixProcessing, ...); a type that an activity does not
	/// serve answers with an error string.
	/// </summary>
	[Serializable]
	public abstract class InternalData : IData2{
		public abstract DataType DataType{ get; }
		public int Id{ get; set; }
		public string Name{ get; set; } = "";
		public string AltName{ get; set; } = "";
		public string Description{ get; set; } = "";
		public string User{ get; set; } = Environment.UserName;
		public DateTime CreationDate{ get; set; } = DateTime.Now;
		public string Origin{ get; set; } = "";

		public abstract IData CreateNewInstance();

		public IData CreateNewInstance(DataType type){
			return type == DataType ? CreateNewInstance() : PerseusConstants.Create(type);
		}

		public abstract void Clear();
		public abstract object Clone();

		/// <summary>The error of an activity that does not work on this type of data.</summary>
		protected string NotServed(IActivity activity){
			return "The activity " + activity?.Name + " does not work on data of type " + DataType + ".";
		}

		// Each hook hands the generic activity on to its typed interface; a type of data that an
		// activity does not serve answers with an error string, which these defaults give.
		public virtual Parameters GetUploadParameters(IUpload upload, ref string errorString){
			errorString = NotServed(upload);
			return null;
		}

		public virtual Parameters GetProcessingParameters(IProcessing processing, ref string errorString){
			errorString = NotServed(processing);
			return null;
		}

		public virtual Parameters GetAnalysisParameters(IAnalysis analysis, ref string errorString){
			errorString = NotServed(analysis);
			return null;
		}

		public virtual Parameters GetMultiProcessingParameters(InternalData[] inputData, IMultiProcessing processing,
			ref string errorString){
			errorString = NotServed(processing);
			return null;
		}

		public virtual Parameters GetExportParameters(IExport export, ref string errorString){
			errorString = NotServed(export);
			return null;
		}

		public virtual Parameters GetFromMatrixParameters(IData mdata, IFromMatrix fromMatrix, ref string errorString){
			errorString = NotServed(fromMatrix);
			return null;
		}

		public virtual Parameters GetToMatrixParameters(IToMatrix toMatrix, ref string errorString){
			errorString = NotServed(toMatrix);
			return null;
		}

		public virtual Parameters GetMergeWithMatrixParameters(IData mdata, IMergeWithMatrix processing,
			ref string errorString){
			errorString = NotServed(processing);
			return null;
		}

		/// <summary>Fills this (new, empty) data from the upload.</summary>
		public virtual void Upload(IUpload upload, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(upload);
		}

		/// <summary>Changes this data (a clone of the input) in place.</summary>
		public virtual void Process(IProcessing processing, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(processing);
		}

		public virtual IAnalysisResult Analyze(IAnalysis analysis, Parameters param, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(analysis);
			return null;
		}

		public virtual IData MultiProcess(InternalData[] inputData, IMultiProcessing processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(processing);
			return null;
		}

		public virtual void Export(IExport export, Parameters param, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(export);
		}

		/// <summary>Fills this (new, empty) data from the matrix.</summary>
		public virtual void FromMatrix(IData mdata, IFromMatrix fromMatrix, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(fromMatrix);
		}

		/// <summary>A matrix made from this data.</summary>
		public virtual IData ToMatrix(IToMatrix toMatrix, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(toMatrix);
			return null;
		}

		/// <summary>Changes this data (a clone of the input) in place, merging the matrix into it.</summary>
		public virtual void MergeWithMatrix(IData mdata, IMergeWithMatrix processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = NotServed(processing);
		}
	}
}
