/*
 * Serves integers from a table filled once from a Random seeded with 7. Every instance therefore
 * returns the same sequence and starts again from the first value after capacity calls (5000 by
 * default).
 */
using System;

namespace Utils.Util {
    public class Random3 {
        private readonly int[] values;
        private int c;
        public Random3() : this(5000) { }
        private readonly object locker=new object();

        public Random3(int capacity) {
            values = new int[capacity];
            Random r = new Random(7);
            for (int i = 0; i < capacity; i++)
                values[i] = r.Next();
        }

        /// <summary>
        /// The lock makes concurrent callers each take a different slot and advance the cursor
        /// once. With capacity 3 the slots go 0, 1, 2, 0, and so on.
        /// </summary>
        public int Next() {
            lock (locker) {
                var v = values[c];
                c++;
                if (c == values.Length)
                    c = 0;
                return v;
            }
        }
    }
}
