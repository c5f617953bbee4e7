using System.Collections.Generic;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLibS.Table;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Network;

namespace PerseusLib.Forms {
    /// <summary>
    /// The view of one data set in its "Data" tab.
    /// </summary>
    public abstract class DataControl : UserControl {
        public abstract void SetData(IData data);
    }

    public static class DataControlFactory {
        /// <summary>
        /// A table for a matrix, a read-only text box for a document, and for every other type a
        /// label saying that it has no view.
        /// </summary>
        public static DataControl Create(DataType type) {
            switch (type) {
                case DataType.Matrix:
                    return new MatrixDataControl();
                case DataType.Document:
                    return new DocumentDataControl();
                case DataType.Network:
                    return new NetworkDataControl();
                default:
                    return new NoViewDataControl(type);
            }
        }
    }

    /// <summary>
    /// Shows a matrix as a table, one row per matrix row.
    /// </summary>
    public class MatrixDataControl : DataControl {
        private readonly TableView tableView;

        public MatrixDataControl() {
            tableView = new TableView {Dock = DockStyle.Fill, Margin = new Padding(0), MultiSelect = true};
            Controls.Add(tableView);
        }

        public override void SetData(IData data) {
            tableView.TableModel = CreateTableModel((IMatrixData) data);
        }

        /// <summary>
        /// The columns are the main columns, then the numerical, categorical, text and
        /// multi-numerical columns, each group in the matrix's order. Categorical and
        /// multi-numerical entries are shown with their values joined by ';'. Rows are built when
        /// the view asks for them.
        /// </summary>
        public static ITableModel CreateTableModel(IMatrixData mdata) {
            var table = new VirtualDataTable2(mdata.Name ?? "", mdata.Description ?? "", mdata.RowCount);
            for (var i = 0; i < mdata.ColumnCount; i++) {
                table.AddColumn(mdata.ColumnNames[i], 80, ColumnType.Numeric, Describe(mdata.ColumnDescriptions, i));
            }
            for (var i = 0; i < mdata.NumericColumnCount; i++) {
                table.AddColumn(mdata.NumericColumnNames[i], 80, ColumnType.Numeric, Describe(mdata.NumericColumnDescriptions, i));
            }
            for (var i = 0; i < mdata.CategoryColumnCount; i++) {
                table.AddColumn(mdata.CategoryColumnNames[i], 100, ColumnType.Text, Describe(mdata.CategoryColumnDescriptions, i));
            }
            for (var i = 0; i < mdata.StringColumnCount; i++) {
                table.AddColumn(mdata.StringColumnNames[i], 100, ColumnType.Text, Describe(mdata.StringColumnDescriptions, i));
            }
            for (var i = 0; i < mdata.MultiNumericColumnCount; i++) {
                table.AddColumn(mdata.MultiNumericColumnNames[i], 100, ColumnType.Text, Describe(mdata.MultiNumericColumnDescriptions, i));
            }
            table.GetRowData = row => {
                var cells = new object[table.ColumnCount];
                var k = 0;
                for (var i = 0; i < mdata.ColumnCount; i++) {
                    // Main values are kept in single precision; shown as such, 0.134 reads 0.134.
                    cells[k++] = (float) mdata.Values[row, i];
                }
                for (var i = 0; i < mdata.NumericColumnCount; i++) {
                    cells[k++] = mdata.NumericColumns[i][row];
                }
                for (var i = 0; i < mdata.CategoryColumnCount; i++) {
                    cells[k++] = string.Join(";", mdata.GetCategoryColumnEntryAt(i, row) ?? new string[0]);
                }
                for (var i = 0; i < mdata.StringColumnCount; i++) {
                    cells[k++] = mdata.StringColumns[i][row];
                }
                for (var i = 0; i < mdata.MultiNumericColumnCount; i++) {
                    cells[k++] = string.Join(";", mdata.MultiNumericColumns[i][row] ?? new double[0]);
                }
                return cells;
            };
            return table;
        }

        private static string Describe(IList<string> descriptions, int index) {
            return descriptions != null && index < descriptions.Count ? descriptions[index] : "";
        }
    }

    /// <summary>
    /// Shows each network of the data as two tabs, its node table and its edge table.
    /// </summary>
    public class NetworkDataControl : DataControl {
        private readonly TabControl tabControl;

        public NetworkDataControl() {
            tabControl = new TabControl {Dock = DockStyle.Fill};
            Controls.Add(tabControl);
        }

        public override void SetData(IData data) {
            tabControl.TabPages.Clear();
            foreach (var network in ((INetworkData) data).Networks) {
                AddTable(network.Name + ": nodes", network.NodeTable);
                AddTable(network.Name + ": edges", network.EdgeTable);
            }
        }

        private void AddTable(string title, IDataWithAnnotationColumns table) {
            var page = new TabPage(title);
            page.Controls.Add(new TableView {Dock = DockStyle.Fill, MultiSelect = true, TableModel = CreateTableModel(table)});
            tabControl.TabPages.Add(page);
        }

        /// <summary>
        /// The text, numerical, categorical and multi-numerical columns, each group in the table's
        /// order; categorical and multi-numerical entries joined by ';'.
        /// </summary>
        public static ITableModel CreateTableModel(IDataWithAnnotationColumns data) {
            var table = new DataTable2(data.Name ?? "", data.Description ?? "");
            foreach (var name in data.StringColumnNames) {
                table.AddColumn(name, 100, ColumnType.Text);
            }
            foreach (var name in data.NumericColumnNames) {
                table.AddColumn(name, 80, ColumnType.Numeric);
            }
            foreach (var name in data.CategoryColumnNames) {
                table.AddColumn(name, 100, ColumnType.Text);
            }
            foreach (var name in data.MultiNumericColumnNames) {
                table.AddColumn(name, 100, ColumnType.Text);
            }
            for (var row = 0; row < data.RowCount; row++) {
                var r = table.NewRow();
                var k = 0;
                foreach (var column in data.StringColumns) {
                    r[k++] = column[row];
                }
                foreach (var column in data.NumericColumns) {
                    r[k++] = column[row];
                }
                for (var i = 0; i < data.CategoryColumnCount; i++) {
                    r[k++] = string.Join(";", data.GetCategoryColumnEntryAt(i, row) ?? new string[0]);
                }
                foreach (var column in data.MultiNumericColumns) {
                    r[k++] = string.Join(";", column[row] ?? new double[0]);
                }
                table.AddRow(r);
            }
            return table;
        }
    }

    /// <summary>
    /// Shows the text of a document, read-only.
    /// </summary>
    public class DocumentDataControl : DataControl {
        private readonly TextBox textBox;

        public DocumentDataControl() {
            textBox = new TextBox {
                Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false
            };
            Controls.Add(textBox);
        }

        public override void SetData(IData data) {
            textBox.Text = ((IDocumentData) data).Text ?? "";
        }
    }

    /// <summary>
    /// Stands for data of a type that has no view.
    /// </summary>
    public class NoViewDataControl : DataControl {
        private readonly Label label;
        private readonly DataType type;

        public NoViewDataControl(DataType type) {
            this.type = type;
            label = new Label {Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter};
            Controls.Add(label);
        }

        public override void SetData(IData data) {
            label.Text = "Data of type " + type + " (" + data.Name + ") has no view.";
        }
    }
}
