/*
 * Names eleven axis modes for kinetics plots, from Linear to Time.
 */
namespace PluginCyTOF.Kinetics {
    public enum KineticsAxisMode {
        Linear, Logarithmic, RankedAscending, RankedDescending, Biex, ArcSinh, HyperLog, Median, Mean, Percentile, Time
    }
}
