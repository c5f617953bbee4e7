/*
 * Wraps a matrix and a list of column indices as an analysis result whose UI element is a
 * HistogramControl. Each entry of colInds points either to a main column, when it is below
 * ColumnCount, or to a numeric column, with ColumnCount subtracted first. GetName, GetValue,
 * GetValuesInColumn and GetImputedIndsInColumn all use this same mapping. The constructor builds a
 * virtual points table with two color columns, every string and category column, and one numeric
 * column per histogram. It then assigns GetRowData as the table's row source.
 */
using System;
using System.Collections.Generic;
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PluginBase.Histo {
    [Serializable]
    public class HistogramResult : IAnalysisResult {
        internal readonly IMatrixData matrixData;
        internal readonly int[] colInds;
        internal readonly VirtualDataTable2 pointsTable;
        /// <summary>
        /// Both start at -1 and are set in InitPointsTable by looking up the color columns by
        /// title.
        /// </summary>
        internal int fillColorIndex = -1;
        internal int borderColorIndex = -1;
        internal Color2 selectionFillColor, selectionBorderColor;
        internal string[] names;
        /// <summary>
        /// Order matters: InitPointsTable sets names and the color indices that GetRowData reads,
        /// so GetRowData is attached only after the table has been built.
        /// </summary>
        public HistogramResult(IMatrixData matrixData, int[] colInds, string heading) {
            Heading = heading;
            // The passed matrix is changed as well: its Name and AltName both become the heading.
            matrixData.Name = heading;
            matrixData.AltName = heading;
            this.matrixData = matrixData;
            this.colInds = colInds;
            pointsTable = InitPointsTable();
            pointsTable.GetRowData = GetRowData;
            pointsTable.FillPersistentData();
            selectionFillColor = Color2.Red;
            selectionBorderColor = Color2.Orange;
        }

        /// <summary>
        /// Columns are added in this order: Fill color, Border color, string columns, category
        /// columns, then numeric columns. The names field is assigned here because GetRowData needs
        /// it.
        /// </summary>
        private VirtualDataTable2 InitPointsTable() {
            VirtualDataTable2 vdt = new VirtualDataTable2("Table", "", matrixData.RowCount);
            vdt.AddColumn("Fill color", 60, ColumnType.Color, "", true);
            vdt.AddColumn("Border color", 60, ColumnType.Color, "", true);
            foreach (string name in matrixData.StringColumnNames)
                vdt.AddColumn(name, 70, ColumnType.Text, "");
            foreach (string name in matrixData.CategoryColumnNames)
                vdt.AddColumn(name, 70, ColumnType.Text, "");
            names = GetNames();
            foreach (string name in names)
                vdt.AddColumn(name, 70, ColumnType.Numeric, "");
            fillColorIndex = vdt.GetColumnIndex("Fill color");
            borderColorIndex = vdt.GetColumnIndex("Border color");
            return vdt;
        }

        /// <summary>
        /// Fills one row by column title from matrix row rowInd. Category entries are concatenated
        /// with ';'. The color cells always get blue fill and light blue border.
        /// </summary>
        public object[] GetRowData(int rowInd) {
            DataRow2 row = pointsTable.NewRow();
            for (int i = 0; i < matrixData.StringColumnNames.Count; i++) {
                string name= matrixData.StringColumnNames[i];
                row[name] = matrixData.StringColumns[i][rowInd];
            }
            for (int i = 0; i < matrixData.CategoryColumnNames.Count; i++) {
                string name = matrixData.CategoryColumnNames[i];
                row[name] = StringUtils.Concat(";", matrixData.GetCategoryColumnEntryAt(i, rowInd));
            }
            for (int i = 0; i < names.Length; i++) {
                string name = names[i];
                row[name] = GetValue(i, rowInd);
            }
            row[fillColorIndex] = Color2.Blue;
            row[borderColorIndex] = Color2.LightBlue;
            return row.ItemArray;
        }
        
        /// <summary>
        /// One histogram per entry of colInds.
        /// </summary>
        internal int HistCount => colInds.Length;

        internal string[] GetNames() {
            string[] names = new string[HistCount];
            for (int i = 0; i < names.Length; i++)
                names[i] = GetName(i);
            return names;
        }

        /// <summary>
        /// Example: with ColumnCount 10 and colInds[ind] = 12, the name comes from
        /// NumericColumnNames[2].
        /// </summary>
        internal string GetName(int ind) {
            ind = colInds[ind];
            if (ind<matrixData.ColumnCount)
                return matrixData.ColumnNames[ind];
            ind -= matrixData.ColumnCount;
            return matrixData.NumericColumnNames[ind];
        }

        /// <summary>
        /// Imputed flags are read only for main columns; a numeric column gives an empty array.
        /// </summary>
        internal int[] GetImputedIndsInColumn(int ind) {
            ind = colInds[ind];
            if (ind<matrixData.ColumnCount) {
                List<int> imputedInds = new List<int>();
                for (int i = 0; i < matrixData.RowCount; i++)
                    if (matrixData.IsImputed[i, ind])
                        imputedInds.Add(i);
                return imputedInds.ToArray();
            }
            return new int[0];
        }

        internal double[] GetValuesInColumn(int colInd) {
            colInd = colInds[colInd];
            if (colInd<matrixData.ColumnCount)
                return ArrayUtils.ToDoubles(matrixData.Values.GetColumn(colInd));
            colInd -= matrixData.ColumnCount;
            return matrixData.NumericColumns[colInd];
        }

        /// <summary>
        /// The same index mapping for a single cell; note that Values.Get takes the row first.
        /// </summary>
        internal double GetValue(int colInd, int rowInd) {
            colInd = colInds[colInd];
            if (colInd<matrixData.ColumnCount)
                return matrixData.Values.Get(rowInd, colInd);
            colInd -= matrixData.ColumnCount;
            return matrixData.NumericColumns[colInd][rowInd];
        }

        public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix) {
            return new HistogramControl(this, newMatrix);
        }

        public string Heading { get; }

        /// <summary>
        /// Entry i lists the row indices flagged as imputed in histogram i's column.
        /// </summary>
        public int[][] GetImputed() {
            int[][] imputedArray = new int[HistCount][];
            for (int i = 0; i < imputedArray.Length; i++)
                imputedArray[i] = GetImputedIndsInColumn(i);
            return imputedArray;
        }
    }
}
