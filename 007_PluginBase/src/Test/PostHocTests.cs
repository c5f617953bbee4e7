/*
 * For each row, compares the groups of one chosen category row pairwise in the style of Tukey's
 * HSD and replaces the main values with one column per group. ProcessData collects each group's
 * finite values through GetValues and keeps groups with at least two values. It then pools their
 * within-group variance, sorts the groups by mean and tests every pair against a critical value at
 * 1 - FDR. Significant pairs become signed -log10 p scores in the group columns and text in a new
 * string column.
 */
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using System;
using System.Collections.Generic;

namespace PluginBase.Test {
    public class PostHocTests: IMatrixProcessing {
        public bool HasButton => false;
        public Bitmap2 DisplayImage => null;
        public string Name => "Post hoc Tukey’s HSD test for one-way ANOVA";
        public string Heading => "Tests";
        public bool IsActive => true;
        public float DisplayRank => 12;
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://docs.example/doku.php?id=perseus:user:activities:MatrixProcessing:Tests:PostHocTests";
        public string Description => "Post-hoc analysis is performed, e.g. on the significant findings of an ANOVA test.";
        public string HelpOutput => "";

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        /// <summary>
        /// Offers the category rows as possible groupings; FDR defaults to 0.05, and its complement
        /// becomes the percentile for the critical value.
        /// </summary>
        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            return new Parameters(
                new SingleChoiceParam("Grouping") { Values = mdata.CategoryRowNames },
                new DoubleParam("FDR", 0.05));
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            double fdr = param.GetParam<double>("FDR").Value;
            int groupInd = param.GetParam<int>("Grouping").Value;
            string[][] annotRow = mdata.GetCategoryRowAt(groupInd);
            string[] groupNames = ArrayUtils.UniqueValuesPreserveOrder(ArrayUtils.Concat(annotRow));
            int[][] colInds = PerseusPluginUtils.GetMainColIndices(annotRow, groupNames);
            double percentile = 1 - fdr;

            // A cell stays 0 when its group is in no significant pair or when the whole row is
            // skipped below.
            double[,] pWithSign = new double[mdata.RowCount, groupNames.Length];
            var signPairs = new List<string>[mdata.RowCount];
            for (int i = 0; i < mdata.RowCount; i++) {
                var values = new double[colInds.Length][];
                for (int j = 0; j < values.Length; j++) {
                    values[j] = GetValues(i, colInds[j], mdata);
                }
                // Only groups with two or more finite values take part; with fewer than two such
                // groups the row keeps zeros and gets an empty pairs entry.
                var canUse = new List<int>();
                for (int j = 0; j < values.Length; j++) {
                    if (values[j].Length > 1) {
                        canUse.Add(j);
                    }
                }
                values = ArrayUtils.SubArray(values, canUse.ToArray());
                int n = values.Length;
                if (n < 2) {
                    continue;
                }
                var means = new double[n];
                int nrVals = 0;
                for (int j = 0; j < n; j++) {
                    means[j] = ArrayUtils.Mean(values[j]);
                    nrVals += values[j].Length;
                }
                // Sums squared deviations from each group's own mean; dividing by nrVals - n gives
                // the pooled mean square. Each kept group has at least two values, so DF is at
                // least n and never zero, e.g. groups of 3, 2 and 4 values give DF = 9 - 3 = 6.
                double mse = 0;
                for (int j = 0; j < n; j++) {
                    for (int c = 0; c < values[j].Length; c++) {
                        mse += (values[j][c] - means[j]) * (values[j][c] - means[j]);
                    }
                }
                double DF = nrVals - n;
                mse = mse / DF;
                // Ascending order makes means[c] >= means[j] for c > j, so each statistic is
                // non-negative; groupInds maps sorted positions back to groupNames indices, e.g.
                // canUse {0,2,3} with order {2,0,1} gives {3,0,2}.
                int[] o = ArrayUtils.Order(means);
                means = ArrayUtils.SubArray(means, o);
                values = ArrayUtils.SubArray(values, o);
                int[] groupInds = ArrayUtils.SubArray(canUse, o);
                for (int j = 0; j < means.Length; j++) {
                    for (int c = j + 1; c < means.Length; c++) {
                        // If mse is zero, unequal means give positive infinity, which passes the
                        // test below, and equal means give NaN, which fails it.
                        double tstat = (means[c] - means[j]) / Math.Sqrt(0.5 * mse * ((1.0 / values[j].Length) + (1.0 / values[c].Length)));
                        double cv = Utils.Num.NumR.Qtukey(percentile, 1, means.Length, DF, true, false);
                        double p = Utils.Num.NumR.Ptukey(tstat, 1, means.Length, DF, false, false);
                        if (tstat > cv) {
                            if (signPairs[i] == null) {
                                signPairs[i] = new List<string>();
                            }
                            signPairs[i].Add(groupNames[groupInds[c]] + "_" + groupNames[groupInds[j]]);
                            // The higher-mean group gets +fs and the lower-mean group gets -fs,
                            // each only when fs beats the stored magnitude, so each cell keeps its
                            // strongest pair, e.g. p = 0.001 gives 3 and -3.
                            double fs = -Math.Log10(p);
                            if (fs > Math.Abs(pWithSign[i, groupInds[c]])) {
                                pWithSign[i, groupInds[c]] = fs;
                            }
                            if (fs > Math.Abs(pWithSign[i, groupInds[j]])) {
                                pWithSign[i, groupInds[j]] = -fs;
                            }
                        }
                    }
                }
            }
            mdata.Values.Set(pWithSign);
            // The columns now stand for groups, so the old per-column annotation rows would no
            // longer line up and are dropped.
            mdata.ClearAnnotationRows();
            mdata.ColumnNames = new List<string>(groupNames);
            mdata.ColumnDescriptions = new List<string>(groupNames);
            var pairsString = new string[signPairs.Length];
            for (int i = 0; i < pairsString.Length; i++) {
                pairsString[i] = signPairs[i] == null ? "" : StringUtils.Concat(";", signPairs[i]);
            }
            mdata.AddStringColumn("Significant pairs", "Significant pairs", pairsString);
        }

        private static double[] GetValues(int row, IEnumerable<int> cols, IMatrixData data) {
            // Skips NaN and infinite entries, so the returned array may be shorter than cols or
            // empty.
            var vals = new List<double>();
            foreach (int col in cols) {
                double val = data.Values.Get(row, col);
                if (!double.IsNaN(val) && !double.IsInfinity(val)) {
                    vals.Add(val);
                }
            }
            return vals.ToArray();
        }
    }
}
