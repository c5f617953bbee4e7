/*
 * Shows one row per volcano result with its name, a label color, whether the bait was found, and,
 * for each result, a correlation column and a flag column, and forwards selection changes as the
 * view's selected row indices. Table row i is result i, so the indices in Selection and
 * SetLabelColors are result indices.
 */
using System;
using BaseLib.Forms.Table;
using BaseLibS.Drawing;
using BaseLibS.Table;
using PluginMultiVolcano.Models;

namespace PluginMultiVolcano.Presenter {
    public class PlotsTable {
        private readonly TableView _view;
        public EventHandler<int[]> SelectionChanged;
        private int _colorColumn;
        public int[] Selection => _view.GetSelectedRows();

        public PlotsTable(IMultiVolcanoResult results, TableView view) {
            _view = view;
            _view.TableModel = TableModel(results);
            _view.SelectionChanged += (sender, args) => {
                var selectedRows = _view.GetSelectedRows();
                SelectionChanged?.Invoke(this, selectedRows);
            };
        }

        private DataTable2 TableModel(IMultiVolcanoResult results) {
            var tm = new DataTable2("FileTable");
            tm.AddColumn("Name", 250, ColumnType.String);
            tm.AddColumn("Label color", 60, ColumnType.Color);
            // results.Count columns with corr values
            // results.Count columns with usedAsControl
            // columns with other props
            tm.AddColumn("Bait found in data", 60, ColumnType.Bool);

            foreach (var outerResult in results) {
                tm.AddColumn(outerResult.UniqueName() + " Correlation", 60, ColumnType.Numeric);
                tm.AddColumn(outerResult.UniqueName() + " used as control [WIP]", 60, ColumnType.Bool);
            }

            // Fills a square block: cell (i, j) gets Correlations[i, j], and the matching flag is
            // true when that correlation is below 0.9, e.g. 0.85 gives true and 0.95 gives false.
            for (int i = 0; i < results.Count; i++) {
                var result = results[i];
                var row = tm.NewRow();
                row["Name"] = result.UniqueName();
                row["Bait found in data"] = result.BaitFoundInData;

                for (var j = 0; j < results.Count; j++) {
                    var correlationWith = results[j];

                    row[correlationWith.UniqueName() + " Correlation"] = results.Correlations[i, j];
                    row[correlationWith.UniqueName() + " used as control [WIP]"] = results.Correlations[i, j] < 0.9;
                }

                tm.AddRow(row);
            }

            // The index is kept so SetLabelColors can write by column position into the model the
            // view holds.
            _colorColumn = tm.GetColumnIndex("Label color");
            return tm;
        }

        public void SetLabelColors((int index, Color2 color)[] properties) {
            foreach (var (index, color) in properties) {
                _view.TableModel.SetEntry(index, _colorColumn, color as object);
            }
        }
    }
}
