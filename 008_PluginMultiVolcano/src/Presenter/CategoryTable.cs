/*
 * Builds a table with one row per distinct value of each category column of the matrix, giving the
 * column name, the value and its count, and maps table selections back to matrix row indices.
 * TableModel fills both the view's model and the parallel array _catTableRowToMdataRows, so table
 * row r and entry r describe the same value. The model is built before the selection handler is
 * attached, so every selected row already has its entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLib.Forms.Table;
using BaseLibS.Drawing;
using BaseLibS.Table;
using PerseusApi.Matrix;

namespace PluginMultiVolcano.Presenter {
    public class CategoryTable {
        private readonly TableView _view;
        /// <summary>
        /// Indexed by table row in the order rows were added; entry r holds the matrix rows whose
        /// category cell contains the value shown in row r.
        /// </summary>
        private int[][] _catTableRowToMdataRows;
        public IEnumerable<(string type, int[] indices)> SelectedCategories =>
            _view.GetSelectedRows()
                .Select(tabRow => ((string) _view.TableModel.GetEntry(tabRow, "Type"), _catTableRowToMdataRows[tabRow]));

        public EventHandler<int[]> SelectionChanged;

        public CategoryTable(IMatrixData mdata, TableView view) {
            _view = view;
            _view.TableModel = TableModel(mdata);
            _view.SelectionChanged += (sender, args) => {
                var selectedRows = _view.GetSelectedRows();
                // A matrix row can be reached through several selected entries, for example values
                // of two different category columns, so the union is deduplicated before the event
                // is raised.
                var rowsOfMdata = selectedRows
                    .SelectMany(row => this._catTableRowToMdataRows[row])
                    .Distinct() // Not sure if this is necessarry, seems to prevent double entries.
                    .ToArray();
                SelectionChanged?.Invoke(this, rowsOfMdata);
            };
        }

        private DataTable2 TableModel(IMatrixData mdata) {
            var tm = new DataTable2("FileTable");
            tm.AddColumn("Type", 70, ColumnType.String);
            tm.AddColumn("Name", 250, ColumnType.String);
            tm.AddColumn("Size", 40, ColumnType.Integer);
            var matchingRowsPerRow = new List<int[]>(); // for each entry in the returned table a list of items in the mdata file

            for (var q = 0; q < mdata.CategoryColumnCount; q++) {
                var column = mdata.GetCategoryColumnAt(q);
                ValueCount<string>[] uniqueValsAndCounts = UniqueValuesAndCounts(column);
                foreach (var valCount in uniqueValsAndCounts) {
                    var (value, itemCount, indices) = (valCount.value, valCount.count, valCount.indices);
                    if (itemCount < 1) {
                        continue;
                    }

                    var row = tm.NewRow();
                    row["Type"] = mdata.CategoryColumnNames[q];
                    row["Name"] = value;
                    row["Size"] = itemCount;
                    tm.AddRow(row);
                    matchingRowsPerRow.Add(indices);
                }
            }

            _catTableRowToMdataRows = matchingRowsPerRow.ToArray();
            return tm;
        }

        /// <summary>
        /// Groups row indices by value: each value in row i appends i to that value's list. A value
        /// repeated within one row appends i twice. Example: rows [[a],[a,b],[]] give a→[0,1] and
        /// b→[1]; the empty row adds nothing.
        /// </summary>
        private static ValueCount<T>[] UniqueValuesAndCounts<T>(T[][] values) {
            var counter = new Dictionary<T, List<int>>();
            for (var i = 0; i < values.Length; i++) {
                var row = values[i];
                foreach (var t in row) {
                    if (counter.TryGetValue(t, out var indicesList)) {
                        indicesList.Add(i);
                    } else {
                        counter[t] = new List<int> {i};
                    }
                }
            }

            return counter.Select(kv => new ValueCount<T>(kv.Key, kv.Value.Count, kv.Value.ToArray())).ToArray();
        }

        public struct ValueCount<T> {
            public T value;
            public int count;
            public int[] indices;

            public ValueCount(T value, int count, int[] indices) {
                this.value = value;
                this.count = count;
                this.indices = indices;
            }
        }
    }
}
