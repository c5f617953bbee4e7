/*
 * Builds the data model behind a scatter plot of a matrix data set. Each plotted point is either a
 * matrix column (rows mode) or a matrix row. The constructor creates a virtual points table whose
 * cells are produced on demand by GetRowDataRows or GetRowDataColumns, plus editable tables for
 * polygons, equations and correlation values. Axes are chosen by one flat index that runs over
 * expression values first, then numeric annotations (and, in column mode, multi-numeric ones);
 * GetCol1, GetCol, GetNumColName and dataColumnNames all share that layout. Polygon and equation
 * style rows stay index-aligned with polygonTables and equations, and the Get…Properties methods
 * read them back through cached column positions.
 */
using BaseLibS.Calc;
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilsWf;

namespace PluginBase.Scatter{
	[Serializable]
	public class ScatterPlotResult: IAnalysisResult{
		internal readonly IMatrixData mdata;
		/// <summary>
		/// One row per plotted point; cells come from the GetRowData delegate assigned in the
		/// constructor rather than being stored up front.
		/// </summary>
		internal readonly VirtualDataTable2 pointsTable;
		internal readonly DataTable2 correlationsTable;
		public readonly DataTable2 polygonSummaryTable;
		/// <summary>
		/// Names consulted by GetNextAvailablePolygonName when it generates a new polygon name.
		/// </summary>
		internal readonly HashSet<string> polygonNames;
		/// <summary>
		/// One detail table per polygon, kept at the same index as that polygon's style row in
		/// polygonSummaryTable.
		/// </summary>
		public readonly List<DataTable2> polygonTables;
		internal readonly DataTable2 equationsTable;
		/// <summary>
		/// Parsed functions, one per equationsTable row and at the same index, so index i in either
		/// refers to the same equation.
		/// </summary>
		internal readonly List<Function> equations;
		internal readonly Dictionary<Tuple<int, int>, float[]> correlationCache = new Dictionary<Tuple<int, int>, float[]>();
		/// <summary>
		/// Flat axis index decoded by GetCol1, GetCol and GetNumColName; the constructor starts the
		/// axes at entries 0 and 1.
		/// </summary>
		internal int xindex;
		internal string Xlabel;
		internal int yindex;
		public bool checklogx;
		public bool checklogy;
		public int XminValueCheck;
		public int XmaxValueCheck;
		public int YminValueCheck;
		public int YmaxValueCheck;
		public double XMinValue;
		public double XMaxValue;
		public double YMinValue;
		public double YMaxValue;
		public int XAxisMode;
		internal int YAxisMode;
		internal string Ylabel;
		public int colorIndexchanged;
		public int colorIndexcheck;
		public int initcolor;
		public int graphIndexchanged;
		public int graphIndexcheck;
		internal int colorIndex;
		internal int typeIndex;
		internal int sizeIndex;
		internal int showLabelIndex;
		internal int polygonNameIndex;
		/// <summary>
		/// Column positions in polygonSummaryTable, filled in by InitPolygonSummaryTable so
		/// GetPolygonProperties can read cells by integer position.
		/// </summary>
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
		/// Column positions in equationsTable, filled in by InitEquationsTable for use by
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
		/// True when each point is a matrix column, so an axis runs along a matrix row; false when
		/// each point is a matrix row.
		/// </summary>
		internal readonly bool rows;
		/// <summary>
		/// String column holding expression row names in rows mode; a negative value makes
		/// GetExpressionRowName(s) synthesize "Row n" names.
		/// </summary>
		internal int rowNameIndex;
		internal int[] precalcCorrInds;
		/// <summary>
		/// Points-table positions of each annotation group, in the same order as the matching mdata
		/// name lists, so GetRowData can write group entry j into its own cell.
		/// </summary>
		internal int[] stringColIndices;
		int[] catColIndices;
		internal int[] numColIndices;
		internal int[] exColIndices;
		/// <summary>
		/// Axis names in flat-index order, matching what GetCol1 and GetNumColName decode.
		/// </summary>
		internal string[] dataColumnNames;
		internal INameInfo labelNameInfo;
		public string[] labelColumNames;

		public ScatterPlotResult(IMatrixData mdata, bool rows, int rowNameIndex, int[] precalcCorrInds){
			Heading = "Scatter Plot";
			this.mdata = mdata;
			this.rowNameIndex = rowNameIndex;
			this.rows = rows;
			this.precalcCorrInds = precalcCorrInds;
			// The layout is built before the delegate is attached because the Init methods set
			// colorIndex, catColIndices and the other positions the GetRowData methods write
			// through.
			pointsTable = rows ? InitPointsTableRows() : InitPointsTableColumns();
			if (rows){
				pointsTable.GetRowData = GetRowDataRows;
			}
			else{
				pointsTable.GetRowData = GetRowDataColumns;
			}

			xindex = 0;
			yindex = 1;
			XAxisMode = 1;
			YAxisMode = 1;
			XminValueCheck = 0;
			XmaxValueCheck = 0;
			YminValueCheck = 0;
			YmaxValueCheck = 0;
			colorIndexcheck = 0;
			initcolor = 0;
			graphIndexcheck = 0;
			checklogx = false;
			checklogy = false;
			pointsTable.FillPersistentData();
			polygonSummaryTable = InitPolygonSummaryTable();
			correlationsTable = InitCorrelationsTable();
			polygonNames = new HashSet<string>();
			polygonTables = new List<DataTable2>();
			equationsTable = InitEquationsTable();
			equations = new List<Function>();
			// Order follows the flat axis index: in column mode with 10 expression columns and 3
			// numeric columns, entry 12 is the third numeric column and entry 13 the first
			// multi-numeric column.
			dataColumnNames = rows
				? GetExpressionRowNames().Concat(mdata.NumericRowNames).ToArray()
				: mdata.ColumnNames.Concat(mdata.NumericColumnNames).Concat(mdata.MultiNumericColumnNames).ToArray();
			// Labels name the points, so rows mode, where points are matrix columns, uses column
			// name info and column mode uses row name info.
			labelNameInfo = !rows ? (INameInfo) new RowNameInfo(mdata) : new ColumnNameInfo(mdata);
			labelColumNames = rows
				? new[]{"Names"}.Concat(mdata.CategoryRowNames).ToArray()
				: mdata.StringColumnNames.Concat(mdata.CategoryColumnNames).ToArray();
			// Picks the first label column whose lower-cased name starts with "gene name"; when
			// none matches FindIndex gives -1 and Math.Max turns it into 0, the first label
			// column.
			labelNameInfo.NameColumnIndex = Math.Max(0, labelColumNames.ToList().FindIndex(col => col.ToLower().StartsWith("gene name")));
		}

		/// <summary>
		/// Defines the equation grid and caches the positions GetEquationProperties reads;
		/// Description gets no cached position since no method here reads it.
		/// </summary>
		private DataTable2 InitEquationsTable(){
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("Equation", 70, ColumnType.String, "");
			t.AddColumn("Description", 80, ColumnType.String, "");
			t.AddColumn("Line color", 70, ColumnType.Color, "");
			t.AddColumn("Line width", 70, ColumnType.Int, "");
			t.AddColumn("Line style", 70, ColumnType.Symbol, "");
			t.AddColumn("Min. x", 70, ColumnType.Double, "");
			t.AddColumn("Max. x", 70, ColumnType.Double, "");
			t.AddColumn("Inverse function", 90, ColumnType.Bool, "");
			equationNameIndex = t.GetColumnIndex("Equation");
			equationColorIndex = t.GetColumnIndex("Line color");
			equationWidthIndex = t.GetColumnIndex("Line width");
			equationStyleIndex = t.GetColumnIndex("Line style");
			equationMinXIndex = t.GetColumnIndex("Min. x");
			equationMaxXIndex = t.GetColumnIndex("Max. x");
			equationInverseIndex = t.GetColumnIndex("Inverse function");
			return t;
		}

		private DataTable2 InitPolygonSummaryTable(){
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("Name", 70, ColumnType.String, "");
			t.AddColumn("Line color", 50, ColumnType.Color, "");
			t.AddColumn("Line width", 50, ColumnType.Int, "");
			t.AddColumn("Line style", 50, ColumnType.Symbol, "");
			t.AddColumn("Symbol color", 60, ColumnType.Color, "");
			// Cell renderer for the symbol type: the cell's int value indexes
			// SymbolType.allSymbols, so it must be a valid index; the symbol is drawn at size 13
			// offset (9, 11) from the cell origin, white on a selected row and black otherwise.
			t.AddColumn("Symbol type", 60, ColumnType.Int, "", (g1, selected, o, width, x1, y1) =>{
				IGraphics g = g1;
				int index = (int) o;
				SymbolType s = SymbolType.allSymbols[index];
				if (selected){
					s.Draw(13f, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
				}
				else{
					s.Draw(13f, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
				}
			});
			t.AddColumn("Symbol size", 60, ColumnType.Int, "");
			t.AddColumn("Show horiz. errors", 76, ColumnType.Bool, "");
			t.AddColumn("Show vert. errors", 70, ColumnType.Bool, "");
			t.AddColumn("Error bar line width", 70, ColumnType.Int, "");
			t.AddColumn("Error bar size", 60, ColumnType.Int, "");
			polygonNameIndex = t.GetColumnIndex("Name");
			polygonLineColorIndex = t.GetColumnIndex("Line color");
			polygonLineWidthIndex = t.GetColumnIndex("Line width");
			polygonLineStyleIndex = t.GetColumnIndex("Line style");
			polygonSymbolColorIndex = t.GetColumnIndex("Symbol color");
			polygonSymbolTypeIndex = t.GetColumnIndex("Symbol type");
			polygonSymbolSizeIndex = t.GetColumnIndex("Symbol size");
			polygonHorizErrIndex = t.GetColumnIndex("Show horiz. errors");
			polygonVertErrIndex = t.GetColumnIndex("Show vert. errors");
			polygonErrLineWidthIndex = t.GetColumnIndex("Error bar line width");
			polygonErrSizeIndex = t.GetColumnIndex("Error bar size");
			return t;
		}

		/// <summary>
		/// Appends a default style row (black, width 1, style 0, NaN min and max x, not inverse)
		/// and the parsed function together, keeping equationsTable and equations aligned; the text
		/// is parsed with x as its variable.
		/// </summary>
		internal void AddEquation(string eq){
			DataRow2 r = equationsTable.NewRow();
			r["Equation"] = eq;
			r["Description"] = "";
			r["Line color"] = Color2.Black;
			r["Line width"] = 1;
			r["Line style"] = 0;
			r["Min. x"] = double.NaN;
			r["Max. x"] = double.NaN;
			r["Inverse function"] = false;
			equationsTable.AddRow(r);
			string message;
			Function rsq = Function.CreateFromString(eq, "x", out message);
			equations.Add(rsq);
		}

		/// <summary>
		/// Counts up from 1 and returns the first "polygonN" not in polygonNames; with polygon1 and
		/// polygon2 present it returns polygon3.
		/// </summary>
		public string GetNextAvailablePolygonName(){
			int i = 1;
			while (true){
				string name = "polygon" + i;
				if (!polygonNames.Contains(name)){
					return name;
				}
				i++;
			}
		}

		/// <summary>
		/// Every array must be at least as long as x, because the detail table reads each one at
		/// the indices of x.
		/// </summary>
		public void AddPolygon(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp,
			double[] yErrDown, string[] labels, string name){
			DataRow2 r = polygonSummaryTable.NewRow();
			r["Name"] = name;
			r["Line color"] = Color2.Black;
			r["Line width"] = 1;
			r["Line style"] = 0;
			r["Symbol color"] = Color2.Black;
			// Symbol type 9 is an index into SymbolType.allSymbols, as the renderer above
			// requires.
			r["Symbol type"] = 9;
			r["Symbol size"] = 5;
			r["Show horiz. errors"] = true;
			r["Show vert. errors"] = true;
			r["Error bar line width"] = 1;
			r["Error bar size"] = 5;
			// The summary row and the detail table are appended in the same call so a polygon's
			// index is the same in both collections.
			polygonSummaryTable.AddRow(r);
			polygonTables.Add(CreateNewPolygonDetailTable(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels));
		}

		/// <summary>
		/// Builds one row per x value with coordinates, separate up and down error bars and a
		/// label; the column order matters because GetPolygon reads columns 0 to 5 by position.
		/// </summary>
		static DataTable2 CreateNewPolygonDetailTable(IList<double> x, IList<double> xErrUp, IList<double> xErrDown,
			IList<double> y, IList<double> yErrUp, IList<double> yErrDown, IList<string> labels){
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("x", 70, ColumnType.Double, "");
			t.AddColumn("y", 70, ColumnType.Double, "");
			t.AddColumn("x err up", 70, ColumnType.Double, "");
			t.AddColumn("x err down", 70, ColumnType.Double, "");
			t.AddColumn("y err up", 70, ColumnType.Double, "");
			t.AddColumn("y err down", 70, ColumnType.Double, "");
			t.AddColumn("labels", 70, ColumnType.String, "");
			for (int i = 0; i < x.Count; i++){
				DataRow2 r = t.NewRow();
				r["x"] = x[i];
				r["x err up"] = xErrUp[i];
				r["x err down"] = xErrDown[i];
				r["x"] = x[i];
				r["y"] = y[i];
				r["y err up"] = yErrUp[i];
				r["y err down"] = yErrDown[i];
				r["labels"] = labels[i];
				t.AddRow(r);
			}
			return t;
		}

		/// <summary>
		/// Two columns: a numeric value and a text description of what it measures.
		/// </summary>
		static DataTable2 InitCorrelationsTable(){
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("Value", 80, ColumnType.Double, "");
			t.AddColumn("Type", 210, ColumnType.String, "");
			return t;
		}

		/// <summary>
		/// Layout for rows mode: four per-point style columns (the ones added with the trailing
		/// true argument), then Name, one text column per category row and one numeric column per
		/// numeric row.
		/// </summary>
		VirtualDataTable2 InitPointsTableRows(){
			VirtualDataTable2 t = new VirtualDataTable2("Table", "", rows ? mdata.ColumnCount : mdata.RowCount);
			t.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
			// Same symbol renderer as in the polygon summary table: the int cell value indexes
			// SymbolType.allSymbols.
			t.AddColumn("Symbol type", 60, ColumnType.Int, "", (g1, selected, o, width, x1, y1) =>{
				IGraphics g = g1;
				int index = (int) o;
				SymbolType s = SymbolType.allSymbols[index];
				if (selected){
					s.Draw(13f, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
				}
				else{
					s.Draw(13f, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
				}
			}, true);
			t.AddColumn("Symbol size", 60, ColumnType.Int, "", true);
			t.AddColumn("Show label", 50, ColumnType.String, "", true);
			t.AddColumn("Name", 70, ColumnType.String, "");
			foreach (string s in mdata.CategoryRowNames){
				t.AddColumn(s, 70, ColumnType.String, "");
			}

			foreach (string s in mdata.NumericRowNames){
				t.AddColumn(s, 70, ColumnType.Double, "");
			}

			Xlabel = t.GetColumnName(xindex);
			Ylabel = t.GetColumnName(yindex);
			colorIndex = t.GetColumnIndex("Symbol color");
			typeIndex = t.GetColumnIndex("Symbol type");
			sizeIndex = t.GetColumnIndex("Symbol size");
			showLabelIndex = t.GetColumnIndex("Show label");
			// Name is the only string column in this mode; its values come from the matrix column
			// names.
			stringColIndices = new[]{t.GetColumnIndex("Name")};
			catColIndices = new int[mdata.CategoryRowCount];
			for (int i = 0; i < catColIndices.Length; i++){
				catColIndices[i] = t.GetColumnIndex(mdata.CategoryRowNames[i]);
			}

			numColIndices = new int[mdata.NumericRowCount];
			for (int i = 0; i < numColIndices.Length; i++){
				numColIndices[i] = t.GetColumnIndex(mdata.NumericRowNames[i]);
			}

			return t;
		}

		/// <summary>
		/// Produces points-table row rowInd in rows mode, where that row is matrix column rowInd:
		/// its name, default style (dark gray, symbol 1, size 4, empty label flag), each category
		/// row's values joined with ";" and each numeric row's value. A category cell holding "a"
		/// and "b" becomes "a;b".
		/// </summary>
		public object[] GetRowDataRows(int rowInd){
			DataRow2 p = pointsTable.NewRow();
			p["Name"] = mdata.ColumnNames[rowInd];
			p[colorIndex] = Color2.DarkGray;
			p[typeIndex] = 1;
			p[sizeIndex] = 4;
			p[showLabelIndex] = "";
			for (int j = 0; j < mdata.CategoryRowCount; j++){
				p[catColIndices[j]] = StringUtils.Concat(";", mdata.GetCategoryRowAt(j)[rowInd]);
			}

			for (int j = 0; j < mdata.NumericRowCount; j++){
				p[numColIndices[j]] = mdata.NumericRows[j][rowInd];
			}

			return p.ItemArray;
		}

		/// <summary>
		/// Layout for column mode: the four style columns, then string, category and numeric
		/// annotation columns, and the expression columns last, one per matrix column.
		/// </summary>
		VirtualDataTable2 InitPointsTableColumns(){
			VirtualDataTable2 t = new VirtualDataTable2("Table", "", mdata.RowCount);
			t.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
			t.AddColumn("Symbol type", 60, ColumnType.Int, "", (g1, selected, o, width, x1, y1) =>{
				IGraphics g = g1;
				int index = (int) o;
				SymbolType s = SymbolType.allSymbols[index];
				if (selected){
					s.Draw(13f, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
				}
				else{
					s.Draw(13f, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
				}
			}, true);
			t.AddColumn("Symbol size", 60, ColumnType.Int, "", true);
			t.AddColumn("Show label", 50, ColumnType.String, "", true);
			foreach (string s in mdata.StringColumnNames){
				t.AddColumn(s, 70, ColumnType.String, "");
			}

			foreach (string s in mdata.CategoryColumnNames){
				t.AddColumn(s, 70, ColumnType.String, "");
			}

			foreach (string s in mdata.NumericColumnNames){
				t.AddColumn(s, 70, ColumnType.Double, "");
			}

			foreach (string s in mdata.ColumnNames){
				t.AddColumn(s, 70, ColumnType.Double, "");
			}

			colorIndex = t.GetColumnIndex("Symbol color");
			typeIndex = t.GetColumnIndex("Symbol type");
			sizeIndex = t.GetColumnIndex("Symbol size");
			showLabelIndex = t.GetColumnIndex("Show label");
			stringColIndices = new int[mdata.StringColumnNames.Count];
			for (int i = 0; i < stringColIndices.Length; i++){
				stringColIndices[i] = t.GetColumnIndex(mdata.StringColumnNames[i]);
			}

			catColIndices = new int[mdata.CategoryColumnNames.Count];
			for (int i = 0; i < catColIndices.Length; i++){
				catColIndices[i] = t.GetColumnIndex(mdata.CategoryColumnNames[i]);
			}

			numColIndices = new int[mdata.NumericColumnNames.Count];
			for (int i = 0; i < numColIndices.Length; i++){
				numColIndices[i] = t.GetColumnIndex(mdata.NumericColumnNames[i]);
			}

			exColIndices = new int[mdata.ColumnNames.Count];
			for (int i = 0; i < exColIndices.Length; i++){
				exColIndices[i] = t.GetColumnIndex(mdata.ColumnNames[i]);
			}

			return t;
		}

		/// <summary>
		/// Produces points-table row rowInd in column mode, where that row is matrix row rowInd,
		/// writing each annotation group through its cached positions and giving the same default
		/// style as GetRowDataRows.
		/// </summary>
		public object[] GetRowDataColumns(int rowInd){
			DataRow2 p = pointsTable.NewRow();
			for (int j = 0; j < mdata.StringColumnCount; j++){
				p[stringColIndices[j]] = mdata.StringColumns[j][rowInd];
			}

			p[colorIndex] = Color2.DarkGray;
			p[typeIndex] = 1;
			p[sizeIndex] = 4;
			p[showLabelIndex] = "";
			for (int j = 0; j < mdata.CategoryColumnCount; j++){
				p[catColIndices[j]] = StringUtils.Concat(";", mdata.GetCategoryColumnEntryAt(j, rowInd));
			}

			for (int j = 0; j < mdata.NumericColumnCount; j++){
				p[numColIndices[j]] = mdata.NumericColumns[j][rowInd];
			}

			// Expression values go into the columns added last, one per matrix column.
			MatrixIndexer m = mdata.Values;
			for (int j = 0; j < mdata.ColumnCount; j++){
				p[exColIndices[j]] = m.Get(rowInd, j);
			}

			return p.ItemArray;
		}

		/// <summary>
		/// Decodes a flat axis index into values; a negative index means no axis and yields null.
		/// In rows mode, an index below RowCount copies that matrix row across all columns and a
		/// larger one picks numeric row index − RowCount. In column mode the ranges are expression
		/// columns, numeric columns, then multi-numeric columns: with 10 columns and 3 numeric
		/// columns, index 11 gives numeric column 1 and index 14 gives multi-numeric column 1.
		/// </summary>
		internal ScatterPlotValues GetCol1(int index){
			if (index < 0) return null;
			if (rows){
				if (index < mdata.RowCount){
					double[] colp = new double[mdata.ColumnCount];
					for (int i = 0; i < colp.Length; i++){
						colp[i] = mdata.Values.Get(index, i);
					}
					return new ScatterPlotValues(colp);
				}
				index -= mdata.RowCount;
				return new ScatterPlotValues(mdata.NumericRows[index]);
			}
			if (index < mdata.ColumnCount){
				double[] colp = new double[mdata.RowCount];
				for (int i = 0; i < colp.Length; i++){
					colp[i] = mdata.Values.Get(i, index);
				}
				return new ScatterPlotValues(colp);
			}
			index -= mdata.ColumnCount;
			if (index < mdata.NumericColumnCount){
				return new ScatterPlotValues(mdata.NumericColumns[index]);
			}
			index -= mdata.NumericColumnCount;
			return new ScatterPlotValues(mdata.MultiNumericColumns[index]);
		}

		internal ScatterPlotValues GetColColor(double[] index){
			if (index.Length < 0) return null;

			// Copies into a new array so the returned ScatterPlotValues does not hold the caller's
			// array.
			var t = new double[index.Length];
			for (int i = 0; i < t.Length; i++){
				t[i] = index[i];
			}

			return new ScatterPlotValues(t);
		}

		/// <summary>
		/// Same index layout as GetCol1 but returns plain arrays; expression values are gathered
		/// into a new array, and in column mode an index past the numeric columns returns null
		/// rather than reaching multi-numeric columns.
		/// </summary>
		internal double[] GetCol(int index){
			if (index < 0) return null;
			if (rows){
				if (index < mdata.RowCount){
					double[] axisp = new double[mdata.ColumnCount];
					for (int i = 0; i < axisp.Length; i++){
						axisp[i] = mdata.Values.Get(index, i);
					}
					return axisp;
				}
				index -= mdata.RowCount;
				return mdata.NumericRows[index];
			}
			if (index < mdata.ColumnCount){
				double[] axisp = new double[mdata.RowCount];
				for (int i = 0; i < axisp.Length; i++){
					axisp[i] = mdata.Values.Get(i, index);
				}
				return axisp;
			}
			index -= mdata.ColumnCount;
			return index < mdata.NumericColumnCount ? mdata.NumericColumns[index] : null;
		}

		/// <summary>
		/// Reads polygon index's style row back, casting each cell to the type AddPolygon stored
		/// there, and turns the stored line style number into a dash style with
		/// DashStyles.DashStyleFromIndex.
		/// </summary>
		internal PolygonProperties GetPolygonProperties(int index){
			Color2 lineColor = (Color2) polygonSummaryTable.GetEntry(index, polygonLineColorIndex);
			int lineWidth = (int) polygonSummaryTable.GetEntry(index, polygonLineWidthIndex);
			int lineStyle = (int) polygonSummaryTable.GetEntry(index, polygonLineStyleIndex);
			Color2 symbolColor = (Color2) polygonSummaryTable.GetEntry(index, polygonSymbolColorIndex);
			int symbolType = (int) polygonSummaryTable.GetEntry(index, polygonSymbolTypeIndex);
			int symbolSize = (int) polygonSummaryTable.GetEntry(index, polygonSymbolSizeIndex);
			bool horizErr = (bool) polygonSummaryTable.GetEntry(index, polygonHorizErrIndex);
			bool vertErr = (bool) polygonSummaryTable.GetEntry(index, polygonVertErrIndex);
			int errLineWidth = (int) polygonSummaryTable.GetEntry(index, polygonErrLineWidthIndex);
			int errSize = (int) polygonSummaryTable.GetEntry(index, polygonErrSizeIndex);
			return new PolygonProperties(lineColor, lineWidth, DashStyles.DashStyleFromIndex(lineStyle), symbolColor, symbolSize, symbolType, horizErr,
				vertErr, errLineWidth, errSize);
		}

		/// <summary>
		/// Reads equation index's style row back; min and max x are NaN unless edited, since
		/// AddEquation writes NaN.
		/// </summary>
		internal EquationProperties GetEquationProperties(int index){
			Color2 lineColor = (Color2) equationsTable.GetEntry(index, equationColorIndex);
			int lineWidth = (int) equationsTable.GetEntry(index, equationWidthIndex);
			int lineStyle = (int) equationsTable.GetEntry(index, equationStyleIndex);
			double minX = (double) equationsTable.GetEntry(index, equationMinXIndex);
			double maxX = (double) equationsTable.GetEntry(index, equationMaxXIndex);
			bool inverse = (bool) equationsTable.GetEntry(index, equationInverseIndex);
			return new EquationProperties(lineColor, lineWidth, DashStyles.DashStyleFromIndex(lineStyle), minX, maxX, inverse);
		}

		internal Function GetEquation(int index){
			return equations[index];
		}

		/// <summary>
		/// Reads the first six detail columns by position, in the order CreateNewPolygonDetailTable
		/// added them; the labels column is not read here.
		/// </summary>
		internal PolygonData GetPolygon(int index){
			ITableModel t = polygonTables[index];
			double[] x = new double[t.RowCount];
			double[] y = new double[t.RowCount];
			double[] xErrUp = new double[t.RowCount];
			double[] xErrDown = new double[t.RowCount];
			double[] yErrUp = new double[t.RowCount];
			double[] yErrDown = new double[t.RowCount];
			for (int i = 0; i < x.Length; i++){
				x[i] = (double) t.GetEntry(i, 0);
				y[i] = (double) t.GetEntry(i, 1);
				xErrUp[i] = (double) t.GetEntry(i, 2);
				xErrDown[i] = (double) t.GetEntry(i, 3);
				yErrUp[i] = (double) t.GetEntry(i, 4);
				yErrDown[i] = (double) t.GetEntry(i, 5);
			}

			return new PolygonData{x = x, y = y, xErrUp = xErrUp, xErrDown = xErrDown, yErrUp = yErrUp, yErrDown = yErrDown};
		}

		internal int GetPolygonCount(){
			return polygonTables.Count;
		}

		internal int GetEquationCount(){
			return equations.Count;
		}

		/// <summary>
		/// A label is shown only when the Show label cell is exactly "+"; the empty string that
		/// GetRowData writes leaves it hidden. The string cast assumes the cell still holds a
		/// string.
		/// </summary>
		internal SymbolProperties GetPointProperties(int index){
			Color2 symbolColor = (Color2) pointsTable.GetEntry(index, colorIndex);
			int symbolType = (int) pointsTable.GetEntry(index, typeIndex);
			int symbolSize = (int) pointsTable.GetEntry(index, sizeIndex);
			bool showLabel = ((string) pointsTable.GetEntry(index, showLabelIndex)).Equals("+");
			return new SymbolProperties(symbolColor, symbolSize, symbolType, showLabel);
		}

		public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix){
			return new ScatterPlotControl(this, newMatrix);
		}

		public string Heading{ get; }

		/// <summary>
		/// Replaces only the parsed function; the equation text in equationsTable keeps its current
		/// value.
		/// </summary>
		public void SetEquation(Function function, int index){
			equations[index] = function;
		}

		/// <summary>
		/// Removes the same index from the summary table and the detail list so the two stay
		/// aligned.
		/// </summary>
		public void DeletePolygon(int index){
			polygonSummaryTable.RemoveRow(index);
			polygonTables.RemoveAt(index);
		}

		/// <summary>
		/// Removes the same index from equationsTable and equations so row i still matches function
		/// i.
		/// </summary>
		public void DeleteEquation(int index){
			equationsTable.RemoveRow(index);
			equations.RemoveAt(index);
		}

		/// <summary>
		/// Expression row names: with a negative rowNameIndex they are synthesized and 1-based, so
		/// a 3-row matrix gives "Row 1", "Row 2", "Row 3"; otherwise the chosen string column is
		/// returned.
		/// </summary>
		internal IList<string> GetExpressionRowNames(){
			if (rowNameIndex < 0){
				string[] ss = new string[mdata.RowCount];
				for (int i = 0; i < ss.Length; i++){
					ss[i] = "Row " + (i + 1);
				}

				return ss;
			}

			return mdata.StringColumns[rowNameIndex];
		}

		/// <summary>
		/// Single-row form of GetExpressionRowNames, with the same 1-based numbering when no name
		/// column is set.
		/// </summary>
		internal string GetExpressionRowName(int i){
			if (rowNameIndex < 0){
				return "Row " + (i + 1);
			}

			return mdata.StringColumns[rowNameIndex][i];
		}

		/// <summary>
		/// Name for a flat axis index, using the same ranges as GetCol1; a negative index gives an
		/// empty string. In rows mode with 5 matrix rows, i = 6 names numeric row 1, and in column
		/// mode indices past the numeric columns name multi-numeric columns.
		/// </summary>
		public string GetNumColName(int i){
			if (i < 0) return "";
			if (rows){
				if (i < mdata.RowCount){
					return GetExpressionRowName(i);
				}
				int j = i - mdata.RowCount;
				return mdata.NumericRowNames[j];
			}
			if (i < mdata.ColumnCount){
				return mdata.ColumnNames[i];
			}
			int k = i - mdata.ColumnCount;
			if (k < mdata.NumericColumnCount){
				return mdata.NumericColumnNames[k];
			}
			k -= mdata.NumericColumnCount;
			return mdata.MultiNumericColumnNames[k];
		}
	}
}
