/*
 * Turns amino-acid strings into fixed-length numeric rows and splits rows and targets into
 * shuffled training and test sets. GetFeatureMatrix maps each character through Dict into a row of
 * length Padding. MakeTrainTestByRef shuffles copies of the inputs and cuts them at a fractional
 * size.
 */
using System;
using System.Collections.Generic;
using BaseLibS.Api;
using BaseLibS.Num.Vector;
using BaseLibS.Param;
using BaseLibS.Util;
using TensorFlow;

namespace Utils.Predict {
    internal class RnnTensorFlowFeatureMatrix {
        private string[] sequences = null;
        /// <summary>
        /// Maps lowercase single-character strings to numeric codes. A character missing from it
        /// makes the Dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, int> dict = new Dictionary<string, int>();

        public string[] Sequences { get { return sequences; } set { sequences = value; } }
        public Dictionary<string, int> Dict { get { return dict; } set { dict = value; } }

        private int padding;
        public int Padding { get { return padding; } set { padding = value; } }

        public RnnTensorFlowFeatureMatrix(string[] sequences, Dictionary<string, int> dictionary, int paddingsize) {
            this.Sequences = sequences;
            this.Dict = dictionary;
            this.Padding = paddingsize;
        }

        /// <summary>
        /// Fills each row from its right end. It walks characters from last to first and keeps only
        /// the last Padding of them; positions left unfilled stay 0. With Padding 5, "ACDEFGH"
        /// keeps D..H in slots 0 to 4, and "AC" fills slots 3 and 4 while slots 0 to 2 stay 0.
        /// </summary>
        public Double[][] GetFeatureMatrix() {
            Double[][] result = new Double[this.sequences.Length][];

            for (int i = 0; i < this.sequences.Length; i++) {
                Double[] index = new Double[Padding];
                char[] characters = this.sequences[i].ToCharArray();

                int endLength = Padding;
                for (int j = characters.Length - 1; j >= 0; j--) {
                    if (characters.Length - j < Padding + 1) {
                        String fromCharacter = characters[j].ToString().ToLower();
                        Double toIndex = Dict[fromCharacter];
                        index[endLength - 1] = toIndex;
                        endLength--;
                    }
                }
                result[i] = index;
            }
            return result;
        }

        /// <summary>
        /// The same seed gives the same split. The training size is the count times
        /// percentage_training, truncated. For example, 10 rows at 0.75 give 7 training rows and 3
        /// test rows.
        /// </summary>
        public void MakeTrainTestByRef(Double[][] allData_x, Double[] allData_y, int seed, Double percentage_training, out Double[][] trainData_x, out Double[][] testData_x, out Double[] trainData_y, out Double[] testData_y) {
            var rand = new Random(seed);

            int alldata_length = allData_x.Length;
            int size_training = (int)(alldata_length * percentage_training);
            int size_test = alldata_length - size_training;

            trainData_x = new Double[size_training][];
            testData_x = new Double[size_test][];
            trainData_y = new Double[size_training];
            testData_y = new Double[size_test];

            // Shuffling works on copied arrays so the callers' arrays keep their order; the rows
            // themselves are still shared.
            var allData_x2 = new Double[allData_x.Length][];
            var allData_y2 = new Double[allData_y.Length];
            for (int i = 0; i < allData_x2.Length; i++) {
                allData_x2[i] = allData_x[i];
                allData_y2[i] = allData_y[i];
            }

            // Fisher-Yates shuffle that swaps x and y together, keeping each row paired with its
            // target.
            for (int i = 0; i < allData_x2.Length; i++) {
                var k = rand.Next(i, allData_x2.Length);
                var tmp = allData_x2[k];
                var tmp2 = allData_y2[k];
                allData_x2[k] = allData_x2[i];
                allData_x2[i] = tmp;
                allData_y2[k] = allData_y2[i];
                allData_y2[i] = tmp2;
            }


            for (int i = 0; i < size_training; i++)
                trainData_x[i] = allData_x2[i];

            for (int i = 0; i < size_test; i++)
                testData_x[i] = allData_x2[i + size_training];


            for (int i = 0; i < size_training; i++)
                trainData_y[i] = allData_y2[i];

            for (int i = 0; i < size_test; i++)
                testData_y[i] = allData_y2[i + size_training];
        }
    }
}
