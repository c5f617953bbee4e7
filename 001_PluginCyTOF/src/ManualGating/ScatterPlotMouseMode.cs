/*
 * Internal set of eight mouse modes: zoom, selections, polygons and quad variants.
 */
namespace PluginCyTOF.ManualGating {
    enum ScatterPlotMouseMode {
        Zoom, SelectRectangle, SelectFreehand, Polygon, PolygonRectangle, PolygonQuad, DrawSelection, DrawSelectionQuad
    }
}
