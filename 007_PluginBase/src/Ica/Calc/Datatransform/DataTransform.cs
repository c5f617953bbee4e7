/*
 * Declares transforms on DataPoint values that are fitted on a DataSet. Some variants change a
 * point in place, some can be inverted, and one combines both. NegEntropyFunc supplies a first
 * derivative and a second derivative that is also given the first.
 */
using PluginBase.Ica.Calc.Classifiers;

namespace PluginBase.Ica.Calc.Datatransform {
    public interface DataTransform {
        DataPoint transform(DataPoint dp);
        void fit(DataSet data);
    }

    public interface InPlaceTransform : DataTransform {
        void mutableTransform(DataPoint dp);
        bool mutatesNominal();
    }

    public interface InvertibleTransform : DataTransform {
        DataPoint inverse(DataPoint dp);
        DataTransform clone();
    }

    public interface InPlaceInvertibleTransform : InPlaceTransform, InvertibleTransform {
        void mutableInverse(DataPoint dp);
        /// <summary>
        /// Redeclares the clone inherited from InvertibleTransform with the same signature. One
        /// public clone method in an implementing class satisfies both declarations.
        /// </summary>
        new DataTransform clone();
    }

    public interface NegEntropyFunc {
        double deriv1(double x);
        double deriv2(double x, double d1);
    }
}
