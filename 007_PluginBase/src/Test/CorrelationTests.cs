/*
 * Tests every main-data row for association with one chosen numeric row and appends the results to
 * the matrix as new columns. GetParameters builds the dialog, and ProcessData reads it back by the
 * same parameter names. ProcessData picks the columns to use, possibly one set per category group,
 * and picks a formula. It then runs either ComputeCorrelations, which yields coefficients,
 * p-values and significance marks, or ComputeAssociations, which yields regression coefficients
 * only. Permutation-based FDR shuffles column order with one seeded generator per run and compares
 * real p-values against the pooled null p-values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseLib.Graphic;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Num.Test;
using PerseusApi.Matrix;
using PerseusApi.Generic;
using PerseusApi.Document;

using PluginBase.Properties;

using PerseusPluginLib.Utils;

using Utils.Num.Corr;

namespace PluginBase.Test
{
    public class CorrelationTests : IMatrixProcessing
    {
        public string Name
        {
            get { return "Correlation tests"; }
        }

        public string Heading
        {
            get { return "Tests"; }
        }

        public bool IsActive
        {
            // The activity is only shown when the build flag for advanced features is set.
            get { return Utils.BuildType.advancedPerseusFeatures; }
        }

        public float DisplayRank
        {
            get { return 10; }
        }

        public bool HasButton
        {
            get { return true; }
        }

        public Bitmap2 DisplayImage
        {
            get { return Resources.trendline_Image.ToBitmap2(); }
        }

        public string Description
        {
            get { return "Correlation between annotation and main data rows are computed. Note that technicala replicates have to be averaged before correlations are computed"; }
        }

        public string Url
        {
            get
            {
                return "http://docs.example/doku.php?id=perseus:internal:activities:MatrixProcessing:Tests:CorrelationTests";
            }
        }

        public string HelpOutput
        {
            get { return "Three numerical columns are added, one containing the p-value, another one containing the corrected p-value and one containing the correlation coefficient. In addition there is a categorical column added in which it is indicated by a '+' when the row is significant with respect to the specified criteria."; }
        }

        public string[] HelpSupplTables
        {
            get { return new string[0]; }
        }

        public int NumSupplTables
        {
            get { return 0; }
        }

        public string[] HelpDocuments
        {
            get { return new string[0]; }
        }

        public int NumDocuments
        {
            get { return 0; }
        }

        public int GetMaxThreads(Parameters parameters)
        {
            // Processing is reported as single-threaded whatever the parameters.
            return 1;
        }

        public Parameters GetParameters(IMatrixData mdata, ref string errorString)
        {
            // Without a numeric row there is nothing to test against, so no dialog is built and
            // the error text is returned.
            if (mdata.NumericRowCount == 0)
            {
                errorString = "No numeric row is loaded.";
                return null;
            }
            // The chosen index selects an entry of mdata.NumericRows in ProcessData.
            SingleChoiceParam numRowP = new SingleChoiceParam("Numerical row") {
			        Values = mdata.NumericRowNames,
			        Help = "The numerical row against which we test for correlation."
		        };
            SingleChoiceWithSubParams colModeP = GetColumnModeParam(mdata);
            // ProcessData reads the sub-parameters of the chosen association type by name, so the
            // names here and there must stay in step.
            SingleChoiceWithSubParams typeP = GetFormulaParams(mdata);
            StringParam suffixP = new StringParam("Suffix")
            {
                Help = "This suffix will be attached to newly generated columns. That way columns from multiple runs of the test can be distinguished more easily."
            };
            return new Parameters(new List<Parameter>() { numRowP, colModeP, typeP, suffixP });
        }

        private static SingleChoiceWithSubParams GetFormulaParams(IMatrixData mdata)
        {
            // The order of these three entries must match the array order in GetFormula, and each
            // string must match a key in GetCorrelationPValMethod exactly.
            List<Parameter> parameterListPearson = new List<Parameter>() { new SingleChoiceParam("Type")
            {
                Values = new List<String>()
                {
                "Pearson correlation",
                "Spearman rank correlation",
                "Log2(Absence-presence enrichment factor)",
                },
                Value = 0,
                Help = "Which measure of correlation should be calculated?",
           }
        };

            // Both flags are true, so the permutation option here also offers a randomization
            // count and a grouping to preserve.
            parameterListPearson.Add(GetTruncationParam(mdata, true, true));
            parameterListPearson.Add(new BoolParam("-Log10")
            {
                Value = true,
                Help = "Indicate here whether the p-value or -Log10 of the p-value should be reported in the output matrix."
            }
            );


            Parameters p1 = new Parameters(parameterListPearson);

            // The regression branch has no truncation or -Log10 parameters; ProcessData only reads
            // those when the correlation branch is chosen.
            List<Parameter> parameterListRegression = new List<Parameter>()
            {
                new SingleChoiceParam("Type")
                {
                    Values = new List<String>() {"Linear regression"},
                    Value = 0,
                    Help = "Which measure of correlation should be calculated?",
                }
            };
            Parameters p2 = new Parameters(parameterListRegression);

            Parameters[] subParameters = { p1, p2 };

            // Index 0 of Values pairs with p1 and index 1 with p2; ProcessData treats index 0 as
            // correlation and passes the index to GetFormula as its type key.
            return new SingleChoiceWithSubParams("Type of association")
            {
                Values = new string[]
                    {
                        "Correlation",
                        "Distance"
                    },
                SubParams = subParameters
            };
        }

        private static SingleChoiceWithSubParams GetColumnModeParam(IMatrixData mdata)
        {
            Parameters allColumns = new Parameters();
            // The multi-choice is built with the index list 0..ColumnCount-1, and Values gives the
            // matching column names.
            Parameters groupsOfSelectedColumns = new Parameters(new MultiChoiceParam("Columns", ArrayUtils.ConsecutiveInts(mdata.ColumnCount))
            {
                Values = mdata.ColumnNames
            });
            // The grouping is chosen among the category rows; each distinct category becomes one
            // separate calculation in GetColInds.
            Parameters differentGroups = new Parameters(new SingleChoiceParam("Grouping") { Values = mdata.CategoryRowNames });

            Parameters[] subParams = { allColumns, groupsOfSelectedColumns, differentGroups };
            return new SingleChoiceWithSubParams("Column mode")
            {
                Values = new List<String>() { "Use all columns", "Use selected columns", "Separate calculations within groups" },
                SubParams = subParams,
            };
        }

        /// <summary>
        /// Builds the three-way truncation choice: a p-value threshold, a Benjamini-Hochberg FDR,
        /// or a permutation FDR with optional extra settings. The two flags control whether those
        /// extra settings are added.
        /// </summary>
        internal static SingleChoiceWithSubParams GetTruncationParam(IMatrixData mdata, bool hasRandomizations, bool hasPreserveSubgroups)
        {
            Parameters pvalP = new Parameters(new List<Parameter> {
        		new DoubleParam("Threshold p-value", 0.05) {
			        Help = "Rows with a test result below this value are reported as significant. Depending on the choice made above this threshold value is applied to the p-value or to the Benjamini Hochberg or permutation-based FDR.",
		        }
	        });
            Parameters fdrP = new Parameters(new List<Parameter> {
		        new DoubleParam("FDR", 0.05) {
			        Help = "Rows with a test result below this value are reported as significant. Depending on the choice made above this threshold value is applied to the p-value or to the Benjamini Hochberg or permutation-based FDR.",
		        }
	        });
            List<Parameter> pl = new List<Parameter> { new DoubleParam("FDR", 0.05)
	        {
		        Help = "Rows with a test result below this value are reported as significant. Depending on the choice made above this threshold value is applied to the p-value or to the Benjamini Hochberg or permutation-based FDR.",
	        } };
            if (hasRandomizations)
            {
                pl.Add(new IntParam("Number of randomizations", 250));
            }
            if (hasPreserveSubgroups)
            {
                // "<None>" is prepended at index 0, so ProcessData subtracts one to get a category
                // row index and treats -1 as no grouping.
                pl.Add(new SingleChoiceParam("Preserve grouping in randomizations") { Values = ArrayUtils.Concat(new[] { "<None>" }, mdata.CategoryRowNames) });
            }
            return new SingleChoiceWithSubParams("Use for truncation")
            {
                Value = 2,
                Values = new[] { "P-value", "Benjamini-Hochberg FDR", "Permutation-based FDR" },
                SubParams = new[] { pvalP, fdrP, new Parameters(pl) },
	            Help = "Choose here whether the truncation should be based on the p-values,if the Benjamini Hochberg correction for multiple hypothesis testing should be applied, or if a permutation-based FDR is calculated."
            };
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo)
        {
            int numRowInd = param.GetParam<int>("Numerical row").Value;
            double[] numRow = mdata.NumericRows[numRowInd];
            string[] uniqueGroupNames;

            // GetColInds also sets uniqueGroupNames, one name per returned column set, used later
            // to label the output columns.
            int[][] colInds = GetColInds(param.GetParamWithSubParams<int>("Column mode"), mdata, numRow, out uniqueGroupNames);
            String suffix = param.GetParam<string>("Suffix").Value;

            int typeIndex = param.GetParamWithSubParams<int>("Type of association").Value;
            bool isCorrelation = typeIndex == 0;
            var atype = param.GetParamWithSubParams<int>("Type of association");

            int subIndex = atype.GetSubParameters().GetParam<int>("Type").Value;
            // typeIndex picks the formula family and subIndex the formula inside it, as laid out
            // in GetFormula.
            CorrelationFormula formula = GetFormula(typeIndex, subIndex);
            if (isCorrelation)
            {
                // The p-value method is found by the displayed name of the chosen type, not by its
                // index.
                CorrelationFormula pValMethod = GetCorrelationPValMethod(atype.GetSubParameters().GetParam("Type").StringValue);

                var subParams = atype.GetSubParameters();
                bool toLog = subParams.GetParam<bool>("-Log10").Value;

                var trunction = subParams.GetParamWithSubParams<int>("Use for truncation");

                // Truncation index 0 maps to plain p-values, 1 to Benjamini-Hochberg, and 2 (or
                // any other value) to the permutation-based FDR.
                var testType = trunction.Value == 0 ? TestTruncation.Pvalue : trunction.Value == 1 ? TestTruncation.Fdr_BenjaminiHochberg : TestTruncation.Fdr_BenjaminiHochberg_PermutationBased;

                var sp = trunction.GetSubParameters();
                double threshold = testType == TestTruncation.Pvalue ? sp.GetParam<double>("Threshold p-value").Value : sp.GetParam<double>("FDR").Value;

                // These stay at -1 and null unless the permutation-based FDR is chosen; only that
                // path reads them.
                int nrand = -1;
                int[][] gindices = null;
                if (trunction.Value == 2)
                {
                    nrand = sp.GetParam<int>("Number of randomizations").Value;
                    int groupIndex = sp.GetParam<int>("Preserve grouping in randomizations").Value - 1;
                    if (groupIndex >= 0)
                    {
                        string[][] categories = mdata.GetCategoryRowAt(groupIndex);
                        // The distinct category values are collected in order of first appearance,
                        // and GetMainColIndices gives, for each value, the columns that carry it.
                        string[] valies = ArrayUtils.UniqueValuesPreserveOrder(ArrayUtils.Concat(categories));
                        gindices = categories.GetMainColIndices(valies);
                        int[] concat = ArrayUtils.Concat(gindices);
                        int[] unique = ArrayUtils.UniqueValues(concat);
                        // A column listed in more than one group (a column carrying several
                        // categories) shows up twice after concatenation, so the grouping is
                        // rejected.
                        if (concat.Length != unique.Length)
                        {
                            processInfo.ErrString = "The grouping for randomizations is not unique";
                            return;
                        }
                    }
                }
                // The correlation path adds coefficient and p-value columns per group, then
                // significance columns according to testType.
                ComputeCorrelations(mdata, uniqueGroupNames, formula, pValMethod, colInds, numRow, testType, threshold, toLog, nrand, gindices, suffix);
            }
            else
            {
                // The distance path adds only regression coefficients; no p-values or significance
                // are computed.
                ComputeAssociations(mdata, uniqueGroupNames, formula, colInds, numRow, suffix);
            }
        }

        private static int[][] GetColInds(ParameterWithSubParams<int> scp, IMatrixData mdata, IList<double> numRow, out string[] groupNames)
        {
            // Returns one array of column indices per calculation. Columns where the chosen
            // numeric row is NaN or infinite are left out in every mode.
            switch (scp.Value)
            {
                case 0: // All columns
                    // A single empty group name keeps the one-group output free of a group label.
                    groupNames = new[] { "" };
                    return new[] { GetValids(ArrayUtils.ConsecutiveInts(mdata.ColumnCount), numRow) };
                case 1: // Subset of columns
                    groupNames = new[] { "" };
                    return new[] { GetValids(scp.GetSubParameters().GetParam<int[]>("Columns").Value, numRow) };
                case 2: // Split by grouping variable
                    int groupIndex = scp.GetSubParameters().GetParam<int>("Grouping").Value;
                    // One column set is made per distinct category value. A column with several
                    // categories lands in more than one set.
                    groupNames = mdata.GetCategoryRowValuesAt(groupIndex);
                    string[][] categories = mdata.GetCategoryRowAt(groupIndex);
                    int[][] colIndsGroups = new int[groupNames.Length][];
                    for (int i = 0; i < colIndsGroups.Length; i++)
                    {
                        colIndsGroups[i] = GetColIndsForGroup(groupNames[i], mdata, numRow, categories);
                    }
                    return colIndsGroups;
            }
            // Only reached if the column mode index is outside 0 to 2.
            throw new Exception("Never get here");
        }


        /// <summary>
        /// Keeps the given indices, in their order, where the numeric row holds a finite value. For
        /// numRow [1, NaN, 3] and all columns, the result is [0, 2].
        /// </summary>
        private static int[] GetValids(IEnumerable<int> inds, IList<double> numRow)
        {
            List<int> res = new List<int>();
            foreach (int e in inds)
            {
                double d = numRow[e];
                if (double.IsNaN(d) || double.IsInfinity(d))
                {
                    continue;
                }
                res.Add(e);
            }
            return res.ToArray();
        }

        /// <summary>
        /// Like GetValids, but restricted to columns whose categories contain groupName.
        /// </summary>
        private static int[] GetColIndsForGroup(string groupName, IMatrixData mdata, IList<double> numRow, string[][] allGroupNames)
        {
            var inds = new List<int>();
            for (int i = 0; i < mdata.ColumnCount; i++)
            {
                double x = numRow[i];
                if (double.IsNaN(x) || double.IsInfinity(x))
                {
                    continue;
                }
                // Each column may carry several categories; it joins the group if any of them
                // equals groupName.
                if (Array.IndexOf(allGroupNames[i], groupName) >= 0) //current category matches
                {
                    inds.Add(i);
                }
            }
            return inds.ToArray();
        }

        private static void ComputeAssociations(IMatrixData mdata, string[] uniqueGroupNames, CorrelationFormula type, int[][] colInds, double[] numRow, String suffix)
        {
            // Fills one coefficient array per column group, with one entry per row, then adds one
            // numeric column per group.
            int numGroups = colInds.Length;
            int numRows = mdata.RowCount;
            double[][] coefs = new double[numGroups][];

            for (int i = 0; i < numGroups; i++)
            {
                coefs[i] = new double[numRows];
                int[] colIndGr = colInds[i];
                // These values line up position by position with the row values that GetDataValues
                // returns for the same indices.
                double[] numRowVals = GetNumRowValues(colIndGr, numRow);

                for (int j = 0; j < numRows; j++)
                {
                    double[] rowValues = GetDataValues(j, colIndGr, mdata);

                    double[] x, y;
                    // The arguments are (numeric row, data), as in ComputeCorrelations.
                    CorrelationFormula.CalcIntersect(numRowVals, rowValues, out x, out y);
                    coefs[i][j] = type.Calculate(numRowVals, rowValues, x, y, false);
                }
            }
            for (int i = 0; i < numGroups; i++)
            {
                string suf = uniqueGroupNames[i];
                // With all columns and suffix "s" the name reads type name + " Regression
                // coefficient " + " " + "s", since the group name is empty.
                mdata.AddNumericColumn(type.Name + " Regression coefficient " + suf + " " + suffix, "", coefs[i]);
            }
        }




        /// <summary>
        /// First computes a coefficient and a p-value for every row in every column group. It then
        /// adds the value columns, and after them the significance and q-value columns of the
        /// chosen truncation.
        /// </summary>
        private static void ComputeCorrelations(IMatrixData mdata, string[] uniqueGroupNames, CorrelationFormula type, CorrelationFormula pValMethod, int[][] colInds, double[] numRow, TestTruncation truncation, double threshold,
     bool toLog, int nrand, int[][] permGroups, string suffix)
        {
            int numGroups = colInds.Length;
            int numRows = mdata.RowCount;
            double[][] coefs = new double[numGroups][];

            double[][] pvals = new double[numGroups][];

            for (int i = 0; i < numGroups; i++)
            {
                coefs[i] = new double[numRows];
                pvals[i] = new double[numRows];

                int[] colIndGr = colInds[i];
                double[] numRowVals = GetNumRowValues(colIndGr, numRow);

                for (int j = 0; j < numRows; j++)
                {
                    double[] rowValues = GetDataValues(j, colIndGr, mdata);

                    double[] x, y;
                    CorrelationFormula.CalcIntersect(numRowVals, rowValues, out x, out y);
                    coefs[i][j] = type.Calculate(numRowVals, rowValues, x, y, false);
                    // The p-value comes from a separate formula object, chosen by name in
                    // GetCorrelationPValMethod, applied to the same inputs as the coefficient.
                    pvals[i][j] = pValMethod.Calculate(numRowVals, rowValues, x, y, false);
                }
            }
            string suffCoefs = type.Name + " Corr.Coef.";
            string suffPvals = type.Name + " p-value";
            string suffSignificant = type.Name + " Significant";
            string suffQ = type.Name + " q-value";
            if (toLog)
            {
                suffPvals += " (-log10)";
            }
            string[] suffixes = new string[numGroups];
            for (int i = 0; i < numGroups; i++)
            {
                // A group label is only added when there are several groups. With one group and an
                // empty suffix the entry stays null, and concatenation then yields the bare base
                // name.
                if (numGroups > 1)
                {
                    string suf = uniqueGroupNames[i];
                    suffixes[i] = " " + suf;
                }
                if (!suffix.Equals(""))
                {
                    suffixes[i] += " " + suffix;
                }
                // Each group adds its coefficient column and then its p-value column before any
                // significance column is added.
                mdata.AddNumericColumn(suffCoefs + suffixes[i], "", coefs[i]);
                // Only the stored column is transformed; the significance steps below still use
                // the raw p-values.
                mdata.AddNumericColumn(suffPvals + suffixes[i], "", toLog ? ToLog(pvals[i]) : pvals[i]);
            }

            switch (truncation)
            {
                case TestTruncation.Pvalue:
                    for (int i = 0; i < numGroups; i++)
                    {
                        // Only a category column is added here; the plain p-value mode has no
                        // q-values.
                        string[][] sigRows = pvals[i].CalcPvalueSignificance(threshold);
                        mdata.AddCategoryColumn(suffSignificant + suffixes[i], "", sigRows);
                    }
                    break;
                case TestTruncation.Fdr_BenjaminiHochberg:
                    for (int i = 0; i < numGroups; i++)
                    {
                        // Each group is corrected on its own, so q-values are not shared across
                        // groups.
                        string[][] sigRows = pvals[i].CalcBenjaminiHochbergFdr(threshold, out double[] fdrs);
                        mdata.AddCategoryColumn(suffSignificant + suffixes[i], "", sigRows);
                        mdata.AddNumericColumn(suffQ + suffixes[i], "", fdrs);
                    }
                    break;
                case TestTruncation.Fdr_BenjaminiHochberg_PermutationBased:
                    // Fixed seed and a generator of this run's own, so permutation FDRs are reproducible.
                    Random2 r2 = new Random2(7);
                    for (int i = 0; i < numGroups; i++)
                    {
                        // The numeric row values are taken again for this group, in the same
                        // column order as used for the real p-values.
                        double[] numRowVals = GetNumRowValues(colInds[i], numRow);
                        string[][] sigRows = CalcPermutationBasedFdr(pvals[i], nrand, mdata,pValMethod, colInds[i], threshold, out double ss, numRowVals,
                            out double[] fdrs, permGroups, r2);
                        mdata.AddCategoryColumn(suffSignificant + suffixes[i], "", sigRows);
                        mdata.AddNumericColumn(suffQ + suffixes[i], "", fdrs);
                    }
                    break;
                default:
                    throw new Exception("Never get here.");
            }
        }

        private static double[] ToLog(double[] x)
        {
            double[] l = new double[x.Length];
            for (int i = 0; i < l.Length; i++)
            {
                // For p = 0.01 this gives 2; p = 0 gives positive infinity and NaN stays NaN.
                l[i] = -Math.Log10(x[i]);
            }
            return l;
        }

        /// <summary>
        /// Reorders the given column indices by a random permutation of their positions, so the
        /// output holds the same set of columns in shuffled order. With groups, each column only
        /// changes places with columns of its own group.
        /// </summary>
        private static void ComputePermutations(int[] inds, int[][] groups, Random2 r2, out int[] indsOut)
        {
            indsOut = (int[])inds.Clone();
            // Without groups the whole index array forms one group, so any column may move to any
            // position.
            foreach (int[] group in groups ?? new[] { inds })
            {
                // These are the positions in inds whose column belongs to the current group;
                // columns in no group keep their places. For inds [4, 7, 9] and groups {4, 9} and
                // {7}, the first group has positions {0, 2}, and a swap permutation gives [9, 7,
                // 4].
                int[] pos = Enumerable.Range(0, inds.Length).Where(k => Array.IndexOf(group, inds[k]) >= 0).ToArray();
                int[] perm = r2.NextPermutation(pos.Length);
                for (int k = 0; k < pos.Length; k++)
                {
                    indsOut[pos[k]] = inds[pos[perm[k]]];
                }
            }
        }

        /// <summary>
        /// Pools the real p-values with nperm rounds of p-values from column-shuffled data and
        /// ranks them together. Each real p-value gets the ratio of null to real p-values at or
        /// below its rank, scaled to one data set. It returns '+' marks for the rows up to the last
        /// rank that meets the threshold.
        /// </summary>
        private static string[][] CalcPermutationBasedFdr(IList<double> pvals, int nperm, IMatrixData data, CorrelationFormula pValMethod, int[] colIndsGr, double threshold,
            out double modPvalueThreshold, double[] numRowVals, out double[] fdrs, int[][] permGroups, Random2 r2)
        {
            List<double> allPvals = new List<double>();
            List<int> trueNull = new List<int>();
            // Real p-values come first and remember their row index in trueNull; permuted ones are
            // tagged -1.
            for (int i = 0; i < pvals.Count; i++)
            {
                allPvals.Add(pvals[i]);
                trueNull.Add(i);
            }
            for (int j = 0; j < nperm; j++)
            {
                // Each round draws a new permutation of this group's column indices from the
                // run's seeded generator, so repeated runs give the same result.
                ComputePermutations(colIndsGr, permGroups, r2, out int[] newInds);
                for (int i = 0; i < data.RowCount; i++)
                {
                    // Only the data values are read in shuffled column order while numRowVals
                    // keeps its order, which breaks the pairing of columns and so yields null
                    // p-values.
                    double[] rowValues = GetValues(i, newInds, data);
                    double[] x, y;
                    CorrelationFormula.CalcIntersect(numRowVals, rowValues, out x, out y);
                    double pp = pValMethod.Calculate(numRowVals, rowValues, x, y, false);
                    allPvals.Add(pp);
                    trueNull.Add(-1);
                }
            }
            // Rows whose real p-value is NaN are never reached in the walk below and keep NaN as
            // their q-value.
            fdrs = ArrayUtils.FillArray(double.NaN, pvals.Count);
            double[] allpvals = allPvals.ToArray();
            int[] allNull = trueNull.ToArray();
            // The pooled p-values are walked from smallest to largest, so both counts are
            // cumulative.
            int[] order = ArrayUtils.Order(allpvals);
            double realCount = 0, nullCount = 0;
            // Stays -1 when no real p-value meets the threshold.
            int indMaxPass = -1;
            foreach (int e in order)
            {
                // A NaN p-value, real or permuted, is not counted; a real one keeps q NaN.
                if (double.IsNaN(allpvals[e]))
                {
                    continue;
                }
                if (allNull[e] == -1)
                {
                    nullCount++;
                    continue;
                }
                realCount++;
                // The null count is divided by nperm to scale it to a single data set. For
                // example, 3 null p-values ahead of the 10th real one with nperm 2 give 3/10/2 =
                // 0.15. The result is capped at 1, and made monotone further down by a running
                // minimum from the largest p-value down.
                double fdr = Math.Min(1, nullCount / realCount / nperm);
                fdrs[allNull[e]] = fdr;
                if (fdr <= threshold)
                {
                    // This is the zero-based rank of the current real p-value. Because the last
                    // passing rank wins, a later passing rank also marks every earlier real row,
                    // even one whose own ratio failed.
                    indMaxPass = (int)Math.Round(realCount - 1);
                }
            }
            string[][] sigRows = new string[pvals.Count][];
            for (int i = 0; i < sigRows.Length; i++)
            {
                // Empty arrays mark rows that are not significant.
                sigRows[i] = new string[0];
            }
            // This ranks the real non-NaN p-values alone. Rank q here must match the realCount-1
            // rank used above, which holds only if both sorts order ties the same way.
            int[] order2 = ArrayUtils.Order(pvals).Where(i => !double.IsNaN(pvals[i])).ToArray();
            // From the second largest p-value down, each q-value becomes the minimum of itself and
            // the next larger one, so q never falls as p rises.
            for (int q = order2.Length - 2; q >= 0; q--)
            {
                fdrs[order2[q]] = Math.Min(fdrs[order2[q]], fdrs[order2[q + 1]]);
            }
            // The smallest indMaxPass + 1 real p-values are marked significant.
            for (int q = 0; q <= indMaxPass; q++)
            {
                sigRows[order2[q]] = new[] { "+" };
            }
            // With no passing row the cutoff is the smallest real p-value, with all passing it is
            // the largest, and otherwise it is the midpoint between the last passing and the first
            // failing p-value, e.g. 0.01 and 0.03 give 0.02.
            if (indMaxPass == -1)
            {
                modPvalueThreshold = order2.Length > 0 ? pvals[order2[0]] : double.NaN;
            }
            else if (indMaxPass == (order2.Length - 1))
            {
                modPvalueThreshold = pvals[order2[order2.Length - 1]];
            }
            else
            {
                modPvalueThreshold = 0.5 * (pvals[order2[indMaxPass]] + pvals[order2[indMaxPass + 1]]);
            }
            return sigRows;
        }

        /// <summary>
        /// Reads one row of the main matrix at the given columns, in the given order, keeping NaN
        /// values as they are.
        /// </summary>
        private static double[] GetValues(int rowIndex, IEnumerable<int> colIndeces, IMatrixData data)
        {
            List<double> values = new List<double>();
            foreach (int ind in colIndeces)
            {
                double value = data.Values.Get(rowIndex, ind);
                values.Add(value);
            }
            return values.ToArray();
        }

        private static double[] GetDataValues(int rowIndex, IEnumerable<int> colIndeces, IMatrixData data)
        {
            List<double> values = new List<double>();
            foreach (int ind in colIndeces)
            {
                double value = data.Values.Get(rowIndex, ind);
                values.Add(value);
            }
            return values.ToArray();
        }

        /// <summary>
        /// Picks the numeric row entries at the given column indices, in the same order as the row
        /// values read for them.
        /// </summary>
        private static double[] GetNumRowValues(IEnumerable<int> colIndeces, double[] numRowValues)
        {
            List<double> values = new List<double>();
            foreach (int ind in colIndeces)
            {
                double value = numRowValues[ind];
                values.Add(value);
            }
            return values.ToArray();
        }


        /// <summary>
        /// The key must equal the displayed type name exactly; a name that is not a key makes the
        /// dictionary lookup throw.
        /// </summary>
        private static CorrelationFormula GetCorrelationPValMethod(String mname)
        {
            Dictionary<String, CorrelationFormula> a = new Dictionary<string, CorrelationFormula>()
        {
            {"Pearson correlation", new PearsonPval()},
            {"Spearman rank correlation", new SpearmanPval()},
            {"Log2(Absence-presence enrichment factor)", new AbsencePresencePval()}
        };
            return a[mname];
        }
        /// <summary>
        /// Key 0 holds the correlation formulas in the order of the Type choice, and key 1 holds
        /// linear regression for the distance branch.
        /// </summary>
        private static CorrelationFormula GetFormula(int type, int position)
        {
            CorrelationFormula cf = new PearsonCorrelation();

            Dictionary<int, CorrelationFormula[]> list = new Dictionary<int, CorrelationFormula[]>();
            list.Add(0, new CorrelationFormula[] { cf, new SpearmanCorrelation(), new AbsencePresenceEnrichment() });
            list.Add(1, new CorrelationFormula[] { new LinearRegressionFormula() });
            return list[type][position];
        }
    }
}
