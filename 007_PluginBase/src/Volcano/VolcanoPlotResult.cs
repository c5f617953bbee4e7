/*
 * Holds the outcome of a two-sample volcano test and turns it into what the plot control draws.
 * The constructor stores the matrix, the per-row -log p-values and differences, and the test
 * settings. It computes the significance curve from the supplied S0Data, caches that S0Data under
 * the current s0, and builds a points table with one row per matrix row. Per-point styling is read
 * back from that table through column positions recorded at construction, the curve is exposed as
 * a single polygon, and GetS0Data computes and caches S0Data for any s0 value not yet in the
 * cache.
 */
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using BaseLibS.Num.Test;
using BaseLibS.Num.Test.Univariate;
using BaseLibS.Num.Test.Univariate.TwoSample;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using PluginBase.Scatter;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Num.Test.Univariate.TwoSamples;
namespace PluginBase.Volcano {
	[Serializable]
	public class VolcanoPlotResult : IAnalysisResult {
		internal readonly IMatrixData matrixData;
		internal readonly ITableModel pointsTable;
		/// <summary>
		/// Column positions of the style columns inside pointsTable, copied from the Indices
		/// returned by InitPointsTable.
		/// </summary>
		internal int colorIndex;
		internal int typeIndex;
		internal int sizeIndex;
		internal int showLabelIndex;
		/// <summary>
		/// Indexed by matrix row, in the same order as the rows of pointsTable.
		/// </summary>
		internal double[] lgPvals;
		internal double[] diffs;
		internal double fdr;
		internal double s0;
		internal TestSide side;
		internal int nrand;
		internal IList<int[]> colIndsPreserve1;
		internal IList<int[]> colIndsPreserve2;
		internal int[] colInds1;
		internal int[] colInds2;
		internal string testName;
		internal double df;
		/// <summary>
		/// curve[0] holds the x coordinates and curve[1] the y coordinates of the polygon returned
		/// by GetPolygon.
		/// </summary>
		internal double[][] curve;
		private readonly string secondGroup;
		private readonly string firstGroup;
		internal RowNameInfo nameInfo;
		internal string[] nameColumns;
		/// <summary>
		/// Axis limit settings; the constructor sets all eight to zero.
		/// </summary>
		public int XmaxValueCheck;
		public int XminValueCheck;
		public double XMinValue;
		public double XMaxValue;
		public int YmaxValueCheck;
		public int YminValueCheck;
		public double YMinValue;
		public double YMaxValue;
		/// <summary>
		/// Keyed by the s0 value, so switching back to an earlier s0 reuses its S0Data instead of
		/// recomputing it.
		/// </summary>
		internal Dictionary<double, S0Data> s0DataCache = new Dictionary<double, S0Data>();
		public VolcanoPlotResult(S0Data s0Data, IMatrixData matrixData, double[] lgPvals, double[] diffs, double fdr, double s0, int nrand, IList<int[]> colIndsPreserve1,
			IList<int[]> colIndsPreserve2, int[] colInds1, int[] colInds2,
			UnivariateTest test, TestSide side, double df, string firstGroup = "group 1", string secondGroup = "group 2") {
			if (matrixData.AltName != null) {
				if (matrixData.AltName != matrixData.Name) {
					Heading = "Test";
				} else {
					Heading = "Test";
				}
			} else {
				Heading = "Test";
			}
			XmaxValueCheck = 0;
			XminValueCheck = 0;
			XMinValue = 0;
			XMaxValue = 0;
			YmaxValueCheck = 0;
			YminValueCheck = 0;
			YMinValue = 0;
			YMaxValue = 0;
			this.matrixData = matrixData;
			this.lgPvals = lgPvals;
			this.diffs = diffs;
			this.fdr = fdr;
			this.s0 = s0;
			this.nrand = nrand;
			this.colIndsPreserve1 = colIndsPreserve1;
			this.colIndsPreserve2 = colIndsPreserve2;
			this.colInds1 = colInds1;
			this.colInds2 = colInds2;
			testName = test.Name;
			this.side = side;
			this.df = df;
			this.firstGroup = firstGroup;
			this.secondGroup = secondGroup;
			bool[] isSignificant;
			// Must run before InitPointsTable, because the table's "Significant" column is filled
			// from isSignificant.
			CalcCurve(out isSignificant, s0Data);

			s0DataCache.Add(s0, s0Data);
			// InitPointsTable also edits matrixData in place, removing any existing "Significant"
			// category column and "Test statistic" numeric column.
			pointsTable = InitPointsTable(matrixData, lgPvals, diffs, isSignificant, out var indices);
			colorIndex = indices.color;
			sizeIndex = indices.size;
			typeIndex = indices.type;
			showLabelIndex = indices.showLabel;
			nameInfo = new RowNameInfo(matrixData);
			nameColumns = matrixData.StringColumnNames.Concat(matrixData.CategoryColumnNames).ToArray();
			// Picks the first string or category column whose lowercased name starts with "gene
			// name"; FindIndex returns -1 when none matches, and Math.Max turns that into 0, the
			// first column.
			nameInfo.NameColumnIndex = Math.Max(0, nameColumns.ToList().FindIndex(col => col.ToLower().StartsWith("gene name")));
		}
		/// <summary>
		/// Constructor order is color, size, type, showLabel, which differs from the field order of
		/// the callers' table columns.
		/// </summary>
		public struct Indices {
			public int color;
			public int size;
			public int type;
			public int showLabel;

			public Indices(int color, int size, int type, int showLabel) {
				this.color = color;
				this.size = size;
				this.type = type;
				this.showLabel = showLabel;
			}
		}
		/// <summary>
		/// The casts rely on the entry types InitPointsTable writes; the label is shown only when
		/// the "Show label" cell is exactly "+".
		/// </summary>
		internal SymbolProperties GetPointProperties(int index) {
			var color = (Color2)pointsTable.GetEntry(index, colorIndex);
			var type = (int)pointsTable.GetEntry(index, typeIndex);
			var size = (int)pointsTable.GetEntry(index, sizeIndex);
			var showLabel = ((string)pointsTable.GetEntry(index, showLabelIndex)).Equals("+");
			return new SymbolProperties(color, size, type, showLabel);
		}

		/// <summary>
		/// The index is ignored, so every polygon gets the same black style with border width 2 and
		/// the dash style at index 0.
		/// </summary>
		internal PolygonProperties GetPolygonProperties(int index) {
			var fillColor = Color2.Black;
			var borderColor = Color2.Black;

			return new PolygonProperties(fillColor, 2, DashStyles.DashStyleFromIndex(0), borderColor, 0, 0, false, false, 0, 0);
		}

		/// <summary>
		/// The index is ignored; GetPolygonCount reports one polygon, so the curve is the only
		/// shape.
		/// </summary>
		internal PolygonData GetPolygon(int index) {
			return new PolygonData { x = curve[0], y = curve[1] };
		}

		internal int GetPolygonCount() {
			return 1;
		}
		/// <summary>
		/// Computes S0Data lazily for the current s0 and stores it, so later calls with the same s0
		/// return the cached object.
		/// </summary>
		internal S0Data GetS0Data() {
			if (!s0DataCache.ContainsKey(s0))
				s0DataCache.Add(s0, CalcS0Data());
			return s0DataCache[s0];
		}
		private TwoSampleTest GetTest() {
			return TwoSampleTests.GetTestByName(testName);
		}
		/// <summary>
		/// Overwrites the curve field and reports per-row significance through isSignificant.
		/// </summary>
		internal void CalcCurve(out bool[] isSignificant, S0Data s0Data) {
			curve = VolcanoPlotAnalysis.GetCurve(
				s0Data,
				nrand, fdr, GetTest(), df, s0, side, 30, out isSignificant);
		}
		private S0Data CalcS0Data() {
			return VolcanoPlotAnalysis.GetS0Data(nrand, colIndsPreserve1, colIndsPreserve2, colInds1, colInds2, matrixData, GetTest(), side, s0);
		}

		/// <summary>
		/// Builds the table in a fixed layout: Significant, -Log(P-value), Difference, string
		/// columns, the four style columns, category columns, numeric columns, then main matrix
		/// columns. Only the first column named "Significant" or "Test statistic" is removed from
		/// matrixData on each call.
		/// </summary>
		public static ITableModel InitPointsTable(IMatrixData matrixData, double[] lgPvals, double[] diffs, IList<bool> isSignificant, out Indices indices) {
			var categoryIndex = matrixData.CategoryColumnNames.IndexOf("Significant");
			if (categoryIndex >= 0)
				matrixData.RemoveCategoryColumnAt(categoryIndex);
			var numericIndex = matrixData.NumericColumnNames.IndexOf("Test statistic");
			if (numericIndex >= 0)
				matrixData.RemoveNumericColumnAt(numericIndex);
			var table = new DataTable2("Table", "");
			table.AddColumn("Significant", 60, ColumnType.Text, "");
			table.AddColumn("-Log(P-value)", 70, ColumnType.Double, "");
			table.AddColumn("Difference", 70, ColumnType.Double, "");
			foreach (var col in matrixData.StringColumnNames)
				table.AddColumn(col, 70, ColumnType.Text, "");
			table.AddColumn("Symbol color", 60, ColumnType.Color, "");
			table.AddColumn("Symbol type", 60, ColumnType.Integer, "",
				( g1,  selected,  o,  width,  x1,  y1) => {
					var g = g1;
					var index = (int)o;
					var symbol = SymbolType.allSymbols[index];
					if (selected)
						symbol.Draw(13, (float)(x1 + 9), (float)(y1 + 11), g, Pens2.White, Brushes2.White);
					else
						symbol.Draw(13, (float)(x1 + 9), (float)(y1 + 11), g, Pens2.Black, Brushes2.Black);
				});
			table.AddColumn("Symbol size", 60, ColumnType.Integer, "");
			table.AddColumn("Show label", 50, ColumnType.Text, "");
			foreach (var col in matrixData.CategoryColumnNames)
				table.AddColumn(col, 70, ColumnType.Text, "");
			foreach (var col in matrixData.NumericColumnNames)
				table.AddColumn(col, 70, ColumnType.Double, "");
			foreach (var col in matrixData.ColumnNames)
				table.AddColumn(col, 70, ColumnType.Double, "");

			var colorIndex = table.GetColumnIndex("Symbol color");
			var typeIndex = table.GetColumnIndex("Symbol type");
			var sizeIndex = table.GetColumnIndex("Symbol size");
			var showLabelIndex = table.GetColumnIndex("Show label");
			// Column positions are looked up by name once so the row loop can write cells by
			// index.
			var stringIndices = new int[matrixData.StringColumnNames.Count];
			for (var i = 0; i < stringIndices.Length; i++)
				stringIndices[i] = table.GetColumnIndex(matrixData.StringColumnNames[i]);
			var annotCategoryIndices = new int[matrixData.CategoryColumnNames.Count];
			for (var i = 0; i < annotCategoryIndices.Length; i++)
				annotCategoryIndices[i] = table.GetColumnIndex(matrixData.CategoryColumnNames[i]);
			var numericIndices = new int[matrixData.NumericColumnNames.Count];
			for (var i = 0; i < numericIndices.Length; i++)
				numericIndices[i] = table.GetColumnIndex(matrixData.NumericColumnNames[i]);
			var columnIndices = new int[matrixData.ColumnNames.Count];
			for (var i = 0; i < columnIndices.Length; i++)
				columnIndices[i] = table.GetColumnIndex(matrixData.ColumnNames[i]);

			var values = matrixData.Values;
			// Each row starts with a dark gray symbol of type 1, size 4 and no label; for example,
			// a category cell with entries A and B is written as "A;B".
			for (var i = 0; i < matrixData.RowCount; i++) {
				var row = table.NewRow();
				// A significant row is marked "+", otherwise the cell stays empty.
				row["Significant"] = isSignificant[i] ? "+" : "";
				row["-Log(P-value)"] = lgPvals[i];
				row["Difference"] = diffs[i];
				for (var j = 0; j < matrixData.StringColumnNames.Count; j++)
					row[stringIndices[j]] = matrixData.StringColumns[j][i];
				row[colorIndex] = Color2.DarkGray;
				row[typeIndex] = 1;
				row[sizeIndex] = 4;
				row[showLabelIndex] = "";
				for (var j = 0; j < matrixData.CategoryColumnNames.Count; j++)
					row[annotCategoryIndices[j]] = StringUtils.Concat(";", matrixData.GetCategoryColumnEntryAt(j, i));
				for (var j = 0; j < matrixData.NumericColumnNames.Count; j++)
					row[numericIndices[j]] = matrixData.NumericColumns[j][i];
				for (var j = 0; j < matrixData.ColumnNames.Count; j++)
					row[columnIndices[j]] = values.Get(i, j);
				table.AddRow(row);
			}
			indices = new Indices(colorIndex, sizeIndex, typeIndex, showLabelIndex);
			return table;
		}
		/// <summary>
		/// The control receives this result object and the two group names given at construction,
		/// "group 1" and "group 2" by default.
		/// </summary>
		public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix) {
			return new VolcanoPlotControl(this, newMatrix, firstGroup, secondGroup);
		}
		public string Heading { get; }
	}
}
