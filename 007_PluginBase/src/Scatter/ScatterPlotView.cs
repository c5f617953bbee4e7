/*
 * Declares the types shared between a scatter plot view and its host. A delegate reports zoom
 * changes as index bounds, with a flag for whether they are relative to the visible axis and the
 * view size. IScatterPlotParent exposes label and font settings, requests for x and y data, four
 * x-axis mode switches, and adding or removing a data-layer button.
 */
using System.Windows.Forms;
using BaseLibS.Graph;
using BaseLibS.Drawing;
using BaseLibS.Param;
using PluginBase.Ica;
using PluginBase.Norm;
using PluginBase.Scatter;
using BaseLibS.Util;
using PluginBase.Ica.Calc;
using PluginBase.Ica.Calc.Datatransform;
using PluginBase.Ica.Calc.Maths;
using PluginBase.Ica.Calc.Classifiers;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using BaseLibS.Num.Vector;

namespace PluginBase.Scatter {
    public delegate void ViewZoom2DChangeHandler(object source, int imin, int imax, int jmin,
        int jmax, bool relativeToVisibleAxis, int width, int height);

    public interface IScatterPlotParent {
        bool CutLabels { get; }
        bool ShowSelectedLabels { get; }
        float FontSize1 { get; }
        FontStyle2 FontStyle1 { get; }
        void ProvideXData();
        void ProvideXAxisModeLinear();
        void ProvideXAxisModeLogarithmic();
        void ProvideXAxisModeRankedDescending();
        void ProvideXAxisModeRankedAscending();
        void Message();
        void ProvideYData();
        void AddDataLayerButton();
        void RemoveDataLayerButton();
    }

    /// <summary>
    /// Has no access modifier, so this enum is internal to the assembly; it lists five mouse modes.
    /// </summary>
    enum ScatterPlotMouseMode { Zoom, SelectRectangle, SelectFreehand, Polygon, PolygonRectangle }
}
