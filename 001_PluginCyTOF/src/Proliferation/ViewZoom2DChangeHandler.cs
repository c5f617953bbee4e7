/*
 * Callback signature for zoom changes: two index ranges, an axis flag, width and height.
 */
namespace PluginCyTOF.Proliferation {
    public delegate void ViewZoom2DChangeHandler(object source, int imin, int imax, int jmin, int jmax, bool relativeToVisibleAxis,
        int width, int height);
}
