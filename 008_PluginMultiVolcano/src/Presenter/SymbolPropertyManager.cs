/*
 * Keeps the stored symbol settings for every point and a color for every label of the
 * multi-volcano view, and applies user edits to them. The two arrays hold the stored values, and
 * the view receives only the entries that change, through SetSymbolProperties and SetLabelColors.
 * Selected points and labels are shown in red rather than their stored color: each selection
 * handler first restores the previous selection from the stored arrays and then sends red for the
 * new one. The handlers subscribed in the constructor answer view requests by reading a value from
 * the view or taking groups of indices, updating the stored entries, and pushing the changed
 * entries back.
 */
using PluginMultiVolcano.Models;
using System;
using System.Linq;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Symbol;
using PluginMultiVolcano.Views;

namespace PluginMultiVolcano.Presenter{
    public class SymbolPropertyManager {
        private static readonly Color2 LabelSelectionColor = Color2.Red;
        /// <summary>
        /// Selected points use the same red as selected labels.
        /// </summary>
        private static readonly Color2 PointsSelectionColor = LabelSelectionColor;
        private readonly Color2[] _labelColors;
        private int[] _labelsSelected;
        private int[] _pointsSelected;

        /// <summary>
        /// Stored appearance of each point; selecting a point changes only what the view shows,
        /// never this array.
        /// </summary>
        private readonly SymbolProperties[] _pointSymbolProperties;
        private readonly IMainView _view;

        public SymbolPropertyManager(IMultiVolcanoResult result, IMainView view){
            _labelsSelected = new int[0];
            _pointsSelected = new int[0];
            _labelColors = Enumerable.Repeat(Color2.Black, result.Count).ToArray();
            _view = view;
            // Defaults are dark gray, size 5, type 1 and no label, in constructor order color,
            // size, type, show label.
            _pointSymbolProperties = Enumerable.Repeat(new SymbolProperties(Color2.DarkGray, 5, 1, false), result.NumPoints).ToArray();
            // Every point and label is sent once so the view starts out matching the stored
            // arrays.
            view.SetSymbolProperties(_pointSymbolProperties.Select((c, i) => (i, c)).ToArray());
            view.SetLabelColors(_labelColors.Select((c, i) => (i, c)).ToArray());
            view.AssignSymbolColorsRequested += ViewAssignSymbolColorsRequested;
            view.AssignSymbolTypeRequested += View_AssignSymbolTypeRequested;
            view.AssignSymbolColorsToSelectionRequested += View_AssignSymbolColorToSelectionRequested;       
            view.AssignSymbolTypeToSelectionRequested += View_AssignSymbolTypeToSelectionRequested;
            view.AssignSymbolSizeToSelectionRequested += View_AssignSymbolSizeToSelectionRequested;
            view.AssignSymbolShowLabelToSelectionRequested += View_AssignSymbolShowLabelToSelectionRequested;
            view.PlotsSelectionChanged += ViewPlotsSelectionChanged;
            view.SelectionChanged += View_SelectionChanged;
            view.AssignLabelColorsToSelectionRequested += View_AssignLabelColorsToSelectionRequested;
        }

        private void View_AssignLabelColorsToSelectionRequested(object sender, EventArgs e){
            // The symbol color choice is reused for labels; the new color is stored for the
            // selected labels but not sent, so it shows once those labels are deselected and
            // ViewPlotsSelectionChanged restores them from _labelColors.
            if (_view.TryGetSymbolColor(out var sc)){
                foreach (var index in _labelsSelected){
                    _labelColors[index] = sc;
                }
            }
            _view.InvalidateMainPanel();
        }

        private void View_AssignSymbolShowLabelToSelectionRequested(object sender, EventArgs e){
            // If the view supplies a value, each selected point gets a new SymbolProperties with
            // just this field replaced; the size, type and color handlers below follow the same
            // pattern.
            if (_view.TryGetSymbolShowLabel(out var value)){
                var list = new System.Collections.Generic.List<(int index, SymbolProperties prop)>();
                foreach (var index in _pointsSelected){
                    var symbolProperties = _pointSymbolProperties[index];
                    var newp = new SymbolProperties(
                        symbolProperties.Color,
                        symbolProperties.Size,
                        symbolProperties.Type,
                        value);
                    list.Add((index, newp));
                    _pointSymbolProperties[index] = newp;
                }
                // The stored properties are sent as they are, so the selected points are shown
                // with their stored color after this call.
                _view.SetSymbolProperties(list.ToArray());
            }
        }

        private void View_AssignSymbolSizeToSelectionRequested(object sender, EventArgs e){
            if (_view.TryGetSymbolSize(out var value)){
                var list = new System.Collections.Generic.List<(int index, SymbolProperties prop)>();
                foreach (var index in _pointsSelected){
                    var symbolProperties = _pointSymbolProperties[index];
                    var newp = new SymbolProperties(
                        symbolProperties.Color,
                        value,
                        symbolProperties.Type,
                        symbolProperties.ShowLabel);
                    list.Add((index, newp));
                    _pointSymbolProperties[index] = newp;
                }
                _view.SetSymbolProperties(list.ToArray());
            }
        }

        private void View_AssignSymbolTypeToSelectionRequested(object sender, EventArgs e){
            if (_view.TryGetSymbolType(out var value)){
                var list = new System.Collections.Generic.List<(int index, SymbolProperties prop)>();
                foreach (var index in _pointsSelected){
                    var symbolProperties = _pointSymbolProperties[index];
                    var newp = new SymbolProperties(
                        symbolProperties.Color,
                        symbolProperties.Size,
                        value,
                        symbolProperties.ShowLabel);
                    list.Add((index, newp));
                    _pointSymbolProperties[index] = newp;
                }
                _view.SetSymbolProperties(list.ToArray());
            }
        }

        private void View_AssignSymbolColorToSelectionRequested(object sender, EventArgs e){
            if (_view.TryGetSymbolColor(out var value)){
                var list = new System.Collections.Generic.List<(int index, SymbolProperties prop)>();
                foreach (var index in _pointsSelected){
                    var symbolProperties = _pointSymbolProperties[index];
                    var newp = new SymbolProperties(
                        value,
                        symbolProperties.Size,
                        symbolProperties.Type,
                        symbolProperties.ShowLabel);
                    list.Add((index, newp));
                    _pointSymbolProperties[index] = newp;
                }
                _view.SetSymbolProperties(list.ToArray());
            }
        }

        /// <summary>
        /// Group i of e gets GraphUtil.GetPredefinedColor(i); for example e = {{0,3},{5}} gives
        /// points 0 and 3 color 0 and point 5 color 1, and a point listed in several groups keeps
        /// the color of the last one.
        /// </summary>
        private void ViewAssignSymbolColorsRequested(object sender, int[][] e) {
            var list = new System.Collections.Generic.List<(int index, SymbolProperties prop)>();
            foreach (var (rows, i) in e.Select((rows, i) => (rows, i))) {
                foreach (var index in rows) {
                    var symbolProperties = _pointSymbolProperties[index];
                    var newp = new SymbolProperties(
                        GraphUtil.GetPredefinedColor(i),
                        symbolProperties.Size,
                        symbolProperties.Type,
                        symbolProperties.ShowLabel);
                    _pointSymbolProperties[index] = newp;
                    // Selected points are updated in storage but not sent, so they stay red until
                    // View_SelectionChanged restores them.
                    if (!_pointsSelected.Contains(index)) {
                        list.Add((index, newp));
                    }
                }
            }
            _view.SetSymbolProperties(list.ToArray());
            _view.InvalidateMainPanel();
        }

        /// <summary>
        /// Same grouping as ViewAssignSymbolColorsRequested, except that the group position i
        /// becomes the symbol type.
        /// </summary>
        private void View_AssignSymbolTypeRequested(object sender, int[][] e){
            var list = new System.Collections.Generic.List<(int index, SymbolProperties prop)>();
            foreach (var (rows,i) in e.Select((rows,i)=>(rows,i))){
                foreach (var index in rows){
                    var symbolProperties = _pointSymbolProperties[index];
                    var newp = new SymbolProperties(
                        symbolProperties.Color,
                        symbolProperties.Size,
                        i,
                        symbolProperties.ShowLabel);
                    _pointSymbolProperties[index] = newp;
                    if (!_pointsSelected.Contains(index)){
                        list.Add((index, newp));
                    }
                }
            }
            _view.SetSymbolProperties(list.ToArray());
            _view.InvalidateMainPanel();
        }

        private void View_SelectionChanged(object sender, int[] e){
            // The old selection is restored before the new one is painted red, so a point in both
            // selections ends up red; the constructor sets _pointsSelected to an empty array, so
            // this check holds from the start.
            if (_pointsSelected != null){
                _view.SetSymbolProperties(_pointsSelected.Select(i =>
                    (i, _pointSymbolProperties[i])).ToArray());
            }
            _view.SetSymbolProperties(e.Select(i => {
                    var sp = _pointSymbolProperties[i];
                    return (i, new SymbolProperties(
                        PointsSelectionColor,
                        sp.Size,
                        sp.Type,
                        sp.ShowLabel));
                }
                ).ToArray());
            // Kept so the next selection change knows exactly which points to restore.
            _pointsSelected = e;
            _view.InvalidateMainPanel();
        }

        private void ViewPlotsSelectionChanged(object sender, int[] e){
            // Old labels get their stored colors back first, then the new ones turn red, so a
            // label in both selections stays red.
            _view.SetLabelColors(_labelsSelected.Select(i => (i, _labelColors[i])).ToArray());
            _labelsSelected = e;
            _view.SetLabelColors(_labelsSelected.Select(i => (i, LabelSelectionColor)).ToArray());
            _view.InvalidateMainPanel();
        }
    }

}
