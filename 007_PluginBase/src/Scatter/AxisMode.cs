using BaseLibS.Api;
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Num.Vector;
using BaseLibS.Param;
using BaseLibUtil;
using PerseusPluginLib.Misc;
using PluginBase.Ica;
using PluginBase.Ica.Calc.Classifiers;
using PluginBase.Ica.Calc;
using PluginBase.Ica.Calc.Maths;
using PluginBase.Ica.Calc.Optimization;
using PluginBase.Norm;
using PluginBase.Ica.Calc.Datatransform;
using PluginBase.Ica.Calc.Datatransform.SignalTransform;

namespace PluginBase.Scatter
{
    /// <summary>
    /// Scaling modes an axis can use; the ranked modes plot positions in sorted order, not raw
    /// values.
    /// </summary>
    public enum AxisMode { Linear, Logarithmic, RankedAscending, RankedDescending, Biex, ArcSinh, HyperLog }
}
