/*
 * Receives each named result's volcano values and class A/B significance flags for display.
 */
namespace PluginMultiVolcano.Views
{
    public interface ITableView
    {
        void SetResult(string name, double[] minusLog10Pvalue, double[] difference);
        void SetSignificance(string name, bool[] significantClassA, bool[] significantClassB);
    }
}
