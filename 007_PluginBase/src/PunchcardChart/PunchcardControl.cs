/*
 * Shows a PunchcardResult in the shared profile window. Its rows table supplies the row styles,
 * and its columns table the column colours and the reference profile. A PunchcardView draws the
 * profiles and a PunchcardDefinitionView edits the reference. ViewSelection and the repaint and
 * print overrides forward to the view, so ProfileControlBase can keep the selection of the view
 * and the tables in step.
 */
using System;
using PerseusApi.Generic;
using PluginBase.Profile;

namespace PluginBase.PunchcardChart {
    /// <summary>
    /// The result window of the punchcard chart: the window of ProfileControlBase with the
    /// profiles drawn by a PunchcardView, the row styles from the rows table and the tabs Rows,
    /// Columns and Profiles.
    /// </summary>
    public class PunchcardControl : ProfileControlBase {
        internal readonly PunchcardResult plotResult;
        private readonly PunchcardView profileView;

        public PunchcardControl(PunchcardResult plotResult, Action<IData> newMatrix) : base(plotResult.matrixData,
            plotResult.rowsTable, plotResult.lineColorIndex, plotResult.lineWidthIndex, plotResult.symbolColorIndex,
            plotResult.symbolTypeIndex, plotResult.symbolSizeIndex, plotResult.columnsTable, plotResult.columnColorIndex,
            plotResult.profileIndex) {
            this.plotResult = plotResult;
            // The view is bound to this control and given the style lookup before Init, and Init
            // runs before InitWindow reads rowView.TotalMin and TotalMax for the reference editor.
            profileView = new PunchcardView {ProfilePlotControl = this};
            profileView.getPointProperties = GetPointProperties;
            profileView.Init();
            profileView.SelectionChanged += ProfileViewSelectionChanged;
            // Rows comes first because the base class treats the first table as the style table,
            // both for moving to the selection and for Row color. With two tables, Columns goes in
            // at index Math.Min(1, 2) = 1, so the tabs read Rows, Columns, Profiles.
            InitWindow(profileView, (float) profileView.rowView.TotalMin, (float) profileView.rowView.TotalMax,
                ("Rows", plotResult.rowsTable), ("Profiles", plotResult.profilesTable));
        }

        protected override PunchcardDefinitionView CreateDefinitionView() {
            return new PunchcardDefinitionView();
        }

        protected override int[] ViewSelection {
            get => profileView.Selection;
            set => profileView.Selection = value;
        }

        protected override void InvalidateViewImages() {
            profileView.InvalidateBackgroundImages();
        }

        protected override void PrintProfiles() {
            profileView.Print();
        }
    }
}
