/*
 * Internal set of five mouse modes: zoom, rectangle, freehand and polygon selections.
 */
namespace PluginCyTOF.Proliferation {
    enum ScatterPlotMouseMode {
        Zoom, SelectRectangle, SelectFreehand, Polygon, PolygonRectangle
    }
}
