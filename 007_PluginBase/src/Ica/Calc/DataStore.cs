/*
 * Declares the contract for a store of data points that have numeric and categorical parts. It
 * covers categorical metadata, adding points and a finishAdding step, reading and replacing points
 * by index, size, sparsity statistics, and clone and emptyClone.
 */
using PluginBase.Ica.Calc.Classifiers;
using PluginBase.Ica.Calc.Maths;

namespace PluginBase.Ica.Calc {
    public interface DataStore {
        void setCategoricalDataInfo(CategoricalData[] cat_info);
        CategoricalData[] getCategoricalDataInfo();
        void addDataPoint(DataPoint dp);
        DataPoint getDataPoint(int i);
        void finishAdding();
        int numNumeric();
        void setNumNumeric(int d);
        int numCategorical();
        void setDataPoint(int i, DataPoint dp);
        int size();
        OnLineStatistics getSparsityStats();
        DataStore clone();
        DataStore emptyClone();
    }
}
