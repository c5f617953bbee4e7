using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Calc;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Num.Matrix;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using UtilsWf;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// The result the manual gating window shows: a scatter plot of the rows of a matrix (the
	/// events) on two of its columns, with the style of each point, the gates drawn on it as
	/// polygons (a summary table with one row per polygon and a table of vertices for each), the
	/// curves of equations and the correlations of the two plotted columns. It is the design of the
	/// scatter plot result of PluginBase, with the quadrant gates added. The window state (plotted
	/// columns, axis modes, fixed axis ranges, graph type) is kept here so that a window opened
	/// again shows the same plot.
	/// </summary>
	[Serializable]
	public class ManualGatingResult : IAnalysisResult{
		internal readonly IMatrixData mdata;
		internal readonly VirtualDataTable2 pointsTable;
		internal readonly DataTable2 correlationsTable;
		public readonly DataTable2 polygonSummaryTable;
		internal readonly HashSet<string> polygonNames = new HashSet<string>();
		public readonly List<DataTable2> polygonTables = new List<DataTable2>();
		internal readonly DataTable2 equationsTable;
		internal readonly List<Function> equations = new List<Function>();
		internal readonly Dictionary<Tuple<int, int>, float[]> correlationCache = new Dictionary<Tuple<int, int>, float[]>();
		internal string Xlabel;
		internal string Ylabel;
		public int XminValueCheck;
		public int XmaxValueCheck;
		public int YminValueCheck;
		public int YmaxValueCheck;
		public double XMinValue;
		public double XMaxValue;
		public double YMinValue;
		public double YMaxValue;
		/// <summary>1 linear, 2 logarithmic, 3 ranked ascending, 4 ranked descending.</summary>
		public int XAxisMode = 1;
		public int YAxisMode = 1;
		public int colorIndexchanged;
		public int colorIndexcheck;
		public int graphIndexchanged;
		public int graphIndexcheck;
		internal int colorIndex;
		internal int typeIndex;
		internal int sizeIndex;
		internal int showLabelIndex;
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
		internal int equationColorIndex;
		internal int equationWidthIndex;
		internal int equationStyleIndex;
		internal int equationMinXIndex;
		internal int equationMaxXIndex;
		internal int equationInverseIndex;
		/// <summary>The points are the rows of the matrix (the events); never its columns here.</summary>
		internal readonly bool rows = false;
		internal readonly int[] precalcCorrInds;
		private int[] stringColIndices;
		private int[] catColIndices;
		private int[] numColIndices;
		private int[] exColIndices;
		internal readonly string[] dataColumnNames;
		internal readonly RowNameInfo labelNameInfo;

		/// <summary>
		/// The points are the rows of mdata; the columns that can be plotted are its main columns
		/// followed by its numeric columns. precalcCorrInds (sorted) are the indices of the
		/// correlation formulas computed at once for the plotted pair; the others on request.
		/// </summary>
		public ManualGatingResult(IMatrixData mdata, int[] precalcCorrInds){
			Heading = "Manual gating";
			this.mdata = mdata;
			this.precalcCorrInds = precalcCorrInds;
			pointsTable = InitPointsTable();
			pointsTable.GetRowData = GetRowData;
			pointsTable.FillPersistentData();
			polygonSummaryTable = InitPolygonSummaryTable();
			correlationsTable = new DataTable2("Table", "");
			correlationsTable.AddColumn("Value", 80, ColumnType.Double, "");
			correlationsTable.AddColumn("Type", 210, ColumnType.String, "");
			equationsTable = InitEquationsTable();
			dataColumnNames = mdata.ColumnNames.Concat(mdata.NumericColumnNames).ToArray();
			Xindex = 0;
			Yindex = dataColumnNames.Length > 1 ? 1 : 0;
			labelNameInfo = new RowNameInfo(mdata);
		}

		public string Heading{ get; }

		/// <summary>The plotted columns, as indices into dataColumnNames.</summary>
		public int Xindex{ get; set; }
		public int Yindex{ get; set; }

		public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix){
			return new ManualGatingControl(this, newMatrix);
		}

		private VirtualDataTable2 InitPointsTable(){
			VirtualDataTable2 t = new VirtualDataTable2("Table", "", mdata.RowCount);
			t.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
			t.AddColumn("Symbol type", 60, ColumnType.Int, "", (g, selected, o, width, x1, y1) => {
				SymbolType.allSymbols[(int) o].Draw(13, x1 + 9, y1 + 11, g, selected ? Pens2.White : Pens2.Black,
					selected ? Brushes2.White : Brushes2.Black);
			}, true);
			t.AddColumn("Symbol size", 60, ColumnType.Int, "", true);
			t.AddColumn("Show label", 50, ColumnType.String, "", true);
			foreach (string s in mdata.StringColumnNames.Concat(mdata.CategoryColumnNames)){
				t.AddColumn(s, 70, ColumnType.String, "");
			}
			foreach (string s in mdata.NumericColumnNames.Concat(mdata.ColumnNames)){
				t.AddColumn(s, 70, ColumnType.Double, "");
			}
			colorIndex = t.GetColumnIndex("Symbol color");
			typeIndex = t.GetColumnIndex("Symbol type");
			sizeIndex = t.GetColumnIndex("Symbol size");
			showLabelIndex = t.GetColumnIndex("Show label");
			// Columns follow one another in the order added, so each group starts after the
			// previous one; looking them up by name would mix up columns of the same name.
			int start = 4;
			stringColIndices = Enumerable.Range(start, mdata.StringColumnCount).ToArray();
			start += mdata.StringColumnCount;
			catColIndices = Enumerable.Range(start, mdata.CategoryColumnCount).ToArray();
			start += mdata.CategoryColumnCount;
			numColIndices = Enumerable.Range(start, mdata.NumericColumnCount).ToArray();
			start += mdata.NumericColumnCount;
			exColIndices = Enumerable.Range(start, mdata.ColumnCount).ToArray();
			return t;
		}

		/// <summary>The row of point rowInd: a dark gray symbol of type 1 and size 4 without label, then the row's cells.</summary>
		private object[] GetRowData(int rowInd){
			DataRow2 p = pointsTable.NewRow();
			p[colorIndex] = Color2.DarkGray;
			p[typeIndex] = 1;
			p[sizeIndex] = 4;
			p[showLabelIndex] = "";
			for (int j = 0; j < mdata.StringColumnCount; j++){
				p[stringColIndices[j]] = mdata.StringColumns[j][rowInd];
			}
			for (int j = 0; j < mdata.CategoryColumnCount; j++){
				p[catColIndices[j]] = StringUtils.Concat(";", mdata.GetCategoryColumnEntryAt(j, rowInd));
			}
			for (int j = 0; j < mdata.NumericColumnCount; j++){
				p[numColIndices[j]] = mdata.NumericColumns[j][rowInd];
			}
			for (int j = 0; j < mdata.ColumnCount; j++){
				p[exColIndices[j]] = mdata.Values.Get(rowInd, j);
			}
			return p.ItemArray;
		}

		private DataTable2 InitPolygonSummaryTable(){
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("Name", 70, ColumnType.String, "");
			t.AddColumn("Line color", 50, ColumnType.Color, "");
			t.AddColumn("Line width", 50, ColumnType.Int, "");
			t.AddColumn("Line style", 50, ColumnType.Int, "");
			t.AddColumn("Symbol color", 60, ColumnType.Color, "");
			t.AddColumn("Symbol type", 60, ColumnType.Int, "", (g, selected, o, width, x1, y1) => {
				SymbolType.allSymbols[(int) o].Draw(13, x1 + 9, y1 + 11, g, selected ? Pens2.White : Pens2.Black,
					selected ? Brushes2.White : Brushes2.Black);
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

		private DataTable2 InitEquationsTable(){
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("Equation", 70, ColumnType.String, "");
			t.AddColumn("Line color", 70, ColumnType.Color, "");
			t.AddColumn("Line width", 70, ColumnType.Int, "");
			t.AddColumn("Line style", 70, ColumnType.Int, "");
			t.AddColumn("Min. x", 70, ColumnType.Double, "");
			t.AddColumn("Max. x", 70, ColumnType.Double, "");
			t.AddColumn("Inverse function", 90, ColumnType.Bool, "");
			equationColorIndex = t.GetColumnIndex("Line color");
			equationWidthIndex = t.GetColumnIndex("Line width");
			equationStyleIndex = t.GetColumnIndex("Line style");
			equationMinXIndex = t.GetColumnIndex("Min. x");
			equationMaxXIndex = t.GetColumnIndex("Max. x");
			equationInverseIndex = t.GetColumnIndex("Inverse function");
			return t;
		}

		/// <summary>
		/// Adds the curve of a formula in x (with inverse, a formula in y giving x), drawn black,
		/// solid and 1 pixel wide over the whole axis. The table row and the function stay at the
		/// same index.
		/// </summary>
		internal void AddEquation(Function function, bool inverse){
			DataRow2 r = equationsTable.NewRow();
			r["Equation"] = function.Formula;
			r["Line color"] = Color2.Black;
			r["Line width"] = 1;
			r["Line style"] = 0;
			r["Min. x"] = double.NaN;
			r["Max. x"] = double.NaN;
			r["Inverse function"] = inverse;
			equationsTable.AddRow(r);
			equations.Add(function);
		}

		public void DeleteEquation(int index){
			equationsTable.RemoveRow(index);
			equations.RemoveAt(index);
		}

		internal Function GetEquation(int index){
			return equations[index];
		}

		internal int GetEquationCount(){
			return equations.Count;
		}

		internal CyTOFEquationProperties GetEquationProperties(int index){
			return new CyTOFEquationProperties((Color2) equationsTable.GetEntry(index, equationColorIndex),
				(int) equationsTable.GetEntry(index, equationWidthIndex),
				DashStyles.DashStyleFromIndex((int) equationsTable.GetEntry(index, equationStyleIndex)),
				(double) equationsTable.GetEntry(index, equationMinXIndex), (double) equationsTable.GetEntry(index, equationMaxXIndex),
				(bool) equationsTable.GetEntry(index, equationInverseIndex));
		}

		/// <summary>A polygon drawn as a black line with black squares of size 5 at its vertices.</summary>
		public void AddPolygon(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp,
			double[] yErrDown, string[] labels, string name){
			AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name, Color2.Black, 5);
		}

		/// <summary>
		/// The four quadrants of a quadrant gate are polygons of their own, each with a line colour of
		/// its own (the first four predefined colours) and no symbols at the corners.
		/// </summary>
		public void AddPolygonFirstQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp,
			double[] yErrDown, string[] labels, string name){
			AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name, GraphUtil.GetPredefinedColor(0), 0);
		}

		public void AddPolygonSecondQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp,
			double[] yErrDown, string[] labels, string name){
			AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name, GraphUtil.GetPredefinedColor(1), 0);
		}

		public void AddPolygonThirdQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp,
			double[] yErrDown, string[] labels, string name){
			AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name, GraphUtil.GetPredefinedColor(2), 0);
		}

		public void AddPolygonFourthQuad(double[] x, double[] xErrUp, double[] xErrDown, double[] y, double[] yErrUp,
			double[] yErrDown, string[] labels, string name){
			AddPolygon(x, xErrUp, xErrDown, y, yErrUp, yErrDown, labels, name, GraphUtil.GetPredefinedColor(3), 0);
		}

		/// <summary>The summary row and the table of vertices go in at the same index.</summary>
		private void AddPolygon(IList<double> x, IList<double> xErrUp, IList<double> xErrDown, IList<double> y,
			IList<double> yErrUp, IList<double> yErrDown, IList<string> labels, string name, Color2 lineColor, int symbolSize){
			DataRow2 r = polygonSummaryTable.NewRow();
			r["Name"] = name;
			r["Line color"] = lineColor;
			r["Line width"] = 1;
			r["Line style"] = 0;
			r["Symbol color"] = lineColor;
			r["Symbol type"] = 9;
			r["Symbol size"] = symbolSize;
			r["Show horiz. errors"] = true;
			r["Show vert. errors"] = true;
			r["Error bar line width"] = 1;
			r["Error bar size"] = 5;
			polygonSummaryTable.AddRow(r);
			DataTable2 t = new DataTable2("Table", "");
			t.AddColumn("x", 70, ColumnType.Double, "");
			t.AddColumn("y", 70, ColumnType.Double, "");
			t.AddColumn("x err up", 70, ColumnType.Double, "");
			t.AddColumn("x err down", 70, ColumnType.Double, "");
			t.AddColumn("y err up", 70, ColumnType.Double, "");
			t.AddColumn("y err down", 70, ColumnType.Double, "");
			t.AddColumn("labels", 70, ColumnType.String, "");
			for (int i = 0; i < x.Count; i++){
				DataRow2 row = t.NewRow();
				row["x"] = x[i];
				row["y"] = y[i];
				row["x err up"] = xErrUp[i];
				row["x err down"] = xErrDown[i];
				row["y err up"] = yErrUp[i];
				row["y err down"] = yErrDown[i];
				row["labels"] = labels[i];
				t.AddRow(row);
			}
			polygonTables.Add(t);
		}

		/// <summary>Removes the polygon and frees its name for a new one.</summary>
		public void DeletePolygon(int index){
			polygonNames.Remove((string) polygonSummaryTable.GetEntry(index, polygonNameIndex));
			polygonSummaryTable.RemoveRow(index);
			polygonTables.RemoveAt(index);
		}

		internal int GetPolygonCount(){
			return polygonTables.Count;
		}

		internal CyTOFPolygonData GetPolygon(int index){
			DataTable2 t = polygonTables[index];
			return new CyTOFPolygonData{
				x = t.GetValuesInColumn(0), y = t.GetValuesInColumn(1), xErrUp = t.GetValuesInColumn(2),
				xErrDown = t.GetValuesInColumn(3), yErrUp = t.GetValuesInColumn(4), yErrDown = t.GetValuesInColumn(5)
			};
		}

		internal CyTOFPolygonProperties GetPolygonProperties(int index){
			DataTable2 t = polygonSummaryTable;
			return new CyTOFPolygonProperties((Color2) t.GetEntry(index, polygonLineColorIndex),
				(int) t.GetEntry(index, polygonLineWidthIndex),
				DashStyles.DashStyleFromIndex((int) t.GetEntry(index, polygonLineStyleIndex)),
				(Color2) t.GetEntry(index, polygonSymbolColorIndex), (int) t.GetEntry(index, polygonSymbolSizeIndex),
				(int) t.GetEntry(index, polygonSymbolTypeIndex), (bool) t.GetEntry(index, polygonHorizErrIndex),
				(bool) t.GetEntry(index, polygonVertErrIndex), (int) t.GetEntry(index, polygonErrLineWidthIndex),
				(int) t.GetEntry(index, polygonErrSizeIndex));
		}

		/// <summary>The style of point index; its label shows when the cell is "+".</summary>
		internal SymbolProperties GetPointProperties(int index){
			return new SymbolProperties((Color2) pointsTable.GetEntry(index, colorIndex), (int) pointsTable.GetEntry(index, sizeIndex),
				(int) pointsTable.GetEntry(index, typeIndex), "+".Equals(pointsTable.GetEntry(index, showLabelIndex)));
		}

		/// <summary>
		/// The values of a plotted column: the main columns come first, then the numeric columns;
		/// a negative index gives null.
		/// </summary>
		internal ScatterPlotValues GetCol1(int index){
			double[] values = GetCol(index);
			return values == null ? null : new ScatterPlotValues(values);
		}

		internal double[] GetCol(int index){
			if (index < 0){
				return null;
			}
			if (index < mdata.ColumnCount){
				double[] col = new double[mdata.RowCount];
				for (int i = 0; i < col.Length; i++){
					col[i] = mdata.Values.Get(i, index);
				}
				return col;
			}
			index -= mdata.ColumnCount;
			return index < mdata.NumericColumnCount ? mdata.NumericColumns[index] : null;
		}

		/// <summary>Colour values from a copy of the given ones.</summary>
		internal ScatterPlotValues GetColColor(double[] values){
			return new ScatterPlotValues((double[]) values.Clone());
		}

		/// <summary>The name of a plotted column (same index layout as GetCol); "" for a negative index.</summary>
		public string GetNumColName(int i){
			if (i < 0){
				return "";
			}
			return i < mdata.ColumnCount ? mdata.ColumnNames[i] : mdata.NumericColumnNames[i - mdata.ColumnCount];
		}

		/// <summary>The names of the rows, from the name column of labelNameInfo.</summary>
		internal IList<string> GetExpressionRowNames(){
			return labelNameInfo.GetRowNames();
		}
	}
}
