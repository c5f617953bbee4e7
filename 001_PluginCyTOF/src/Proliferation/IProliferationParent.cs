/*
 * Declares what a proliferation view's parent exposes: label and font settings, and methods for X
 * data, Y data and data layer buttons.
 */
using BaseLibS.Drawing;

namespace PluginCyTOF.Proliferation {
    public interface IProliferationParent {
        bool CutLabels { get; }
        bool ShowSelectedLabels { get; }
        float FontSize1 { get; }
        FontStyle2 FontStyle1 { get; }
        void ProvideXData();
        void ProvideYData();
        void AddDataLayerButton();
        void RemoveDataLayerButton();
    }
}
