/*
 * Finds outliers in pairs of forward and reverse columns, treating each pair as a 2D scatter of
 * points. For each pair, rows where both values are present get a robust center and covariance.
 * Their Mahalanobis distances become chi-square p-values, and the chosen truncation marks the
 * significant rows. Significant rows are then kept only if their angle to the line y = -x is small
 * enough. Each kept hit becomes one row of a new main matrix that replaces the input, so an input
 * row can appear once per pair. A supplementary table records which pairs each original row was a
 * hit in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Num.Test;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using Utils.Num;

namespace PluginBase.Outlier {
    public class ForwardReverseAnalysis : IMatrixProcessing {
        
        public bool HasButton => false;
        public Bitmap2 DisplayImage => null;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string[] HelpSupplTables => new[] {""};
        /// <summary>
        /// Exactly one supplementary table is produced, matching the single entry of
        /// HelpSupplTables.
        /// </summary>
        public int NumSupplTables => 1;

        public string Name => "Forward-reverse analysis";

        public string Heading => "Outliers";

        /// <summary>
        /// Offered only when the build enables Utils.BuildType.advancedPerseusFeatures.
        /// </summary>
        public bool IsActive => Utils.BuildType.advancedPerseusFeatures;

        public float DisplayRank => 3;

        public string Url =>
            "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixProcessing:Outliers:ForwardReverseAnalysis";

        public string Description =>
            "Determines which values are significant outliers relative to a 2D distribution of data points.";

        public string HelpOutput =>
            "A numerical column is added containing the significance value. Furthermore, a categorical column is added indicating by '+' if a row is significant.";

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
            ref IDocumentData[] documents, ProcessInfo processInfo) {
            // Forward and reverse selections are paired by position, so forward[i] goes with
            // reverse[i] and both lists must have the same length.
            var forwardColumnIndices = param.GetParam<int[]>("Forward columns").Value;
            var reverseColumnIndices = param.GetParam<int[]>("Reverse columns").Value;
            if (forwardColumnIndices.Length != reverseColumnIndices.Length) {
                processInfo.ErrString = "Number of forward and reverse columns must be equal.";
                return;
            }
            if (forwardColumnIndices.Length == 0) {
                processInfo.ErrString = "Please specify some columns.";
                return;
            }
            // Option 0 maps to plain p values and option 1 to Benjamini-Hochberg; GetParameters
            // offers only these two choices.
            var testTruncation =
                param.GetParam<int>("Use for truncation").Value == 0 ? TestTruncation.P : (param.GetParam<int>("Use for truncation").Value == 1 ? TestTruncation.BenjaminiHochberg : TestTruncation.PermutationBased);
            var thresholdVal = param.GetParam<double>("Threshold value").Value;
            // Hits whose folded angle lies more than this many degrees from 0 are dropped further
            // down.
            var maxSignifAngle = param.GetParam<double>("Max angle").Value;
            // These lists grow in step, one entry per kept hit, so index k in each describes the
            // same output row; keepQval is filled only under Benjamini-Hochberg.
            var ind = new List<int>();
            var colInds = new List<int>();
            var keepLogp = new List<double>();
            var keepQval = new List<double>();
            var keepAngles = new List<double>();
            var keepNorms = new List<double>();
            var keepR1 = new List<double>();
            var keepR2 = new List<double>();
            // One list per string and category column, collecting the annotation of the original
            // row behind each hit.
            var keepStringCols = new List<string>[mdata.StringColumnCount];
            var keepCatCols = new List<string[]>[mdata.CategoryColumnCount];
            var keepSample = new List<string>();
            var colPairs = new List<int[]>();
            for (int i = 0; i < mdata.StringColumnCount; i++) {
                keepStringCols[i] = new List<string>();
            }
            for (int i = 0; i < mdata.CategoryColumnCount; i++) {
                keepCatCols[i] = new List<string[]>();
            }
            // Declared outside the pair loop, so the center and covariance from one pair are still
            // held when CovRob receives them by reference for the next pair.
            double[] center = null;
            double[,] cov = null;
            for (int i = 0; i < forwardColumnIndices.Length; i++) {
                var forwardInd = forwardColumnIndices[i];
                var reverseInd = reverseColumnIndices[i];
                var xCol = mdata.Values.GetColumn(forwardInd);
                var yCol = mdata.Values.GetColumn(reverseInd);
                // Only rows where both values are numbers enter the fit; keepInd maps a position
                // in indata back to its original row.
                var keepInd = new List<int>();
                for (int j = 0; j < xCol.Length; j++) {
                    if (!double.IsNaN(xCol[j]) && !double.IsNaN(yCol[j])) {
                        keepInd.Add(j);
                    }
                }
                var indata = new double[keepInd.Count, 2];
                for (int j = 0; j < keepInd.Count; j++) {
                    var x = keepInd[j];
                    indata[j, 0] = xCol[x];
                    indata[j, 1] = yCol[x];
                }
                double[] pvals;
                try {
                    // The fixed seed 7 makes the robust estimate repeatable between runs.
                    LqsR.CovRob(ref center, ref cov, indata, CovRobMethod.Mve, null, false, "best", 7);
                    var dists = LqsR.Mahalanobis(indata, center, cov);
                    pvals = new double[dists.Length];
                    for (int j = 0; j < pvals.Length; j++) {
                        // Two dimensions give two degrees of freedom for the chi-square conversion
                        // of each distance.
                        pvals[j] = NumR.Pchisq(dists[j], 2);
                    }
                }
                catch (Exception) {
                    pvals = new double[keepInd.Count];
                    for (int j = 0; j < pvals.Length; j++) {
                        pvals[j] = 1;
                    }
                }
                string[][] signif;
                // qvals stays null unless Benjamini-Hochberg fills it, which is why it is read
                // only under that option.
                double[] qvals = null;
                switch (testTruncation) {
                    case TestTruncation.P:
                        signif = PerseusPluginUtils.CalcPvalueSignificance(pvals, thresholdVal);
                        break;
                    case TestTruncation.BenjaminiHochberg:
                        signif = PerseusPluginUtils.CalcBenjaminiHochbergFdr(pvals, thresholdVal, out qvals);
                        break;
                    default:
                        throw new Exception("Never get here.");
                }
                // signif is aligned with pvals and indata; a row with an empty entry is not
                // significant and is skipped.
                for (int j = 0; j < signif.Length; j++) {
                    if (signif[j].Length == 0) {
                        continue;
                    }
                    // The log10 of a zero p value is negative infinity; it is replaced by minus
                    // half of NumR.DBL_MAX_EXP so the output stays finite.
                    var pval = Math.Log10(pvals[j]);
                    if (pval == double.NegativeInfinity) {
                        pval = -NumR.DBL_MAX_EXP / 2d;
                    }
                    var x = indata[j, 0];
                    var y = indata[j, 1];
                    // The distance of the point from the origin, written to the 'log ratio'
                    // column.
                    var norm = Math.Sqrt(x * x + y * y);
                    // Degrees, shifted by 45 so that 0 lies on the line y = -x. Atan2 gives (-180,
                    // 180], so after the shift the range is (-135, 225]; the wrap below moves
                    // (-135, -90) up to (225, 270).
                    var angle = Math.Atan2(y, x) / Math.PI * 180 + 45;
                    if (angle < -90) {
                        angle += 360;
                    }
                    // Angles above 90 are mirrored into (-90, 90), and log p and norm change sign
                    // to mark the opposite half. Example: (-1, 1) gives 135°, shifted 180°, folded
                    // to 0° with negated norm and log p. (1, -1) gives 0° directly. (1, 1) gives
                    // 90° and fails the default 50° limit.
                    if (angle > 90) {
                        pval = -pval;
                        angle = 180 - angle;
                        norm = -norm;
                    }
                    if (Math.Abs(angle) > maxSignifAngle) {
                        continue;
                    }
                    // colInds holds the pair index and ind the original row for each hit; the
                    // supplementary table is built from these two lists.
                    colInds.Add(i);
                    ind.Add(keepInd[j]);
                    keepLogp.Add(pval);
                    if (testTruncation == TestTruncation.BenjaminiHochberg) {
                        keepQval.Add(qvals[j]);
                    }
                    keepAngles.Add(angle);
                    keepNorms.Add(norm);
                    keepR1.Add(x);
                    keepR2.Add(y);
                    for (int k = 0; k < mdata.StringColumnCount; k++) {
                        keepStringCols[k].Add(mdata.StringColumns[k][keepInd[j]]);
                    }
                    for (int k = 0; k < mdata.CategoryColumnCount; k++) {
                        keepCatCols[k].Add(mdata.GetCategoryColumnEntryAt(k, keepInd[j]));
                    }
                    // Sample names the pair as forward and reverse column names joined by an
                    // underscore; colPairs keeps the same pair as indices for the category-row
                    // step.
                    keepSample.Add(mdata.ColumnNames[forwardInd] + "_" + mdata.ColumnNames[reverseInd]);
                    colPairs.Add(new[] {forwardInd, reverseInd});
                }
            }
            // Column layout is log p, angle, norm, x, y, plus the q value as a sixth column under
            // Benjamini-Hochberg, matching the names set below.
            var vals = new double[ind.Count, testTruncation == TestTruncation.BenjaminiHochberg ? 6 : 5];
            for (int j = 0; j < ind.Count; j++) {
                vals[j, 0] = keepLogp[j];
                vals[j, 1] = keepAngles[j];
                vals[j, 2] = keepNorms[j];
                vals[j, 3] = keepR1[j];
                vals[j, 4] = keepR2[j];
                if (testTruncation == TestTruncation.BenjaminiHochberg) {
                    vals[j, 5] = keepQval[j];
                }
            }
            // Annotations are captured before Clear, because the output and the supplementary
            // table are built from them after the matrix is emptied.
            var stringColNames = mdata.StringColumnNames;
            var catColNames = mdata.CategoryColumnNames;
            var stringCols = mdata.StringColumns;
            var colNames = mdata.ColumnNames;
            var catRowNames = mdata.CategoryRowNames;
            var catRows = new string[mdata.CategoryRowCount][][];
            for (int i = 0; i < catRows.Length; i++) {
                catRows[i] = mdata.GetCategoryRowAt(i);
            }
            var catCols = new string[mdata.CategoryColumnCount][][];
            for (int i = 0; i < catCols.Length; i++) {
                catCols[i] = mdata.GetCategoryColumnAt(i);
            }
            // After Clear the matrix is rebuilt from the hit table, with Quality and IsImputed
            // grids sized to match the values.
            mdata.Clear();
            mdata.Values.Set(vals);
            mdata.Quality.Set(new double[vals.GetLength(0), vals.GetLength(1)]);
            mdata.IsImputed.Set(new bool[vals.GetLength(0), vals.GetLength(1)]);
            mdata.ColumnNames = new List<string>(new[] {"log pval", "angles", "log ratio", "log ratio1", "log ratio2"});
            mdata.ColumnDescriptions =
                new List<string>(new[] {"log pval", "angles", "log ratio", "log ratio1", "log ratio2"});
            if (testTruncation == TestTruncation.BenjaminiHochberg) {
                mdata.ColumnNames.Add("q-value");
                mdata.ColumnDescriptions.Add("q-value");
            }
            for (int i = 0; i < keepStringCols.Length; i++) {
                mdata.AddStringColumn(stringColNames[i], stringColNames[i], keepStringCols[i].ToArray());
            }
            for (int i = 0; i < keepCatCols.Length; i++) {
                mdata.AddCategoryColumn(catColNames[i], catColNames[i], keepCatCols[i].ToArray());
            }
            mdata.AddStringColumn("Sample", "Sample", keepSample.ToArray());
            // Each category row annotates columns, so it becomes a category column: a hit receives
            // the union of the categories of its forward and reverse column.
            for (int i = 0; i < catRows.Length; i++) {
                mdata.AddCategoryColumn(catRowNames[i], catRowNames[i], CreateCatCol(catRows[i], colPairs));
            }
            // uInd lists original rows with at least one hit and ps lists pair indices with at
            // least one hit; Array.BinarySearch needs both in ascending order.
            var uInd = ind.UniqueValues();
            var ps = colInds.UniqueValues();
            // A 0/1 grid of rows by pairs. Example: hits (row 4, pair 0), (row 4, pair 2) and (row
            // 9, pair 2) give uInd {4, 9}, ps {0, 2} and ones at [0,0], [0,1] and [1,1].
            var svals = new double[uInd.Length, ps.Length];
            for (int i = 0; i < ind.Count; i++) {
                var ind2 = Array.BinarySearch(uInd, ind[i]);
                var ps2 = Array.BinarySearch(ps, colInds[i]);
                svals[ind2, ps2] = 1;
            }
            // The supplementary matrix is created from mdata and given its own values, plus
            // quality and imputation grids of the same shape.
            var suppl = (IMatrixData) mdata.CreateNewInstance();
            suppl.Values.Set(svals);
            suppl.Quality.Set(new double[svals.GetLength(0), svals.GetLength(1)]);
            suppl.IsImputed.Set(new bool[svals.GetLength(0), svals.GetLength(1)]);
            supplTables = new[] {suppl};
            var names = new string[ps.Length];
            for (var i = 0; i < names.Length; i++) {
                // Columns are named like the Sample entries, using the captured column names
                // because mdata's names have been replaced.
                names[i] = colNames[forwardColumnIndices[ps[i]]] + "_" + colNames[reverseColumnIndices[ps[i]]];
            }
            suppl.ColumnNames = new List<string>(names);
            suppl.ColumnDescriptions = new List<string>(names);
            // String and category columns are the captured originals restricted to the rows in
            // uInd, in the same order as the rows of svals.
            for (int i = 0; i < stringColNames.Count; i++) {
                suppl.AddStringColumn(stringColNames[i], stringColNames[i],
                    ArrayUtils.SubArray(stringCols[i], uInd));
            }
            for (int i = 0; i < catColNames.Count; i++) {
                suppl.AddCategoryColumn(catColNames[i], catColNames[i], ArrayUtils.SubArray(catCols[i], uInd));
            }
            // Category rows are merged per pair by GetCatRow, then restricted to the pairs in ps
            // so they line up with the columns of svals.
            for (int i = 0; i < catRowNames.Count; i++) {
                suppl.AddCategoryRow(catRowNames[i], catRowNames[i],
                    ArrayUtils.SubArray(GetCatRow(catRows[i], forwardColumnIndices, reverseColumnIndices), ps));
            }
        }

        /// <summary>
        /// For each pair i, returns the distinct categories of its forward and reverse column
        /// within one category row; the result is indexed by pair, not by column.
        /// </summary>
        private static string[][] GetCatRow(string[][] catRow, int[] forwCols, int[] revCols) {
            var res = new string[forwCols.Length][];
            for (int i = 0; i < res.Length; i++) {
                res[i] = ArrayUtils.Concat(catRow[forwCols[i]], catRow[revCols[i]]).UniqueValues();
            }
            return res;
        }

        /// <summary>
        /// Returns one entry per hit, holding the distinct categories of the two columns listed for
        /// that hit. Example: columns with categories {a} and {a, b} give a and b once each.
        /// </summary>
        private static string[][] CreateCatCol(string[][] catRow, List<int[]> colInds) {
            var res = new string[colInds.Count][];
            for (int i = 0; i < res.Length; i++) {
                res[i] = ArrayUtils.Concat(ArrayUtils.SubArray(catRow, colInds[i])).UniqueValues();
            }
            return res;
        }

        /// <summary>
        /// The default selection alternates columns, even indices forward and odd ones reverse, so
        /// columns 0 to 3 form the pairs (0,1) and (2,3). With an odd column count the two lists
        /// differ in length, and ProcessData stops with its error.
        /// </summary>
        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            var forward = new List<int>();
            var reverse = new List<int>();
            for (int i = 0; i < mdata.ColumnNames.Count; i++) {
                if (i % 2 == 0) {
                    forward.Add(i);
                }
                else {
                    reverse.Add(i);
                }
            }
            return new Parameters(new Parameter[] {
                new MultiChoiceParam("Forward columns") {
                    Values = mdata.ColumnNames,
                    Value = forward.ToArray(),
                    Help = ""
                }, new MultiChoiceParam("Reverse columns") {
                    Values = mdata.ColumnNames,
                    Value = reverse.ToArray(),
                    Help = ""
                }, new SingleChoiceParam("Use for truncation") {
                    Value = 1,
                    Values = new[] {"P value", "Benjamini-Hochberg FDR"},
                    Help =
                        "Choose here whether the truncation should be based on the p values or if the Benjamini Hochberg correction for multiple hypothesis testing should be applied."
                }, new DoubleParam("Threshold value", 0.05) {
                    Help =
                        "Rows with a test result below this value are reported as significant. Depending on the choice made above this threshold value is applied to the p value or to the Benjamini Hochberg FDR."
                }, new DoubleParam("Max angle", 50)
            });
        }
    }
}
