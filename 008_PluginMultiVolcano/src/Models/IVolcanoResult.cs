/*
 * One bait's volcano analysis: row-wise p-values, differences, significance flags and bait
 * correlations, plus class A and B curves, computed by CalculateAsync from (s0, fdr) pairs. Utils
 * reads these arrays at matrix row indices.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PluginMultiVolcano.Models
{
    public interface IVolcanoResult
    {
        string Name { get; }
        string Condition { get; }

        double[] MinusLog10Pvalues { get; }
        double[] Differences { get; }

        (double[] curveX, double[] curveY) ClassA { get; }
        (double[] curveX, double[] curveY) ClassB { get; }

        bool[] AreSignificantClassA { get; }
        bool[] AreSignificantClassB { get; }

        bool BaitFoundInData { get; }

        double[] CorrelationToBait { get; }

        Task CalculateAsync((double s0, double fdr) classA, (double s0, double fdr) classB, CancellationToken cancellation, IProgress<int> progress);
    }
}
