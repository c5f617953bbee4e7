/*
 * Holds the data and tables behind a grid of scatter plots that pair selected matrix columns. The
 * constructor caches each selected column as floats and builds several tables. The points table is
 * virtual and fills its rows through GetRowData. The plots table has one row per pairing of
 * distinct columns. The categories table counts category values, and an equations table starts
 * empty. Correlations are computed on request by CalculateCorrelation into the plots table, which
 * GetCorrelation later reads. The equations list and equations table are kept parallel by index.
 */
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Table;
using BaseLibS.Num.Matrix;
using System;
using System.Collections.Generic;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Main;
using PerseusPluginLib.Utils;
using PerseusPluginLib.Resources;
using PerseusPluginLib.Colors;
using BaseLibS.Util;
using BaseLibS.Graph;
using Utils.Num.Corr;
using BaseLib.Num;
using BaseLibS.Calc;
using PluginBase.Scatter;
using BaseLibS.Symbol;
using PerseusApi.Utils;
using System.Linq;

namespace PluginBase.ScatterMulti {
	[Serializable]
	public class MultiScatterResult : IAnalysisResult {
		internal readonly IMatrixData mdata;
		/// <summary>
		/// Combined column indices: a value below mdata.ColumnCount names a main matrix column, and
		/// anything higher names the numeric column at that value minus ColumnCount.
		/// </summary>
		internal readonly int[] rows, cols;
		internal readonly VirtualDataTable2 pointsTable;
		internal readonly DataTable2 plotsTable, catTable;
		internal int colorIndex, sizeIndex, showLabelIndex;
		internal int plotSize = 100;
		internal Dictionary<int, double> dataMin, dataMax;
		internal double totalDataMin, totalDataMax;
		/// <summary>
		/// Float copy of each selected column, keyed by combined index; an index in both rows and
		/// cols is stored once.
		/// </summary>
		internal Dictionary<int, float[]> dataMatrix = new Dictionary<int, float[]>();
		/// <summary>
		/// Maps (position in rows, position in cols) to a row of plotsTable; pairs whose two
		/// indices are equal have no entry.
		/// </summary>
		internal Dictionary<Tuple<int, int>, int> rectToTable;
		internal readonly DataTable2 equationsTable;
		/// <summary>
		/// Parsed functions, one per equationsTable row at the same index.
		/// </summary>
		internal readonly List<Function> equations;
		internal int equationNameIndex, equationColorIndex, equationWidthIndex, equationStyleIndex, equationMinXIndex, equationMaxXIndex;
		/// <summary>
		/// Positions in pointsTable of each string, category, numeric and main column, in mdata's
		/// own order.
		/// </summary>
		internal int[] stringColIndices, catColIndices, numColIndices, exColIndices;

		public MultiScatterResult(IMatrixData mdata, int[] rows, int[] cols) {
			Heading = "Multi Scatter Plot";
			this.mdata = mdata;
			this.rows = rows;
			this.cols = cols;

			foreach (int i in rows)
				AddCol(dataMatrix, mdata, i);
			foreach (int j in cols)
				AddCol(dataMatrix, mdata, j);
			// InitPointsTable must run first, because it sets the index fields that GetRowData
			// reads; GetRowData is attached before FillPersistentData.
			pointsTable = InitPointsTable();
			pointsTable.GetRowData = GetRowData;
			pointsTable.FillPersistentData();
			plotsTable = InitPlotsTable();
			catTable = InitCategoriesTable();

			equationsTable = InitEquationsTable();
			equations = new List<Function>();
		}

		/// <summary>
		/// Adds columns but no rows; rows come from AddEquation, and the stored indices are read by
		/// GetEquationProperties.
		/// </summary>
		private DataTable2 InitEquationsTable() {
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("Equation", 70, ColumnType.Text);
			t.AddColumn("Description", 80, ColumnType.Text);
			t.AddColumn("Line color", 70, ColumnType.Color);
			t.AddColumn("Line width", 70, ColumnType.Int);
			t.AddColumn("Line style", 70, ColumnType.DashStyle);
			t.AddColumn("Min. x", 70, ColumnType.Double);
			t.AddColumn("Max. x", 70, ColumnType.Double);
			equationNameIndex = t.GetColumnIndex("Equation");
			equationColorIndex = t.GetColumnIndex("Line color");
			equationWidthIndex = t.GetColumnIndex("Line width");
			equationStyleIndex = t.GetColumnIndex("Line style");
			equationMinXIndex = t.GetColumnIndex("Min. x");
			equationMaxXIndex = t.GetColumnIndex("Max. x");
			return t;
		}

		private DataTable2 InitCategoriesTable() {
			DataTable2 t = new DataTable2("FileTable", "");
			t.AddColumn("Type", 70, ColumnType.Text);
			t.AddColumn("Name", 250, ColumnType.Text);
			t.AddColumn("Size", 40, ColumnType.Int);
			for (int i = 0; i < mdata.CategoryColumnCount; i++) {
				string[][] values = mdata.GetCategoryColumnAt(i);
				int[] counts;
				// Each row's value array is flattened first, so a row carrying several categories
				// counts once toward each of them.
				string[] uniqueValues = (values.Concat()).UniqueValuesAndCounts(out counts);
				for (int j = 0; j < uniqueValues.Length; j++) {
					if (counts[j] < 1)
						continue;
					DataRow2 r = t.NewRow();
					r["Type"] = mdata.CategoryColumnNames[i];
					r["Name"] = uniqueValues[j];
					r["Size"] = counts[j];
					t.AddRow(r);
				}
			}
			return t;
		}

		/// <summary>
		/// With ColumnCount 5, an index of 7 takes NumericColumns[2]; an index already present is
		/// left unchanged.
		/// </summary>
		private static void AddCol(IDictionary<int, float[]> dictionary, IMatrixData data, int i) {
			if (dictionary.ContainsKey(i))
				return;
			dictionary.Add(i, i < data.ColumnCount ? data.Values.GetColumn(i).ToFloats()
				: data.NumericColumns[i - data.ColumnCount].ToFloats());
		}

		/// <summary>
		/// With rows {0,1} and cols {1,2}, the pairs (0,0), (0,1) and (1,1) become table rows 0, 1
		/// and 2, and (1,0) is skipped because both sides are index 1. Row and column positions are
		/// stored 1-based.
		/// </summary>
		private DataTable2 InitPlotsTable() {
			rectToTable = new Dictionary<Tuple<int, int>, int>();
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("Row name", 70, ColumnType.Text);
			t.AddColumn("Column name", 70, ColumnType.Text);
			t.AddColumn("Row index", 70, ColumnType.Int);
			t.AddColumn("Column index", 70, ColumnType.Int);
			foreach (CorrelationFormula formula in CorrelationFormula.allTypes)
				t.AddColumn(formula.Name, 70, ColumnType.Double);
			int c = 0;
			for (int i = 0; i < rows.Length; i++) {
				for (int j = 0; j < cols.Length; j++) {
					if (rows[i] == cols[j])
						continue;
					rectToTable.Add(new Tuple<int, int>(i, j), c++);
					DataRow2 r = t.NewRow();
					r["Row index"] = i + 1;
					r["Column index"] = j + 1;
					r["Row name"] = GetRowName(i);
					r["Column name"] = GetColName(j);
					foreach (CorrelationFormula formula in CorrelationFormula.allTypes)
						r[formula.Name] = float.NaN;
					t.AddRow(r);
				}
			}
			return t;
		}

		/// <summary>
		/// Row and col are positions in rows and cols, not matrix indices. CalcIntersect yields a
		/// paired pair of arrays, and the formula receives them along with the full column data,
		/// with the col column passed first.
		/// </summary>
		private float CalcCorrelation(int row, int col, int corrInd) {
			double[] rowDataAll = dataMatrix[rows[row]].ToDoubles();
			double[] colDataAll = dataMatrix[cols[col]].ToDoubles();
			if (colDataAll == null || rowDataAll == null)
				return float.NaN;
			double[] v1, v2;
			CorrelationFormula.CalcIntersect(colDataAll, rowDataAll, out v1, out v2);
			var corrFormula = CorrelationFormula.allTypes[corrInd];
			return (float)corrFormula.Calculate(colDataAll, rowDataAll, v1, v2, true);
		}

		/// <summary>
		/// Has one row per matrix row. The three editable symbol columns come first, followed by
		/// the string, numeric, main and category columns.
		/// </summary>
		private VirtualDataTable2 InitPointsTable() {
			VirtualDataTable2 t = new VirtualDataTable2("Table", "", mdata.RowCount);
			t.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
			t.AddColumn("Symbol size", 60, ColumnType.Int, "", true);
			t.AddColumn("Show label", 50, ColumnType.Text, "", true);
			foreach (string name in mdata.StringColumnNames)
				t.AddColumn(name, 70, ColumnType.Text);
			foreach (string name in mdata.NumericColumnNames)
				t.AddColumn(name, 70, ColumnType.Double);
			foreach (string name in mdata.ColumnNames)
				t.AddColumn(name, 70, ColumnType.Double);
			foreach (string name in mdata.CategoryColumnNames)
				t.AddColumn(name, 70, ColumnType.Text);
			colorIndex = t.GetColumnIndex("Symbol color");
			sizeIndex = t.GetColumnIndex("Symbol size");
			showLabelIndex = t.GetColumnIndex("Show label");
			stringColIndices = new int[mdata.StringColumnNames.Count];
			for (int i = 0; i < stringColIndices.Length; i++)
				stringColIndices[i] = t.GetColumnIndex(mdata.StringColumnNames[i]);
			catColIndices = new int[mdata.CategoryColumnNames.Count];
			for (int i = 0; i < catColIndices.Length; i++)
				catColIndices[i] = t.GetColumnIndex(mdata.CategoryColumnNames[i]);
			numColIndices = new int[mdata.NumericColumnNames.Count];
			for (int i = 0; i < numColIndices.Length; i++)
				numColIndices[i] = t.GetColumnIndex(mdata.NumericColumnNames[i]);
			exColIndices = new int[mdata.ColumnNames.Count];
			for (int i = 0; i < exColIndices.Length; i++)
				exColIndices[i] = t.GetColumnIndex(mdata.ColumnNames[i]);
			return t;
		}

		/// <summary>
		/// Builds one row on demand, with a black symbol, size 2 and no label; a row's category
		/// values are joined with ";".
		/// </summary>
		public object[] GetRowData(int rowInd) {
			DataRow2 r = pointsTable.NewRow();
			for (int i = 0; i < mdata.StringColumnNames.Count; i++)
				r[stringColIndices[i]] = mdata.StringColumns[i][rowInd];
			r[colorIndex] = Color2.Black;
			r[sizeIndex] = 2;
			r[showLabelIndex] = "";
			for (int i = 0; i < mdata.CategoryColumnNames.Count; i++)
				r[catColIndices[i]] = StringUtils.Concat(";", mdata.GetCategoryColumnEntryAt(i, rowInd));
			for (int i = 0; i < mdata.NumericColumnNames.Count; i++)
				r[numColIndices[i]] = mdata.NumericColumns[i][rowInd];
			MatrixIndexer values = mdata.Values;
			for (int i = 0; i < mdata.ColumnNames.Count; i++)
				r[exColIndices[i]] = values[rowInd, i];
			return r.ItemArray;
		}

		public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix) {
			return new MultiScatterControl(this);
		}

		public string Heading { get; }

		/// <summary>
		/// Ind is a main-matrix column. Infinite values are skipped, and NaN never passes either
		/// comparison. So {1, ∞, 3} gives min 1 and max 3, while an empty or all-nonfinite column
		/// gives NaN for both.
		/// </summary>
		internal void GetExpressionMinMax(int ind, out double min, out double max) {
			int n = mdata.RowCount;
			if (n == 0) {
				min = double.NaN;
				max = double.NaN;
			} else {
				min = double.MaxValue;
				max = double.MinValue;
				for (int i = 0; i < n; i++) {
					double d = mdata.Values[i, ind];
					if (double.IsInfinity(d))
						continue;
					if (d < min)
						min = d;
					if (d > max)
						max = d;
				}
				if (min == double.MaxValue) {
					min = double.NaN;
					max = double.NaN;
				}
			}
		}

		internal void GetNumericalMinMax(int ind, out double min, out double max) {
			mdata.NumericColumns[ind].MinMax(out min, out max);
		}

		/// <summary>
		/// Maps a combined index to its main or numeric column name, using the same split as
		/// AddCol.
		/// </summary>
		internal string GetName(int i) {
			if (i < mdata.ColumnCount)
				return mdata.ColumnNames[i];
			int ind = i - mdata.ColumnCount;
			return mdata.NumericColumnNames[ind];
		}

		internal string GetRowName(int i) {
			return GetName(rows[i]);
		}

		internal string GetColName(int i) {
			return GetName(cols[i]);
		}

		/// <summary>
		/// A negative corrInd resets every correlation column to NaN. Otherwise all pairs are
		/// computed only when the first plot row still holds NaN for that formula, so repeated
		/// calls reuse stored values. An empty plots table leaves everything unchanged.
		/// </summary>
		public void CalculateCorrelation(int corrInd) {
			string name = corrInd >= 0 ? CorrelationFormula.allNames[corrInd] : null;
			if (name == null || plotsTable.RowCount > 0 && float.IsNaN((float)plotsTable.GetRow(0)[name])) {
				foreach (KeyValuePair<Tuple<int, int>, int> kvp in rectToTable) {
					int iTable = kvp.Value;
					if (name == null) {
						foreach (CorrelationFormula formula in CorrelationFormula.allTypes)
							plotsTable.GetRow(iTable)[formula.Name] = float.NaN;
						continue;
					}
					int irow = kvp.Key.Item1, icol = kvp.Key.Item2;
					float corr = CalcCorrelation(irow, icol, corrInd);
					plotsTable.GetRow(iTable)[CorrelationFormula.allNames[corrInd]] = corr;
				}
			}
		}

		/// <summary>
		/// The arguments are positions in rows and cols; pairs of identical columns return NaN.
		/// </summary>
		public float GetCorrelation(int irow, int icol, int corrInd) {
			Tuple<int, int> coords = new Tuple<int, int>(irow, icol);
			if (!rectToTable.ContainsKey(coords))
				return float.NaN;
			int ii = rectToTable[coords];
			DataRow2 r = plotsTable.GetRow(ii);
			float corr = (float)r[CorrelationFormula.allNames[corrInd]];
			return corr;
		}

		/// <summary>
		/// Returns null for NaN, otherwise the value rounded to three significant digits, for
		/// example 0.87654 as 0.877.
		/// </summary>
		public string GetCorrelationString(int irow, int icol, int corrInd) {
			float corr = GetCorrelation(irow, icol, corrInd);
			if (float.IsNaN(corr))
				return null;
			return Parser.ToString(NumUtils.RoundSignificantDigits(corr, 3));
		}

		internal EquationProperties GetEquationProperties(int index) {
			Color2 c = (Color2)equationsTable.GetEntry(index, equationColorIndex);
			int w = (int)equationsTable.GetEntry(index, equationWidthIndex);
			// Line style is stored as an integer index and turned into a dash style below.
			int s = (int)equationsTable.GetEntry(index, equationStyleIndex);
			double minX = (double)equationsTable.GetEntry(index, equationMinXIndex);
			double maxX = (double)equationsTable.GetEntry(index, equationMaxXIndex);
			return new EquationProperties(c, w, DashStyles.DashStyleFromIndex(s), minX, maxX, false);
		}

		internal Function GetEquation(int index) {
			return equations[index];
		}

		/// <summary>
		/// The new row describes the identity line "x" with an unbounded x range. The parsed
		/// function is appended so the list keeps the table's indices.
		/// </summary>
		public void AddEquation() {
			DataRow2 r = equationsTable.NewRow();
			r["Equation"] = "x";
			r["Description"] = "";
			r["Line color"] = Color2.Black;
			r["Line width"] = 1;
			r["Line style"] = 0;
			r["Min. x"] = double.NaN;
			r["Max. x"] = double.NaN;
			equationsTable.AddRow(r);
			string errorString;
			var equation = Function.CreateFromString("x", "x", out errorString);
			equations.Add(equation);
		}

		/// <summary>
		/// Removes the entry from both the table and the list so their indices stay aligned.
		/// </summary>
		public void DeleteEquation(int index) {
			equationsTable.RemoveRow(index);
			equations.RemoveAt(index);
		}

		/// <summary>
		/// Replaces only the parsed function; the table row's text and styling are left as they
		/// were.
		/// </summary>
		public void SetEquation(Function function, int index) {
			equations[index] = function;
		}

		public int GetEquationCount() {
			return equations.Count;
		}
	}
}
