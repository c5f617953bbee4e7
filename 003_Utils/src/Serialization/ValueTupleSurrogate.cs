/*
 * Saves a two-item ValueTuple as entries named "Item1" and "Item2" and restores it from those same
 * names.
 */
using System;
using System.Runtime.Serialization;

namespace Utils.Serialization {
    public class ValueTupleSurrogate<T1, T2> : ISerializationSurrogate {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context) {
            var real = (ValueTuple<T1, T2>) obj;
            info.AddValue("Item1", real.Item1);
            info.AddValue("Item2", real.Item2);
        }

        public object SetObjectData(object obj,
            SerializationInfo info,
            StreamingContext context,
            ISurrogateSelector selector) {
            // Fills an unboxed copy of the tuple and returns that copy boxed; the result is the
            // returned object, not obj.
            ValueTuple<T1, T2> real = (ValueTuple<T1, T2>) obj;
            real.Item1 = (T1) info.GetValue("Item1", typeof(T1));
            real.Item2 = (T2) info.GetValue("Item2", typeof(T2));
            return real;
        }
    }
}
