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

		public abstract Parameters GetUploadParameters(IUpload upload, ref string errorString);
		public abstract Parameters GetProcessingParameters(IProcessing processing, ref string errorString);
		public abstract Parameters GetAnalysisParameters(IAnalysis analysis, ref string errorString);
		public abstract Parameters GetMultiProcessingParameters(InternalData[] inputData, IMultiProcessing processing,
			ref string errorString);
		public abstract Parameters GetExportParameters(IExport export, ref string errorString);
		public abstract Parameters GetFromMatrixParameters(IData mdata, IFromMatrix fromMatrix, ref string errorString);
		public abstract Parameters GetToMatrixParameters(IToMatrix toMatrix, ref string errorString);
		public abstract Parameters GetMergeWithMatrixParameters(IData mdata, IMergeWithMatrix processing,
			ref string errorString);

		/// <summary>Fills this (new, empty) data from the upload.</summary>
		public abstract void Upload(IUpload upload, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo);
		/// <summary>Changes this data (a clone of the input) in place.</summary>
		public abstract void Process(IProcessing processing, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo);
		public abstract IAnalysisResult Analyze(IAnalysis analysis, Parameters param, ProcessInfo processInfo);
		public abstract IData MultiProcess(InternalData[] inputData, IMultiProcessing processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo);
		public abstract void Export(IExport export, Parameters param, ProcessInfo processInfo);

		/// <summary>Fills this (new, empty) data from the matrix.</summary>
		public virtual void FromMatrix(IData mdata, IFromMatrix fromMatrix, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = fromMatrix.Name + " cannot make data of type " + DataType + ".";
		}

		/// <summary>A matrix made from this data.</summary>
		public virtual IData ToMatrix(IToMatrix toMatrix, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = toMatrix.Name + " cannot be applied to data of type " + DataType + ".";
			return null;
		}

		/// <summary>Changes this data (a clone of the input) in place, merging the matrix into it.</summary>
		public virtual void MergeWithMatrix(IData mdata, IMergeWithMatrix processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo){
			processInfo.ErrString = processing.Name + " cannot be applied to data of type " + DataType + ".";
		}
	}
}
