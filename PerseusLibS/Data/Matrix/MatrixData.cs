/*
 * Holds the main value matrix with its quality values and imputed flags, plus annotation columns
 * with one entry per row. Through its base class it also holds annotation rows with one entry per
 * main column. Row and column extraction cut all of these in step, so indices keep lining up
 * across them. The activity overrides test whether an activity implements the matching matrix
 * interface and pass this matrix to it; otherwise they set an error naming matrix data.
 * Supplementary tables travel as IMatrixData arrays and are written back to the caller's array
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num.Matrix;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PerseusLibS.Data.Matrix{
	/// <summary>
	/// The program's matrix: main values (with optional quality values and imputed flags), one
	/// name per main column, annotation columns (one value per row) and annotation rows (one value
	/// per main column). The generic activities are handed on to the matrix activity interfaces.
	/// </summary>
	[Serializable]
	public class MatrixData : DataWithAnnotationRows, IMatrixData{
		public override DataType DataType => DataType.Matrix;
		/// <summary>
		/// Values and Quality start as fresh indexers; RowCount and the extraction methods check
		/// IsInitialized before they read them.
		/// </summary>
		public MatrixIndexer Values{ get; set; } = new FloatMatrixIndexer();
		public MatrixIndexer Quality{ get; set; } = new FloatMatrixIndexer();
		public BoolMatrixIndexer IsImputed{ get; set; } = new BoolMatrixIndexer();
		public string QualityName{ get; set; } = "Quality value";
		public bool QualityBiggerIsBetter{ get; set; }
		/// <summary>
		/// True only once Quality holds data, which ExtractRows and ExtractColumns check before
		/// cutting it.
		/// </summary>
		public bool HasQuality => Quality != null && Quality.IsInitialized();

		/// <summary>
		/// Each annotation column kind is three parallel lists (names, descriptions and values),
		/// with one value per row. The add and remove methods change all three together, while the
		/// public setters leave that to the caller.
		/// </summary>
		public List<string[][]> CategoryColumns{ get; set; } = new List<string[][]>();
		public List<string> CategoryColumnNames{ get; set; } = new List<string>();
		public List<string> CategoryColumnDescriptions{ get; set; } = new List<string>();
		public List<string> NumericColumnNames{ get; set; } = new List<string>();
		public List<string> NumericColumnDescriptions{ get; set; } = new List<string>();
		public List<double[]> NumericColumns{ get; set; } = new List<double[]>();
		public List<string> StringColumnNames{ get; set; } = new List<string>();
		public List<string> StringColumnDescriptions{ get; set; } = new List<string>();
		public List<string[]> StringColumns{ get; set; } = new List<string[]>();
		public List<string> MultiNumericColumnNames{ get; set; } = new List<string>();
		public List<string> MultiNumericColumnDescriptions{ get; set; } = new List<string>();
		public List<double[][]> MultiNumericColumns{ get; set; } = new List<double[][]>();

		/// <summary>
		/// The rows of the main values; a matrix without main columns counts the rows of its
		/// annotation columns.
		/// </summary>
		public int RowCount{
			// Tried in order: main values with at least one column, then the first numeric,
			// string, category and multi-numeric column. A matrix whose initialized values have
			// zero columns, with a numeric column of 5 entries, gives 5.
			get{
				if (Values != null && Values.IsInitialized() && Values.ColumnCount > 0){
					return Values.RowCount;
				}
				if (NumericColumns.Count > 0){
					return NumericColumns[0].Length;
				}
				if (StringColumns.Count > 0){
					return StringColumns[0].Length;
				}
				if (CategoryColumns.Count > 0){
					return CategoryColumns[0].Length;
				}
				// With no main columns and no annotation columns it falls back to Values.RowCount,
				// or 0 when Values is null.
				return MultiNumericColumns.Count > 0 ? MultiNumericColumns[0].Length : Values?.RowCount ?? 0;
			}
		}

		public int CategoryColumnCount => CategoryColumns.Count;
		public int NumericColumnCount => NumericColumns.Count;
		public int StringColumnCount => StringColumns.Count;
		public int MultiNumericColumnCount => MultiNumericColumns.Count;

		public string[][] GetCategoryColumnAt(int index){
			return CategoryColumns[index];
		}

		public string[] GetCategoryColumnEntryAt(int index, int row){
			return CategoryColumns[index][row];
		}

		/// <summary>The distinct categories of the column, sorted.</summary>
		public string[] GetCategoryColumnValuesAt(int index){
			// Cells {"x"}, {"x","y"} and {} give {"x","y"}, sorted ordinally and without repeats.
			return CategoryColumns[index].SelectMany(c => c).Distinct().OrderBy(c => c, StringComparer.Ordinal).ToArray();
		}

		/// <summary>
		/// Replaces only the values; the column keeps its name and description, and values should
		/// have one entry per row.
		/// </summary>
		public void SetCategoryColumnAt(string[][] values, int index){
			CategoryColumns[index] = values;
		}

		public void AddCategoryColumn(string name, string description, string[][] values){
			CategoryColumnNames.Add(name);
			CategoryColumnDescriptions.Add(description);
			CategoryColumns.Add(values);
		}

		public void RemoveCategoryColumnAt(int index){
			CategoryColumnNames.RemoveAt(index);
			CategoryColumnDescriptions.RemoveAt(index);
			CategoryColumns.RemoveAt(index);
		}

		public void AddNumericColumn(string name, string description, double[] values){
			NumericColumnNames.Add(name);
			NumericColumnDescriptions.Add(description);
			NumericColumns.Add(values);
		}

		public void RemoveNumericColumnAt(int index){
			NumericColumnNames.RemoveAt(index);
			NumericColumnDescriptions.RemoveAt(index);
			NumericColumns.RemoveAt(index);
		}

		public void AddStringColumn(string name, string description, string[] values){
			StringColumnNames.Add(name);
			StringColumnDescriptions.Add(description);
			StringColumns.Add(values);
		}

		public void RemoveStringColumnAt(int index){
			StringColumnNames.RemoveAt(index);
			StringColumnDescriptions.RemoveAt(index);
			StringColumns.RemoveAt(index);
		}

		public void AddMultiNumericColumn(string name, string description, double[][] values){
			MultiNumericColumnNames.Add(name);
			MultiNumericColumnDescriptions.Add(description);
			MultiNumericColumns.Add(values);
		}

		public void RemoveMultiNumericColumnAt(int index){
			MultiNumericColumnNames.RemoveAt(index);
			MultiNumericColumnDescriptions.RemoveAt(index);
			MultiNumericColumns.RemoveAt(index);
		}

		/// <summary>Keeps the given rows, in the given order, of the values and of every annotation column.</summary>
		public void ExtractRows(int[] indices){
			// indices may drop, reorder or repeat rows. Each value, quality, imputed and
			// annotation column is cut with the same indices, so row i stays the same row
			// everywhere. Annotation rows are per main column and so need no change here.
			if (Values != null && Values.IsInitialized()){
				Values.ExtractRows(indices);
			}
			if (HasQuality){
				Quality.ExtractRows(indices);
			}
			if (IsImputed != null && IsImputed.IsInitialized()){
				IsImputed.ExtractRows(indices);
			}
			// The annotation columns are rebuilt as new lists, so lists a caller kept still hold
			// the old rows.
			CategoryColumns = CategoryColumns.Select(c => indices.Select(i => c[i]).ToArray()).ToList();
			NumericColumns = NumericColumns.Select(c => indices.Select(i => c[i]).ToArray()).ToList();
			StringColumns = StringColumns.Select(c => indices.Select(i => c[i]).ToArray()).ToList();
			MultiNumericColumns = MultiNumericColumns.Select(c => indices.Select(i => c[i]).ToArray()).ToList();
		}

		/// <summary>Keeps the given main columns, in the given order, with their annotation rows.</summary>
		public void ExtractColumns(int[] indices){
			// Values and Quality take the indexer that ExtractColumns returns.
			// ExtractAnnotationColumns then cuts the column names and each annotation row with the
			// same indices, keeping both aligned with the main columns.
			if (Values != null && Values.IsInitialized()){
				Values = Values.ExtractColumns(indices);
			}
			if (HasQuality){
				Quality = Quality.ExtractColumns(indices);
			}
			if (IsImputed != null && IsImputed.IsInitialized()){
				IsImputed.ExtractColumns(indices);
			}
			ExtractAnnotationColumns(indices);
		}

		public override IData CreateNewInstance(){
			return new MatrixData();
		}

		/// <summary>
		/// Resets the values, the base class's columns and annotation rows, then every annotation
		/// column. Id, Name, QualityName and QualityBiggerIsBetter are left as they are.
		/// </summary>
		public override void Clear(){
			Values = new FloatMatrixIndexer();
			Quality = new FloatMatrixIndexer();
			IsImputed = new BoolMatrixIndexer();
			ClearColumnsAndRows();
			CategoryColumns = new List<string[][]>();
			CategoryColumnNames = new List<string>();
			CategoryColumnDescriptions = new List<string>();
			NumericColumns = new List<double[]>();
			NumericColumnNames = new List<string>();
			NumericColumnDescriptions = new List<string>();
			StringColumns = new List<string[]>();
			StringColumnNames = new List<string>();
			StringColumnDescriptions = new List<string>();
			MultiNumericColumns = new List<double[][]>();
			MultiNumericColumnNames = new List<string>();
			MultiNumericColumnDescriptions = new List<string>();
		}

		/// <summary>
		/// Unlike the base class's message, this one names matrix data rather than the data type.
		/// </summary>
		private static string NotMatrix(IActivity activity){
			return "The activity " + activity?.Name + " does not work on matrix data.";
		}

		/// <summary>
		/// Each supplementary table that is not an IMatrixData becomes null in the result; a null
		/// array stays null.
		/// </summary>
		private static IMatrixData[] ToMatrices(IData[] tables){
			return tables?.Select(t => t as IMatrixData).ToArray();
		}

		/// <summary>
		/// Each hook below hands the activity on to its matrix interface, passing this matrix where
		/// the interface asks for it, and otherwise sets the matrix error.
		/// </summary>
		public override Parameters GetUploadParameters(IUpload upload, ref string errorString){
			if (upload is IMatrixUpload u){
				return u.GetParameters(ref errorString);
			}
			errorString = NotMatrix(upload);
			return null;
		}

		public override Parameters GetProcessingParameters(IProcessing processing, ref string errorString){
			if (processing is IMatrixProcessing p){
				return p.GetParameters(this, ref errorString);
			}
			errorString = NotMatrix(processing);
			return null;
		}

		public override Parameters GetAnalysisParameters(IAnalysis analysis, ref string errorString){
			if (analysis is IMatrixAnalysis a){
				return a.GetParameters(this, ref errorString);
			}
			errorString = NotMatrix(analysis);
			return null;
		}

		public override Parameters GetMultiProcessingParameters(InternalData[] inputData, IMultiProcessing processing,
			ref string errorString){
			// All input data must be matrices; an empty input passes this test because All is true
			// on an empty sequence.
			if (processing is IMatrixMultiProcessing p && inputData.All(d => d is IMatrixData)){
				return p.GetParameters(inputData.Cast<IMatrixData>().ToArray(), ref errorString);
			}
			errorString = NotMatrix(processing);
			return null;
		}

		public override Parameters GetExportParameters(IExport export, ref string errorString){
			if (export is IMatrixExport e){
				return e.GetParameters(this, ref errorString);
			}
			errorString = NotMatrix(export);
			return null;
		}

		/// <summary>No matrix activity makes a matrix from a matrix this way; the interfaces offer none.</summary>
		public override Parameters GetFromMatrixParameters(IData mdata, IFromMatrix fromMatrix, ref string errorString){
			errorString = NotMatrix(fromMatrix);
			return null;
		}

		/// <summary>
		/// Converting to, and merging with, a matrix are not offered on a matrix, so these always
		/// report the matrix error. FromMatrix, ToMatrix and MergeWithMatrix themselves keep the
		/// base class's error.
		/// </summary>
		public override Parameters GetToMatrixParameters(IToMatrix toMatrix, ref string errorString){
			errorString = NotMatrix(toMatrix);
			return null;
		}

		public override Parameters GetMergeWithMatrixParameters(IData mdata, IMergeWithMatrix processing,
			ref string errorString){
			errorString = NotMatrix(processing);
			return null;
		}

		public override void Upload(IUpload upload, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			if (!(upload is IMatrixUpload u)){
				processInfo.ErrString = NotMatrix(upload);
				return;
			}
			// The typed copy of the supplementary tables goes in by ref and is assigned back
			// afterwards, so tables the upload creates or replaces reach the caller.
			IMatrixData[] s = ToMatrices(supplTables);
			u.LoadData(this, param, ref s, ref documents, processInfo);
			supplTables = s;
		}

		public override void Process(IProcessing processing, Parameters param, ref IData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo){
			if (!(processing is IMatrixProcessing p)){
				processInfo.ErrString = NotMatrix(processing);
				return;
			}
			IMatrixData[] s = ToMatrices(supplTables);
			p.ProcessData(this, param, ref s, ref documents, processInfo);
			supplTables = s;
		}

		public override IAnalysisResult Analyze(IAnalysis analysis, Parameters param, ProcessInfo processInfo){
			if (analysis is IMatrixAnalysis a){
				return a.AnalyzeData(this, param, processInfo);
			}
			processInfo.ErrString = NotMatrix(analysis);
			return null;
		}

		public override IData MultiProcess(InternalData[] inputData, IMultiProcessing processing, Parameters param,
			ref IData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo){
			// On a non-matrix activity or input the result is null with ErrString set; otherwise
			// it is whatever the multi-processing returns.
			if (!(processing is IMatrixMultiProcessing p) || !inputData.All(d => d is IMatrixData)){
				processInfo.ErrString = NotMatrix(processing);
				return null;
			}
			IMatrixData[] s = ToMatrices(supplTables);
			IMatrixData result = p.ProcessData(inputData.Cast<IMatrixData>().ToArray(), param, ref s, ref documents,
				processInfo);
			supplTables = s;
			return result;
		}

		public override void Export(IExport export, Parameters param, ProcessInfo processInfo){
			if (export is IMatrixExport e){
				// Matrix exports take the parameters first and the matrix second.
				e.Export(param, this, processInfo);
				return;
			}
			processInfo.ErrString = NotMatrix(export);
		}
	}
}
