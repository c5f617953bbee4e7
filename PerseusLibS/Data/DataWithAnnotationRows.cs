/*
 * Keeps column names and descriptions plus four kinds of annotation rows (category, numeric,
 * string, multi-numeric), each row holding one entry per column. Every kind is held as three
 * parallel lists (names, descriptions and values) that the add and remove methods change together,
 * so index i means the same row in all three. Column extraction and clearing replace the lists
 * rather than editing them, and Clone copies the whole object graph through binary serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using PerseusApi.Generic;

namespace PerseusLibS.Data{
	/// <summary>
	/// Data with named columns and annotation rows (one value per column): the common part of
	/// matrices and documents.
	/// </summary>
	[Serializable]
	public abstract class DataWithAnnotationRows : InternalData, IDataWithAnnotationRows{
		public List<string> ColumnNames{ get; set; } = new List<string>();
		public List<string> ColumnDescriptions{ get; set; } = new List<string>();
		/// <summary>
		/// Private, unlike the other value lists, so category rows change only through the add and
		/// remove methods, which keep this list in step with its name and description lists.
		/// </summary>
		private List<string[][]> categoryRows = new List<string[][]>();
		public List<string> CategoryRowNames{ get; private set; } = new List<string>();
		public List<string> CategoryRowDescriptions{ get; private set; } = new List<string>();
		public List<string> NumericRowNames{ get; private set; } = new List<string>();
		public List<string> NumericRowDescriptions{ get; private set; } = new List<string>();
		/// <summary>
		/// A caller that replaces NumericRows, StringRows or MultiNumericRows must keep their
		/// counts equal to the matching name and description lists; nothing here checks this.
		/// </summary>
		public List<double[]> NumericRows{ get; set; } = new List<double[]>();
		public List<string> StringRowNames{ get; private set; } = new List<string>();
		public List<string> StringRowDescriptions{ get; private set; } = new List<string>();
		public List<string[]> StringRows{ get; set; } = new List<string[]>();
		public List<string> MultiNumericRowNames{ get; private set; } = new List<string>();
		public List<string> MultiNumericRowDescriptions{ get; private set; } = new List<string>();
		public List<double[][]> MultiNumericRows{ get; set; } = new List<double[][]>();

		public virtual int ColumnCount => ColumnNames.Count;
		public int CategoryRowCount => categoryRows.Count;
		public int NumericRowCount => NumericRows.Count;
		public int StringRowCount => StringRows.Count;
		public int MultiNumericRowCount => MultiNumericRows.Count;

		public string[][] GetCategoryRowAt(int index){
			return categoryRows[index];
		}

		/// <summary>The distinct categories of the row, sorted.</summary>
		public string[] GetCategoryRowValuesAt(int index){
			// Flattens every cell's categories, drops repeats and sorts ordinally: cells {"b","a"}
			// and {"b"} give {"a","b"}, and a row of empty cells gives an empty array.
			return categoryRows[index].SelectMany(c => c).Distinct().OrderBy(c => c, StringComparer.Ordinal).ToArray();
		}

		public void AddCategoryRow(string name, string description, string[][] values){
			CategoryRowNames.Add(name);
			CategoryRowDescriptions.Add(description);
			categoryRows.Add(values);
		}

		public void RemoveCategoryRowAt(int index){
			CategoryRowNames.RemoveAt(index);
			CategoryRowDescriptions.RemoveAt(index);
			categoryRows.RemoveAt(index);
		}

		public void AddNumericRow(string name, string description, double[] values){
			NumericRowNames.Add(name);
			NumericRowDescriptions.Add(description);
			NumericRows.Add(values);
		}

		public void AddStringRow(string name, string description, string[] values){
			StringRowNames.Add(name);
			StringRowDescriptions.Add(description);
			StringRows.Add(values);
		}

		/// <summary>Drops every annotation row; new lists, so lists a caller kept keep their entries.</summary>
		public void ClearAnnotationRows(){
			categoryRows = new List<string[][]>();
			CategoryRowNames = new List<string>();
			CategoryRowDescriptions = new List<string>();
			NumericRows = new List<double[]>();
			NumericRowNames = new List<string>();
			NumericRowDescriptions = new List<string>();
			StringRows = new List<string[]>();
			StringRowNames = new List<string>();
			StringRowDescriptions = new List<string>();
			MultiNumericRows = new List<double[][]>();
			MultiNumericRowNames = new List<string>();
			MultiNumericRowDescriptions = new List<string>();
		}

		/// <summary>Keeps the given columns, in the given order, of the names and of every annotation row.</summary>
		protected void ExtractAnnotationColumns(int[] indices){
			// Each index picks a column, so indices may reorder or repeat columns: {2,0} on
			// columns A, B, C leaves C, A. Only the values arrays are rebuilt; the row name and
			// description lists stay as they are because no row is dropped.
			ColumnNames = indices.Select(i => ColumnNames[i]).ToList();
			ColumnDescriptions = indices.Select(i => ColumnDescriptions[i]).ToList();
			categoryRows = categoryRows.Select(r => indices.Select(i => r[i]).ToArray()).ToList();
			NumericRows = NumericRows.Select(r => indices.Select(i => r[i]).ToArray()).ToList();
			StringRows = StringRows.Select(r => indices.Select(i => r[i]).ToArray()).ToList();
			MultiNumericRows = MultiNumericRows.Select(r => indices.Select(i => r[i]).ToArray()).ToList();
		}

		/// <summary>
		/// Resets the column names as well as every annotation row; DocumentData and MatrixData
		/// call it from their Clear.
		/// </summary>
		protected void ClearColumnsAndRows(){
			ColumnNames = new List<string>();
			ColumnDescriptions = new List<string>();
			ClearAnnotationRows();
		}

		/// <summary>A deep copy, through serialization, so no array is shared with the copy.</summary>
		public override object Clone(){
			using (MemoryStream stream = new MemoryStream()){
				BinaryFormatter formatter = new BinaryFormatter();
				// Works only while every object this data reaches is serializable; a type not
				// marked so makes Serialize throw.
				formatter.Serialize(stream, this);
				// Rewinds the stream so Deserialize reads from the start of what was just written
				// rather than from its end.
				stream.Position = 0;
				return formatter.Deserialize(stream);
			}
		}
	}
}
