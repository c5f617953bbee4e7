/*
 * Names eleven axis modes for proliferation plots, from Linear to Time.
 */
namespace PluginCyTOF.Proliferation {
    public enum ProliferationAxisMode {
        Linear, Logarithmic, RankedAscending, RankedDescending, Biex, ArcSinh, HyperLog, Median, Mean, Percentile, Time
    }
}
