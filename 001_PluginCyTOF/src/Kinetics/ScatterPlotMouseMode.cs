/*
 * Internal set of seven mouse modes: zoom plus several selection styles.
 */
namespace PluginCyTOF.Kinetics {
    enum ScatterPlotMouseMode {
        Zoom, SelectRectangle, SelectFreehand, Polygon, PolygonRectangle, SelectKinetics, DrawSelection
    }
}
