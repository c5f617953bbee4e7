using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Symbol;
using BaseLibS.Table;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;

namespace PluginBase.Profile {
    /// <summary>
    /// The window shared by the profile plot and the punchcard chart: a profile view above the
    /// reference profile editor (a PunchcardDefinitionView), the result's tables beside them and a
    /// tool strip. Row styles come from the style table, column colours and the reference profile
    /// from the columns table. Rows selected in a table are highlighted in the profiles and the
    /// other way round. A subclass supplies the profile view of its result type.
    /// </summary>
    public abstract class ProfileControlBase : UserControl {
        internal int fontSize = 10;
        private readonly IMatrixData matrixData;
        private readonly ITableModel styleTable;
        private readonly ITableModel columnsTable;
        private readonly int lineColorIndex, lineWidthIndex, symbolColorIndex, symbolTypeIndex, symbolSizeIndex, columnColorIndex, profileIndex;
        private Control profileView;
        private PunchcardChart.PunchcardDefinitionView definitionView;
        private TableView columnsTableView;
        private TableView[] rowTableViews;
        private ToolStripButton boxPlotsButton;
        private ToolStripButton selectionColorButton;
        private bool updatingSelection;

        /// <summary>
        /// The style indices are columns of styleTable (line colour and width, symbol colour, type
        /// and size), columnColorIndex and profileIndex columns of columnsTable.
        /// </summary>
        protected ProfileControlBase(IMatrixData matrixData, ITableModel styleTable, int lineColorIndex, int lineWidthIndex,
            int symbolColorIndex, int symbolTypeIndex, int symbolSizeIndex, ITableModel columnsTable, int columnColorIndex, int profileIndex) {
            this.matrixData = matrixData;
            this.styleTable = styleTable;
            this.lineColorIndex = lineColorIndex;
            this.lineWidthIndex = lineWidthIndex;
            this.symbolColorIndex = symbolColorIndex;
            this.symbolTypeIndex = symbolTypeIndex;
            this.symbolSizeIndex = symbolSizeIndex;
            this.columnsTable = columnsTable;
            this.columnColorIndex = columnColorIndex;
            this.profileIndex = profileIndex;
        }

        /// <summary>
        /// Lays the window out. view is the profile view, already initialised, whose value range
        /// (min, max) the reference editor takes over. rowTables are the tables with one row per
        /// matrix row (the first holds the styles); each is shown in its own tab before the columns.
        /// </summary>
        protected void InitWindow(Control view, float min, float max, params (string name, ITableModel table)[] rowTables) {
            profileView = view;
            profileView.Dock = DockStyle.Fill;
            definitionView = CreateDefinitionView();
            definitionView.Dock = DockStyle.Fill;
            definitionView.ProfilePlotControl = this;
            definitionView.Init(min, max);
            rowTableViews = new TableView[rowTables.Length];
            TabControl tabs = new TabControl {Dock = DockStyle.Fill};
            for (int i = 0; i < rowTables.Length; i++) {
                TableView tv = new TableView {Dock = DockStyle.Fill, MultiSelect = true, Sortable = true, TableModel = rowTables[i].table};
                tv.SelectionChanged += (sender, args) => TableSelectionChanged(tv);
                rowTableViews[i] = tv;
                tabs.TabPages.Add(CreateTab(rowTables[i].name, tv));
            }
            columnsTableView = new TableView {Dock = DockStyle.Fill, MultiSelect = true, TableModel = columnsTable};
            tabs.TabPages.Insert(Math.Min(1, rowTables.Length), CreateTab("Columns", columnsTableView));

            ToolStrip toolStrip = new ToolStrip {LayoutStyle = ToolStripLayoutStyle.Flow};
            boxPlotsButton = new ToolStripButton("Box plots") {CheckOnClick = true, Checked = true};
            boxPlotsButton.Click += (sender, args) => RepaintProfiles();
            selectionColorButton = new ToolStripButton("Selection color") {BackColor = Color.Red};
            selectionColorButton.Click += SelectionColorButtonClick;
            ToolStripButton clearButton = new ToolStripButton("Clear selection");
            clearButton.Click += (sender, args) => ClearSelectionButtonClick();
            ToolStripButton rowColorButton = new ToolStripButton("Row color");
            rowColorButton.Click += RowColorButtonClick;
            ToolStripButton columnColorButton = new ToolStripButton("Column color");
            columnColorButton.Click += ColumnColorButtonClick;
            ToolStripButton distanceButton = new ToolStripButton("Distance to reference");
            distanceButton.Click += (sender, args) => CalcDistances();
            ToolStripButton exportImageButton = new ToolStripButton("Export image");
            exportImageButton.Click += (sender, args) => PrintProfiles();
            ToolStripButton exportReferenceButton = new ToolStripButton("Export reference (pdf)");
            exportReferenceButton.Click += ExportReferenceButtonClick;
            toolStrip.Items.AddRange(new ToolStripItem[] {
                boxPlotsButton, selectionColorButton, clearButton, rowColorButton, columnColorButton, distanceButton,
                exportImageButton, exportReferenceButton
            });

            SplitContainer plots = new SplitContainer {Dock = DockStyle.Fill, Orientation = Orientation.Horizontal};
            plots.Panel1.Controls.Add(profileView);
            plots.Panel2.Controls.Add(definitionView);
            SplitContainer main = new SplitContainer {Dock = DockStyle.Fill};
            main.Panel1.Controls.Add(plots);
            main.Panel2.Controls.Add(tabs);
            Controls.Add(main);
            Controls.Add(toolStrip);
            Size = new Size(1000, 600);
            main.SplitterDistance = 600;
            plots.SplitterDistance = 380;
        }

        /// <summary>The reference profile editor; its ProfilePlotControl is set by InitWindow.</summary>
        protected abstract PunchcardChart.PunchcardDefinitionView CreateDefinitionView();

        /// <summary>The rows selected in the profile view, as the view's Selection property.</summary>
        protected abstract int[] ViewSelection { get; set; }

        protected abstract void InvalidateViewImages();

        protected abstract void PrintProfiles();

        private static TabPage CreateTab(string text, Control content) {
            TabPage page = new TabPage(text);
            page.Controls.Add(content);
            return page;
        }

        internal IMatrixData MatrixData => matrixData;

        public Color2 SelectionColor { get; private set; } = Color2.Red;

        public bool ShowBoxPlots => boxPlotsButton.Checked;

        /// <summary>The colour of a matrix column, from the columns table.</summary>
        public Color2 GetColumnColor(int col) {
            return (Color2) columnsTable.GetEntry(col, columnColorIndex);
        }

        /// <summary>The reference profile's value at a matrix column (NaN: not set), from the columns table.</summary>
        public float GetReferenceProfileAt(int col) {
            return Convert.ToSingle(columnsTable.GetEntry(col, profileIndex));
        }

        public void SetReferenceProfileAt(int col, float value) {
            columnsTable.SetEntry(col, profileIndex, value);
            columnsTableView.Invalidate(true);
        }

        /// <summary>The line and symbol of a row, from the style columns of the style table.</summary>
        protected SymbolLineProperties GetPointProperties(int row) {
            ITableModel t = styleTable;
            return new SymbolLineProperties(
                new SymbolProperties((Color2) t.GetEntry(row, symbolColorIndex), Convert.ToInt32(t.GetEntry(row, symbolSizeIndex)),
                    Convert.ToInt32(t.GetEntry(row, symbolTypeIndex)), false),
                new LineProperties((Color2) t.GetEntry(row, lineColorIndex), Convert.ToInt32(t.GetEntry(row, lineWidthIndex)),
                    DashStyle2.Solid));
        }

        internal void ClearSelectionButtonClick() {
            ViewSelection = new int[0];
            SetTableSelection(new int[0]);
            RepaintProfiles();
        }

        private void TableSelectionChanged(TableView source) {
            if (updatingSelection) {
                return;
            }
            int[] rows = source.GetSelectedRows();
            ViewSelection = rows;
            updatingSelection = true;
            foreach (TableView tv in rowTableViews) {
                if (tv != source) {
                    tv.SetSelectedRows(rows);
                }
            }
            updatingSelection = false;
            profileView.Invalidate(true);
        }

        /// <summary>For the subclass to call when the profile view's selection changed.</summary>
        protected void ProfileViewSelectionChanged(object sender, EventArgs e) {
            SetTableSelection(ViewSelection);
        }

        private void SetTableSelection(IList<int> rows) {
            updatingSelection = true;
            rowTableViews[0].SetSelectedRowsAndMove(rows);
            for (int i = 1; i < rowTableViews.Length; i++) {
                rowTableViews[i].SetSelectedRows(rows);
            }
            updatingSelection = false;
        }

        private void RepaintProfiles() {
            InvalidateViewImages();
            profileView.Invalidate(true);
            definitionView.InvalidateBackgroundImages();
            definitionView.Invalidate(true);
        }

        private static bool AskColor(Color2 start, out Color2 color) {
            using (ColorDialog dialog = new ColorDialog {Color = start.ToColor(), AllowFullOpen = true}) {
                bool ok = dialog.ShowDialog() == DialogResult.OK;
                color = dialog.Color.ToColor2();
                return ok;
            }
        }

        private void SelectionColorButtonClick(object sender, EventArgs e) {
            if (AskColor(SelectionColor, out Color2 color)) {
                SelectionColor = color;
                selectionColorButton.BackColor = color.ToColor();
                profileView.Invalidate(true);
            }
        }

        /// <summary>Gives the rows selected in the style table the chosen line and symbol colour.</summary>
        private void RowColorButtonClick(object sender, EventArgs e) {
            int[] rows = rowTableViews[0].GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            if (!AskColor(Color2.DarkGray, out Color2 color)) {
                return;
            }
            foreach (int row in rows) {
                styleTable.SetEntry(row, lineColorIndex, color);
                styleTable.SetEntry(row, symbolColorIndex, color);
            }
            rowTableViews[0].Invalidate(true);
            RepaintProfiles();
        }

        /// <summary>Gives the matrix columns selected in the columns table the chosen colour (labels and box plots).</summary>
        private void ColumnColorButtonClick(object sender, EventArgs e) {
            int[] cols = columnsTableView.GetSelectedRows();
            if (cols.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            if (!AskColor(Color2.Black, out Color2 color)) {
                return;
            }
            foreach (int col in cols) {
                columnsTable.SetEntry(col, columnColorIndex, color);
            }
            columnsTableView.Invalidate(true);
            RepaintProfiles();
        }

        /// <summary>
        /// The Euclidean distance of a row's profile to the reference profile, over the columns
        /// where both have a value; NaN when there is no such column.
        /// </summary>
        public static double Distance(IList<double> profile, IList<float> reference) {
            double sum = 0;
            int n = 0;
            for (int i = 0; i < profile.Count; i++) {
                if (double.IsNaN(profile[i]) || float.IsNaN(reference[i])) {
                    continue;
                }
                double d = profile[i] - reference[i];
                sum += d * d;
                n++;
            }
            return n == 0 ? double.NaN : Math.Sqrt(sum);
        }

        /// <summary>Writes every row's distance to the reference profile into each row table with a "Distance" column.</summary>
        private void CalcDistances() {
            float[] reference = new float[matrixData.ColumnCount];
            for (int i = 0; i < reference.Length; i++) {
                reference[i] = GetReferenceProfileAt(i);
            }
            for (int row = 0; row < matrixData.RowCount; row++) {
                double d = Distance(matrixData.Values.GetRow(row), reference);
                foreach (TableView tv in rowTableViews) {
                    int col = tv.TableModel.GetColumnIndex("Distance");
                    if (col >= 0) {
                        tv.TableModel.SetEntry(row, col, d);
                    }
                }
            }
            foreach (TableView tv in rowTableViews) {
                tv.Invalidate(true);
            }
        }

        private void ExportReferenceButtonClick(object sender, EventArgs e) {
            using (SaveFileDialog dialog = new SaveFileDialog {Filter = "PDF file (*.pdf)|*.pdf", DefaultExt = "pdf", FileName = "Reference profile"}) {
                if (dialog.ShowDialog() == DialogResult.OK) {
                    definitionView.ExportPdf(dialog.FileName);
                }
            }
        }
    }
}
