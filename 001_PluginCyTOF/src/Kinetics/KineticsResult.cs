/*
 * Holds the state of a kinetics plot built from one IMatrixData. Its main parts are a virtual
 * points table, a polygon summary table kept index-for-index with per-polygon detail tables, and
 * an equations table kept index-for-index with a list of parsed Function objects. The constructor
 * builds each table and caches column positions in the index fields, which the row-data callbacks
 * and property getters read later. Plot series are chosen by one combined index that runs through
 * expression values, then numeric, then multi-numeric data. The GetCol family turns such an index
 * into a value array, and some variants thin or average it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Calc;
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Symbol;
using BaseLibS.Util;
using BaseLibS.Graph;
using BaseLibS.Table;
using BaseLibS.Num.Matrix;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using UtilsWf;
using BaseLib.Wf;
using PerseusApi.Document;

namespace PluginCyTOF.Kinetics {
	[Serializable]
	public class KineticsResult : IAnalysisResult {
		/// <summary>
		/// The constructor overwrites Name and AltName of this matrix with the heading, so the
		/// caller's object is changed.
		/// </summary>
		internal readonly IMatrixData mdata;
		/// <summary>
		/// Virtual table whose cell values are produced on demand by GetRowDataRows or
		/// GetRowDataColumns, depending on rows.
		/// </summary>
		internal readonly VirtualDataTable2 pointsTable;
		internal readonly DataTable2 correlationsTable;
		/// <summary>
		/// Row i holds the drawing style of polygonTables[i]; AddPolygon and DeletePolygon change
		/// both together so the positions stay aligned.
		/// </summary>
		public readonly DataTable2 polygonSummaryTable;
		internal readonly HashSet<string> polygonNames;
		public readonly List<DataTable2> polygonTables;
		internal readonly DataTable2 equationsTable;
		/// <summary>
		/// equations[i] is the parsed form of row i of equationsTable; AddEquation and
		/// DeleteEquation keep the two the same length.
		/// </summary>
		internal readonly List<Function> equations;
        /// <summary>
        /// Column positions cached when each table is built, so cells can be read by position in
        /// the property getters and row callbacks.
        /// </summary>
        internal int colorIndex, typeIndex, sizeIndex, linesizeIndex, linecolorIndex, linetypeIndex, showLabelIndex,
			polygonNameIndex, polygonLineColorIndex, polygonLineWidthIndex, polygonLineStyleIndex, polygonSymbolColorIndex, polygonSymbolTypeIndex, polygonSymbolSizeIndex, polygonHorizErrIndex, polygonVertErrIndex, polygonErrLineWidthIndex, polygonErrSizeIndex,
			equationNameIndex, equationColorIndex, equationWidthIndex, equationStyleIndex, equationMinXIndex, equationMaxXIndex, equationInverseIndex;
		/// <summary>
		/// Selects the orientation: true reads series from matrix rows and numeric rows, false from
		/// expression, numeric and multi-numeric columns.
		/// </summary>
		internal readonly bool rows;
		internal int rowNameIndex;
        public int timeid, calcid, parameterid; // column or row index of time and parameter

		/// <summary>
		/// Positions in pointsTable of the copied matrix fields; exColIndices is only filled in
		/// column mode, where expression values are added as point columns.
		/// </summary>
		internal int[] precalcCorrInds, stringColIndices, numColIndices, exColIndices;
		private int[] catColIndices;
		/// <summary>
		/// Series names in combined-index order, so dataColumnNames[k] names the data returned for
		/// index k by the GetCol methods.
		/// </summary>
		internal string[] dataColumnNames;
		internal INameInfo labelNameInfo;
		public string[] labelColumNames;
		internal readonly Dictionary<Tuple<int, int>, float[]> correlationCache = new Dictionary<Tuple<int, int>, float[]>();

		// Time and parameters values are defined by indices.
		public KineticsResult(IMatrixData mdata, int time, int parameter, bool rows, int rowNameIndex, int[] precalcCorrInds, string heading) {
            // The heading is shown as the result title and also becomes the matrix name.
            Heading = heading;
            mdata.Name = heading;
            mdata.AltName = heading;
            calcid = 0;
            timeid = time;
            parameterid = parameter;
            this.mdata = mdata;
			this.rowNameIndex = rowNameIndex;
			this.rows = rows;
			this.precalcCorrInds = precalcCorrInds;
			// The init method must run before the callback is set and the table is filled, because
			// it sets the index fields the callbacks write through.
			pointsTable = rows ? InitPointsTableRows() : InitPointsTableColumns();
			// Rows mode builds one point row per matrix column; column mode builds one per matrix
			// row.
			if (rows)
				pointsTable.GetRowData = GetRowDataRows;
			else
				pointsTable.GetRowData = GetRowDataColumns;
			// The row-data callback is assigned before this call.
			pointsTable.FillPersistentData();
			polygonSummaryTable = InitPolygonSummaryTable();
			correlationsTable = InitCorrelationsTable();
			polygonNames = new HashSet<string>();
			polygonTables = new List<DataTable2>();
			equationsTable = InitEquationsTable();
			equations = new List<Function>();
			// Column mode example: 3 expression, 2 numeric and 1 multi-numeric column give 6 names
			// at indices 0–5, matching the GetCol index mapping.
			dataColumnNames = rows ? ArrayUtils.Concat(GetExpressionRowNames(), mdata.NumericRowNames)
				: ArrayUtils.Concat(ArrayUtils.Concat(mdata.ColumnNames, mdata.NumericColumnNames), mdata.MultiNumericColumnNames);
			// Labels come from the axis opposite to the series: column names and category rows in
			// rows mode, string and category columns otherwise.
			labelNameInfo = rows ? (INameInfo)new ColumnNameInfo(mdata) : new RowNameInfo(mdata);
			labelColumNames = rows
				? ArrayUtils.Concat(new[] {"Names"}, mdata.CategoryRowNames)
				: ArrayUtils.Concat(mdata.StringColumnNames, mdata.CategoryColumnNames);
			// Picks the first label column whose lowercase name starts with "gene name". If none
			// matches, FindIndex gives -1 and Math.Max turns it into 0, the first label column.
			labelNameInfo.NameColumnIndex = Math.Max(0, labelColumNames.ToList().FindIndex(col => col.ToLower().StartsWith("gene name")));
		}

		private DataTable2 InitEquationsTable() {
			// Column order here sets the positions cached below; adding or reordering columns
			// changes those indices.
			var equationsTable = new DataTable2("Table", "");
			equationsTable.AddColumn("Equation", 70, ColumnType.String);
			equationsTable.AddColumn("Description", 80, ColumnType.String);
			equationsTable.AddColumn("Line color", 70, ColumnType.Color);
			equationsTable.AddColumn("Line width", 70, ColumnType.Integer);
			equationsTable.AddColumn("Line style", 70, ColumnType.DashStyle);
			equationsTable.AddColumn("Min. x", 70, ColumnType.Double);
			equationsTable.AddColumn("Max. x", 70, ColumnType.Double);
			equationsTable.AddColumn("Inverse function", 90, ColumnType.Bool);
			equationNameIndex = equationsTable.GetColumnIndex("Equation");
			equationColorIndex = equationsTable.GetColumnIndex("Line color");
			equationWidthIndex = equationsTable.GetColumnIndex("Line width");
			equationStyleIndex = equationsTable.GetColumnIndex("Line style");
			equationMinXIndex = equationsTable.GetColumnIndex("Min. x");
			equationMaxXIndex = equationsTable.GetColumnIndex("Max. x");
			equationInverseIndex = equationsTable.GetColumnIndex("Inverse function");
			return equationsTable;
		}

		private DataTable2 InitPolygonSummaryTable() {
			var regressionTable = new DataTable2("Table", "");
			regressionTable.AddColumn("Name", 70, ColumnType.String);
			regressionTable.AddColumn("Line color", 50, ColumnType.Color);
			regressionTable.AddColumn("Line width", 50, ColumnType.Integer);
			regressionTable.AddColumn("Line style", 50, ColumnType.DashStyle);
			regressionTable.AddColumn("Symbol color", 60, ColumnType.Color);
			// Draws the stored integer as a 13-pixel symbol from SymbolType.allSymbols, in white
			// on a selected row and black otherwise.
			regressionTable.AddColumn("Symbol type", 60, ColumnType.Integer, "", (g1, selected, o, width, x1, y1) => {
				var g = g1;
				var symbolType = (int)o;
				var symbol = SymbolType.allSymbols[symbolType];
				if (selected)
					symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
				else
					symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
			});
			regressionTable.AddColumn("Symbol size", 60, ColumnType.Integer);
			regressionTable.AddColumn("Show horiz. errors", 76, ColumnType.Bool);
			regressionTable.AddColumn("Show vert. errors", 70, ColumnType.Bool);
			regressionTable.AddColumn("Error bar line width", 70, ColumnType.Integer);
			regressionTable.AddColumn("Error bar size", 60, ColumnType.Integer);
			polygonNameIndex = regressionTable.GetColumnIndex("Name");
			polygonLineColorIndex = regressionTable.GetColumnIndex("Line color");
			polygonLineWidthIndex = regressionTable.GetColumnIndex("Line width");
			polygonLineStyleIndex = regressionTable.GetColumnIndex("Line style");
			polygonSymbolColorIndex = regressionTable.GetColumnIndex("Symbol color");
			polygonSymbolTypeIndex = regressionTable.GetColumnIndex("Symbol type");
			polygonSymbolSizeIndex = regressionTable.GetColumnIndex("Symbol size");
			polygonHorizErrIndex = regressionTable.GetColumnIndex("Show horiz. errors");
			polygonVertErrIndex = regressionTable.GetColumnIndex("Show vert. errors");
			polygonErrLineWidthIndex = regressionTable.GetColumnIndex("Error bar line width");
			polygonErrSizeIndex = regressionTable.GetColumnIndex("Error bar size");
			return regressionTable;
		}

		/// <summary>
		/// A new equation starts as the identity "x" with NaN x limits, and its parsed Function is
		/// appended so row and list stay paired.
		/// </summary>
		internal void AddEquation() {
			var row = equationsTable.NewRow();
			row["Equation"] = "x";
			row["Description"] = "";
			row["Line color"] = Color2.Black;
			row["Line width"] = 1;
			row["Line style"] = 0;
			row["Min. x"] = double.NaN;
			row["Max. x"] = double.NaN;
			row["Inverse function"] = false;
			equationsTable.AddRow(row);
			var f = Function.CreateFromString("x", "x", out string errorString);
			equations.Add(f);
		}
		// return name of next line fit (Series1, Series2, ...)
		public string GetNextAvailablePolygonName() {
			var i = 1;
			while (true) {
				var name = "Series" + i;
				if (!polygonNames.Contains(name))
					return name;
				i++;
			}
		}
		/// <summary>
		/// Appends a style row with black line and symbols, symbol type 9 and error bars on, then a
		/// detail table with the points. Both lists grow by one, keeping them paired.
		/// </summary>
		public void AddPolygon(double[] x, double[] xErrUp, double[] xErrDown, double[]y, double[] yErrUp, double[] yErrDown, string[] labels, string name) {
			var row = polygonSummaryTable.NewRow();
			row["Name"] = name;
			row["Line color"] = Color2.Black;
			row["Line width"] = 1;
			row["Line style"] = 0;
			row["Symbol color"] = Color2.Black;
			row["Symbol type"] = 9;
			row["Symbol size"] = 1;
			row["Show horiz. errors"] = true;
			row["Show vert. errors"] = true;
			row["Error bar line width"] = 1;
			row["Error bar size"] = 5;
			polygonSummaryTable.AddRow(row);
			polygonTables.Add(CreateNewPolygonDetailTable(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels));
		}

		/// <summary>
		/// Same as AddPolygon except that line and symbol colors start red instead of black.
		/// </summary>
		public void AddPolygonTest(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp, double[] yErrDown, string[] labels, string name) {
			var row = polygonSummaryTable.NewRow();
			row["Name"] = name;
			row["Line color"] = Color2.Red;
			row["Line width"] = 1;
			row["Line style"] = 0;
			row["Symbol color"] = Color2.Red;
			row["Symbol type"] = 9;
			row["Symbol size"] = 1;
			row["Show horiz. errors"] = true;
			row["Show vert. errors"] = true;
			row["Error bar line width"] = 1;
			row["Error bar size"] = 5;
			polygonSummaryTable.AddRow(row);
			polygonTables.Add(CreateNewPolygonDetailTable(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels));
		}

		/// <summary>
		/// One row per entry of x. The other lists are indexed by the same position, so each must
		/// be at least as long as x.
		/// </summary>
		private static DataTable2 CreateNewPolygonDetailTable(IList<double> x, IList<double> xErrUp, IList<double> xErrDown, IList<double> y, IList<double> yErrUp, IList<double> yErrDown, IList<string> labels) {
			var table = new DataTable2("Table", "");
			table.AddColumn("x", 70, ColumnType.Double);
			table.AddColumn("y", 70, ColumnType.Double);
			table.AddColumn("x err up", 70, ColumnType.Double);
			table.AddColumn("x err down", 70, ColumnType.Double);
			table.AddColumn("y err up", 70, ColumnType.Double);
			table.AddColumn("y err down", 70, ColumnType.Double);
			table.AddColumn("labels", 70, ColumnType.String);
            // Column order x, y, x err up, x err down, y err up, y err down is relied on by
            // GetPolygon, which reads them by position 0–5.
            for (var i = 0; i < x.Count; i++) {
				var row = table.NewRow();
				row["x"] = x[i];
				row["x err up"] = xErrUp[i];
				row["x err down"] = xErrDown[i];
				row["x"] = x[i];
				row["y"] = y[i];
				row["y err up"] = yErrUp[i];
				row["y err down"] = yErrDown[i];
				row["labels"] = labels[i];
				table.AddRow(row);
			}
			return table;
		}

		private static DataTable2 InitCorrelationsTable() {
			var correlationsTable = new DataTable2("Table", "");
			correlationsTable.AddColumn("Value", 80, ColumnType.Double);
			correlationsTable.AddColumn("Type", 210, ColumnType.String);
			return correlationsTable;
		}

		private VirtualDataTable2 InitPointsTableRows() {
			// Only called when rows is true, so the row count is mdata.ColumnCount: one point per
			// matrix column.
			var pointsTable = new VirtualDataTable2("Table", "", rows ? mdata.ColumnCount : mdata.RowCount);
			pointsTable.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
			// Selected rows draw the symbol with a black outline and white fill, so it stays
			// visible on the selection background.
			pointsTable.AddColumn("Symbol type", 60, ColumnType.Integer, "", (g1, selected, o, width, x1, y1) => {
				var g = g1;
				var symbolType = (int)o;
				var symbol = SymbolType.allSymbols[symbolType];
				if (selected)
					symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.White);
				else
					symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
			}, true);
			// The symbol color, type, size and label columns are created with the extra true flag;
			// data columns are not.
			pointsTable.AddColumn("Symbol size", 60, ColumnType.Integer, "", true);
			pointsTable.AddColumn("Show label", 50, ColumnType.String, "", true);
			pointsTable.AddColumn("Name", 70, ColumnType.String);
			foreach (var name in mdata.CategoryRowNames)
				pointsTable.AddColumn(name, 70, ColumnType.String);
			foreach (var name in mdata.NumericRowNames)
				pointsTable.AddColumn(name, 70, ColumnType.Double);
			colorIndex = pointsTable.GetColumnIndex("Symbol color");
			typeIndex = pointsTable.GetColumnIndex("Symbol type");
			sizeIndex = pointsTable.GetColumnIndex("Symbol size");
			showLabelIndex = pointsTable.GetColumnIndex("Show label");
			// In rows mode the only string field of a point is its column name.
			stringColIndices = new int[] { pointsTable.GetColumnIndex("Name") };
			catColIndices = new int[mdata.CategoryRowCount];
			for (var i = 0; i < catColIndices.Length; i++)
				catColIndices[i] = pointsTable.GetColumnIndex(mdata.CategoryRowNames[i]);
			numColIndices = new int[mdata.NumericRowCount];
			for (var i = 0; i < numColIndices.Length; i++)
				numColIndices[i] = pointsTable.GetColumnIndex(mdata.NumericRowNames[i]);
			return pointsTable;
		}

		/// <summary>
		/// Builds point rowInd, a matrix column, from its name, default style (black, type 1, size
		/// 4, no label) and that column's entry in each category and numeric row.
		/// </summary>
		public object[] GetRowDataRows(int rowInd) {
			var row = pointsTable.NewRow();
			row["Name"] = mdata.ColumnNames[rowInd];
			row[colorIndex] = Color2.Black;
			row[typeIndex] = 1;
			row[sizeIndex] = 4;
			row[showLabelIndex] = "";
			for (var i = 0; i < mdata.CategoryRowCount; i++)
				row[catColIndices[i]] = StringUtils.Concat(";", mdata.GetCategoryRowAt(i)[rowInd]);
			for (var i = 0; i < mdata.NumericRowCount; i++)
				row[numColIndices[i]] = mdata.NumericRows[i][rowInd];
			return row.ItemArray;
		}

		private VirtualDataTable2 InitPointsTableColumns() {
			// Column mode: one point per matrix row, carrying that row's string, category, numeric
			// and expression values.
			var pointsTable = new VirtualDataTable2("Table", "", mdata.RowCount);
			pointsTable.AddColumn("Symbol color", 60, ColumnType.Color, "", true);			
			pointsTable.AddColumn("Symbol type", 60, ColumnType.Integer, "", (g1, selected, o, width, x1, y1) => {
				var g = g1;
				var symbolType = (int)o;
				var symbol = SymbolType.allSymbols[symbolType];
				if (selected)
					symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
				else
					symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
			}, true);
			pointsTable.AddColumn("Symbol size", 60, ColumnType.Integer, "", true);
			pointsTable.AddColumn("Show label", 50, ColumnType.String, "", true);
			foreach (var name in mdata.StringColumnNames)
				pointsTable.AddColumn(name, 70, ColumnType.String);
			foreach (var name in mdata.CategoryColumnNames)
				pointsTable.AddColumn(name, 70, ColumnType.String);
			foreach (var name in mdata.NumericColumnNames)
				pointsTable.AddColumn(name, 70, ColumnType.Double);
			// Expression columns are added last and as Double, after string, category and numeric
			// columns.
			foreach (var name in mdata.ColumnNames)
				pointsTable.AddColumn(name, 70, ColumnType.Double);
			colorIndex = pointsTable.GetColumnIndex("Symbol color");
			typeIndex = pointsTable.GetColumnIndex("Symbol type");
			sizeIndex = pointsTable.GetColumnIndex("Symbol size");
			showLabelIndex = pointsTable.GetColumnIndex("Show label");
			stringColIndices = new int[mdata.StringColumnNames.Count];
			for (var i = 0; i < stringColIndices.Length; i++)
				stringColIndices[i] = pointsTable.GetColumnIndex(mdata.StringColumnNames[i]);
			catColIndices = new int[mdata.CategoryColumnNames.Count];
			for (var i = 0; i < catColIndices.Length; i++)
				catColIndices[i] = pointsTable.GetColumnIndex(mdata.CategoryColumnNames[i]);
			numColIndices = new int[mdata.NumericColumnNames.Count];
			for (var i = 0; i < numColIndices.Length; i++)
				numColIndices[i] = pointsTable.GetColumnIndex(mdata.NumericColumnNames[i]);
			exColIndices = new int[mdata.ColumnNames.Count];
			for (var i = 0; i < exColIndices.Length; i++)
				exColIndices[i] = pointsTable.GetColumnIndex(mdata.ColumnNames[i]);
			return pointsTable;
		}

		/// <summary>
		/// Fills point rowInd with its string, category and numeric column entries, default style,
		/// and every expression value of that matrix row.
		/// </summary>
		public object[] GetRowDataColumns(int rowInd) {
			var row = pointsTable.NewRow();
			for (var i = 0; i < mdata.StringColumnCount; i++)
				row[stringColIndices[i]] = mdata.StringColumns[i][rowInd];
			row[colorIndex] = Color2.Black;
			row[typeIndex] = 1;
			row[sizeIndex] = 4;
			row[showLabelIndex] = "";
			for (var i = 0; i < mdata.CategoryColumnCount; i++)
				row[catColIndices[i]] = StringUtils.Concat(";", mdata.GetCategoryColumnEntryAt(i, rowInd));
			for (var i = 0; i < mdata.NumericColumnCount; i++)
				row[numColIndices[i]] = mdata.NumericColumns[i][rowInd];
			// Expression values are read cell by cell from the matrix at (rowInd, column i)
			// through the exColIndices positions.
			var m = mdata.Values;
			for (var i = 0; i < mdata.ColumnCount; i++)
				row[exColIndices[i]] = m.Get(rowInd, i);
			return row.ItemArray;
		}

		/// <summary>
		/// Maps a combined index to values. In column mode, with 5 expression and 2 numeric
		/// columns, index 3 is expression column 3, index 6 is numeric column 1, and index 7 is
		/// multi-numeric column 0. A negative index gives null.
		/// </summary>
		internal KineticsValues GetCol1(int index) {
			if (index < 0)
				return null;
			if (rows) {
				if (index < mdata.RowCount) {
					var values = new double[mdata.ColumnCount];
					for (var i = 0; i < values.Length; i++)
						values[i] = mdata.Values.Get(index, i);
					return new KineticsValues(values);
				}
				// In rows mode, indices past the expression rows select numeric rows, counting
				// from 0.
				var ind = index - mdata.RowCount;
				return new KineticsValues(mdata.NumericRows[ind]);
			}
			if (index < mdata.ColumnCount) {
				var values = new double[mdata.RowCount];
				for (var i = 0; i < values.Length; i++)
					values[i] = mdata.Values.Get(i, index);
				return new KineticsValues(values);
			}
			// The index is shifted down past each block in turn, so what remains indexes into the
			// next block.
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount)
				return new KineticsValues(mdata.NumericColumns[index]);
			index -= mdata.NumericColumnCount;
			return new KineticsValues(mdata.MultiNumericColumns[index]);
		}

		/// <summary>
		/// Uses the same index mapping as GetCol1 and returns all values wrapped in KineticsValues.
		/// </summary>
		internal KineticsValues GetColTimeStandard(int index) {
			if (index < 0)
				return null;
			if (rows) {
				if (index < mdata.RowCount) {
					var values = new double[mdata.ColumnCount];
					for (var i = 0; i < values.Length; i++)
						values[i] = mdata.Values.Get(index, i);
					return new KineticsValues(values);
				}
				var ind = index - mdata.RowCount;
				return new KineticsValues(mdata.NumericRows[ind]);
			}
			if (index < mdata.ColumnCount) {
				var values = new double[mdata.RowCount];
				for (var i = 0; i < values.Length; i++)
					values[i] = mdata.Values.Get(i, index);
				return new KineticsValues(values);
			}
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount)
				return new KineticsValues(mdata.NumericColumns[index]);
			index -= mdata.NumericColumnCount;
			return new KineticsValues(mdata.MultiNumericColumns[index]);
		}

		/// <summary>
		/// Uses the same index mapping as GetCol1, wrapping the full, unthinned values.
		/// </summary>
		internal KineticsValues GetColTimeSteps(int index) {
			if (index < 0)
				return null;
			if (rows) {
				if (index < mdata.RowCount) {
					var values = new double[mdata.ColumnCount];
					for (var i = 0; i < values.Length; i++)
						values[i] = mdata.Values.Get(index, i);
					return new KineticsValues(values);
				}
				var ind = index - mdata.RowCount;
				return new KineticsValues(mdata.NumericRows[ind]);
			}
			if (index < mdata.ColumnCount) {
				var values = new double[mdata.RowCount];
				for (var i = 0; i < values.Length; i++)
					values[i] = mdata.Values.Get(i, index);
				return new KineticsValues(values);
			}
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount)
				return new KineticsValues(mdata.NumericColumns[index]);
			index -= mdata.NumericColumnCount;
			return new KineticsValues(mdata.MultiNumericColumns[index]);
		}
		/// <summary>
		/// Returns a raw array for the combined index, built from the same expression and numeric
		/// blocks as GetCol1.
		/// </summary>
		internal double[] GetColTimePoliStandard(int index) {
			if (index < 0)
				return null;
			if (rows)
			{
				if (index < mdata.RowCount)
				{
					var values = new double[mdata.ColumnCount];
					for (var i = 0; i < values.Length; i++)
						values[i] = mdata.Values.Get(index, i);
					return values;
				}
				var ind = index - mdata.RowCount;
				return mdata.NumericRows[ind];
			}
			if (index < mdata.ColumnCount)
			{
				var values = new double[mdata.RowCount];
				for (var i = 0; i < values.Length; i++)
					values[i] = mdata.Values.Get(i, index);
				return values;
			}
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount)
				return mdata.NumericColumns[index];
			index -= mdata.NumericColumnCount;
			return index < mdata.NumericColumnCount ? mdata.NumericColumns[index] : null;
		}

		/// <summary>
		/// Keeps only the values at positions 0, 3, 6, and so on of the selected series.
		/// </summary>
		internal double[] GetColTimePoliSteps(int index) {
			if (index < 0)
				return null;
			if (rows)
			{
				var numbers = new double[mdata.ColumnCount];

				if (index < mdata.RowCount){
					for (var i = 0; i < numbers.Length; i++)
						numbers[i] = mdata.Values.Get(index, i);
					// For example, 7 values keep positions 0, 3 and 6, giving 3 values.
					return numbers.Where((x, i)=> i%3==0).ToArray();
				}
				var ind = index - mdata.RowCount;

				return mdata.NumericRows[ind].Where((x, i) => i%3==0).ToArray();
			}
			var numbers2 = new double[mdata.RowCount];
			if (index < mdata.ColumnCount) {
				for (var i = 0; i < numbers2.Length; i++)
					numbers2[i] = mdata.Values.Get(i, index);
				return numbers2.Where((x, i) => i%3==0).ToArray();
			} else {
				index -= mdata.ColumnCount;

				if (index < mdata.NumericColumnCount)
					return mdata.NumericColumns[index].Where((x, i) => i % 3 == 0).ToArray();
				index -= mdata.NumericColumnCount;
				return numbers2.Where((x, i) => i % 3 == 0).ToArray();
			}
		}

		/// <summary>
		/// In rows mode this returns the expression row or numeric row as read. In column mode it
		/// returns a list copy of the expression or numeric column, or an empty array for indices
		/// beyond the numeric columns.
		/// </summary>
		internal double[] GetColParamPoliStandard(int index) {
			if (index < 0)
				return null;
			if (rows)
			{
				double[] numbers = new double[mdata.ColumnCount];
				if (index < mdata.RowCount)
				{

					double[] row = new double[mdata.ColumnCount];
					List<double> result = new List<double>();
					double sum=0;
					for (var i = 0; i < numbers.Length; i++)
					{
						numbers[i] = mdata.Values.Get(index, i);
						for (var k = 0; k < numbers.Length; k++)
						{
							sum += numbers[i];
						}
						result.Add(sum);

					}
					return numbers;
				}
				var ind = index - mdata.RowCount;

				return mdata.NumericRows[ind];
            }
			List<double> result2 =new List<double>();
			if (index < mdata.ColumnCount)
			{
				double[] rows = new double[mdata.RowCount];
				double[] numbers = new double[mdata.ColumnCount];
				double sum = 0;
				// result2 is reassigned on every pass; the value kept comes from the last pass,
				// when every row value has been read.
				for (var i = 0; i < rows.Length; i++)
				{
					rows[i] = mdata.Values.Get(i, index);
					List<double> number = new List<double>(rows);
					result2 = AllValues(number);
				}
			}
			else if (index - mdata.ColumnCount < mdata.NumericColumnCount)
				result2 = AllValues(new List<double>(mdata.NumericColumns[index - mdata.ColumnCount]));
			return result2.ToArray();
		}

		/// <summary>
		/// Like GetColParamPoliStandard, but column-mode series are replaced by averages of
		/// consecutive groups of 3 values through Average.
		/// </summary>
		internal double[] GetColParamPoliMean(int index)
		{
			if (index < 0)
				return null;
			if (rows)
			{
				double[] numbers = new double[mdata.ColumnCount];
				if (index < mdata.RowCount)
				{

					double[] row = new double[mdata.ColumnCount];
					List<double> result = new List<double>();
					double sum = 0;
					for (var i = 0; i < numbers.Length; i++)
					{
						numbers[i] = mdata.Values.Get(index, i);
						for (var k = 0; k < numbers.Length; k++)
						{
							sum += numbers[i];
						}
						result.Add(sum);

					}
					return numbers;
				}
				var ind = index - mdata.RowCount;

				return mdata.NumericRows[ind];
			}
			List<double> result2 = new List<double>();
			if (index < mdata.ColumnCount)
			{
				double[] rows = new double[mdata.RowCount];
				double[] numbers = new double[mdata.ColumnCount];
				double sum = 0;
				for (var i = 0; i < rows.Length; i++)
				{
					rows[i] = mdata.Values.Get(i, index);
					List<double> number = new List<double>(rows);
					// As above, only the final pass, with the column fully read, decides the
					// returned averages.
					result2 = Average(number,3);
				}
			}
			else if (index - mdata.ColumnCount < mdata.NumericColumnCount)
				result2 = Average(new List<double>(mdata.NumericColumns[index - mdata.ColumnCount]), 3);
			return result2.ToArray();
		}

		/// <summary>
		/// Uses the same index mapping as GetCol1 and returns all values in KineticsValues.
		/// </summary>
		internal KineticsValues GetColParamStandard(int index) {
			if (index < 0)
				return null;
			if (rows) {
				if (index < mdata.RowCount) {
					var values = new double[mdata.ColumnCount];
					for (var i = 0; i < values.Length; i++)
						values[i] = mdata.Values.Get(index, i);
					return new KineticsValues(values);
				}
				var ind = index - mdata.RowCount;
				return new KineticsValues(mdata.NumericRows[ind]);
			}
			if (index < mdata.ColumnCount) {
				var values = new double[mdata.RowCount];
				for (var i = 0; i < values.Length; i++)
					values[i] = mdata.Values.Get(i, index);
				return new KineticsValues(values);
			}
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount)
				return new KineticsValues(mdata.NumericColumns[index]);
			index -= mdata.NumericColumnCount;
			return new KineticsValues(mdata.MultiNumericColumns[index]);
		}
		/// <summary>
		/// The thinning depends on mode and block. Rows-mode expression rows come back whole, and
		/// rows-mode numeric rows keep every 25th value. Column-mode expression and numeric columns
		/// are averaged in groups of 3, and multi-numeric columns come back whole.
		/// </summary>
		internal KineticsValues GetColParamSteps(int index)
		{
			if (index < 0)
				return null;
			if (rows)
			{
				if (index < mdata.RowCount)
				{
					var values = new double[mdata.ColumnCount];
					double[] row = new double[mdata.ColumnCount];
					List<double> result = new List<double>();
					double sum = 0;
					for (var i = 0; i < values.Length; i++)
					{
						values[i] = mdata.Values.Get(index, i);
						for (var k = 0; k < values.Length; k++)
						{
                            sum += values[i];
                        }
						result.Add(sum);
						
					}

					return new KineticsValues(values);
				}
				var ind = index - mdata.RowCount;
				// Keeps positions 0, 25, 50 and so on; for example, 60 values reduce to 3.
				return new KineticsValues(mdata.NumericRows[ind].Where((x, i) =>i%25==0));
			}
			List<double> result2 = new List<double>();
			if (index < mdata.ColumnCount)
			{
				double[] rows = new double[mdata.RowCount];
				double[] numbers = new double[mdata.ColumnCount];
				double sum = 0;
				for (var i = 0; i < rows.Length; i++)
				{
					rows[i] = mdata.Values.Get(i, index);
					List<double> number = new List<double>(rows);
					// Each value of the result is the mean of 3 consecutive rows, with a shorter
					// final group averaged on its own.
					result2 = Average(number,3);
				}
				return new KineticsValues(result2.ToArray());
			}
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount)
				return new KineticsValues(Average(new List<double>(mdata.NumericColumns[index]), 3).ToArray());
			index -= mdata.NumericColumnCount;
			return new KineticsValues(mdata.MultiNumericColumns[index]);
		}

		/// <summary>
		/// Returns a new list with the same values in the same order.
		/// </summary>
		public List<double> AllValues(List<double> number) {
			List<double> results = new List<double>();
			foreach(var d in number){
				results.Add(d);
			}
			return results;
		}
		/// <summary>
		/// Sums consecutive groups of nElement values, and a final shorter group is summed on its
		/// own. For example, [1,2,3,4,5] with 3 gives [6,9], and an empty list gives an empty list.
		/// </summary>
		public List<double> Sum(List<double> number, int nElement)
		{
			int x = 0;
			double sum = 0;
			List<double> results = new List<double>();
			foreach (var d in number)
			{
				sum += d;
				x++;
				if (x == nElement){
					results.Add(sum);
					x = 0;
					sum = 0;
				}
			}
			if(x > 0){
				results.Add(sum);
			}
			return results;
		}

        /// <summary>
        /// Means of consecutive groups of nElement values. For example, [1,2,3,4,5] with 3 gives
        /// [2, 4.5], because the trailing pair is divided by its own count.
        /// </summary>
        public List<double> Average(List<double> number, int nElement)
        {
			int x = 0;
            double sum = 0;
            List<double> results = new List<double>();
            foreach (var d in number)
            {
                sum += d;
                x++;
                if (x == nElement)
                {
                    results.Add(sum/nElement);
                    x = 0;
                    sum = 0;
                }
            }
            // The last partial group is divided by x, the number of values in it, not by nElement.
            if (x > 0)
            {
                results.Add(sum/x);
            }
            return results;
        }

		/// <summary>
		/// Copies the given values into a new array wrapped as ScatterPlotValues.
		/// </summary>
		internal ScatterPlotValues GetColColor(double[] index) {
			if (index.Length < 0)
				return null;
			
				var values = new double[index.Length];
				for (var i = 0; i < values.Length; i++)
					values[i] = index[i];
				return new ScatterPlotValues(values);
		}
		/// <summary>
		/// Same mapping as GetCol1 but returns a raw array. In column mode it stops after the
		/// numeric block and gives null for any larger index.
		/// </summary>
		internal double[] GetCol(int index) {
			if (index < 0)
				return null;
			if (rows) {
				if (index < mdata.RowCount) {
					var values = new double[mdata.ColumnCount];
					for (var i = 0; i < values.Length; i++)
						values[i] = mdata.Values.Get(index, i);
					return values;
				}
				var ind = index - mdata.RowCount;
				return mdata.NumericRows[ind];
			}
			if (index < mdata.ColumnCount) {
				var values = new double[mdata.RowCount];
				for (var i = 0; i < values.Length; i++)
					values[i] = mdata.Values.Get(i, index);
				return values;
			}
			index -= mdata.ColumnCount;
			return index < mdata.NumericColumnCount ? mdata.NumericColumns[index] : null;
		}
		/// <summary>
		/// Reads row index of the polygon summary table. The casts match the types AddPolygon
		/// stores, and the line style integer is turned into a dash style through DashStyles.
		/// </summary>
		internal KineticsPolygonProperties GetPolygonProperties(int index) {
			var polColor = (Color2)polygonSummaryTable.GetEntry(index, polygonLineColorIndex);
			var polLinesize = (int)polygonSummaryTable.GetEntry(index, polygonLineWidthIndex);
			var polLineType = (int)polygonSummaryTable.GetEntry(index, polygonLineStyleIndex);
			var polSymColor = (Color2)polygonSummaryTable.GetEntry(index, polygonSymbolColorIndex);
			var polSymType = (int)polygonSummaryTable.GetEntry(index, polygonSymbolTypeIndex);
			var polSymSize = (int)polygonSummaryTable.GetEntry(index, polygonSymbolSizeIndex);
			var polHorErr = (bool)polygonSummaryTable.GetEntry(index, polygonHorizErrIndex);
			var polVertErr = (bool)polygonSummaryTable.GetEntry(index, polygonVertErrIndex);
			var polErrBarLineWidth = (int)polygonSummaryTable.GetEntry(index, polygonErrLineWidthIndex);
			var polErrBarSize = (int)polygonSummaryTable.GetEntry(index, polygonErrSizeIndex);
			return new KineticsPolygonProperties(polColor, polLinesize, DashStyles.DashStyleFromIndex(polLineType), polSymColor, polSymSize, polSymType, polHorErr, polVertErr, polErrBarLineWidth, polErrBarSize);
		}

		/// <summary>
		/// Reads row index of the equations table into display settings. The casts match
		/// AddEquation's defaults, including NaN for open x limits.
		/// </summary>
		internal KineticsEquationProperties GetEquationProperties(int index) {
			var eqColor = (Color2)equationsTable.GetEntry(index, equationColorIndex);
			var eqLinesize = (int)equationsTable.GetEntry(index, equationWidthIndex);
			var eqLineType = (int)equationsTable.GetEntry(index, equationStyleIndex);
			var eqMinx = (double)equationsTable.GetEntry(index, equationMinXIndex);
			var eqMaxx = (double)equationsTable.GetEntry(index, equationMaxXIndex);
			var eqInverse = (bool)equationsTable.GetEntry(index, equationInverseIndex);
			return new KineticsEquationProperties(eqColor, eqLinesize, DashStyles.DashStyleFromIndex(eqLineType), eqMinx, eqMaxx, eqInverse);
		}

		/// <summary>
		/// Returns the parsed function for row index of equationsTable; the two share positions.
		/// </summary>
		internal Function GetEquation(int index) {
			return equations[index];
		}
		/// <summary>
		/// Copies one polygon's detail table into plain arrays of x, y and error values, one
		/// element per table row. Labels are not read.
		/// </summary>
		internal KineticsPolygonData GetPolygon(int index) {
			var table = polygonTables[index];
			var x = new double[table.RowCount];
			var y = new double[table.RowCount];
			var xErrUp = new double[table.RowCount];
			var xErrDown = new double[table.RowCount];
			var yErrUp = new double[table.RowCount];
			var yErrDown = new double[table.RowCount];
			// Positions 0–5 follow the column order set in CreateNewPolygonDetailTable.
			for (var i = 0; i < x.Length; i++) {
				x[i] = (double)table.GetEntry(i, 0);
				y[i] = (double)table.GetEntry(i, 1);
				xErrUp[i] = (double)table.GetEntry(i, 2);
				xErrDown[i] = (double)table.GetEntry(i, 3);
				yErrUp[i] = (double)table.GetEntry(i, 4);
				yErrDown[i] = (double)table.GetEntry(i, 5);
			}

			return new KineticsPolygonData() {
				x = x,
				y = y,
				xErrUp = xErrUp,
				xErrDown = xErrDown,
				yErrUp = yErrUp,
				yErrDown = yErrDown
			};
		}
		/// <summary>
		/// Equals the number of rows in polygonSummaryTable, since both lists change together.
		/// </summary>
		internal int GetPolygonCount() {
			return polygonTables.Count;
		}

		internal int GetEquationCount() {
			return equations.Count;
		}

		/// <summary>
		/// Reads the style cells of point index. Those cells hold Color2 and int values, matching
		/// the defaults written by the row callbacks.
		/// </summary>
		internal SymbolProperties GetPointProperties(int index) {
			var pointColor = (Color2)pointsTable.GetEntry(index, colorIndex);
			var pointType = (int)pointsTable.GetEntry(index, typeIndex);
			var pointSize = (int)pointsTable.GetEntry(index, sizeIndex);
			// The label is shown only when the cell holds exactly "+"; the default empty string
			// hides it.
			var showLabel = ((string)pointsTable.GetEntry(index, showLabelIndex)).Equals("+");
			return new SymbolProperties(pointColor, pointSize, pointType, showLabel);
		}
		/// <summary>
		/// The control receives this result and the callback for publishing new matrices.
		/// </summary>
		public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix) {
			return new KineticsControl(this, newMatrix);
		}

		public string Heading { get; }

		/// <summary>
		/// Replaces the parsed function only; the Equation text in equationsTable is not changed
		/// here.
		/// </summary>
		public void SetEquation(Function function, int index) {
			equations[index] = function;
		}

		/// <summary>
		/// Removes the same position from the summary table and the detail list so later polygons
		/// keep matching rows.
		/// </summary>
		public void DeletePolygon(int index) {
			polygonSummaryTable.RemoveRow(index);
			polygonTables.RemoveAt(index);
		}
		/// <summary>
		/// Removes the row and its parsed function at the same position, keeping equations aligned
		/// with equationsTable.
		/// </summary>
		public void DeleteEquation(int index) {
			equationsTable.RemoveRow(index);
			equations.RemoveAt(index);
		}

		/// <summary>
		/// When rowNameIndex is negative, rows are named by 1-based position: "Row 1", "Row 2", and
		/// so on. Otherwise the chosen string column supplies the names.
		/// </summary>
		internal IList<string> GetExpressionRowNames() {
			if (rowNameIndex < 0) {
				var names = new string[mdata.RowCount];
				for (var i = 0; i < names.Length; i++)
					names[i] = "Row " + (i + 1);
				return names;
			}
			return mdata.StringColumns[rowNameIndex];
		}
		/// <summary>
		/// Single-row form of GetExpressionRowNames; for example, i = 0 with no name column gives
		/// "Row 1".
		/// </summary>
		internal string GetExpressionRowName(int i) {
			if (rowNameIndex < 0)
				return "Row " + (i + 1);
			return mdata.StringColumns[rowNameIndex][i];
		}

		/// <summary>
		/// Returns the display name for a combined index, following the same block order as the
		/// GetCol methods. A negative index gives an empty string.
		/// </summary>
		public string GetNumColName(int i) {
			if (i < 0)
				return "";
			if (rows) {
				if (i < mdata.RowCount)
					return GetExpressionRowName(i);
				var ind = i - mdata.RowCount;
				return mdata.NumericRowNames[ind];
			}
			if (i < mdata.ColumnCount)
				return mdata.ColumnNames[i];
			var ind2 = i - mdata.ColumnCount;
			if (ind2 < mdata.NumericColumnCount)
				return mdata.NumericColumnNames[ind2];
			// What remains after the expression and numeric blocks indexes the multi-numeric
			// column names.
			ind2 -= mdata.NumericColumnCount;
			return mdata.MultiNumericColumnNames[ind2];
		}
	}
}
