/*
 * Shows a ProfilePlotResult in the shared profile window. It hands the result's profiles table to
 * ProfileControlBase as the style table, together with the columns table and their column indices.
 * A ProfilePlotView draws the profiles and a ProfileDefinitionView edits the reference. The view's
 * selection is exposed as ViewSelection, and repaint and print are forwarded to the view, so the
 * base class can keep the view and the tables in step.
 */
using System;
using PerseusApi.Generic;
using PluginBase.PunchcardChart;

namespace PluginBase.Profile {
    /// <summary>
    /// The result window of the profile plot: the window of ProfileControlBase with the profiles
    /// drawn by a ProfilePlotView, the row styles from the profiles table and the tabs Profiles and
    /// Columns.
    /// </summary>
    public class ProfilePlotControl : ProfileControlBase {
        internal readonly ProfilePlotResult plotResult;
        private readonly ProfilePlotView profileView;

        public ProfilePlotControl(ProfilePlotResult plotResult, Action<IData> newMatrix) : base(plotResult.matrixData,
            plotResult.profilesTable, plotResult.lineColorIndex, plotResult.lineWidthIndex, plotResult.symbolColorIndex,
            plotResult.symbolTypeIndex, plotResult.symbolSizeIndex, plotResult.columnsTable, plotResult.columnColorIndex,
            plotResult.profileIndex) {
            this.plotResult = plotResult;
            // The view is bound to this control and given the style lookup before Init, and Init
            // runs before InitWindow reads rowView.TotalMin and TotalMax for the reference
            // editor's range.
            profileView = new ProfilePlotView {ProfilePlotControl = this};
            profileView.getPointProperties = GetPointProperties;
            profileView.Init();
            profileView.SelectionChanged += ProfileViewSelectionChanged;
            // With a single row table, Columns is inserted at index Math.Min(1, 1) = 1, so the
            // tabs read Profiles, Columns.
            InitWindow(profileView, (float) profileView.rowView.TotalMin, (float) profileView.rowView.TotalMax,
                ("Profiles", plotResult.profilesTable));
        }

        protected override PunchcardDefinitionView CreateDefinitionView() {
            return new ProfileDefinitionView();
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
