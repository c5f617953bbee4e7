/*
 * Builds a Windows Forms view over a set of volcano-plot results: a toolbar of S0 and FDR boxes
 * with action buttons, a scrollable plot panel painted by a MultiVolcanoPanelControlModel, and
 * tabbed tables for points, plots, categories and details. Most buttons and table selections only
 * raise events, carrying row indices or nothing. The receiver of those events calls back into the
 * public setters and Try… dialog methods. Setters that touch controls go through OnUi, so they can
 * be called from any thread. _pointsSet records which plot indices have received their points, so
 * ArePointsSet can tell when every plot has been filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Base;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLib.Param;
using BaseLibS.Drawing;
using BaseLibS.Param;
using BaseLibS.Symbol;
using BaseLibS.Table;
using BaseLibS.Util;
using PerseusApi.Matrix;
using PluginMultiVolcano.Models;
using PluginMultiVolcano.Presenter;
using PluginMultiVolcano.Properties;

namespace PluginMultiVolcano.Views{
  /// <summary>
  /// The window of the Hawaii plot: all volcano plots in one scrollable panel above the tables of
  /// points, plots, categories and details. It is both the main view and the table view of the
  /// presenter; results computed on worker threads reach the controls on the window's thread.
  /// </summary>
  public class MultiVolcanoControl:UserControl,IMainView,ITableView{
    private readonly IMatrixData _mdata;
    /// <summary>
    /// Source of each plot's differences, p-values, significance flags and names; also supplies the
    /// fallback S0 and FDR values when a text box holds no number.
    /// </summary>
    private readonly IMultiVolcanoResult _result;
    /// <summary>
    /// Holds the drawing state of all plots (points, curves, labels, symbol and label colors) and
    /// paints them inside _plotControl.
    /// </summary>
    private readonly MultiVolcanoPanelControlModel _model;
    private readonly SimpleScrollableControl _plotControl;
    private readonly TableView _pointsTableView;
    private readonly TableView _plotsTableView;
    private readonly TableView _categoryTableView;
    private readonly TableView _detailTableView;
    private readonly TabControl _tabs;
    private readonly TabPage _detailPage;
    private readonly PointsTable _pointsTable;
    private readonly PlotsTable _plotsTable;
    private readonly CategoryTable _categoryTable;
    private readonly ToolStripTextBox _classAS0;
    private readonly ToolStripTextBox _classAFdr;
    private readonly ToolStripTextBox _classBS0;
    private readonly ToolStripTextBox _classBFdr;
    private readonly ToolStripComboBox _labelBox;
    /// <summary>
    /// One flag per result, set once that plot's points have arrived; the array is also the lock
    /// object guarding the flags.
    /// </summary>
    private readonly bool[] _pointsSet;

    /// <summary>
    /// Carries no values; the current box contents can be read through ClassA and ClassB.
    /// </summary>
    public event EventHandler SignificanceChanged;
    public event EventHandler CreateNetworkRequest;
    public event EventHandler<ExportEvent> ExportSelectionRequest;
    public event EventHandler<int[]> PlotsSelectionChanged;
    /// <summary>
    /// Raised both by the points table and by the category table with the selected data rows.
    /// </summary>
    public event EventHandler<int[]> SelectionChanged;
    public event EventHandler<string> LabelNameChanged;
    public event EventHandler AssignSymbolColorsToSelectionRequested;
    public event EventHandler AssignSymbolTypeToSelectionRequested;
    public event EventHandler AssignSymbolSizeToSelectionRequested;
    public event EventHandler AssignSymbolShowLabelToSelectionRequested;
    /// <summary>
    /// One array of data row indices per selected category, built by SelectedCategoryRows at click
    /// time.
    /// </summary>
    public event EventHandler<int[][]> AssignSymbolColorsRequested;
    public event EventHandler<int[][]> AssignSymbolTypeRequested;
    public event EventHandler AssignLabelColorsToSelectionRequested;

    public MultiVolcanoControl(IMatrixData mdata, IMultiVolcanoResult result){
      _mdata = mdata;
      _result = result;
      // Sized from result.Count, so SetPoints accepts only indices 0 to Count-1.
      _pointsSet = new bool[result.Count];
      Dock = DockStyle.Fill;

      var top = new ToolStrip{Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden};
      _classAS0 = AddTextBox(top, "Class A  S0", result.ClassA.s0);
      _classAFdr = AddTextBox(top, "FDR", result.ClassA.fdr);
      _classBS0 = AddTextBox(top, "Class B  S0", result.ClassB.s0);
      _classBFdr = AddTextBox(top, "FDR", result.ClassB.fdr);
      AddButton(top, "applyButton", "Apply S0 and FDR", Resources.relayoutButton_Image,
        () => SignificanceChanged?.Invoke(this, EventArgs.Empty));
      top.Items.Add(new ToolStripSeparator());
      top.Items.Add(new ToolStripLabel("Label"));
      _labelBox = new ToolStripComboBox{DropDownStyle = ComboBoxStyle.DropDownList};
      _labelBox.Items.AddRange(mdata.StringColumnNames.Cast<object>().ToArray());
      // With DropDownList the selected item is always one of the string column names added above,
      // so the cast to string holds.
      _labelBox.SelectedIndexChanged += (sender, args) => LabelNameChanged?.Invoke(this, (string) _labelBox.SelectedItem);
      top.Items.Add(_labelBox);
      AddButton(top, "sameAxesButton", "Same axes for all plots", Resources.fitAllButton, () => {
        _model.ToggleUseGlobalLimits();
        InvalidateMainPanel();
      });
      AddButton(top, "exportIndicateButton", "Export all rows, the selection in a column", Resources.exportSelection,
        () => ExportSelectionRequest?.Invoke(this, new ExportEvent(_pointsTableView.GetSelectedRows(), false)));
      AddButton(top, "exportReduceButton", "Export the selected rows", Resources.exportSelection,
        () => ExportSelectionRequest?.Invoke(this, new ExportEvent(_pointsTableView.GetSelectedRows(), true)));
      AddButton(top, "networkButton", "Create a bait-prey network", Resources.network,
        () => CreateNetworkRequest?.Invoke(this, EventArgs.Empty));
      AddButton(top, "printButton", "Print", Resources.Save_icon, () => _model.Print());

      _model = new MultiVolcanoPanelControlModel(result.Count);
      // A click on a plot selects that plot's row in the plots table, which in turn raises
      // PlotsSelectionChanged through _plotsTable.
      _model.PlotClicked += (sender, index) => _plotsTableView.SetSelectedRows(new[]{index});
      _plotControl = new SimpleScrollableControl{Dock = DockStyle.Fill};
      _plotControl.Client = _model;

      _pointsTableView = new TableView{Dock = DockStyle.Fill, MultiSelect = true};
      _plotsTableView = new TableView{Dock = DockStyle.Fill, MultiSelect = true};
      _categoryTableView = new TableView{Dock = DockStyle.Fill, MultiSelect = true};
      _detailTableView = new TableView{Dock = DockStyle.Fill, MultiSelect = true};

      // The points table gets each result's unique name and, paired with it, that result's
      // bait-correlation values.
      _pointsTable = new PointsTable(mdata, _pointsTableView, result.Select(r => r.UniqueName()).ToArray(),
        result.Select(r => (r.UniqueName(), r.CorrelationToBait)).ToArray());
      _pointsTable.SelectionChanged += (sender, rows) => SelectionChanged?.Invoke(this, rows);
      _plotsTable = new PlotsTable(result, _plotsTableView);
      _plotsTable.SelectionChanged += (sender, rows) => PlotsSelectionChanged?.Invoke(this, rows);
      _categoryTable = new CategoryTable(mdata, _categoryTableView);
      _categoryTable.SelectionChanged += (sender, rows) => SelectionChanged?.Invoke(this, rows);

      var pointsTools = new ToolStrip{Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden};
      AddButton(pointsTools, "pointsColorButton", "Symbol color of the selection", Resources.colorzc,
        () => AssignSymbolColorsToSelectionRequested?.Invoke(this, EventArgs.Empty));
      AddButton(pointsTools, "pointsTypeButton", "Symbol type of the selection", Resources.type,
        () => AssignSymbolTypeToSelectionRequested?.Invoke(this, EventArgs.Empty));
      AddButton(pointsTools, "pointsSizeButton", "Symbol size of the selection", Resources.size,
        () => AssignSymbolSizeToSelectionRequested?.Invoke(this, EventArgs.Empty));
      AddButton(pointsTools, "pointsLabelButton", "Show labels of the selection", Resources.label,
        () => AssignSymbolShowLabelToSelectionRequested?.Invoke(this, EventArgs.Empty));
      var plotsTools = new ToolStrip{Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden};
      AddButton(plotsTools, "labelColorButton", "Label color of the selected plots", Resources.colorzc,
        () => AssignLabelColorsToSelectionRequested?.Invoke(this, EventArgs.Empty));
      var categoryTools = new ToolStrip{Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden};
      // SelectedCategoryRows is evaluated when the button is clicked, so the event carries the
      // categories selected at that moment.
      AddButton(categoryTools, "categoryColorButton", "A symbol color per selected category", Resources.colorzc,
        () => AssignSymbolColorsRequested?.Invoke(this, SelectedCategoryRows()));
      AddButton(categoryTools, "categoryTypeButton", "A symbol type per selected category", Resources.type,
        () => AssignSymbolTypeRequested?.Invoke(this, SelectedCategoryRows()));

      _tabs = new TabControl{Dock = DockStyle.Fill};
      _tabs.TabPages.Add(Page("Points", _pointsTableView, pointsTools));
      _tabs.TabPages.Add(Page("Plots", _plotsTableView, plotsTools));
      _tabs.TabPages.Add(Page("Categories", _categoryTableView, categoryTools));
      _detailPage = Page("Detail", _detailTableView, null);
      _tabs.TabPages.Add(_detailPage);

      // 300 is only a starting value; the Load handler below replaces it once the real height is
      // known.
      var split = new SplitContainer{Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 300};
      split.Panel1.Controls.Add(_plotControl);
      split.Panel2.Controls.Add(_tabs);
      // WinForms docks the control added last first, so top takes the upper strip and split fills
      // what remains.
      Controls.Add(split);
      Controls.Add(top);
      // Gives the plots three fifths of the height, but never less than 50 pixels: a height of 800
      // gives 480, a height of 60 gives 36, raised to 50.
      Load += (sender, args) => split.SplitterDistance = Math.Max(50, split.Height * 3 / 5);
    }

    private static TabPage Page(string text, Control table, ToolStrip tools){
      var page = new TabPage(text);
      // The table is added before the tool strip; docking handles the strip first, so it sits on
      // top and the table fills the rest.
      page.Controls.Add(table);
      if (tools != null){
        page.Controls.Add(tools);
      }
      return page;
    }

    private static ToolStripTextBox AddTextBox(ToolStrip strip, string label, double value){
      strip.Items.Add(new ToolStripLabel(label));
      var box = new ToolStripTextBox{Text = Parser.ToString(value), Width = 50};
      strip.Items.Add(box);
      return box;
    }

    private static void AddButton(ToolStrip strip, string name, string text, Image image, Action click){
      // With DisplayStyle.Text the image is assigned but not drawn; only the text shows.
      var button = new ToolStripButton{Name = name, Text = text, ToolTipText = text, Image = image,
        DisplayStyle = ToolStripItemDisplayStyle.Text};
      button.Click += (sender, args) => click();
      strip.Items.Add(button);
    }

    /// <summary>
    /// The data rows of each selected category, one array per category.
    /// </summary>
    private int[][] SelectedCategoryRows(){
      // Each selected category contributes its indices array, so the result has as many arrays as
      // there are selected categories.
      return _categoryTable.SelectedCategories.Select(c => c.indices).ToArray();
    }

    /// <summary>
    /// Runs on the window's thread once it exists; before that, directly.
    /// </summary>
    private void OnUi(Action action){
      if (InvokeRequired){
        // Invoke blocks the calling thread until the action has finished on the window's thread.
        Invoke(action);
      } else{
        action();
      }
    }

    /// <summary>
    /// The text box value, or the current value when the text is no number.
    /// </summary>
    private static double Read(ToolStripTextBox box, double current){
      // The fallback is the value stored in the result, not the last number typed: with FDR 0.05
      // in the result and "abc" in the box, 0.05 is returned.
      return Parser.TryDouble(box.Text, out var value) ? value : current;
    }

    public (double s0, double fdr) ClassA(){
      // Reads the two boxes each time it is called, so unapplied edits are included.
      return (Read(_classAS0, _result.ClassA.s0), Read(_classAFdr, _result.ClassA.fdr));
    }

    public (double s0, double fdr) ClassB(){
      return (Read(_classBS0, _result.ClassB.s0), Read(_classBFdr, _result.ClassB.fdr));
    }

    public bool TryGetCreateNetworkParameters(out bool useRightSideOnly, out bool removeSelfEdges,
      out double correlationThreshold){
      var rightOnly = new BoolParam("Enriched only", true){Help = "Only hits with a positive difference (enriched with the bait) become edges."};
      var noSelf = new BoolParam("Remove self edges", true){Help = "No edge from a bait to itself."};
      var threshold = new DoubleParam("Correlation threshold", 0.9){Help = "Proteins whose profile correlation to the bait is above this are class C interactors."};
      // The out values are filled whether or not the dialog was confirmed; only the return value
      // tells the caller to use them.
      var ok = Ask(new Parameters(rightOnly, noSelf, threshold), "Create network");
      useRightSideOnly = rightOnly.Value;
      removeSelfEdges = noSelf.Value;
      correlationThreshold = threshold.Value;
      return ok;
    }

    private bool Ask(Parameters parameters, string title){
      using (var form = new ParameterForm(parameters, title)){
        // Modal with this control as owner; only OK counts as confirmation.
        return form.ShowDialog(this) == DialogResult.OK;
      }
    }

    public bool ArePointsSet(){
      lock (_pointsSet){
        // True only when every plot has its points; with zero results All returns true right away.
        return _pointsSet.All(set => set);
      }
    }

    public void SetPoints(int index, PointF[] points){
      OnUi(() => {
        // The model is updated before the flag is set and both run on the window's thread, so a
        // true flag means the model already holds these points.
        _model.SetPoints(index, points);
        lock (_pointsSet){
          _pointsSet[index] = true;
        }
      });
    }

    public void SetClassACurve(int index, PointF[] points){
      OnUi(() => _model.SetClassACurve(index, points));
    }

    public void SetClassBCurve(int index, PointF[] points){
      OnUi(() => _model.SetClassBCurve(index, points));
    }

    public string[] Labels{
      // Write-only; the labels go straight to the model.
      set => _model.Labels = value;
    }

    public void InvalidateMainPanel(){
      // Invalidates the child controls as well, including the scroll bars.
      OnUi(() => _plotControl.Invalidate(true));
    }

    /// <summary>
    /// Lists the rows significant in plot i (class A or B) with their values, labelled by the
    /// chosen text column, or the first one.
    /// </summary>
    public void SetDetailPanel(int i, string labelName){
      var result = _result[i];
      // Labels1 picks the named text column, else the first text column, else 1-based row numbers.
      var labels = Labels1(labelName);
      var table = new DataTable2(result.UniqueName());
      table.AddColumn("Label", 150, ColumnType.Text);
      table.AddColumn("Difference", 80, ColumnType.Numeric);
      table.AddColumn("-Log(P-value)", 80, ColumnType.Numeric);
      table.AddColumn("Significant Class A", 60, ColumnType.Text);
      table.AddColumn("Significant Class B", 60, ColumnType.Text);
      table.AddColumn("Profile correlation", 80, ColumnType.Numeric);
      // The loop assumes every per-row array of the result is as long as Differences and as long
      // as the label array.
      for (var row = 0; row < result.Differences.Length; row++){
        // Keeps rows significant in class A, class B or both; a row significant only in class B
        // shows "" and "+" in the two flag columns.
        if (!result.AreSignificantClassA[row] && !result.AreSignificantClassB[row]){
          continue;
        }
        var r = table.NewRow();
        r["Label"] = labels[row];
        r["Difference"] = result.Differences[row];
        r["-Log(P-value)"] = result.MinusLog10Pvalues[row];
        r["Significant Class A"] = result.AreSignificantClassA[row] ? "+" : "";
        r["Significant Class B"] = result.AreSignificantClassB[row] ? "+" : "";
        r["Profile correlation"] = result.CorrelationToBait[row];
        table.AddRow(r);
      }
      ShowDetail(table);
    }

    /// <summary>
    /// Compares two plots: the rows significant in either, with the difference and class A
    /// significance of both.
    /// </summary>
    public void SetEnrichmentPanel(int i, int j){
      var a = _result[i];
      var b = _result[j];
      // No label name is passed, so labels come from the first text column, or row numbers when
      // there is none.
      var labels = Labels1(null);
      var table = new DataTable2(a.UniqueName() + " vs " + b.UniqueName());
      table.AddColumn("Label", 150, ColumnType.Text);
      // Adds, in order, a difference and a flag column for a, then for b; the numeric indices 1 to
      // 4 below depend on this order.
      foreach (var result in new[]{a, b}){
        table.AddColumn(result.UniqueName() + ": Difference", 80, ColumnType.Numeric);
        table.AddColumn(result.UniqueName() + ": Significant", 60, ColumnType.Text);
      }
      for (var row = 0; row < a.Differences.Length; row++){
        // A plot counts a row as significant when it is significant in class A or class B of that
        // plot.
        var sigA = a.AreSignificantClassA[row] || a.AreSignificantClassB[row];
        var sigB = b.AreSignificantClassA[row] || b.AreSignificantClassB[row];
        if (!sigA && !sigB){
          continue;
        }
        var r = table.NewRow();
        r["Label"] = labels[row];
        r[1] = a.Differences[row];
        r[2] = sigA ? "+" : "";
        r[3] = b.Differences[row];
        r[4] = sigB ? "+" : "";
        table.AddRow(r);
      }
      ShowDetail(table);
    }

    private string[] Labels1(string labelName){
      // A missing name gives -1 from IndexOf, and null skips the lookup.
      var index = labelName == null ? -1 : _mdata.StringColumnNames.IndexOf(labelName);
      if (index < 0 && _mdata.StringColumnCount > 0){
        index = 0;
      }
      // Example: no text columns and 3 rows give "1", "2", "3".
      return index >= 0
        ? _mdata.StringColumns[index]
        : Enumerable.Range(0, _mdata.RowCount).Select(row => (row + 1).ToString()).ToArray();
    }

    private void ShowDetail(DataTable2 table){
      // Replaces the whole model of the detail table, so the previous detail is discarded.
      _detailTableView.TableModel = table;
      _detailPage.Text = "Detail: " + table.Name;
      // Switches to the detail tab so the new table is visible at once.
      _tabs.SelectedTab = _detailPage;
    }

    public void SetSelection(int[] indices){
      // Only the points table is told; no event is raised from here.
      _pointsTable.SetSelectedRows(indices);
    }

    public void SetSymbolProperties((int, SymbolProperties)[] colors){
      OnUi(() => {
        // The same (row, properties) pairs go to the table and the plot model, so both show the
        // same symbols.
        _pointsTable.SetSymbolProperties(colors);
        _model.SetProperties(colors);
        _pointsTableView.Invalidate(true);
      });
    }

    public void SetLabelColors((int, Color2)[] colors){
      OnUi(() => {
        _model.SetLabelColors(colors);
        // Model and plots table get the same (plot, color) pairs; only the plots table view is
        // invalidated here.
        _plotsTable.SetLabelColors(colors);
        _plotsTableView.Invalidate(true);
      });
    }

    public bool TryGetSymbolColor(out Color2 color){
      using (var dialog = new ColorDialog()){
        var ok = dialog.ShowDialog(this) == DialogResult.OK;
        // The color is read even after Cancel; callers must check the returned flag.
        color = dialog.Color.ToColor2();
        return ok;
      }
    }

    public bool TryGetSymbolType(out int symbol){
      // The default is index 1 of the symbol list, and the chosen index is returned as the symbol.
      var param = new SingleChoiceParam("Symbol type", 1){Values = SymbolType.allSymbols.Select(s => s.Name).ToArray()};
      var ok = Ask(new Parameters(param), "Symbol type");
      symbol = param.Value;
      return ok;
    }

    public bool TryGetSymbolSize(out int size){
      // Offers 5 as the default size; the value is returned as entered, with no range check here.
      var param = new IntParam("Symbol size", 5);
      var ok = Ask(new Parameters(param), "Symbol size");
      size = param.Value;
      return ok;
    }

    public bool TryGetSymbolShowLabel(out bool showLabel){
      var param = new BoolParam("Show label", true);
      var ok = Ask(new Parameters(param), "Show label");
      showLabel = param.Value;
      return ok;
    }

    public void SetResult(string name, double[] minusLog10Pvalue, double[] difference){
      OnUi(() => {
        // The name identifies the result whose columns in the points table receive these values.
        _pointsTable.SetResult(name, minusLog10Pvalue, difference);
        _pointsTableView.Invalidate(true);
      });
    }

    public void SetSignificance(string name, bool[] significantClassA, bool[] significantClassB){
      OnUi(() => {
        _pointsTable.SetSignificance(name, significantClassA, significantClassB);
        _pointsTableView.Invalidate(true);
      });
    }
  }
}
