/*
 * Builds and maintains the grid that lists one row per data point, with per-test result columns,
 * bait correlations, symbol settings and the source matrix columns. The constructor lays out the
 * columns in a fixed order, fills one row per matrix row with default symbol settings, and only
 * then hands the finished table to the wrapped view. Later calls find their columns again by the
 * same composed name strings the constructor used, so a name passed to SetResult or
 * SetSignificance must be one of the names given at construction. Selection flows both ways:
 * selection changes in the view are re-raised with the selected row indices, and SetSelectedRows
 * pushes a selection back into the view.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PluginMultiVolcano.Views;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PluginMultiVolcano.Presenter{
    public class PointsTable : ITableView{
        private BaseLib.Forms.Table.TableView _view;
        private int _colorColumn;
        private int _typeColumn;
        private int _sizeColumn;
        private int _showLabelColumn;
        /// <summary>
        /// Raised with this table as sender and the view's currently selected row indices, through
        /// the forwarding handler attached in the constructor.
        /// </summary>
        public event EventHandler<int[]> SelectionChanged;
        public void SetResult(string name, double[] minusLog10Pvalue, double[] difference){
            var mcol = _view.TableModel.GetColumnIndex(name + ": -Log(P-value)");
            var dcol = _view.TableModel.GetColumnIndex(name + ": Difference");
            // The loop length comes from difference, so minusLog10Pvalue must have at least as
            // many entries, and entry i is written to table row i.
            for (var i = 0; i < difference.Length; i++){
                _view.TableModel.SetEntry(i, mcol, minusLog10Pvalue[i]);
                _view.TableModel.SetEntry(i, dcol, difference[i]);
            }
        }

        public void SetSignificance(string name, bool[] significantClassA, bool[] significantClassB){
            var acol = _view.TableModel.GetColumnIndex(name + ": Significant Class A");
            var bcol = _view.TableModel.GetColumnIndex(name + ": Significant Class B");
            for (var i = 0; i < significantClassA.Length; i++){
                // A true flag is shown as "+" and a false one as empty text in the Text columns
                // created by the constructor.
                _view.TableModel.SetEntry(i, acol, significantClassA[i]?"+":"");
                _view.TableModel.SetEntry(i, bcol, significantClassB[i]?"+":"");
            }
        }

        /// <summary>
        /// Leaves the "Significant" and "Test statistic" columns out of the table; they are removed
        /// from a copy of matrixData, so the caller's data object keeps them.
        /// </summary>
        public PointsTable(IMatrixData matrixData, BaseLib.Forms.Table.TableView pointsTableView, string[] names, (string name, double[] val)[] baits){
            matrixData = (IMatrixData) matrixData.Clone();
            _view = pointsTableView;
            // The null-conditional call lets the view raise selection changes even when nothing is
            // subscribed to this class's event.
            _view.SelectionChanged += (sender, args) => {SelectionChanged?.Invoke(this, _view.GetSelectedRows());};
            var ind = matrixData.CategoryColumnNames.IndexOf("Significant");
            if (ind >= 0){
                matrixData.RemoveCategoryColumnAt(ind);
            }
            ind = matrixData.NumericColumnNames.IndexOf("Test statistic");
            if (ind >= 0){
                matrixData.RemoveNumericColumnAt(ind);
            }

            // The order of these AddColumn calls sets the display order; every column is later
            // found by name, not by position.
            var table = new DataTable2("Table", "");
            foreach (var name in names){
                table.AddColumn(name + ": Significant Class A", 60, ColumnType.Text, "");
                table.AddColumn(name + ": Significant Class B", 60, ColumnType.Text, "");
                table.AddColumn(name + ": -Log(P-value)", 70, ColumnType.Double, "");
                table.AddColumn(name + ": Difference", 70, ColumnType.Double, "");
            }
            // Only the bait names are needed here; each bait's values are read per row in the fill
            // loop below.
            foreach (var (bait, unused) in baits){
                table.AddColumn(bait + ": Profile correlation", 70, ColumnType.Double);
            }
            foreach (var name in matrixData.StringColumnNames){
                table.AddColumn(name, 70, ColumnType.String, "");
            }
            table.AddColumn("Symbol color", 60, ColumnType.Color, "");
            // Custom painter for the symbol type cell: the integer cell value is an index into
            // SymbolType.allSymbols, drawn at size 13 offset by (9, 11) from the cell origin, in
            // white when the row is selected and black otherwise.
            table.AddColumn("Symbol type", 60, ColumnType.Integer, "", ( g,  selected,  o, width, x, y) => {
                var symbolIndex = (int)o;
                var symUse = SymbolType.allSymbols[symbolIndex];
                if (selected){
                    symUse.Draw(13, x + 9, y + 11, g, Pens2.White, Brushes2.White);
                }
                else{
                    symUse.Draw(13, x + 9, y + 11, g, Pens2.Black, Brushes2.Black);
                }
            });
            table.AddColumn("Symbol size", 60, ColumnType.Integer, "");
            table.AddColumn("Show label", 50, ColumnType.String, "");

            foreach (var name in matrixData.CategoryColumnNames){
                table.AddColumn(name, 70, ColumnType.String, "");
            }
            foreach (var name in matrixData.NumericColumnNames){
                table.AddColumn(name, 70, ColumnType.Double, "");
            }
            foreach (var name in matrixData.ColumnNames){
                table.AddColumn(name, 70, ColumnType.Double, "");
            }

            // Cached so that SetSymbolProperties can write symbol settings without looking the
            // columns up again.
            _colorColumn = table.GetColumnIndex("Symbol color");
            _typeColumn = table.GetColumnIndex("Symbol type");
            _sizeColumn = table.GetColumnIndex("Symbol size");
            _showLabelColumn = table.GetColumnIndex("Show label");
            // Maps each source column position j to its table column index, so the row loop
            // assigns by index instead of by name.
            var stringColumns = new int[matrixData.StringColumnNames.Count];
            for (var j = 0; j < stringColumns.Length; j++){
                stringColumns[j] = table.GetColumnIndex(matrixData.StringColumnNames[j]);
            }
            var categoryColumns = new int[matrixData.CategoryColumnNames.Count];
            for (var j = 0; j < categoryColumns.Length; j++){
                categoryColumns[j] = table.GetColumnIndex(matrixData.CategoryColumnNames[j]);
            }
            var numericColumns = new int[matrixData.NumericColumnNames.Count];
            for (var j = 0; j < numericColumns.Length; j++){
                numericColumns[j] = table.GetColumnIndex(matrixData.NumericColumnNames[j]);
            }
            var expressColumns = new int[matrixData.ColumnNames.Count];
            for (var j = 0; j < expressColumns.Length; j++){
                expressColumns[j] = table.GetColumnIndex(matrixData.ColumnNames[j]);
            }
            var matrix = matrixData.Values;
            for (var i = 0; i < matrixData.RowCount; i++){
                var row = table.NewRow();
                foreach (var (bait, val) in baits){
                    // Bait arrays are indexed by matrix row, so each must hold at least RowCount
                    // values.
                    row[bait + ": Profile correlation"] = val[i];
                }
                for (var j = 0; j < matrixData.StringColumnNames.Count; j++){
                    row[stringColumns[j]] = matrixData.StringColumns[j][i];
                }
                // Every row starts with dark gray, symbol type 1, size 4 and no label, until
                // SetSymbolProperties overwrites them.
                row[_colorColumn] = Color2.DarkGray;
                row[_typeColumn] = 1;
                row[_sizeColumn] = 4;
                row[_showLabelColumn] = "";
                for (var j = 0; j < matrixData.CategoryColumnNames.Count; j++){
                    // A multi-valued category entry is joined with semicolons, for example the
                    // values a and b become "a;b".
                    row[categoryColumns[j]] = StringUtils.Concat(";", matrixData.GetCategoryColumnEntryAt(j, i));
                }
                for (var j = 0; j < matrixData.NumericColumnNames.Count; j++){
                    row[numericColumns[j]] = matrixData.NumericColumns[j][i];
                }
                for (var j = 0; j < matrixData.ColumnNames.Count; j++){
                    row[expressColumns[j]] = matrix.Get(i, j);
                }
                table.AddRow(row);
            }
            // The model is assigned only after all rows are added, so the view receives a fully
            // populated table.
            _view.TableModel = table;
        }

        /// <summary>
        /// Each tuple is a table row index and its properties; ShowLabel is written as "+" or empty
        /// text, like the significance flags.
        /// </summary>
        public void SetSymbolProperties((int, SymbolProperties)[] properties){
            foreach (var (row, symbolProperties) in properties){
                _view.TableModel.SetEntry(row, _colorColumn, symbolProperties.Color);
                _view.TableModel.SetEntry(row, _typeColumn, symbolProperties.Type);
                _view.TableModel.SetEntry(row, _sizeColumn, symbolProperties.Size);
                _view.TableModel.SetEntry(row, _showLabelColumn, symbolProperties.ShowLabel?"+":"");
            }
        }

        public void SetSelectedRows(int[] indices){
            // The early return skips resetting and repainting when nothing changed; SequenceEqual
            // is order-sensitive, so the same rows in a different order still trigger an update.
            if (indices.SequenceEqual(_view.GetSelectedRows())){
                return;
            }
            _view.SetSelectedRows(indices);
            _view.Invalidate(true);
        }

        public int[] GetSelectedRows(){
            return _view.GetSelectedRows();
        }
    }
}
