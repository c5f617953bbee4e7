/*
 * Lists the seven axis scaling modes: linear, logarithmic, ranked in either direction, and the
 * Biex, ArcSinh and HyperLog transforms.
 */
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Num.Vector;
using BaseLibS.Param;
using PluginBase.Ica;
using PluginBase.Ica.Calc.Classifiers;
using PluginBase.Ica.Calc;
using PluginBase.Ica.Calc.Maths;
using PluginBase.Norm;
using PluginBase.Ica.Calc.Datatransform;

namespace PluginBase.Scatter
{
    public enum AxisMode { Linear, Logarithmic, RankedAscending, RankedDescending, Biex, ArcSinh, HyperLog }
}
