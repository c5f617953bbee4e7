/*
 * Keeps the state behind a kinetics plot of a Perseus matrix. It holds a virtual points table
 * whose rows are built on demand from the matrix, and editable tables of polygons and equations
 * that carry line and symbol styles. The `rows` flag sets the orientation. When true, each point
 * is a matrix column and the numeric series are expression rows followed by numeric rows. When
 * false, each point is a matrix row and the series are expression columns, then numeric columns,
 * then multi-numeric columns. The Init methods build each table and store its column positions in
 * index fields, which the getters read back later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Calc;
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using UtilsWf;

namespace PluginCyTOF.Proliferation {
	[Serializable]
	public class ProliferationResult : IAnalysisResult {

		#region Derived properties

		/// <summary>
		/// Source matrix; its row and column counts set the valid index ranges for every getter
		/// below.
		/// </summary>
		internal readonly IMatrixData mdata;

		/// <summary>
		/// One row per plotted point; cell values come from the GetRowData callback picked in the
		/// constructor.
		/// </summary>
		internal readonly VirtualDataTable2 pointsTable;

		internal readonly DataTable2 correlationsTable;
		public readonly DataTable2 polygonSummaryTable;
		/// <summary>
		/// Read by GetNextAvailablePolygonName; AddPolygon and DeletePolygon here leave it
		/// unchanged.
		/// </summary>
		internal readonly HashSet<string> polygonNames;
		/// <summary>
		/// One detail table per polygon, parallel by index to the rows of polygonSummaryTable;
		/// AddPolygon and DeletePolygon change both together.
		/// </summary>
		public readonly List<DataTable2> polygonTables;
		internal readonly DataTable2 equationsTable;
		/// <summary>
		/// Parallel by index to the rows of equationsTable; AddEquation, DeleteEquation and
		/// SetEquation keep the two aligned.
		/// </summary>
		internal readonly List<Function> equations;

		/// <summary>
		/// Positions of the style columns in pointsTable, set by whichever points-table Init method
		/// the constructor runs.
		/// </summary>
		internal int colorIndex;
		internal int typeIndex;
		internal int sizeIndex;
		internal int linesizeIndex;
		internal int linecolorIndex;
		internal int linetypeIndex;
		internal int showLabelIndex;

		/// <summary>
		/// Positions in polygonSummaryTable, set by InitPolygonSummaryTable and used by
		/// GetPolygonProperties.
		/// </summary>
		internal int polygonNameIndex;
		internal int polygonLineColorIndex;
		internal int polygonLineWidthIndex;
		internal int polygonLineStyleIndex;
		internal int polygonSymbolColorIndex;
		internal int polygonSymbolTypeIndex;
		internal int polygonSymbolSizeIndex;
		internal int polygonHorizErrIndex;
		internal int polygonVertErrIndex;
		internal int polygonErrLineWidthIndex;
		internal int polygonErrSizeIndex;

		/// <summary>
		/// Positions in equationsTable, set by InitEquationsTable and used by
		/// GetEquationProperties.
		/// </summary>
		internal int equationNameIndex;
		internal int equationColorIndex;
		internal int equationWidthIndex;
		internal int equationStyleIndex;
		internal int equationMinXIndex;
		internal int equationMaxXIndex;
		internal int equationInverseIndex;

		/// <summary>
		/// True puts matrix columns on the points table, false puts matrix rows there; it also
		/// decides how GetCol, GetCol1 and GetNumColName split an index.
		/// </summary>
		internal readonly bool rows;
		/// <summary>
		/// String column that names expression rows; a negative value makes the name helpers
		/// generate "Row n" instead.
		/// </summary>
		internal int rowNameIndex;
		internal int[] precalcCorrInds;

		/// <summary>
		/// Points-table position of each matrix annotation, in the matrix's own order, so the i-th
		/// matrix column maps to stringColIndices[i] and so on.
		/// </summary>
		internal int[] stringColIndices;
		int[] catColIndices;
		internal int[] numColIndices;
		/// <summary>
		/// Filled only in the column orientation, where the expression columns also appear in the
		/// points table.
		/// </summary>
		internal int[] exColIndices;

		internal readonly Dictionary<Tuple<int, int>, float[]> correlationCache = new Dictionary<Tuple<int, int>, float[]>();

		/// <summary>
		/// Series names in the same order as the combined index used by GetCol1 and GetNumColName.
		/// </summary>
		internal string[] dataColumnNames;

		internal INameInfo labelNameInfo;
		public string[] labelColumNames;
		#endregion

		#region Auto properties

		public string Heading { get; }
		#endregion

		public ProliferationResult(IMatrixData mdata, bool rows, int rowNameIndex, int[] precalcCorrInds) {

			// AltName is used only when it is non-null and differs from Name. For example, Name
			// "A" with AltName "B" gives "B: Kinetics", and AltName null or "A" gives "A:
			// Kinetics".
			Heading = mdata.AltName != null ? (mdata.AltName != mdata.Name ? mdata.AltName + ": Kinetics" : (mdata.Name + ": Kinetics")) : (mdata.Name + ": Kinetics");
			this.mdata = mdata;
			this.rowNameIndex = rowNameIndex;
			this.rows = rows;
			this.precalcCorrInds = precalcCorrInds;

			// The table must exist first, because its Init method fills the index fields that the
			// GetRowData callbacks read.
			pointsTable = rows ? InitPointsTableRows() : InitPointsTableColumns();
			if (rows)
				pointsTable.GetRowData = GetRowDataRows;
			else
				pointsTable.GetRowData = GetRowDataColumns;
			// GetRowData is already assigned when FillPersistentData is called.
			pointsTable.FillPersistentData();
			polygonSummaryTable = InitPolygonSummaryTable();
			correlationsTable = InitCorrelationsTable();

			polygonNames = new HashSet<string>();
			polygonTables = new List<DataTable2>();

			equationsTable = InitEquationsTable();
			equations = new List<Function>();

			// Rows orientation: expression row names, then numeric row names. Columns orientation:
			// expression, numeric and multi-numeric column names, matching GetCol1's index order.
			dataColumnNames = rows
				? ArrayUtils.Concat(GetExpressionRowNames(), mdata.NumericRowNames)
				: ArrayUtils.Concat(ArrayUtils.Concat(mdata.ColumnNames, mdata.NumericColumnNames), mdata.MultiNumericColumnNames);

			// Label info describes whatever the points are, so matrix columns when rows is true
			// and matrix rows otherwise.
			labelNameInfo = !rows ? (INameInfo)new RowNameInfo(mdata) : new ColumnNameInfo(mdata);
			labelColumNames = rows ? ArrayUtils.Concat(new[] { "Names" }, mdata.CategoryRowNames) : ArrayUtils.Concat(mdata.StringColumnNames, mdata.CategoryColumnNames);
			// Picks the first label column whose lowercased name starts with "gene name". If there
			// is none, FindIndex returns -1 and Math.Max turns it into 0. For example, columns
			// {"Names", "Gene names"} give 1, and {"Names", "Type"} give 0.
			labelNameInfo.NameColumnIndex = Math.Max(0, labelColumNames.ToList().FindIndex(col => col.ToLower().StartsWith("gene name")));
		}

		/// <summary>
		/// Builds an empty equations table and caches its column positions; "Description" gets no
		/// cached index.
		/// </summary>
		private DataTable2 InitEquationsTable() {
			DataTable2 table = new DataTable2("Table", "");
			table.AddColumn("Equation", 70, ColumnType.String, "");
			table.AddColumn("Description", 80, ColumnType.String, "");
			table.AddColumn("Line color", 70, ColumnType.Color, "");
			table.AddColumn("Line width", 70, ColumnType.Numeric, "");
			table.AddColumn("Line style", 70, ColumnType.Enum, "");
			table.AddColumn("Min. x", 70, ColumnType.Double, "");
			table.AddColumn("Max. x", 70, ColumnType.Double, "");
			table.AddColumn("Inverse function", 90, ColumnType.Boolean, "");
			equationNameIndex = table.GetColumnIndex("Equation");
			equationColorIndex = table.GetColumnIndex("Line color");
			equationWidthIndex = table.GetColumnIndex("Line width");
			equationStyleIndex = table.GetColumnIndex("Line style");
			equationMinXIndex = table.GetColumnIndex("Min. x");
			equationMaxXIndex = table.GetColumnIndex("Max. x");
			equationInverseIndex = table.GetColumnIndex("Inverse function");
			return table;
		}

		/// <summary>
		/// Builds an empty polygon style table with one row per polygon and caches each column
		/// position.
		/// </summary>
		private DataTable2 InitPolygonSummaryTable() {
			DataTable2 table = new DataTable2("Table", "");
			table.AddColumn("Name", 70, ColumnType.String, "");
			table.AddColumn("Line color", 50, ColumnType.Color, "");
			table.AddColumn("Line width", 50, ColumnType.Numeric, "");
			table.AddColumn("Line style", 50, ColumnType.Enum, "");
			table.AddColumn("Symbol color", 60, ColumnType.Color, "");
			// The stored cell value is an index into SymbolType.allSymbols. It is drawn at size
			// 13, offset (9, 11) in the cell, in white when the row is selected and black
			// otherwise.
			table.AddColumn("Symbol type", 60, ColumnType.Numeric, "", (g1, selected, o, width, x1, y1) => {
				IGraphics g = g1;
				int index = (int)o;
				SymbolType type = SymbolType.allSymbols[index];
				if (selected) type.Draw(13, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
				else type.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
			});
			table.AddColumn("Symbol size", 60, ColumnType.Numeric, "");
			table.AddColumn("Show horiz. errors", 76, ColumnType.Boolean, "");
			table.AddColumn("Show vert. errors", 70, ColumnType.Boolean, "");
			table.AddColumn("Error bar line width", 70, ColumnType.Numeric, "");
			table.AddColumn("Error bar size", 60, ColumnType.Numeric, "");
			polygonNameIndex = table.GetColumnIndex("Name");
			polygonLineColorIndex = table.GetColumnIndex("Line color");
			polygonLineWidthIndex = table.GetColumnIndex("Line width");
			polygonLineStyleIndex = table.GetColumnIndex("Line style");
			polygonSymbolColorIndex = table.GetColumnIndex("Symbol color");
			polygonSymbolTypeIndex = table.GetColumnIndex("Symbol type");
			polygonSymbolSizeIndex = table.GetColumnIndex("Symbol size");
			polygonHorizErrIndex = table.GetColumnIndex("Show horiz. errors");
			polygonVertErrIndex = table.GetColumnIndex("Show vert. errors");
			polygonErrLineWidthIndex = table.GetColumnIndex("Error bar line width");
			polygonErrSizeIndex = table.GetColumnIndex("Error bar size");
			return table;
		}

		/// <summary>
		/// Appends a default row for the identity function "x" together with its parsed Function,
		/// so the table and the list keep the same length. NaN for Min. x and Max. x leaves the
		/// range unset.
		/// </summary>
		internal void AddEquation() {
			DataRow2 row = equationsTable.NewRow();
			row["Equation"] = "x";
			row["Description"] = "";
			row["Line color"] = Color2.Black;
			row["Line width"] = 1;
			row["Line style"] = 0;
			row["Min. x"] = double.NaN;
			row["Max. x"] = double.NaN;
			row["Inverse function"] = false;
			equationsTable.AddRow(row);
			Function f = Function.CreateFromString("x", "x", out _);
			equations.Add(f);
		}

		/// <summary>
		/// Returns the first "polygonN" not in polygonNames, counting from 1, so gaps are reused.
		/// With {polygon1, polygon3} it returns polygon2; with an empty set it returns polygon1.
		/// </summary>
		public string GetNextAvailablePolygonName() {
			int number = 1;
			while (true) {
				string name = "polygon" + number;
				if (!polygonNames.Contains(name))
					return name;

				number++;
			}
		}

		/// <summary>
		/// Adds a styled summary row (black line, symbol type index 9, size 5, both error bars
		/// shown) and the matching detail table at the same index.
		/// </summary>
		public void AddPolygon(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp, double[] yErrDown, string[] labels, string name) {
			DataRow2 row = polygonSummaryTable.NewRow();
			row["Name"] = name;
			row["Line color"] = Color2.Black;
			row["Line width"] = 1;
			row["Line style"] = 0;
			row["Symbol color"] = Color2.Black;
			row["Symbol type"] = 9;
			row["Symbol size"] = 5;
			row["Show horiz. errors"] = true;
			row["Show vert. errors"] = true;
			row["Error bar line width"] = 1;
			row["Error bar size"] = 5;
			polygonSummaryTable.AddRow(row);
			polygonTables.Add(CreateNewPolygonDetailTable(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels));
		}

		/// <summary>
		/// Writes one row per element of x, so every other list must have at least x.Count items.
		/// </summary>
		private static DataTable2 CreateNewPolygonDetailTable(IList<double> x, IList<double> xErrUp, IList<double> xErrDown, IList<double> y, 
			IList<double> yErrUp, IList<double> yErrDown, IList<string> labels) {
			DataTable2 table = new DataTable2("Table", "");
			table.AddColumn("x", 70, ColumnType.Double, "");
			table.AddColumn("y", 70, ColumnType.Double, "");
			table.AddColumn("x err up", 70, ColumnType.Double, "");
			table.AddColumn("x err down", 70, ColumnType.Double, "");
			table.AddColumn("y err up", 70, ColumnType.Double, "");
			table.AddColumn("y err down", 70, ColumnType.Double, "");
			table.AddColumn("labels", 70, ColumnType.String, "");

			for (int i = 0; i < x.Count; i++) {
				DataRow2 row = table.NewRow();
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

		/// <summary>
		/// Two columns, value and type text; nothing in this class adds rows to it.
		/// </summary>
		private static DataTable2 InitCorrelationsTable() {
			DataTable2 table = new DataTable2("Table", "");
			table.AddColumn("Value", 80, ColumnType.Double, "");
			table.AddColumn("Type", 210, ColumnType.String, "");
			return table;
		}

		/// <summary>
		/// Only used when rows is true, so the row count resolves to mdata.ColumnCount, one row per
		/// matrix column. The style columns come first, then Name, then category rows and numeric
		/// rows.
		/// </summary>
		private VirtualDataTable2 InitPointsTableRows() {
			VirtualDataTable2 pointTable = new VirtualDataTable2("Table", "", rows ? mdata.ColumnCount : mdata.RowCount);
			pointTable.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
			pointTable.AddColumn("Symbol type", 60, ColumnType.Numeric, "", (g1, selected, o, width, x1, y1) => {
				IGraphics g = g1;
				int index = (int)o;
				SymbolType type = SymbolType.allSymbols[index];
				// Selected symbols keep a black outline and get a white fill.
				if (selected) type.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.White);
				else type.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
			}, true);
			pointTable.AddColumn("Symbol size", 60, ColumnType.Numeric, "", true);
			// Stored as text; GetPointProperties treats only "+" as showing the label.
			pointTable.AddColumn("Show label", 50, ColumnType.String, "", true);
			pointTable.AddColumn("Name", 70, ColumnType.String, "");

			foreach (string name in mdata.CategoryRowNames)
				pointTable.AddColumn(name, 70, ColumnType.String, "");
			foreach (string name in mdata.NumericRowNames)
				pointTable.AddColumn(name, 70, ColumnType.Double, "");
			colorIndex = pointTable.GetColumnIndex("Symbol color");
			typeIndex = pointTable.GetColumnIndex("Symbol type");
			sizeIndex = pointTable.GetColumnIndex("Symbol size");
			showLabelIndex = pointTable.GetColumnIndex("Show label");
			// This orientation has a single string column, the generated Name column.
			stringColIndices = new int[1];
			stringColIndices[0] = pointTable.GetColumnIndex("Name");
			catColIndices = new int[mdata.CategoryRowCount];
			for (int i4 = 0; i4 < catColIndices.Length; i4++)
				catColIndices[i4] = pointTable.GetColumnIndex(mdata.CategoryRowNames[i4]);
			numColIndices = new int[mdata.NumericRowCount];
			for (int i2 = 0; i2 < numColIndices.Length; i2++)
				numColIndices[i2] = pointTable.GetColumnIndex(mdata.NumericRowNames[i2]);
			return pointTable;
		}

		/// <summary>
		/// rowInd is a matrix column index. Category values of that column are joined with ";", and
		/// numeric rows contribute their value at that column.
		/// </summary>
		public object[] GetRowDataRows(int rowInd) {
			DataRow2 row = pointsTable.NewRow();
			row["Name"] = mdata.ColumnNames[rowInd];
			row[colorIndex] = Color2.DarkGray;
			row[typeIndex] = 1;
			row[sizeIndex] = 4;
			row[showLabelIndex] = "";
			for (int i = 0; i < mdata.CategoryRowCount; i++)
				row[catColIndices[i]] = StringUtils.Concat(";", mdata.GetCategoryRowAt(i)[rowInd]);
			for (int i = 0; i < mdata.NumericRowCount; i++)
				row[numColIndices[i]] = mdata.NumericRows[i][rowInd];
			// The default styles are dark gray, type index 1 and size 4, with no label.
			return row.ItemArray;
		}

		/// <summary>
		/// Matrix rows become points. String, category and numeric annotation columns follow the
		/// style columns, and every expression column is appended last as a double.
		/// </summary>
		private VirtualDataTable2 InitPointsTableColumns() {
			VirtualDataTable2 pointTable = new VirtualDataTable2("Table", "", mdata.RowCount);
			pointTable.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
			pointTable.AddColumn("Symbol type", 60, ColumnType.Numeric, "", (g1, selected, o, width, x1, y1) => {
				IGraphics g = g1;
				int index = (int)o;
				SymbolType type = SymbolType.allSymbols[index];
				if (selected) type.Draw(13, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
				else type.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
			}, true);
			pointTable.AddColumn("Symbol size", 60, ColumnType.Numeric, "", true);
			pointTable.AddColumn("Show label", 50, ColumnType.String, "", true);
			foreach (string name in mdata.StringColumnNames)
				pointTable.AddColumn(name, 70, ColumnType.String, "");
			foreach (string name in mdata.CategoryColumnNames)
				pointTable.AddColumn(name, 70, ColumnType.String, "");
			foreach (string name in mdata.NumericColumnNames)
				pointTable.AddColumn(name, 70, ColumnType.Double, "");
			foreach (string name in mdata.ColumnNames)
				pointTable.AddColumn(name, 70, ColumnType.Double, "");
			colorIndex = pointTable.GetColumnIndex("Symbol color");
			typeIndex = pointTable.GetColumnIndex("Symbol type");
			sizeIndex = pointTable.GetColumnIndex("Symbol size");
			showLabelIndex = pointTable.GetColumnIndex("Show label");

			stringColIndices = new int[mdata.StringColumnNames.Count];
			for (int i = 0; i < stringColIndices.Length; i++)
				stringColIndices[i] = pointTable.GetColumnIndex(mdata.StringColumnNames[i]);
			catColIndices = new int[mdata.CategoryColumnNames.Count];
			for (int i = 0; i < catColIndices.Length; i++)
				catColIndices[i] = pointTable.GetColumnIndex(mdata.CategoryColumnNames[i]);
			numColIndices = new int[mdata.NumericColumnNames.Count];
			for (int i = 0; i < numColIndices.Length; i++)
				numColIndices[i] = pointTable.GetColumnIndex(mdata.NumericColumnNames[i]);
			exColIndices = new int[mdata.ColumnNames.Count];
			for (int i = 0; i < exColIndices.Length; i++)
				exColIndices[i] = pointTable.GetColumnIndex(mdata.ColumnNames[i]);
			return pointTable;
		}

		/// <summary>
		/// Fills one row for matrix row rowInd through the cached index arrays; the expression
		/// values come last.
		/// </summary>
		public object[] GetRowDataColumns(int rowInd) {
			DataRow2 row = pointsTable.NewRow();
			for (int i = 0; i < mdata.StringColumnCount; i++)
				row[stringColIndices[i]] = mdata.StringColumns[i][rowInd];
			row[colorIndex] = Color2.DarkGray;
			row[typeIndex] = 1;
			row[sizeIndex] = 4;
			row[showLabelIndex] = "";
			for (int i = 0; i < mdata.CategoryColumnCount; i++)
				row[catColIndices[i]] = StringUtils.Concat(";", mdata.GetCategoryColumnEntryAt(i, rowInd));
			for (int i = 0; i < mdata.NumericColumnCount; i++)
				row[numColIndices[i]] = mdata.NumericColumns[i][rowInd];
			var expr = mdata.Values;
			for (var i = 0; i < mdata.ColumnCount; i++)
				row[exColIndices[i]] = expr.Get(rowInd, i);
			return row.ItemArray;
		}

		/// <summary>
		/// Maps a combined series index to values. With rows true, indexes below RowCount copy one
		/// expression row, and the rest select a numeric row. With rows false, take 10 columns and
		/// 3 numeric columns: index 4 is expression column 4, index 12 is numeric column 2, and
		/// index 13 is multi-numeric column 0. A negative index gives null.
		/// </summary>
		internal KineticsValues GetCol1(int index) {
			if (index < 0)
				return null;
			if (rows) {
				if (index < mdata.RowCount) {
					var expr = mdata.Values;
					var r = new double[mdata.ColumnCount];
					for (var i = 0; i < r.Length; i++)
						r[i] = expr.Get(index, i);
					return new KineticsValues(r);
				}
				index -= mdata.RowCount;
				return new KineticsValues(mdata.NumericRows[index]);
			}
			if (index < mdata.ColumnCount) {
				var expr = mdata.Values;
				var c = new double[mdata.RowCount];
				for (var i = 0; i < c.Length; i++)
					c[i] = expr.Get(i, index);
				return new KineticsValues(c);
			}
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount)
				return new KineticsValues(mdata.NumericColumns[index]);
			index -= mdata.NumericColumnCount;
			return new KineticsValues(mdata.MultiNumericColumns[index]);
		}

		/// <summary>
		/// Copies the given values one by one into a new array and wraps it for scatter plotting.
		/// </summary>
		internal ScatterPlotValues GetColColor(double[] index) {
			if (index.Length < 0)
				return null;

			double[] c = new double[index.Length];
			for (var i = 0; i < c.Length; i++) {
				c[i] = index[i];
			}
			return new ScatterPlotValues(c);
		}

		/// <summary>
		/// Uses the same index split as GetCol1 but returns plain arrays. Expression data is
		/// gathered into a new array. In the column orientation, an index past the numeric columns
		/// gives null.
		/// </summary>
		internal double[] GetCol(int index) {
			if (index < 0)
				return null;
			if (rows) {
				if (index < mdata.RowCount) {
					var expr = mdata.Values;
					var r = new double[mdata.ColumnCount];
					for (var i = 0; i < r.Length; i++)
						r[i] = expr.Get(index, i);
					return r;
				}
				index -= mdata.RowCount;
				return mdata.NumericRows[index];
			}
			if (index < mdata.ColumnCount) {
				var expr = mdata.Values;
				var c = new double[mdata.RowCount];
				for (var i = 0; i < c.Length; i++)
					c[i] = expr.Get(i, index);
				return c;
			}
			index -= mdata.ColumnCount;
			return index < mdata.NumericColumnCount ? mdata.NumericColumns[index] : null;
		}


		/// <summary>
		/// Reads one summary row back into a properties object. The casts need the boxed types
		/// written by AddPolygon, for example int for widths and sizes and bool for the error
		/// flags. The style index is turned into a dash style.
		/// </summary>
		internal ProliferationPolygonProperties GetPolygonProperties(int index) {
			Color2 lineColor = (Color2)polygonSummaryTable.GetEntry(index, polygonLineColorIndex);
			int lineWidth = (int)polygonSummaryTable.GetEntry(index, polygonLineWidthIndex);
			int lineStyle = (int)polygonSummaryTable.GetEntry(index, polygonLineStyleIndex);
			Color2 symbolColor = (Color2)polygonSummaryTable.GetEntry(index, polygonSymbolColorIndex);
			int symbolType = (int)polygonSummaryTable.GetEntry(index, polygonSymbolTypeIndex);
			int symbolSize = (int)polygonSummaryTable.GetEntry(index, polygonSymbolSizeIndex);
			bool horizErr = (bool)polygonSummaryTable.GetEntry(index, polygonHorizErrIndex);
			bool vertErr = (bool)polygonSummaryTable.GetEntry(index, polygonVertErrIndex);
			int errLineSize = (int)polygonSummaryTable.GetEntry(index, polygonErrLineWidthIndex);
			int errLineThickness = (int)polygonSummaryTable.GetEntry(index, polygonErrSizeIndex);
			return new ProliferationPolygonProperties(lineColor, lineWidth, DashStyles.DashStyleFromIndex(lineStyle), symbolColor,
				symbolSize, symbolType, horizErr, vertErr, errLineSize, errLineThickness);
		}

		/// <summary>
		/// The casts need the types written by AddEquation: int for width and style, and double for
		/// the range, which may be NaN.
		/// </summary>
		internal ProliferationEquationProperties GetEquationProperties(int index) {
			Color2 color = (Color2)equationsTable.GetEntry(index, equationColorIndex);
			int width = (int)equationsTable.GetEntry(index, equationWidthIndex);
			int style = (int)equationsTable.GetEntry(index, equationStyleIndex);
			double minx = (double)equationsTable.GetEntry(index, equationMinXIndex);
			double maxx = (double)equationsTable.GetEntry(index, equationMaxXIndex);
			bool inverse = (bool)equationsTable.GetEntry(index, equationInverseIndex);
			return new ProliferationEquationProperties(color, width, DashStyles.DashStyleFromIndex(style), minx, maxx, inverse);
		}

		/// <summary>
		/// The index is shared with the equationsTable rows.
		/// </summary>
		internal Function GetEquation(int index) {
			return equations[index];
		}

		/// <summary>
		/// Reads the detail table by position. Columns 0 to 5 must stay in the order x, y, x err
		/// up, x err down, y err up, y err down, as created in CreateNewPolygonDetailTable; labels
		/// are not read.
		/// </summary>
		internal ProliferationPolygonData GetPolygon(int index) {
			ITableModel table = polygonTables[index];
			double[] x = new double[table.RowCount];
			double[] xErrUp = new double[table.RowCount];
			double[] xErrDown = new double[table.RowCount];
			double[] y = new double[table.RowCount];
			double[] yErrUp = new double[table.RowCount];
			double[] yErrDown = new double[table.RowCount];
			for (int i = 0; i < x.Length; i++) {
				x[i] = (double)table.GetEntry(i, 0);
				y[i] = (double)table.GetEntry(i, 1);
				xErrUp[i] = (double)table.GetEntry(i, 2);
				xErrDown[i] = (double)table.GetEntry(i, 3);
				yErrUp[i] = (double)table.GetEntry(i, 4);
				yErrDown[i] = (double)table.GetEntry(i, 5);
			}
			return new ProliferationPolygonData {x=x, y=y, xErrUp = xErrUp, xErrDown = xErrDown, yErrUp = yErrUp, yErrDown = yErrDown};
		}

		internal int GetPolygonCount() {
			return polygonTables.Count;
		}

		internal int GetEquationCount() {
			return equations.Count;
		}

		/// <summary>
		/// The cell must hold a string, and only an exact "+" counts as showing the label.
		/// </summary>
		internal SymbolProperties GetPointProperties(int index) {
			Color2 c = (Color2)pointsTable.GetEntry(index, colorIndex);
			int type = (int)pointsTable.GetEntry(index, typeIndex);
			int size = (int)pointsTable.GetEntry(index, sizeIndex);
			bool showLabel = ((string)pointsTable.GetEntry(index, showLabelIndex)).Equals("+");
			return new SymbolProperties(c, size, type, showLabel);
		}

		/// <summary>
		/// Builds the control around this result and passes it newMatrix; updateStatusLabel is not
		/// used.
		/// </summary>
		public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix) {
			return new ProliferationControl(this, newMatrix);
		}

		/// <summary>
		/// Replaces only the parsed Function; the matching equationsTable row is left as it is.
		/// </summary>
		public void SetEquation(Function function, int index) {
			equations[index] = function;
		}

		/// <summary>
		/// Removes the same index from both structures so that summary rows and detail tables stay
		/// aligned.
		/// </summary>
		public void DeletePolygon(int index) {
			polygonSummaryTable.RemoveRow(index);
			polygonTables.RemoveAt(index);
		}

		public void DeleteEquation(int index) {
			equationsTable.RemoveRow(index);
			equations.RemoveAt(index);
		}

		/// <summary>
		/// With no name column, names are generated one-based; for example, 3 rows give "Row 1",
		/// "Row 2" and "Row 3".
		/// </summary>
		internal IList<string> GetExpressionRowNames() {
			if (rowNameIndex < 0) {
				string[] n = new string[mdata.RowCount];
				for (int i = 0; i < n.Length; i++)
					n[i] = "Row " + (i + 1);
				return n;
			}
			return mdata.StringColumns[rowNameIndex];
		}

		internal string GetExpressionRowName(int i) {
			if (rowNameIndex < 0) {
				return "Row " + (i + 1);
			}
			return mdata.StringColumns[rowNameIndex][i];
		}

		/// <summary>
		/// Resolves a name with the same offsets as GetCol1. For example, with rows true, 5 rows
		/// and index 6, it returns NumericRowNames[1]. A negative index gives an empty string.
		/// </summary>
		public string GetNumColName(int i) {
			if (i < 0)
				return "";
			if (rows) {
				if (i < mdata.RowCount) {
					return GetExpressionRowName(i);
				}
				i -= mdata.RowCount;
				return mdata.NumericRowNames[i];
			}
			if (i < mdata.ColumnCount) {
				return mdata.ColumnNames[i];
			}
			i -= mdata.ColumnCount;
			if (i < mdata.NumericColumnCount)
				return mdata.NumericColumnNames[i];
			i -= mdata.NumericColumnCount;
			return mdata.MultiNumericColumnNames[i];
		}
	}
}
