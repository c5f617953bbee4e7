/*
 * Runs independent component analysis on the main matrix values and can test every category term
 * for enrichment at high or low values of the first few components. AnalyzeData reads the
 * parameters built by GetParameters and rejects empty or non-finite data. It then runs NumUtil.Svd
 * and ICA.ICAProcessing, and for each chosen component and each category column it runs a
 * Mann-Whitney test per term, with optional Benjamini-Hochberg correction. Significant terms are
 * gathered into one CorrelationResult, sorted once at the end, and passed to PcaResult along with
 * the SVD outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLib.Graphic;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using PluginTimeSeries;
using Utils.Num;
using Utils.Num.Test.Bivariate.TwoSamples;

namespace PluginBase2.Pca {
    public class IndependentComponentAnalysis : IMatrixAnalysis {
        public bool HasButton => true;

        public Bitmap2 DisplayImage => GraphUtils.ToBitmap2(Properties.Resources.pca);

        public string Description =>
            "Visualize the sources of the data set separated by ICA in 1, 2 and 3 dimensional viewers.";

        public string Heading => "Clustering/PCA";

        public string Name => "Independent component analysis";

        public bool IsActive => true;

        public float DisplayRank => 5f;

        public string Url =>
            "http://plugindocs.example/doku.php?id=perseus:user:activities:MatrixAnalysis:ClusteringPCA:PrincipalComponentAnalysis";

        public int GetMaxThreads(Parameters parameters) {
            return int.MaxValue;
        }

        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            IntParam intParam = new IntParam("Number of Components", 20) { Help = "How many independent components should be calculated?" };
            SingleChoiceParam contrastFunction = new SingleChoiceParam("Contrast Function") { 
                Values = new List<string>{"cosh", "exponential"} ,
                Help = "Select the function that measures higher-order correlations." };
            IntParam intParam2 = new IntParam("Maximum number of iteration per Component", 10000);
            intParam2.Help = "If the algorithm does not converge quickly, how many iterations should be executed?";
            DoubleParam doubleParam = new DoubleParam("Delta", 1E-05);
            doubleParam.Help = "Which outcome of the dot-product-1 should be seen as converged?";
            // Slot 4 stays null here and is filled with the enrichment option further down, so the
            // array must not be used before that assignment.
            var parameters = new Parameter[5]
            {
                intParam,
                contrastFunction,
                intParam2,
                doubleParam,
                null
            };
            var parameter = new IntParam("Number of components", 5);
            BoolWithSubParams boolWithSubParams = new BoolWithSubParams("Category enrichment in components");
            boolWithSubParams.Help =
                "Each term in all categorical columns will be tested for enrichment at high or low values in the loadings for the first few components.";
            // "Relative enrichment" puts "<None>" before the string column names, so choice 0
            // means no collapsing, and AnalyzeData subtracts 1 to get a string column index.
            // "Cutoff method" defaults to choice 1, Benjamini-Hochberg.
            boolWithSubParams.SubParamsTrue = new Parameters(new Parameter[] { parameter,
            new SingleChoiceWithSubParams("Cutoff method",1) { Values = new[] { "p-value", "Benjamini-Hochberg" },
                SubParams = new[] { new Parameters(new Parameter[] { new DoubleParam("p-value threshold", 0.05) }),
                new Parameters(new Parameter[] { new DoubleParam("Benjamini-Hochberg FDR", 0.05) })}},
            new SingleChoiceParam("Relative enrichment") { Values = ArrayUtils.Concat(new[] {"<None>"},mdata.StringColumnNames), Help = "All rows having the same identifier will be counted as one entity in the enrichment test. The main application is for post-translational modification sites. Then one should select here protein or gene identifiers. This will make sure that multiple sites from the same protein (or gene) are counted only once for the enrichment analysis." }});
            parameters[4] = boolWithSubParams;
            return new Parameters(parameters);
        }

        public IAnalysisResult AnalyzeData(IMatrixData mdata, Parameters param, ProcessInfo processInfo) {
            // With enrichment off, comp stays 0 and threshold stays NaN, so no component is tested
            // and the CorrelationResult is empty.
            if (mdata.ColumnCount == 0) {
                processInfo.ErrString = "Data contains no main columns.";
                return null;
            }

            int comp = 0;
            int nameindex = -1;
            bool multipleTesting = false;
            double threshold = double.NaN;
            ParameterWithSubParams<bool> categoryEnrichment =
                param.GetParamWithSubParams<bool>("Category enrichment in components");
            if (categoryEnrichment.Value)
            {
                comp = categoryEnrichment.GetSubParameters().GetParam<int>("Number of components").Value;
                nameindex = categoryEnrichment.GetSubParameters().GetParam<int>("Relative enrichment").Value - 1;
                ParameterWithSubParams<int> threshSubParameter =
                    categoryEnrichment.GetSubParameters().GetParamWithSubParams<int>("Cutoff method");
                // Choice 0 is the raw p-value cutoff and choice 1 is Benjamini-Hochberg, matching
                // the order of the Values array in GetParameters.
                multipleTesting = threshSubParameter.Value == 1;
                threshold = multipleTesting ? threshSubParameter.GetSubParameters().GetParam<double>("Benjamini-Hochberg FDR").Value :
                    threshSubParameter.GetSubParameters().GetParam<double>("p-value threshold").Value;
            }

            double[,] expressionDataDouble = GetExpressionDataDouble(mdata, out bool hasNan);
            if (hasNan) {
                processInfo.ErrString = "The expression data contains invalid values.";
                return null;
            }

            var (possv, covmatrix, sortedAms, highind) = NumUtil.Svd(expressionDataDouble);

            int ncomp = param.GetParam<int>("Number of Components").Value;
            int maxIterations = param.GetParam<int>("Maximum number of iteration per Component").Value;
            double delta = param.GetParam<double>("Delta").Value;
            // The selected contrast choice index is cast directly to ICA.ContrastFunction, so the
            // order of the "cosh"/"exponential" list is tied to that enum's numbering. The data
            // goes through ICA.Transpose before processing, and the result goes back through it.
            var (result, vectors) = ICA.ICAProcessing(ICA.Transpose(expressionDataDouble), ncomp,
                maxIterations,
                (ICA.ContrastFunction) param.GetParam<int>("Contrast Function").Value,
                delta);

            expressionDataDouble = ICA.Transpose(result);
            // Only the first comp entries of highind that the ICA result holds as columns are tested.
            var components = highind.Where(c => c < expressionDataDouble.GetLength(1)).Take(comp).ToArray();

            int[][] collapse = null;
            if (nameindex >= 0) {
                // Rows that share an identifier in the chosen string column are grouped, so each
                // group counts once in every enrichment test.
                collapse = NumUtils.CalcCollapse(mdata.StringColumns[nameindex]);
            }
            
            CorrelationResult correlationResult = CalcCorrelations(expressionDataDouble, components, mdata, threshold,
                multipleTesting, collapse, processInfo.NumThreads);
            
            return new PcaResult(expressionDataDouble, possv, covmatrix, highind, mdata, correlationResult, sortedAms);
        }

        internal static void Test(double[] data1, double[] data2, out double bothTails, out double diff) {
            // With fewer than 3 values in either group, no test is run and the term gets p = 1 and
            // difference 0, so tiny groups can never pass a threshold at or below 1.
            if(data1.Length < 3 || data2.Length < 3) {
                bothTails = 1;
                diff = 0;
                return;
            }
            // A positive diff means rows carrying the term have a higher mean component value than
            // the rest.
            diff = ArrayUtils.Mean(data1) - ArrayUtils.Mean(data2);
            TwoDimMannWhitneyTest.CalcU(data1, data2, out double u, out double mu, out double sigma);
            Console.WriteLine(sigma);
            NormalApprox(u, mu, sigma, out bothTails);
        }

        /// <summary>
        /// The two-sided p-value is twice the smaller tail of z = (u − mu) / sigma. For example, z
        /// = 1.96 gives tails of about 0.025 and 0.975, so pe ≈ 0.05.
        /// </summary>
        internal static void NormalApprox(double u, double mu, double sigma, out double pe) {
            double z = (u - mu) / sigma;
            double er = Errfunc(-z);
            double el = Errfunc(z);
            pe = Math.Min(el, er) * 2;
        }

        private static double Errfunc(double z) {
            // Takes half of NumUtils.Erffc at z/√2. If that is the complementary error function,
            // this is the upper-tail probability of a standard normal at z.
            return NumUtils.Erffc(z / Math.Sqrt(2)) / 2;
        }

        /// <summary>
        /// Copies the values into a rows × columns array. It stops at the first NaN or infinity,
        /// leaving the rest of the array zero, so callers must check hasNan before using the
        /// result.
        /// </summary>
        public static double[,] GetExpressionDataDouble(IMatrixData data, out bool hasNan) {
            double[,] x = new double[data.RowCount, data.ColumnCount];
            hasNan = false;
            for (int i = 0; i < x.GetLength(0); i++)
                for (int j = 0; j < x.GetLength(1); j++)
                {
                    double s = data.Values.Get(i, j);
                    if (double.IsNaN(s) || double.IsInfinity(s))
                    {
                        hasNan = true;
                        return x;
                    }
                    x[i, j] = s;
                }
            return x;
        }

        /// <summary>
        /// Each selected ICA column is read as one value per row. The component number stored in
        /// the result is its position i in componentIndices, not the column index. Sorting happens
        /// once, after every component and category column has been added.
        /// </summary>
        private static CorrelationResult CalcCorrelations(double[,] data, IList<int> componentIndices, IMatrixData matrixData, double threshold,
            bool benjaminiHochberg, int[][] collapse, int nthreads) {
            CorrelationResult result = new CorrelationResult();
            for (int i = 0; i < componentIndices.Count; i++)
            {
                double[] values = new double[data.GetLength(0)];
                for (int j = 0; j < values.Length; j++) {
                    values[j] = data[j, componentIndices[i]];
                }

                CalcCorrelations(result, i, values, threshold, benjaminiHochberg, matrixData, collapse, nthreads);
                
            }
            result.Sort();
            return result;
        }

        public static void CalcCorrelations(CorrelationResult result, int component, double[] values, double threshold,
            bool benjaminiHochberg, IMatrixData mdata, int[][] collapse, int nthreads) {
            
            // Every category column is tested on its own, and all of them append to the same
            // result under the same component number.
            for (int i = 0; i < mdata.CategoryColumnCount; i++) {
                CalcCorrelations(component, mdata.CategoryColumnNames[i], values, mdata.GetCategoryColumnAt(i),
                threshold, benjaminiHochberg, result, collapse, nthreads);
            }
            
        }

        /// <summary>
        /// Splits the values by whether the row carries term i. The terms of annot[j] need not be
        /// sorted, as a category column keeps the file's order. Each i writes only to its own
        /// slots, so parallel calls do not overlap.
        /// </summary>
        private static void Calc1(int i, IList<double> values, IList<string[]> annot, IList<string> allTerms,
            double[] allPvals, double[] allDiffs, IList<int> allSize) {
            List<double> l0 = new List<double>();
            List<double> l1 = new List<double>();
            for (int j = 0; j < values.Count; j++) {
                if (System.Array.IndexOf(annot[j], allTerms[i]) >= 0) {
                    // l0 holds the values of rows carrying the term and l1 the rest, so allSize[i]
                    // becomes the number of rows with the term.
                    l0.Add(values[j]);
                }
                else {
                    l1.Add(values[j]);
                }
            }
            double[] v0 = l0.ToArray();
            double[] v1 = l1.ToArray();
            Test(v0, v1, out allPvals[i], out allDiffs[i]);
            allSize[i] = l0.Count;
        }

        private static void CalcCorrelations(int component, string categoryName, double[] values, string[][] annot,
            double threshold, bool benjaminiHochberg, CorrelationResult result, int[][] collapse, int nthreads) {
            // Annotations and values are collapsed with the same groups so their rows stay
            // aligned. Otherwise Calc1 would pair terms with the wrong values.
            if (collapse != null) {
                annot = PerseusPluginUtils.CollapseCatCol(annot, collapse);
                values = PerseusPluginUtils.CollapseNumCol(values, collapse);
            }

            string[] allTerms = GetAllTerms(annot);
            int count = allTerms.Length;
            double[] allPvals = new double[count];
            double[] allDiffs = new double[count];
            int[] allSize = new int[count];
            // The work is split by term index across nthreads, with one Calc1 call per term.
            var distributor = new ThreadDistributor(nthreads, count, i => Calc1(i, values, annot, allTerms, allPvals, allDiffs, allSize));

            distributor.Start();

            double[] pvalsCorr = new double[count];
            // index lists term positions ordered by p-value, so position i in that order is rank i
            // + 1 in the correction below.
            var index = ArrayUtils.Order(allPvals);
            for (int i = count - 1; i >= 0; i--) {
                // BH scaling is p·m/rank, for example m = 10 and rank 2 with p = 0.01 gives 0.05.
                // The running minimum from the largest p-value down, capped at 1, keeps the values monotone.
                pvalsCorr[index[i]] = Math.Min(i < count - 1 ? pvalsCorr[index[i + 1]] : 1, allPvals[index[i]] * count / (1 + i));
            }

            // Only terms at or below the threshold are kept, using the corrected value when
            // Benjamini-Hochberg is chosen and the raw p-value otherwise. All five arrays are cut
            // with the same keep2 so they stay parallel.
            List<int> keep = new List<int>();
            for (int i = 0; i < count; i++) {
                if (benjaminiHochberg) {
                    if (pvalsCorr[i] <= threshold)
                        keep.Add(i);
                }
                else {
                    if (allPvals[i] <= threshold)
                        keep.Add(i);
                }
            }
            int[] keep2 = keep.ToArray();
            allPvals = ArrayUtils.SubArray(allPvals, keep2);
            allDiffs = ArrayUtils.SubArray(allDiffs, keep2);
            pvalsCorr = ArrayUtils.SubArray(pvalsCorr, keep2);
            allTerms = ArrayUtils.SubArray(allTerms, keep2);
            allSize = ArrayUtils.SubArray(allSize, keep2);

            // An empty column or no passing term gives zero-length arrays, and Add then stores
            // nothing.
            result.Add(component, categoryName, allTerms, allPvals, allDiffs, pvalsCorr, allSize);
        }

        private static string[] GetAllTerms(IEnumerable<string[]> annot) {
            var set = new HashSet<string>();
            foreach (string[] strings in annot) {
                set.UnionWith(strings);
            }
            var allTerms = set.ToArray();
            // The terms are sorted for a stable order. Removing "" keeps
            // empty annotations from being tested as a term.
            Array.Sort(allTerms);
            allTerms = ArrayUtils.Remove(allTerms, "");
            return allTerms;
        }
    }

    [System.Serializable]
    public class CorrelationResult {
        private List<int> allComponents = new List<int>();
        private List<string> allCategoryName = new List<string>();
        private List<string>  allTerms = new List<string>();
        private List<double> allPvals = new List<double>();
        private List<double> allDiffs = new List<double>();
        private List<double> allBhFdr = new List<double>();
        private List<int> allSize = new List<int>();
        
        /// <summary>
        /// Count is taken from allSize, which relies on the parallel lists having equal length.
        /// </summary>
        public int Count => allSize.Count;

        public void Add(int component, string categoryName, string[] terms, double[] pvals, double[] diffs, double[] bhFdr,
            int[] size) {
            // Entries are appended term by term, so terms, pvals, diffs, bhFdr and size must all
            // have at least terms.Length elements.
            for (int i = 0; i < terms.Length; i++) {
                allComponents.Add(component);
                allCategoryName.Add(categoryName);
                allTerms.Add(terms[i]);
                allPvals.Add(pvals[i]);
                allDiffs.Add(diffs[i]);
                allBhFdr.Add(bhFdr[i]);
                allSize.Add(size[i]);
            }
        }

        public void Sort() {
            // The order of allDiffs is reversed so the largest mean differences come first. The
            // same permutation is applied to every list to keep entries aligned.
            int[] index = ArrayUtils.Order(allDiffs.ToArray());
            ArrayUtils.Revert(index);
            allComponents = ArrayUtils.SubList(allComponents, index);
            allCategoryName = ArrayUtils.SubList(allCategoryName, index);
            allTerms = ArrayUtils.SubList(allTerms, index);
            allPvals = ArrayUtils.SubList(allPvals, index);
            allDiffs = ArrayUtils.SubList(allDiffs, index);
            allBhFdr = ArrayUtils.SubList(allBhFdr, index);
            allSize = ArrayUtils.SubList(allSize, index);
        }

        public int GetComponentAt(int i) {
            return allComponents[i];
        }

        /// <summary>
        /// Returns the name of the category column the term at position i came from.
        /// </summary>
        public string GetTypeAt(int i) {
            return allCategoryName[i];
        }

        public string GetNameAt(int i) {
            return allTerms[i];
        }

        public double GetPvalueAt(int i) {
            return allPvals[i];
        }

        public double GetDifferenceAt(int i) {
            return allDiffs[i];
        }

        public int GetSizeAt(int i) {
            return allSize[i];
        }

        public double GetBhAt(int i) {
            return allBhFdr[i];
        }
    }
}
