/*
 * Builds a row-per-matrix-row virtual table for the 3D scatter control. The columns are symbol
 * color, type and size, followed by string, category, numeric and main columns. InitPointsTable
 * creates the columns and records each one's table index in fields. GetRowData then uses those
 * indices to fill a row on demand from the matrix. The constructor must run InitPointsTable before
 * assigning GetRowData, because GetRowData depends on the stored indices. CreateUiElement hands
 * this whole result to ScatterPlot3DControl.
 */
using System;
using BaseLibS.Drawing;
using BaseLibS.Num.Matrix;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PluginBase2.Scatter3D
{
    [Serializable]
    public class ScatterPlot3DResult : IAnalysisResult
    {
        internal readonly IMatrixData matrixData;
        internal readonly VirtualDataTable2 pointsTable;

        public ScatterPlot3DResult(IMatrixData matrixData)
        {
            Heading = "3D plot";
            this.matrixData = matrixData;
            pointsTable = InitPointsTable();
            // GetRowData is attached before FillPersistentData is called, so the table has its row
            // source in place when it fills.
            pointsTable.GetRowData = GetRowData;
            pointsTable.FillPersistentData();
        }

        private VirtualDataTable2 InitPointsTable()
        {
            VirtualDataTable2 table = new VirtualDataTable2("Table", "", matrixData.RowCount);
            table.AddColumn("Symbol color", 60, ColumnType.Color, "", true);
            // Draws the cell's integer as a symbol from SymbolType.allSymbols at size 13, offset
            // by (9, 11) in the cell. It is drawn white on a selected row and black otherwise. The
            // stored value must be a valid index into allSymbols.
            table.AddColumn("Symbol type", 60, ColumnType.Integer, "", delegate(IGraphics g1, bool selected, object o, int width, int x1, int y1) {
                IGraphics g = g1;
                object obj = o;
                int num = (int) obj;
                SymbolType symbolType = SymbolType.allSymbols[num];
                if (selected)
                {
                    symbolType.Draw(13, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
                }
                else
                {
                    symbolType.Draw(13, x1 + 9, y1 + 11, g, Pens2.Black, Brushes2.Black);
                }
            }, true);
            table.AddColumn("Symbol size", 60, ColumnType.Integer, "", true);
            foreach (string i in matrixData.StringColumnNames)
            {
                table.AddColumn(i, 70, ColumnType.Text, "");
            }
            foreach (string r in matrixData.CategoryColumnNames)
            {
                table.AddColumn(r, 70, ColumnType.Text, "");
            }
            foreach (string w in matrixData.NumericColumnNames)
            {
                table.AddColumn(w, 70, ColumnType.Numeric, "");
            }
            foreach (string y in matrixData.ColumnNames)
            {
                table.AddColumn(y, 70, ColumnType.Numeric, "");
            }
            // The column indices are looked up by name after all columns exist. GetRowData writes
            // through these indices rather than through fixed positions.
            colorIndex = table.GetColumnIndex("Symbol color");
            typeIndex = table.GetColumnIndex("Symbol type");
            sizeIndex = table.GetColumnIndex("Symbol size");
            stringColIndices = new int[matrixData.StringColumnNames.Count];
            int z = 0;
            for (; z < stringColIndices.Length; z++)
            {
                stringColIndices[z] = table.GetColumnIndex(matrixData.StringColumnNames[z]);
            }
            catColIndices = new int[matrixData.CategoryColumnNames.Count];
            int ad = 0;
            for (; ad < catColIndices.Length; ad++)
            {
                catColIndices[ad] = table.GetColumnIndex(matrixData.CategoryColumnNames[ad]);
            }
            numColIndices = new int[matrixData.NumericColumnNames.Count];
            int af = 0;
            for (; af < numColIndices.Length; af++)
            {
                numColIndices[af] = table.GetColumnIndex(matrixData.NumericColumnNames[af]);
            }
            exColIndices = new int[matrixData.ColumnNames.Count];
            int ah = 0;
            for (; ah < exColIndices.Length; ah++)
            {
                exColIndices[ah] = table.GetColumnIndex(matrixData.ColumnNames[ah]);
            }
            VirtualDataTable2 result = table;
            return result;
        }

        public object[] GetRowData(int rowInd)
        {
            DataRow2 dataRow = pointsTable.NewRow();
            for (int i = 0; i < matrixData.StringColumnNames.Count; i++)
            {
                dataRow[stringColIndices[i]] = matrixData.StringColumns[i][rowInd];
            }
            // Every row starts with the same style: dark gray, symbol 1 and size 5.
            dataRow[colorIndex] = Color2.DarkGray;
            dataRow[typeIndex] = 1;
            dataRow[sizeIndex] = 5;
            for (int o = 0; o < matrixData.CategoryColumnNames.Count; o++)
            {
                // A row's category terms are joined into one text cell. For example, terms "a" and
                // "b" become "a;b".
                dataRow[catColIndices[o]] = StringUtils.Concat(";", matrixData.GetCategoryColumnAt(o)[rowInd]);
            }
            for (int u = 0; u < matrixData.NumericColumnNames.Count; u++)
            {
                dataRow[numColIndices[u]] = matrixData.NumericColumns[u][rowInd];
            }
            MatrixIndexer values = matrixData.Values;
            // The main values are read by row and column index, with the column order following
            // ColumnNames as in InitPointsTable.
            for (int x = 0; x < matrixData.ColumnNames.Count; x++)
            {
                dataRow[exColIndices[x]] = values.Get(rowInd, x);
            }
            return dataRow.ItemArray;
        }

        public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix)
        {
            return new ScatterPlot3DControl(this, newMatrix);
        }

        public string Heading { get; }

        /// <summary>
        /// These indices are set by InitPointsTable. The three symbol indices are internal so other
        /// classes in the assembly can find the symbol columns.
        /// </summary>
        internal int colorIndex;
        internal int typeIndex;
        internal int sizeIndex;
        private int[] stringColIndices;
        private int[] catColIndices;
        private int[] numColIndices;
        private int[] exColIndices;
    }
}
