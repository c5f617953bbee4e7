/*
 * Defines a matrix plugin shown as "FCS Parser" that runs a user-chosen R script, finding the R
 * interpreter through the R helpers of PluginInterop.
 */
using BaseLibS.Graph;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Document;
using BaseLibS.Param;
using BaseLibS.Num;
using BaseLibS.Graph.Axis;
using BaseLib.Graphic;
using BaseLibS.Util;
using BaseLibS.Parse;
using BaseLib.Param;
using BaseLib.Forms;
using BaseLibS.Calc;
using BaseLibS.Mol;
using PluginInterop;
using PluginInterop.R;

namespace PluginCyTOF.Upload.Parser
{
  public class FCSparser : MatrixCustomized
  {
    public override string Name { get => "FCS Parser"; }
    public override string Description { get => ""; }
    public override Bitmap2 DisplayImage { get => PluginCyTOF.Properties.Resources.fcsUpload.ToBitmap2(); }
    /// <summary>
    /// Restricts the script file picker to files ending in .r.
    /// </summary>
    protected override string CodeFilter => "R script, *.r | *.r";

    protected virtual string[] ReqiredPythonPackages => new[] { "perseusR" };
    protected override FileParam ExecutableParam()
    {
      // Builds the interpreter file parameter, passing TryFindExecutable so the helper can look
      // for R on its own.
      return PluginInterop.R.Utils.CreateCheckedFileParam(InterpreterLabel, InterpreterFilter, TryFindExecutable);
    }
    protected override bool TryFindExecutable(out string path)
    {
      // Hands the interpreter search to the shared R lookup.
      return PluginInterop.R.Utils.TryFindRExecutable(out path);
    }
  }
}
