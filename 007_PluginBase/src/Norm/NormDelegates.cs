/*
 * Declares delegate shapes for a vector function and a callback that returns values and a
 * derivative matrix through out parameters.
 */
namespace PluginBase.Norm {
    public delegate double[] FuncsX(double[] a);

    public delegate void MrqminFuncX(double[] a, out double[] y, out double[,] dyda, int na);
}
