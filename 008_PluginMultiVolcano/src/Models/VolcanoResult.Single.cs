using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BaseLibS.Num.Test;
using BaseLibS.Num.Test.Univariate.TwoSample;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using Utils.Num.Corr;

namespace PluginMultiVolcano.Models{
  /// <summary>
  /// One volcano plot: a two-sided t-test of the bait's columns against the control columns on
  /// every row, with the significance and the cut-off curves of class A and class B from the
  /// permutation-based FDR (VolcanoPlotAnalysis), and each row's profile correlation to the bait's
  /// row (class C).
  /// </summary>
  [Serializable]
  public class VolcanoResult:IVolcanoResult{
    private readonly IMatrixData _mdata;
    private readonly int[] _baitColumns;
    private readonly int[] _controlColumns;
    private readonly int _nRand;
    private readonly double _df;
    private readonly double _maxDifference;
    private readonly Dictionary<double, S0Data> _s0DataCache = new Dictionary<double, S0Data>();

    public string Name{get;}
    public string Condition{get;}
    public double[] MinusLog10Pvalues{get;}
    public double[] Differences{get;}
    public (double[] curveX, double[] curveY) ClassA{get;private set;}
    public (double[] curveX, double[] curveY) ClassB{get;private set;}
    public bool[] AreSignificantClassA{get;private set;}
    public bool[] AreSignificantClassB{get;private set;}
    public bool BaitFoundInData{get;}
    public double[] CorrelationToBait{get;}

    /// <summary>
    /// columns holds the bait's columns and the control columns; geneIdx is the bait's row, or -1
    /// when the bait is not in the data (then every correlation is NaN).
    /// </summary>
    public VolcanoResult(string name, string condition, IMatrixData mdata, (int[] bait, int[] control) columns,
      int geneIdx, int nRand, CorrelationFormula correlationFormula){
      Name = name;
      Condition = condition;
      _mdata = mdata;
      (_baitColumns, _controlColumns) = columns;
      _nRand = nRand;
      _df = _baitColumns.Length + _controlColumns.Length - 2;
      VolcanoPlotAnalysis.TestRows(mdata, _baitColumns, _controlColumns, Test, TestSide.Both, 0, out var pvals, out _,
        out var diffs);
      MinusLog10Pvalues = pvals.Select(p => -Math.Log10(p)).ToArray();
      Differences = diffs;
      _maxDifference = Math.Max(1, diffs.Where(d => !double.IsNaN(d)).Select(Math.Abs).DefaultIfEmpty(0).Max());
      BaitFoundInData = geneIdx >= 0;
      var profileColumns = _baitColumns.Concat(_controlColumns).ToArray();
      var baitProfile = BaitFoundInData ? profileColumns.Select(j => mdata.Values[geneIdx, j]).ToArray() : null;
      CorrelationToBait = Enumerable.Range(0, mdata.RowCount).Select(row => {
        if (!BaitFoundInData){
          return double.NaN;
        }
        var profile = profileColumns.Select(j => mdata.Values[row, j]).ToArray();
        CorrelationFormula.CalcIntersect(profile, baitProfile, out double[] xx, out double[] yy);
        return correlationFormula.Calculate(profile, baitProfile, xx, yy, false);
      }).ToArray();
      AreSignificantClassA = new bool[mdata.RowCount];
      AreSignificantClassB = new bool[mdata.RowCount];
      ClassA = (new double[0], new double[0]);
      ClassB = (new double[0], new double[0]);
    }

    private static TwoSampleTest Test => new TwoSampleTTest();

    public Task CalculateAsync((double s0, double fdr) classA, (double s0, double fdr) classB, CancellationToken cancellation,
      IProgress<int> progress){
      return Task.Run(() => {
        bool[] significant;
        var curve = VolcanoPlotAnalysis.GetCurve(GetS0Data(classA.s0), _nRand, classA.fdr, Test, _df, classA.s0,
          TestSide.Both, _maxDifference, out significant);
        ClassA = (curve[0], curve[1]);
        AreSignificantClassA = significant;
        progress?.Report(50);
        cancellation.ThrowIfCancellationRequested();
        curve = VolcanoPlotAnalysis.GetCurve(GetS0Data(classB.s0), _nRand, classB.fdr, Test, _df, classB.s0,
          TestSide.Both, _maxDifference, out significant);
        ClassB = (curve[0], curve[1]);
        AreSignificantClassB = significant;
        progress?.Report(100);
      }, cancellation);
    }

    /// <summary>
    /// The randomizations are the costly part; they depend only on s0, so they are kept per s0.
    /// </summary>
    private S0Data GetS0Data(double s0){
      lock (_s0DataCache){
        if (!_s0DataCache.TryGetValue(s0, out var data)){
          data = VolcanoPlotAnalysis.GetS0Data(_nRand, null, null, _baitColumns, _controlColumns, _mdata, Test,
            TestSide.Both, s0);
          _s0DataCache[s0] = data;
        }
        return data;
      }
    }
  }
}
