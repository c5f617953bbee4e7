/*
 * Connects a multi-volcano view and a table view to a set of volcano results computed from one
 * matrix. The constructor fills the view's labels, subscribes to its events and starts a first
 * calculation. When the class A or class B settings change, the calculation runs again, and
 * per-result callbacks push points, significance curves and flags back into both views. Export and
 * network requests build new data from the source matrix and the current results, then pass it on
 * through the newData callback. The detail-panel label name is set by one event and read by
 * another.
 */
using System;
using System.Drawing;
using System.Linq;
using PluginMultiVolcano.Models;
using PluginMultiVolcano.Views;
using System.Diagnostics;
using System.Threading;
using PerseusApi.Matrix;
using PerseusApi.Generic;
using PluginMultiVolcano.Lib;

namespace PluginMultiVolcano.Presenter
{
    public class MainPresenter
    {
        private readonly IMainView _mainView;
        private readonly IMatrixData _mdata;
        private readonly string[] _geneColumn;
        private readonly Action<IData> _newData;
        private ITableView _tableView;
        private readonly Action<string> _setStatus;
        /// <summary>
        /// Holds null until LabelNameChanged fires, so SetDetailPanel receives null before then.
        /// </summary>
        private string _volcanoDetailProteinLabelName;

        public MainPresenter(IMatrixData mdata, string[] geneColumn, IMainView mainView, ITableView tableView,
            IMultiVolcanoResult results, Action<IData> newData, Action<string> setStatus)
        {
            _mdata = mdata;
            _geneColumn = geneColumn;
            _newData = newData;
            _mainView = mainView;
            _mainView.Labels = results.Select(result => result.UniqueName()).ToArray();
            _mainView.CreateNetworkRequest += MainViewOnCreateNetworkRequest;
            _mainView.SignificanceChanged += MainViewOnSignificanceChanged;
            _mainView.PlotsSelectionChanged += MainViewOnPlotsSelectionChanged;
            _mainView.SelectionChanged += MainViewSelectionChanged;
            _mainView.LabelNameChanged += MainViewOnLabelNameChanged;
            _mainView.ExportSelectionRequest += _mainView_ExportSelectionRequest;
            _tableView = tableView;
            _setStatus = setStatus;
            Results = results;

            Recalculate();
        }

        private void MainViewOnLabelNameChanged(object sender, string e)
        {
            _volcanoDetailProteinLabelName = e;
        }

        private void _mainView_ExportSelectionRequest(object sender, ExportEvent e)
        {
            // Works on a clone so the source matrix keeps its columns. Three columns are appended
            // per result, so two results add six columns.
            var data = (IMatrixData) _mdata.Clone();
            // Category cells are string arrays: "+" marks a significant row and an empty array
            // marks a non-significant one.
            var sig = new[] {"+"};
            var noSig = new string[0];

            foreach (var result in Results)
            {
                var resultName = result.UniqueName();
                data.AddNumericColumn(resultName + " -log10 p-value", "", result.MinusLog10Pvalues);
                data.AddCategoryColumn(resultName + " Significant ClassA","",
                    result.AreSignificantClassA.Select(b => b ? sig : noSig).ToArray());
                data.AddCategoryColumn(resultName + " Significant ClassB", "",
                    result.AreSignificantClassB.Select(b => b ? sig : noSig).ToArray());
            }

            // With ReduceRows, only the selected rows are kept. Otherwise every row stays and a
            // Selection column marks the chosen ones.
            if (e.ReduceRows)
                data.ExtractRows(e.Rows);
            else
            {
                var emptyCategoryValue = new string[0];
                // Every row starts with the shared empty array, and the indexes in e.Rows are
                // replaced with "+". For example, rows {0,3} of 5 give +, empty, empty, +, empty.
                // Each index must be below RowCount.
                var allFalse = Enumerable.Repeat(emptyCategoryValue, data.RowCount).ToArray();
                var true1 = new[] {"+"};
                foreach (var s in e.Rows)
                {
                    allFalse[s] = true1;
                }

                data.AddCategoryColumn("Selection",
                    "This column indicates which data points were selected in the multi-volcano plot.", allFalse);
            }

            _newData(data);
        }

        private void MainViewOnPlotsSelectionChanged(object sender, int[] e)
        {
            // One selected plot opens its detail panel and two open an enrichment panel comparing
            // them. Any other count leaves the panels as they are.
            if (e.Length == 1)
            {
                _mainView.SetDetailPanel(e[0], _volcanoDetailProteinLabelName);
            }
            if (e.Length == 2) _mainView.SetEnrichmentPanel(e[0], e[1]);
        }

        private void MainViewSelectionChanged(object sender, int[] e)
        {
            _mainView.SetSelection(e);
        }
        
        public IMultiVolcanoResult Results { get; }

        private void MainViewOnSignificanceChanged(object sender, EventArgs eventArgs)
        {
            // Recalculates only if at least one class setting read from the view differs from the
            // current results, judged by Equals.
            var changed = false;
            var classA = _mainView.ClassA();
            if (!Results.ClassA.Equals(classA))
            {
                Results.ClassA = classA;
                changed = true;
            }

            var classB = _mainView.ClassB();
            if (!Results.ClassB.Equals(classB))
            {
                Results.ClassB = classB;
                changed = true;
            }

            if (changed)
            {
                Recalculate();
            }
        }

        private void Recalculate()
        {
            _setStatus("Multi-volcano: Calculating significance");
            var cancellationToken = new CancellationTokenSource();
            // Creates one Progress per result. Its index i is used only to tag debug output.
            var progressiveReporter = Results.Select((res, i) =>
            {
                var p = new Progress<int>();
                p.ProgressChanged += (sender, p1) =>
                {
                    Debug.WriteLine($"progress: {i}: {p1}");
                };
                return p;
            }).ToArray();

            // Builds one completion callback per result, tied by index i to the matching plot
            // slot.
            var doneActions = Results
                .Select((_, i) => (Action<IVolcanoResult>) (result =>
                {
                    // Points and table values are written only when the view reports that no
                    // points are set yet. The curves and significance below are refreshed on every
                    // run.
                    if (!_mainView.ArePointsSet())
                    {
                        // Each point pairs a difference (x) with its -log10 p-value (y). Zip stops
                        // at the shorter sequence.
                        _mainView.SetPoints(i,
                            result.Differences.Zip(result.MinusLog10Pvalues,
                                (diff, logp) => new PointF((float) diff, (float) logp)).ToArray());
                        _tableView.SetResult(result.UniqueName(), result.MinusLog10Pvalues, result.Differences);
                    }

                    // Each curve is built from the x and y arrays held in the result's class
                    // tuple.
                    _mainView.SetClassACurve(i,
                        result.ClassA.Item1.Zip(result.ClassA.Item2, (x, y) => new PointF((float) x, (float) y))
                            .ToArray());
                    _mainView.SetClassBCurve(i,
                        result.ClassB.Item1.Zip(result.ClassB.Item2, (x, y) => new PointF((float) x, (float) y))
                            .ToArray());
                    _mainView.InvalidateMainPanel();

                    _tableView.SetSignificance(result.UniqueName(), result.AreSignificantClassA,
                        result.AreSignificantClassB);
                })).ToArray();

            // The status text is cleared in a continuation once the calculation task finishes.
            Results.CalculateAsync(cancellationToken.Token, progressiveReporter, doneActions).ContinueWith(
                task1 => _setStatus(""), cancellationToken.Token);
        }

        private void MainViewOnCreateNetworkRequest(object sender, EventArgs eventArgs)
        {
            // Builds and publishes a network only when the view supplies parameters. A false
            // return changes nothing.
            if (_mainView.TryGetCreateNetworkParameters(out var useRightSideOnly, out var removeSelfEdges, out var correlationThreshold))
            {
                var network = Lib.Utils.CreateNetwork(_mdata, Results, _geneColumn, useRightSideOnly, removeSelfEdges, correlationThreshold);
                _newData(network);
            }
        }
    }
}
