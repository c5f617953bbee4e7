/*
 * Defines what the main window offers its controller. Events announce user requests such as
 * significance changes, network creation, export, selection and label changes, and symbol or label
 * styling. Set methods and the Labels setter push plot points, curves, panels, selections and
 * styles back into the view. Each Try method reports through its bool whether its out values were
 * obtained.
 */
using System;
using System.Drawing;
using BaseLibS.Drawing;
using BaseLibS.Symbol;

namespace PluginMultiVolcano.Views
{
    public interface IMainView
    {
        (double s0, double fdr) ClassA();
        (double s0, double fdr) ClassB();

        event EventHandler SignificanceChanged;

        event EventHandler CreateNetworkRequest;

        /// <summary>
        /// Its outputs match in name and type the useRightSideOnly, removeSelfEdges and
        /// correlation-threshold arguments of Utils.CreateNetwork.
        /// </summary>
        bool TryGetCreateNetworkParameters(out bool useRightSideOnly,out bool removeSelfEdges, out double correlationThreshold);

        event EventHandler<ExportEvent> ExportSelectionRequest;

        bool ArePointsSet();
        void SetPoints(int index, PointF[] points);
        void SetClassACurve(int index, PointF[] points);
        void SetClassBCurve(int index, PointF[] points);
        string[] Labels { set; }
        void InvalidateMainPanel();

        event EventHandler<int[]> PlotsSelectionChanged;

        void SetDetailPanel(int i, string labelName);
        void SetEnrichmentPanel(int i, int j);

        event EventHandler<int[]> SelectionChanged;
        event EventHandler<string> LabelNameChanged;

        void SetSelection(int[] indices);

        event EventHandler AssignSymbolColorsToSelectionRequested;
        event EventHandler AssignSymbolTypeToSelectionRequested;
        event EventHandler AssignSymbolSizeToSelectionRequested;
        event EventHandler AssignSymbolShowLabelToSelectionRequested;

        event EventHandler<int[][]> AssignSymbolColorsRequested;
        event EventHandler<int[][]> AssignSymbolTypeRequested;

        void SetSymbolProperties((int, SymbolProperties)[] colors);

        event EventHandler AssignLabelColorsToSelectionRequested;
        void SetLabelColors((int, Color2)[] colors);

        bool TryGetSymbolColor(out Color2 color);
        bool TryGetSymbolType(out int symbol);
        bool TryGetSymbolSize(out int size);
        bool TryGetSymbolShowLabel(out bool showLabel);
    }
}
