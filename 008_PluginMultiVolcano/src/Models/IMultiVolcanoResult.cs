/*
 * A list of per-bait results sharing class A and B (s0, fdr) settings; CalculateAsync takes arrays
 * of progress reporters and callbacks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PluginMultiVolcano.Models
{
    public interface IMultiVolcanoResult : IList<IVolcanoResult>
    {
        (double s0, double fdr) ClassA { get; set; }
        (double s0, double fdr) ClassB { get; set; }
        int NumPoints { get; }
        Task CalculateAsync(CancellationToken cancellation, IProgress<int>[] progress, Action<IVolcanoResult>[] callbacks);

        double[,] Correlations { get; }
    }
}
