/*
 * Builds BinaryFormatter instances that can serialize two-item ValueTuple values through
 * ValueTupleSurrogate. A shared Formatter is created once with the standard pairs. CreateWith
 * builds a new formatter that also handles one extra pair of item types.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utils.Serialization {
    public static class BinaryFormatterFactory {
        /// <summary>
        /// Surrogates are registered under this context, and the formatters are built with the same
        /// one, so the lookups match.
        /// </summary>
        private static readonly StreamingContext Context =
            new StreamingContext(StreamingContextStates.All);

        public static BinaryFormatter Formatter;

        static BinaryFormatterFactory() {
            var selector = new SurrogateSelector();
            AddStandardSurrogates(selector);
            Formatter = new BinaryFormatter(selector, Context);
        }

        private static void AddValueTupleSurrogate<T1, T2>(this SurrogateSelector selector) {
            selector.AddSurrogate(typeof(System.ValueTuple<T1, T2>), Context,
                new ValueTupleSurrogate<T1, T2>());
        }

        /// <summary>
        /// Creates a separate selector, so the shared Formatter is left unchanged.
        /// </summary>
        public static BinaryFormatter CreateWith<T1, T2>() {
            var selector = new SurrogateSelector();
            AddStandardSurrogates(selector);
            AddValueTupleSurrogate<T1, T2>(selector);
            return new BinaryFormatter(selector, Context);
        }

        /// <summary>
        /// Registers the four pair types (int, int[], double, double[], each paired with itself)
        /// that every formatter here can handle.
        /// </summary>
        private static void AddStandardSurrogates(SurrogateSelector selector) {
            AddValueTupleSurrogate<int, int>(selector);
            AddValueTupleSurrogate<int[], int[]>(selector);
            AddValueTupleSurrogate<double, double>(selector);
            AddValueTupleSurrogate<double[], double[]>(selector);            
        }
    }
}
