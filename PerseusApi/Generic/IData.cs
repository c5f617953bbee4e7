/*
 * Declares the contract of every data set in a workflow node: identity and provenance (IData),
 * annotation rows keyed by main column, annotation columns keyed by row, and an analysis result
 * that builds its own view. A matrix combines both annotation interfaces. Each annotation kind
 * pairs a list of names and a list of descriptions with a list of values, indexed alike.
 */
using System;
using System.Collections.Generic;

namespace PerseusApi.Generic{
	/// <summary>What every data set of a workflow node carries.</summary>
	public interface IData : ICloneable{
		/// <summary>
		/// Read-only, so the kind of a data set is fixed by its implementation.
		/// </summary>
		DataType DataType{ get; }
		int Id{ get; set; }
		string Name{ get; set; }
		string AltName{ get; set; }
		string Description{ get; set; }
		string User{ get; set; }
		DateTime CreationDate{ get; set; }
		string Origin{ get; set; }
		/// <summary>
		/// Returns empty data rather than a copy; copies come from ICloneable.Clone.
		/// </summary>
		IData CreateNewInstance();
		/// <summary>New empty data of the given type (of this data's own kind when the type is its own).</summary>
		IData CreateNewInstance(DataType type);
		void Clear();
	}

	/// <summary>Annotation rows: one value per main column.</summary>
	public interface IDataWithAnnotationRows : IData{
		int ColumnCount{ get; }
		List<string> ColumnNames{ get; set; }
		List<string> ColumnDescriptions{ get; set; }
		int CategoryRowCount{ get; }
		List<string> CategoryRowNames{ get; }
		List<string> CategoryRowDescriptions{ get; }
		/// <summary>
		/// Returns string[][] because each main column holds an array of categories, so a single
		/// cell may carry several categories or none.
		/// </summary>
		string[][] GetCategoryRowAt(int index);
		string[] GetCategoryRowValuesAt(int index);
		void AddCategoryRow(string name, string description, string[][] values);
		void RemoveCategoryRowAt(int index);
		int NumericRowCount{ get; }
		List<string> NumericRowNames{ get; }
		List<string> NumericRowDescriptions{ get; }
		/// <summary>
		/// Each double[] has one number per main column, so its length should match ColumnCount.
		/// </summary>
		List<double[]> NumericRows{ get; set; }
		void AddNumericRow(string name, string description, double[] values);
		int StringRowCount{ get; }
		List<string> StringRowNames{ get; }
		List<string> StringRowDescriptions{ get; }
		List<string[]> StringRows{ get; set; }
		void AddStringRow(string name, string description, string[] values);
		int MultiNumericRowCount{ get; }
		List<string> MultiNumericRowNames{ get; }
		List<string> MultiNumericRowDescriptions{ get; }
		/// <summary>
		/// Each column's entry is itself an array, holding several numbers per cell.
		/// </summary>
		List<double[][]> MultiNumericRows{ get; set; }
		void ClearAnnotationRows();
	}

	/// <summary>Annotation columns: one value per row.</summary>
	public interface IDataWithAnnotationColumns : IData{
		int RowCount{ get; }
		int CategoryColumnCount{ get; }
		/// <summary>
		/// Each string[][] is one category column, with a string[] for each row, so a row can carry
		/// several categories.
		/// </summary>
		List<string[][]> CategoryColumns{ get; set; }
		List<string> CategoryColumnNames{ get; set; }
		List<string> CategoryColumnDescriptions{ get; set; }
		string[][] GetCategoryColumnAt(int index);
		string[] GetCategoryColumnEntryAt(int index, int row);
		string[] GetCategoryColumnValuesAt(int index);
		/// <summary>
		/// The values come before the index here, unlike the other index-taking members.
		/// </summary>
		void SetCategoryColumnAt(string[][] values, int index);
		void AddCategoryColumn(string name, string description, string[][] values);
		void RemoveCategoryColumnAt(int index);
		int NumericColumnCount{ get; }
		/// <summary>
		/// Names, descriptions and values have separate setters, so a caller that replaces one list
		/// must keep it the same length as the other two.
		/// </summary>
		List<string> NumericColumnNames{ get; set; }
		List<string> NumericColumnDescriptions{ get; set; }
		List<double[]> NumericColumns{ get; set; }
		void AddNumericColumn(string name, string description, double[] values);
		void RemoveNumericColumnAt(int index);
		int StringColumnCount{ get; }
		List<string> StringColumnNames{ get; set; }
		List<string> StringColumnDescriptions{ get; set; }
		List<string[]> StringColumns{ get; set; }
		void AddStringColumn(string name, string description, string[] values);
		void RemoveStringColumnAt(int index);
		int MultiNumericColumnCount{ get; }
		List<string> MultiNumericColumnNames{ get; set; }
		List<string> MultiNumericColumnDescriptions{ get; set; }
		List<double[][]> MultiNumericColumns{ get; set; }
		void AddMultiNumericColumn(string name, string description, double[][] values);
		void RemoveMultiNumericColumnAt(int index);
		void ExtractRows(int[] indices);
	}

	/// <summary>
	/// A result of an analysis, shown in a tab of its data. Data the window creates is handed
	/// back through newData.
	/// </summary>
	public interface IAnalysisResult{
		string Heading{ get; }
		/// <summary>
		/// Returns object, so the interface names no UI toolkit type; updateStatus reports status
		/// text from the view.
		/// </summary>
		object CreateUiElement(Action<string> updateStatus, Action<IData> newData);
	}
}
