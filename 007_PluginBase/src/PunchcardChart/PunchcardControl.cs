using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Symbol;
using BaseLibS.Table;
using PerseusApi.Generic;
using PerseusPluginLib.Utils;

namespace PluginBase.PunchcardChart {
    /// <summary>
    /// The result window of the punchcard chart: the profiles (PunchcardView) above the reference
    /// profile editor (PunchcardDefinitionView), and the tables of the result beside them. Row
    /// styles come from the rows table, column colours and the reference profile from the columns
    /// table. Rows selected in the table are highlighted in the profiles and the other way round.
    /// </summary>
    public class PunchcardControl : UserControl {
        internal readonly PunchcardResult plotResult;
        internal int fontSize = 10;
        private readonly PunchcardView profileView;
        private readonly PunchcardDefinitionView definitionView;
        private readonly TableView rowsTableView;
        private readonly TableView columnsTableView;
        private readonly TableView profilesTableView;
        private readonly ToolStripButton boxPlotsButton;
        private readonly ToolStripButton selectionColorButton;
        private bool updatingSelection;

        public PunchcardControl(PunchcardResult plotResult, Action<IData> newMatrix) {
            this.plotResult = plotResult;
            profileView = new PunchcardView {Dock = DockStyle.Fill, ProfilePlotControl = this};
            definitionView = new PunchcardDefinitionView {Dock = DockStyle.Fill, ProfilePlotControl = this};
            profileView.getPointProperties = GetPointProperties;
            profileView.Init();
            definitionView.Init((float) profileView.rowView.TotalMin, (float) profileView.rowView.TotalMax);
            rowsTableView = new TableView {Dock = DockStyle.Fill, MultiSelect = true, Sortable = true, TableModel = plotResult.rowsTable};
            columnsTableView = new TableView {Dock = DockStyle.Fill, MultiSelect = true, TableModel = plotResult.columnsTable};
            profilesTableView = new TableView {Dock = DockStyle.Fill, MultiSelect = true, Sortable = true, TableModel = plotResult.profilesTable};
            rowsTableView.SelectionChanged += (sender, args) => TableSelectionChanged(rowsTableView);
            profilesTableView.SelectionChanged += (sender, args) => TableSelectionChanged(profilesTableView);
            profileView.SelectionChanged += ProfileViewSelectionChanged;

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
            exportImageButton.Click += (sender, args) => profileView.Print();
            ToolStripButton exportReferenceButton = new ToolStripButton("Export reference (pdf)");
            exportReferenceButton.Click += ExportReferenceButtonClick;
            toolStrip.Items.AddRange(new ToolStripItem[] {
                boxPlotsButton, selectionColorButton, clearButton, rowColorButton, columnColorButton, distanceButton,
                exportImageButton, exportReferenceButton
            });

            SplitContainer plots = new SplitContainer {Dock = DockStyle.Fill, Orientation = Orientation.Horizontal};
            plots.Panel1.Controls.Add(profileView);
            plots.Panel2.Controls.Add(definitionView);
            TabControl tabs = new TabControl {Dock = DockStyle.Fill};
            tabs.TabPages.Add(CreateTab("Rows", rowsTableView));
            tabs.TabPages.Add(CreateTab("Columns", columnsTableView));
            tabs.TabPages.Add(CreateTab("Profiles", profilesTableView));
            SplitContainer main = new SplitContainer {Dock = DockStyle.Fill};
            main.Panel1.Controls.Add(plots);
            main.Panel2.Controls.Add(tabs);
            Controls.Add(main);
            Controls.Add(toolStrip);
            Size = new Size(1000, 600);
            main.SplitterDistance = 600;
            plots.SplitterDistance = 380;
        }

        private static TabPage CreateTab(string text, Control content) {
            TabPage page = new TabPage(text);
            page.Controls.Add(content);
            return page;
        }

        public Color2 SelectionColor { get; private set; } = Color2.Red;

        public bool ShowBoxPlots => boxPlotsButton.Checked;

        /// <summary>The colour of a matrix column, from the columns table.</summary>
        public Color2 GetColumnColor(int col) {
            return (Color2) plotResult.columnsTable.GetEntry(col, plotResult.columnColorIndex);
        }

        /// <summary>The reference profile's value at a matrix column (NaN: not set), from the columns table.</summary>
        public float GetReferenceProfileAt(int col) {
            return Convert.ToSingle(plotResult.columnsTable.GetEntry(col, plotResult.profileIndex));
        }

        public void SetReferenceProfileAt(int col, float value) {
            plotResult.columnsTable.SetEntry(col, plotResult.profileIndex, value);
            columnsTableView.Invalidate(true);
        }

        /// <summary>The line and symbol of a row, from the style columns of the rows table.</summary>
        private SymbolLineProperties GetPointProperties(int row) {
            ITableModel t = plotResult.rowsTable;
            return new SymbolLineProperties(
                new SymbolProperties((Color2) t.GetEntry(row, plotResult.symbolColorIndex), Convert.ToInt32(t.GetEntry(row, plotResult.symbolSizeIndex)),
                    Convert.ToInt32(t.GetEntry(row, plotResult.symbolTypeIndex)), false),
                new LineProperties((Color2) t.GetEntry(row, plotResult.lineColorIndex), Convert.ToInt32(t.GetEntry(row, plotResult.lineWidthIndex)),
                    DashStyle2.Solid));
        }

        internal void ClearSelectionButtonClick() {
            profileView.Selection = new int[0];
            SetTableSelection(new int[0]);
            RepaintProfiles();
        }

        private void TableSelectionChanged(TableView source) {
            if (updatingSelection) {
                return;
            }
            int[] rows = source.GetSelectedRows();
            profileView.Selection = rows;
            updatingSelection = true;
            (source == rowsTableView ? profilesTableView : rowsTableView).SetSelectedRows(rows);
            updatingSelection = false;
            profileView.Invalidate(true);
        }

        private void ProfileViewSelectionChanged(object sender, EventArgs e) {
            SetTableSelection(profileView.Selection);
        }

        private void SetTableSelection(IList<int> rows) {
            updatingSelection = true;
            rowsTableView.SetSelectedRowsAndMove(rows);
            profilesTableView.SetSelectedRows(rows);
            updatingSelection = false;
        }

        private void RepaintProfiles() {
            profileView.InvalidateBackgroundImages();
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

        /// <summary>Gives the selected rows the chosen line and symbol colour.</summary>
        private void RowColorButtonClick(object sender, EventArgs e) {
            int[] rows = rowsTableView.GetSelectedRows();
            if (rows.Length == 0) {
                MessageBox.Show(Loc.PleaseSelectSomeRows);
                return;
            }
            if (!AskColor(Color2.DarkGray, out Color2 color)) {
                return;
            }
            foreach (int row in rows) {
                plotResult.rowsTable.SetEntry(row, plotResult.lineColorIndex, color);
                plotResult.rowsTable.SetEntry(row, plotResult.symbolColorIndex, color);
            }
            rowsTableView.Invalidate(true);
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
                plotResult.columnsTable.SetEntry(col, plotResult.columnColorIndex, color);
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

        /// <summary>Writes every row's distance to the reference profile into both tables.</summary>
        private void CalcDistances() {
            float[] reference = new float[plotResult.matrixData.ColumnCount];
            for (int i = 0; i < reference.Length; i++) {
                reference[i] = GetReferenceProfileAt(i);
            }
            int rowsCol = plotResult.rowsTable.GetColumnIndex("Distance");
            int profilesCol = plotResult.profilesTable.GetColumnIndex("Distance");
            for (int row = 0; row < plotResult.matrixData.RowCount; row++) {
                double d = Distance(plotResult.matrixData.Values.GetRow(row), reference);
                plotResult.rowsTable.SetEntry(row, rowsCol, d);
                plotResult.profilesTable.SetEntry(row, profilesCol, d);
            }
            rowsTableView.Invalidate(true);
            profilesTableView.Invalidate(true);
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
