/*
 * Keeps one volcano result per sample grouping and computes the correlations between the groups'
 * per-row medians. When the class thresholds change, it reruns every result in parallel. ClassA,
 * ClassB and deserialization set IsDirty, and CalculateAsync clears it and starts the work, so an
 * unchanged object returns a finished task without recalculating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using PerseusApi.Matrix;
using Utils.Num.Corr;
using Utils.Num.Test;

namespace PluginMultiVolcano.Models{
  [Serializable]
  public class MultiVolcanoResult:List<IVolcanoResult>,IMultiVolcanoResult,System.Runtime.Serialization.IDeserializationCallback{
    private (double Low, double High) _classA;
    private (double Low, double High) _classB;

    
    public (double s0, double fdr) ClassA{
      get => _classA;
      set{
        _classA = value;
        IsDirty=true;
      }
    }

    public (double s0, double fdr) ClassB{
      get => _classB;
      set{
        _classB = value;
        IsDirty = true;
      }
    }

    /// <summary>
    /// IsDirty starts true, because the constructor assigns ClassA and ClassB through their
    /// setters.
    /// </summary>
    public bool IsDirty{get;private set;}
    public int NumPoints{get;}
    public double[,] Correlations{get;}

    public MultiVolcanoResult(IMatrixData mdata,(double Low,double High) classA,(double Low, double High) classB,
      (string GroupA,string GroupB,(int[],int[]),int GeneIdx)[]groups,int nRand,CorrelationFormula correlationFormula){
      ClassA = classA;
      ClassB = classB;
      AddRange(groups.Select(group=>new VolcanoResult(group.GroupA,group.GroupB,mdata,group.Item3,group.GeneIdx,nRand,correlationFormula)));
      NumPoints = mdata.RowCount;
      
      // The matrix is symmetric with 1 on the diagonal. Each entry compares the row-wise medians
      // over the Item1 column indices of two groups, and the sequences from CalcIntersect are
      // passed in as well.
      Correlations = new double[groups.Length,groups.Length];

      // These buffers receive the valid pairs of each pair of groups from CalcIntersect.
      double[] xseq = null;
      double[] yseq = null;
      for (int i = 0; i < groups.Length; i++){
        Correlations[i, i] = 1;
        var idxgroup1 = groups[i].Item3.Item1;
        var group1 = Enumerable.Range(0, mdata.RowCount).Select(row => ArrayUtils.Median(idxgroup1.Select(col => mdata.Values[row, col]).ToArray())).ToArray();
        
        for (int j = i+1; j < groups.Length; j++){
          var idxgroup2 = groups[j].Item3.Item1;
          var group2 = Enumerable.Range(0, mdata.RowCount).Select(row => ArrayUtils.Median(idxgroup2.Select(col => mdata.Values[row, col]).ToArray())).ToArray();
          CorrelationFormula.CalcIntersect(group1, group2, out xseq, out yseq);
          var result = correlationFormula.Calculate(group1, group2, xseq, yseq, false);

          Correlations[i, j] = result;
          Correlations[j, i] = result;
        }
      }
    }


    /// <summary>
    /// Only the length of progress is checked against Count. Each worker blocks on its own result's
    /// task and then calls that result's callback on the same pool thread, so callbacks may run
    /// concurrently. IsDirty is cleared before the work starts, so a second call made during a run
    /// returns at once.
    /// </summary>
    public System.Threading.Tasks.Task CalculateAsync(System.Threading.CancellationToken cancellation, IProgress<int>[] progress, Action<IVolcanoResult>[] callbacks){
      if(progress.Length != Count) throw new ArgumentException("Results and progress have to be of same length!");
      
      if (IsDirty){
        IsDirty = false;
        return System.Threading.Tasks.Task.Run(() =>{
          System.Threading.Tasks.Parallel.For(0, Count, (i=>{
            var result = this[i];
            var p = progress[i];
            var callback = callbacks[i];
            result.CalculateAsync(ClassA,ClassB,cancellation,p).Wait();
            callback(result);
          }));
        },cancellation);
      }
      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Marks a deserialized object dirty, so the next CalculateAsync recomputes every result.
    /// </summary>
    public void OnDeserialization(object sender){
      IsDirty = true;
    }
  }
  public static class VolcanoResultExtensions{

    /// <summary>
    /// Appends the condition in parentheses when one is set: name A with condition B gives "A (B)".
    /// </summary>
    public static string UniqueName(this IVolcanoResult result)
    {
      return string.IsNullOrEmpty(result.Condition) ? result.Name : result.Name + " (" + result.Condition + ")";
    }
  

}
}
