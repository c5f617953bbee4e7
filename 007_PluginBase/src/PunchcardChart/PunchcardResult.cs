/*
 * Turns one matrix into the data behind a punchcard chart: three table models built from it, plus
 * the matrix and two arrays passed in, all handed to a PunchcardControl for display. The
 * constructor builds the profile table, the column table and the row table in that order. The
 * profile and row tables hold one row per matrix row, copying its string, category and numeric
 * annotations and adding styling columns for lines and symbols. Both write styling column
 * positions into the same index fields, so the table built last decides their values. The column
 * table holds one row per matrix column, with a color, a profile value and the matrix's row
 * annotations.
 */
using System;
using System.Linq;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using BaseLibS.Param;
using PerseusApi.Utils;
using BaseLibS.Graph;
using System.Drawing;
using BaseLibS.Num;
using BaseLibS.Drawing;
using BaseLibS.Symbol;

namespace PluginBase.PunchcardChart
{
    /// <summary>
    /// Keeps the source matrix, the three tables and the positions of their editable columns, and
    /// creates the UI element that shows them.
    /// </summary>
    [Serializable]
    public class PunchcardResult : IAnalysisResult
    {
        /// <summary>
        /// Source of every table; it is read again after construction by GetCol1.
        /// </summary>
        internal readonly IMatrixData matrixData;
        internal readonly float[][] boxValues;
        internal string[] proteinIds;
        internal readonly ITableModel profilesTable;
        internal readonly ITableModel columnsTable;
        internal readonly ITableModel rowsTable;
        /// <summary>
        /// Starts at 1 and nothing in this class changes it.
        /// </summary>
        internal int boxPlotLineWidth = 1;
        /// <summary>
        /// Column positions found by name with GetColumnIndex. The first five are set twice, first
        /// by CreateProfileTable and then by InitRowsTable, so after construction they point into
        /// the row table. For example, with 2 string, 1 category and 3 numeric columns, "Line
        /// color" ends at 7 in the row table but 2 in the profile table, and the fields keep 7.
        /// </summary>
        internal int lineColorIndex;
        internal int lineWidthIndex;
        internal int symbolColorIndex;
        internal int symbolTypeIndex;
        internal int symbolSizeIndex;
        internal int columnColorIndex;
        /// <summary>
        /// Both are set by InitColumnsTable and refer to the column table.
        /// </summary>
        internal int profileIndex;

        public PunchcardResult(IMatrixData matrixData, float[][] boxValues, string[] proteinIds)
        {
            this.matrixData = matrixData;
            this.boxValues = boxValues;
            this.proteinIds = proteinIds;
            // Every branch assigns the same heading, so the matrix names do not change it.
            if (matrixData.AltName != null)
            {
                if (matrixData.AltName != matrixData.Name)
                {
                    Heading = "Punchcard Chart";
                }
                else
                {
                    Heading = "Punchcard Chart";
                }
            }
            else
            {
                Heading = "Punchcard Chart";
            }
            // The order matters for the shared index fields: InitRowsTable runs after
            // CreateProfileTable, so its positions are the ones kept.
            profilesTable = this.CreateProfileTable();
            columnsTable = InitColumnsTable();
            rowsTable = InitRowsTable();
        }

        private DataTable2 InitColumnsTable()
        {
            // One row per matrix column; further table columns are added for each category row and
            // each numeric row of the matrix.
            var table = new DataTable2("FileTable", "");
            table.AddColumn("Name", 100, ColumnType.String, "");
            table.AddColumn("Color", 60, ColumnType.Color, "");
            table.AddColumn("Profile", 60, ColumnType.Double, "");

            for (var i = 0; i < matrixData.CategoryRowCount; i++)
            {
                table.AddColumn(matrixData.CategoryRowNames[i], 100, ColumnType.String, "");
            }
            for (var i = 0; i < matrixData.NumericRowCount; i++)
            {
                table.AddColumn(matrixData.NumericRowNames[i], 100, ColumnType.Double, "");
            }
            for (var i = 0; i < matrixData.ColumnCount; i++)
            {
                var row = table.NewRow();
                row["Name"] = matrixData.ColumnNames[i];
                // Every matrix column starts black with profile value 0.
                row["Color"] = Color2.Black;
                row["Profile"] = 0f;
                for (var j = 0; j < matrixData.CategoryRowCount; j++)
                {
                    // A category entry may hold several values; they are joined with ";" into one
                    // cell, so an empty entry gives an empty string.
                    row[matrixData.CategoryRowNames[j]] =StringUtils.Concat(";",matrixData.GetCategoryRowAt(j)[i]);
                }
                for (var j = 0; j < matrixData.NumericRowCount; j++)
                {
                    row[matrixData.NumericRowNames[j]] = matrixData.NumericRows[j][i];
                }
                table.AddRow(row);
            }
            // Looked up only after all columns exist, so the two fields match the finished layout.
            columnColorIndex = table.GetColumnIndex("Color");
            profileIndex = table.GetColumnIndex("Profile");
            return table;
        }

        /// <summary>
        /// Returns the matrix values of one expression column as text, one string per matrix row,
        /// formatted by ToString. A negative index returns null instead of an array. For a 3-row
        /// matrix and index 0, the result holds the 3 values of its first column.
        /// </summary>
        internal string[] GetCol1(int index)
        {
            if (index < 0)
            {
                return null;
            }
            var result = new string[matrixData.RowCount];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = matrixData.Values.Get(i, index).ToString();
            }
            return result;
        }

        private DataTable2 InitRowsTable()
        {
            var table = new DataTable2("Table", "");
            // Annotation columns come first in the order string, category, numeric, so the styling
            // columns sit after them at positions that depend on how many annotations the matrix
            // has.
            foreach (var stringColumnName in matrixData.StringColumnNames)
            {
                table.AddColumn(stringColumnName, 70, ColumnType.String, "");
            }
            foreach (var categoryColumnName in matrixData.CategoryColumnNames)
            {
                table.AddColumn(categoryColumnName, 70, ColumnType.String, "");
            }
            foreach (var numericColumnName in matrixData.NumericColumnNames)
            {
                table.AddColumn(numericColumnName, 70, ColumnType.Double, "");
            }
            // Distance starts as NaN in every row and is not computed here.
            table.AddColumn("Distance", 60, ColumnType.Double, "");
            table.AddColumn("Line color", 60, ColumnType.Color, "");
            table.AddColumn("Line width", 60, ColumnType.Int, "");
            table.AddColumn("Symbol color", 60, ColumnType.Color, "");
            table.AddColumn("Symbol type", 60, ColumnType.Int, "",
                (g1, selected, o, width, x1, y1) =>
                {
                    var g = g1;
                    int i = (int)o;
                    if (i < 0)
                    {
                        return;
                    }
                    var symbol = SymbolType.allSymbols[i];
                    if (selected)
                    {
                        symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
                    }
                    else
                    {
                        symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.Red, Brushes2.Red);
                    }
                });
            table.AddColumn("Symbol size", 60, ColumnType.Int, "");
            for (var i = 0; i < matrixData.RowCount; i++)
            {
                var row = table.NewRow();
                for (var j = 0; j < matrixData.StringColumnCount; j++)
                {
                    var categoryName = matrixData.StringColumnNames[j];
                    row[categoryName] = matrixData.StringColumns[j][i];
                }
                for (var j = 0; j < matrixData.CategoryColumnCount; j++)
                {
                    var categoryName = matrixData.CategoryColumnNames[j];
                    row[categoryName] = StringUtils.Concat(";",matrixData.GetCategoryColumnEntryAt(j, i));
                }
                for (var j = 0; j < matrixData.NumericColumnCount; j++)
                {
                    var numericName = matrixData.NumericColumnNames[j];
                    row[numericName] = matrixData.NumericColumns[j][i];
                }
                // Default styling for every row: dark gray line of width 1 and a dark gray symbol
                // of type 1 and size 4.
                row["Line color"] = Color2.DarkGray;
                row["Line width"] = 1;
                row["Symbol color"] = Color2.DarkGray;
                row["Symbol type"] = 1;
                row["Symbol size"] = 4;
                row["Distance"] = double.NaN;
                table.AddRow(row);
            }

            lineColorIndex = table.GetColumnIndex("Line color");
            lineWidthIndex = table.GetColumnIndex("Line width");
            symbolColorIndex = table.GetColumnIndex("Symbol color");
            symbolTypeIndex = table.GetColumnIndex("Symbol type");
            symbolSizeIndex = table.GetColumnIndex("Symbol size");
            return table;
        }

        private ITableModel CreateProfileTable()
        {
            // Same rows and defaults as the row table but with the styling columns first, so here
            // "Line color" is always at position 2, whatever annotations the matrix has.
            var table = new DataTable2("Table", "");
            table.AddColumn("Distance", 60, ColumnType.Double, "");
            // This column is added but no row is given a value for it here.
            table.AddColumn("Profile q-value", 60, ColumnType.Double, "");
            table.AddColumn("Line color", 60, ColumnType.Color, "");
            table.AddColumn("Line width", 60, ColumnType.Int, "");
            table.AddColumn("Symbol color", 60, ColumnType.Color, "");
            table.AddColumn("Symbol type", 60, ColumnType.Int, "",
                (g1, selected, o, width, x1, y1) =>
                {
                    var g = g1;
                    int i = (int)o;
                    if (i < 0)
                    {
                        return;
                    }
                    var symbol = SymbolType.allSymbols[i];
                    if (selected)
                    {
                        symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.White, Brushes2.White);
                    }
                    else
                    {
                        symbol.Draw(13, x1 + 9, y1 + 11, g, Pens2.Red, Brushes2.Red);
                    }
                });
            table.AddColumn("Symbol size", 60, ColumnType.Int, "");
            foreach (var stringColumnName in matrixData.StringColumnNames)
            {
                table.AddColumn(stringColumnName, 70, ColumnType.String, "");
            }
            foreach (var categoryColumnName in matrixData.CategoryColumnNames)
            {
                table.AddColumn(categoryColumnName, 70, ColumnType.String, "");
            }
            foreach (var numericColumnName in matrixData.NumericColumnNames)
            {
                table.AddColumn(numericColumnName, 70, ColumnType.Double, "");
            }
            for (var i = 0; i < matrixData.RowCount; i++)
            {
                var row = table.NewRow();
                row["Line color"] = Color2.DarkGray;
                row["Line width"] = 1;
                row["Symbol color"] = Color2.DarkGray;
                row["Symbol type"] = 1;
                row["Symbol size"] = 4;
                for (var j = 0; j < matrixData.StringColumnCount; j++)
                {
                    var categoryName = matrixData.StringColumnNames[j];
                    row[categoryName] = matrixData.StringColumns[j][i];
                }
                for (var j = 0; j < matrixData.CategoryColumnCount; j++)
                {
                    var categoryName = matrixData.CategoryColumnNames[j];
                    row[categoryName] = StringUtils.Concat(";",matrixData.GetCategoryColumnEntryAt(j, i));
                }
                for (var j = 0; j < matrixData.NumericColumnCount; j++)
                {
                    var numericName = matrixData.NumericColumnNames[j];
                    row[numericName] = matrixData.NumericColumns[j][i];
                }
                row["Distance"] = double.NaN;
                table.AddRow(row);
            }

            // These assignments are overwritten by InitRowsTable, which the constructor calls
            // afterwards.
            lineColorIndex = table.GetColumnIndex("Line color");
            lineWidthIndex = table.GetColumnIndex("Line width");
            symbolColorIndex = table.GetColumnIndex("Symbol color");
            symbolTypeIndex = table.GetColumnIndex("Symbol type");
            symbolSizeIndex = table.GetColumnIndex("Symbol size");
            return table;
        }

        public string Heading { get; }

        /// <summary>
        /// Only the newMatrix callback is passed to the control; updateStatusLabel is not used.
        /// </summary>
        public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix)
        {
            return new PunchcardControl(this, newMatrix);
        }
    }
}
