/*
 * Registers the Hawaii plot as a Perseus matrix analysis. It reads the gene-column, grouping,
 * class-threshold, permutation and correlation settings and builds a MultiVolcanoResult from them.
 * It then wraps that result with the matrix so the UI can be created later. CreateUiElement builds
 * the control and passes it, together with the data and results, to a presenter and a symbol
 * manager.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginNetwork.Create;
using PluginMultiVolcano.Models;
using PluginMultiVolcano.Presenter;
using PluginMultiVolcano.Properties; 
using PluginMultiVolcano.Views;
using Utils.Num.Corr;
using Utils.Num.Test;

namespace PluginMultiVolcano{
  /// <summary>
  /// Keeps the input matrix, the gene-column names and the computed results until the host asks for
  /// the UI.
  /// </summary>
  [Serializable]
  public class MultiVolcanoAnalysisResult:IAnalysisResult{

    private readonly IMultiVolcanoResult _result;
    private readonly IMatrixData _matrixData;
    private readonly IVolcanoResult _hawaiiresult;
    private readonly string[] _geneColumn;

    

    public MultiVolcanoAnalysisResult(IMatrixData mdata,string[] geneColumn, IMultiVolcanoResult result, Action<string> setStatus){
      _result = result;
      _matrixData = mdata;
      _geneColumn = geneColumn;
    }
    
    
    /// <summary>
    /// The presenter and the symbol manager receive the control and the results but are not stored
    /// here. Only the control is returned.
    /// </summary>
    public object CreateUiElement(Action<string> updateStatus, Action<IData> newData){
      // Customize ui  that is created at the end of the analysis.

      var control = new MultiVolcanoControl(_matrixData, _result);
      var mainPresenter = new MainPresenter(_matrixData,_geneColumn,control,control,_result,newData,updateStatus);
      var symbolManager = new SymbolPropertyManager(_result,control);
      return control;
    }

    
    public string Heading => "Hawaii plot";
  }
  
  public class MultiVolcanoAnalysis:IMatrixAnalysis{
    
    

    public bool HasButton => true;
    /// <summary>
    /// Converts the embedded bitmap resource into the host's Bitmap2 image type.
    /// </summary>
    public BaseLibS.Graph.Bitmap2 DisplayImage => BaseLib.Graphic.GraphUtils.ToBitmap2(PluginMultiVolcano.Properties.Resources.red_hibiscus_hi);
    public string Description => "Visualize the results of a t-test in the form of multiple volcano plots. Determine significant data points with a permutation-based FDR calculation.";
    
    public string Heading => null;

    
    
    public string Name => "Hawaii plot";
    public bool IsActive => true;
    public float DisplayRank => 1.9f;
    /// <summary>
    /// The URL is built from Name, lower-cased, with spaces turned into underscores.
    /// </summary>
    public string Url => ("http://coxdocs.org/doku.php?id=perseus:user:activities:MatrixAnalysis:Misc:" +
        this.Name).ToLower().Replace(' ', '_');


    public int GetMaxThreads(Parameters parameters){
      return 1;
    }

    /// <summary>
    /// The correlation matrix is computed here, inside the MultiVolcanoResult constructor. The
    /// threshold-dependent work waits for CalculateAsync.
    /// </summary>
    public IAnalysisResult AnalyzeData(IMatrixData mdata, Parameters param, ProcessInfo processInfo){
      var geneColumn = PluginNetwork.Create.AutomaticPullDownNetwork.GetGeneColumnParameters(mdata, param);
      var grouping = PluginNetwork.Create.AutomaticPullDownNetwork.GetGroupingParameters(mdata, param);
      var classA = PluginNetwork.Create.AutomaticPullDownNetwork.GetTestParameters(param, "Class A");
      var classB = PluginNetwork.Create.AutomaticPullDownNetwork.GetTestParameters(param, "Class B");
      var noRand = PluginNetwork.Create.AutomaticPullDownNetwork.GetPermutationsParameter(param);
      
      // Each grouping is paired with the first gene-column entry one of whose ";"-separated names
      // equals GroupA, ignoring case, so "a1" does not match "a10". GeneIdx is -1 when nothing
      // matches. Sorting by GroupA fixes the order of the plots and of the correlation matrix.
      var group2GeneIndex = grouping.Select(group=>(group.GroupA,group.GroupB,group.GroupAIdxs,GeneIdx:geneColumn.ToList().FindIndex(gene=>Lib.Utils.NamesBait(gene,group.GroupA)))).OrderBy(grp=>grp.GroupA).ToArray();
      var correlationFormula = PluginNetwork.Create.AutomaticPullDownNetwork.GetCorrelationParameter(param);
      var results = new MultiVolcanoResult(mdata, classA, classB, group2GeneIndex, noRand,correlationFormula);
      return new MultiVolcanoAnalysisResult(mdata,geneColumn,results,processInfo.Status);
    }

    /// <summary>
    /// The helper returns an error text and the parameters together, and that text replaces
    /// whatever errorString held before.
    /// </summary>
    public Parameters GetParameters(IMatrixData mdata, ref string errorString){
      // DEFINE Parameters
      var p = PluginNetwork.Create.AutomaticPullDownNetwork.GetParameters(mdata);
      Parameters param;
      (errorString, param) = p;
      return param;
    }
  }
}
