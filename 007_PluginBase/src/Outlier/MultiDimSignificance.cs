/*
 * Scores each row by how far it lies from the bulk of the selected columns in several dimensions.
 * A quantile expression in n and p is parsed and handed to a robust covariance fit. Mahalanobis
 * distances then become chi-square p-values, with one degree of freedom per column. The fit is
 * repeated with different seeds and the median p per row is kept; p values or Benjamini-Hochberg
 * then decide significance. A p-value column, optionally as -log10, and a significance category
 * column are appended without removing rows.
 */
using System;
using BaseLibS.Calc;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using BaseLibS.Num.Test;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using Utils.Num;

namespace PluginBase.Outlier {
    public class MultiDimSignificance : IMatrixProcessing {

        public bool HasButton => false;
        public Bitmap2 DisplayImage => null;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;

        public string Name => "Multidimensional significance";

        public string Heading => "Outliers";

        public bool IsActive => true;

        public float DisplayRank => 2;

        public string Url =>
            "http://docs.example/doku.php?id=perseus:internal:activities:MatrixProcessing:Outliers:MultiDimSignificance";

        public string Description =>
            "Determines which values are significant outliers relative to a multivariate distribution of data points.";

        public string HelpOutput =>
            "A numerical column is added containing the significance value. Furthermore, a categorical column is added indicating by '+' if a row is significant.";

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
            ref IDocumentData[] documents, ProcessInfo processInfo) {
            var indices = param.GetParam<int[]>("Columns").Value;
            if (indices.Length == 0) {
                processInfo.ErrString = "Please select some columns.";
                return;
            }
            var useLog = param.GetParam<bool>("-Log10").Value;
            // When checked, CovRobMethod.MinDet is used instead of CovRobMethod.Mve; the flag is
            // passed on as noWork.
            var useMinDet = param.GetParam<bool>("Use standard covariance matrix").Value;
            var testTruncation =
                param.GetParam<int>("Use for truncation").Value == 0 ? TestTruncation.P : (param.GetParam<int>("Use for truncation").Value == 1 ? TestTruncation.BenjaminiHochberg : TestTruncation.PermutationBased);
            var thresholdVal = param.GetParam<double>("Threshold value").Value;
            var quantileStr = param.GetParam<string>("Quantile").Value;
            // The string is trimmed first, so a blank or whitespace-only expression is rejected
            // here.
            if (string.IsNullOrEmpty(quantileStr.Trim())) {
                processInfo.ErrString = "The 'Quantile' parameter is empty.";
                return;
            }
            string error = null;
            // The expression may use n and p as variables, as in the default 0.75 * n; a parse
            // error or a null function stops the run.
            var quantileFun = Function.CreateFromString(quantileStr.Trim(), new[] {"n", "p"}, new string[0], ref error);
            if (error != null || quantileFun == null) {
                processInfo.ErrString = "'" + quantileStr + "' is not a valid quantile function. " + error;
                return;
            }
            // At least one iteration is required, and each iteration is a full robust fit.
            var iterations = param.GetParam<int>("Iterations").Value;
            if (iterations < 1) {
                processInfo.ErrString = "Iterations has to be larger than 1";
                return;
            }
            var submdata = mdata.Values.ExtractColumns(indices);
            var pvals = CalculatePvalues(submdata, iterations, useMinDet, quantileFun);
            // Significance is decided on the raw p values, before the optional -log10 transform
            // below; the q values are not kept.
            string[][] signif;
            switch (testTruncation) {
                case TestTruncation.P:
                    signif = PerseusPluginUtils.CalcPvalueSignificance(pvals, thresholdVal);
                    break;
                case TestTruncation.BenjaminiHochberg:
                    double[] qvals;
                    signif = PerseusPluginUtils.CalcBenjaminiHochbergFdr(pvals, thresholdVal, out qvals);
                    break;
                default:
                    throw new Exception("Never get here.");
            }
            var pval = "Multidim. sig. p-value";
            if (useLog) {
                pval = "-Log " + pval;
                for (int i = 0; i < pvals.Length; i++) {
                    // double.Epsilon floors zero p values so the logarithm stays finite: p = 0
                    // gives about 323.3, and p = 0.01 gives 2.
                    pvals[i] = -Math.Log10(Math.Max(pvals[i], double.Epsilon));
                }
            }
            mdata.AddNumericColumn(pval, "", pvals);
            mdata.AddCategoryColumn("Multidim significant", "", signif);
        }

        /// <summary>
        /// Runs the fit iterations times and returns the median p per row. The generator is seeded
        /// with the iteration count, so a given count always yields the same seeds and results.
        /// Example: three runs giving 0.02, 0.5 and 0.04 for a row yield 0.04.
        /// </summary>
        private static double[] CalculatePvalues(MatrixIndexer r, int iterations, bool noWork,
            Function f) {
            var pvals = new double[r.RowCount][];
            for (int i = 0; i < r.RowCount; i++) {
                pvals[i] = new double[iterations];
            }
            var rnd = new Random(iterations);
            for (int j = 0; j < iterations; j++) {
                var pvals2 = CalcMultidimSignificance(r, noWork, f, rnd.Next());
                for (int i = 0; i < pvals2.Length; i++) {
                    pvals[i][j] = pvals2[i];
                }
            }
            var res = new double[r.RowCount];
            for (int i = 0; i < r.RowCount; i++) {
                res[i] = pvals[i].Median();
            }
            return res;
        }

        /// <summary>
        /// Copies the indexer into a dense array for CovRob and fits a new center and covariance
        /// with the given quantile function and seed. Each row's Mahalanobis distance is then
        /// converted to a p value with ColumnCount degrees of freedom.
        /// </summary>
        private static double[] CalcMultidimSignificance(MatrixIndexer mdata, bool noWork, Function f,
            int seed) {
            var vals = new double[mdata.RowCount, mdata.ColumnCount];
            for (int i = 0; i < vals.GetLength(0); i++) {
                for (int j = 0; j < vals.GetLength(1); j++) {
                    vals[i, j] = mdata.Get(i, j);
                }
            }
            double[] center = null;
            double[,] cov = null;
            LqsR.CovRob(ref center, ref cov, vals, noWork ? CovRobMethod.MinDet : CovRobMethod.Mve, f, false, "best",
                seed);
            var dists = LqsR.Mahalanobis(vals, center, cov);
            var pvals = new double[dists.Length];
            for (int i = 0; i < pvals.Length; i++) {
                pvals[i] = NumR.Pchisq(dists[i], mdata.ColumnCount);
            }
            return pvals;
        }

        /// <summary>
        /// Nothing is preselected in Columns. The defaults are Benjamini-Hochberg at 0.05, quantile
        /// 0.75 * n, -log10 output switched on and one iteration.
        /// </summary>
        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            var ends = mdata.ColumnNames;
            return new Parameters(new Parameter[] {
                new MultiChoiceParam("Columns") {
                    Values = ends,
                    Help = "Columns for which the multidimensional significance should be calculated."
                }, new SingleChoiceParam("Use for truncation") {
                    Value = 1,
                    Values = new[] {"P value", "Benjamini-Hochberg FDR"},
                    Help =
                        "Choose here whether the truncation should be based on the p values or if the Benjamini Hochberg correction for multiple hypothesis testing should be applied."
                }, new DoubleParam("Threshold value", 0.05) {
                    Help =
                        "Rows with a test result below this value are reported as significant. Depending on the choice made above this threshold value is applied to the p value or to the Benjamini Hochberg FDR."
                },
                new BoolParam("Use standard covariance matrix") {
                    Help = "If checked, no attempt is made to calculate a covariance matrix that is not affected by outliers but just the standard covariance matrix over all datapoints is calculates."
                },
                new StringParam("Quantile", "0.75 * n"),
                new BoolParam("-Log10") {
                    Value = true,
                    Help = "Indicate here whether the p value or -Log10 of the p value should be reported in the output matrix."
                },
                new IntParam("Iterations", 1) {
                    Help = "Run the outlier detection multiple times and use the median p-value."
                }
            });
        }
    }
}
