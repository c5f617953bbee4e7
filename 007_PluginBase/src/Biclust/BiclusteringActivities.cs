using BaseLibS.Api;
using BaseLibS.Api.Generic;
using BaseLibS.Param;
using BaseLibS.Sorting;
using BaseLibS.Util;
using BaseLibUtil;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Utils;
using PluginBase.Biclust;
using BiclusterType = PluginBase.Biclust.BiclusterType;
using IConfigurable = BaseLibS.Api.Generic.IConfigurable;
using ListParam = PerseusApi.Parameters.ListParam;
using NotCoveredPenalty = PluginBase.Biclust.NotCoveredPenalty;

namespace PluginBase.Biclust {
    /// <summary>
    /// Bicluster shapes selectable by the biclustering activities.
    /// </summary>
    public enum BiclusterType { Unrestricted, TimeSeries, TimeSeriesPeriodic, CompleteRows }

    /// <summary>
    /// Choices for how entries outside any bicluster are penalised.
    /// </summary>
    public enum NotCoveredPenalty { DistanceToZero, PositiveDistanceToZero, Constant }   
}
