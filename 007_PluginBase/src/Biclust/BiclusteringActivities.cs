/*
 * Declares the choices for bicluster type and the penalty options for entries that are not
 * covered. The aliases in the using lines refer to these same two enums.
 */
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Utils;
using PluginBase.Biclust;
using BiclusterType = PluginBase.Biclust.BiclusterType;
using NotCoveredPenalty = PluginBase.Biclust.NotCoveredPenalty;

namespace PluginBase.Biclust {
    public enum BiclusterType { Unrestricted, TimeSeries, TimeSeriesPeriodic, CompleteRows }

    public enum NotCoveredPenalty { DistanceToZero, PositiveDistanceToZero, Constant }   
}
