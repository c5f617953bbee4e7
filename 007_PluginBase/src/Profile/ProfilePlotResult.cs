/*
 * Turns one matrix into two editable table models for a profile plot. One table has a row per
 * matrix row, with line and symbol style columns followed by that row's text, category and numeric
 * annotations. The other has a row per matrix column, with a color, a profile value and the
 * column's values from each category and numeric row. The constructor builds both tables. As a
 * side effect, it caches the positions of their style columns in the internal index fields.
 * CreateUiElement passes the whole result and the new-matrix callback to ProfilePlotControl.
 */
using System;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using BaseLibS.Drawing;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;

namespace PluginBase.Profile {
    [Serializable]
    public class ProfilePlotResult: IAnalysisResult
    {
        /// <summary>
        /// Source matrix; both tables are filled from it in the constructor.
        /// </summary>
        internal readonly IMatrixData matrixData;
        /// <summary>
        /// Stored unchanged as passed in; nothing in this class reads it.
        /// </summary>
        internal readonly float[][] boxValues;
        internal readonly ITableModel profilesTable;
        internal readonly ITableModel columnsTable;
        /// <summary>
        /// Only the table builders assign these, so they are valid only after the constructor has
        /// finished.
        /// </summary>
        internal int lineColorIndex, lineWidthIndex, symbolColorIndex, symbolTypeIndex, symbolSizeIndex, columnColorIndex, profileIndex;
        internal int boxPlotLineWidth = 1;

        /// <summary>
        /// The matrix must be assigned first, because both builders read it while filling the
        /// tables and the cached indices.
        /// </summary>
        public ProfilePlotResult(IMatrixData matrixData, float[][] boxValues) {
            this.matrixData = matrixData;
            this.boxValues = boxValues;
            Heading = "Profiles";
            profilesTable = CreateProfileTable();
            columnsTable = InitColumnsTable();
        }

        /// <summary>
        /// Gives each matrix column one table row. A category-row entry with several categories,
        /// such as "A" and "B", is joined into the single string "A;B".
        /// </summary>
        private DataTable2 InitColumnsTable() {
            DataTable2 table = new DataTable2("FileTable", "");
            table.AddColumn("Name", 100, ColumnType.String, "");
            table.AddColumn("Color", 60, ColumnType.Color, "");
            table.AddColumn("Profile", 60, ColumnType.Double, "");
            for (int i = 0; i < matrixData.CategoryRowCount; i++) {
                table.AddColumn(matrixData.CategoryRowNames[i], 100, ColumnType.String, "");
            }
            for (int i = 0; i < matrixData.NumericRowCount; i++) {
                table.AddColumn(matrixData.NumericRowNames[i], 100, ColumnType.Double, "");
            }
            for (int i = 0; i < matrixData.ColumnCount; i++) {
                DataRow2 row = table.NewRow();
                row["Name"] = matrixData.ColumnNames[i];
                row["Color"] = Color2.Black;
                // Every column starts with color black and profile value 0.
                row["Profile"] = 0f;
                for (int j = 0; j < matrixData.CategoryRowCount; j++) {
                    row[matrixData.CategoryRowNames[j]] = StringUtils.Concat(";",matrixData.GetCategoryRowAt(j)[i]);
                }
                for (int j = 0; j < matrixData.NumericRowCount; j++) {
                    row[matrixData.NumericRowNames[j]] = matrixData.NumericRows[j][i];
                }
                table.AddRow(row);
            }
            // Indices are looked up by name after all columns exist, so they match the final
            // column order.
            columnColorIndex = table.GetColumnIndex("Color");
            profileIndex = table.GetColumnIndex("Profile");
            return table;
        }

        /// <summary>
        /// Gives each matrix row one table row. Every row starts with dark gray line and symbol,
        /// line width 1, symbol type 1, symbol size 4 and a NaN distance. The q-value column is
        /// created but not given a value here.
        /// </summary>
        private ITableModel CreateProfileTable()
        {
            DataTable2 table = new DataTable2("Table", "");
            table.AddColumn("Distance", 60, ColumnType.Double, "");
            table.AddColumn("Profile q-value", 60, ColumnType.Double, "");
            table.AddColumn("Line color", 60, ColumnType.Color, "");
            table.AddColumn("Line width", 60, ColumnType.Int, "");
            table.AddColumn("Symbol color", 60, ColumnType.Color, "");
            // The cell value is an index into SymbolType.allSymbols, and a negative index draws
            // nothing. The symbol is drawn at size 13, offset (9, 11) from the cell corner, in
            // white when selected and red otherwise.
            table.AddColumn("Symbol type", 60, ColumnType.Int, "", new RenderTableCell((g1, selected, o, width, x1, y1) => {
                int index = (int)o;
                if (index < 0) {
                    return;
                }
                SymbolType type = SymbolType.allSymbols[index];
                if (selected) {
                    type.Draw(13, x1 + 9, y1 + 11, g1, Pens2.White, Brushes2.White);
                }
                else {
                    type.Draw(13, x1 + 9, y1 + 11, g1, Pens2.Red, Brushes2.Red);
                }
            }));
            table.AddColumn("Symbol size", 60, ColumnType.Int, "");
            foreach (string columnName in matrixData.StringColumnNames) {
                table.AddColumn(columnName, 70, ColumnType.String, "");
            }
            foreach (string columnName in matrixData.CategoryColumnNames) {
                table.AddColumn(columnName, 70, ColumnType.String, "");
            }
            foreach (string columnName in matrixData.NumericColumnNames) {
                table.AddColumn(columnName, 70, ColumnType.Double, "");
            }
            for (int i = 0; i < matrixData.RowCount; i++) {
                DataRow2 row = table.NewRow();
                row["Line color"] = Color2.DarkGray;
                row["Line width"] = 1;
                row["Symbol color"] = Color2.DarkGray;
                row["Symbol type"] = 1;
                row["Symbol size"] = 4;
                row["Distance"] = double.NaN;
                // Names and values are taken at the same index j, because the name lists and the
                // column arrays are parallel.
                for (int j = 0; j < matrixData.StringColumnCount; j++) {
                    var columnName = matrixData.StringColumnNames[j];
                    row[columnName] = matrixData.StringColumns[j][i];
                }
                for (int j = 0; j < matrixData.CategoryColumnCount; j++) {
                    var columnName = matrixData.CategoryColumnNames[j];
                    row[columnName] = StringUtils.Concat(";", matrixData.GetCategoryColumnEntryAt(j, i));
                }
                for (int j = 0; j < matrixData.NumericColumnCount; j++) {
                    var columnName = matrixData.NumericColumnNames[j];
                    row[columnName] = matrixData.NumericColumns[j][i];
                }
                table.AddRow(row);
            }
            // These indices refer to the fixed style columns, which were added before any
            // annotation columns.
            lineColorIndex = table.GetColumnIndex("Line color");
            lineWidthIndex = table.GetColumnIndex("Line width");
            symbolColorIndex = table.GetColumnIndex("Symbol color");
            symbolTypeIndex = table.GetColumnIndex("Symbol type");
            symbolSizeIndex = table.GetColumnIndex("Symbol size");
            return table;
        }

        /// <summary>
        /// The control gets this object, so it can use the prepared tables and the cached indices.
        /// </summary>
        public object CreateUiElement(Action<string> updateStatusLabel, Action<IData> newMatrix) {
            return new ProfilePlotControl(this, newMatrix);
        }

        /// <summary>
        /// Always "Profiles", as set in the constructor.
        /// </summary>
        public string Heading { get; }
    }
}
