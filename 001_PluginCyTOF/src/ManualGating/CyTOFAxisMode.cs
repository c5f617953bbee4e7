/*
 * Seven axis modes for manual gating: linear, logarithmic, ranked both ways, Biex, ArcSinh,
 * HyperLog.
 */
namespace PluginCyTOF.ManualGating {
    public enum CyTOFAxisMode {
        Linear, Logarithmic, RankedAscending, RankedDescending, Biex, ArcSinh, HyperLog
    }
}
