/*
 * Scores each column of an atlas matrix against a ladder of reference rows drawn from a second
 * matrix. A filtered copy of the reference is split into intensity quantiles by row mean. A fixed
 * number of rows per quantile are kept as ladder steps, preferring rows with enough valid values
 * and then ordering by variance, and their mean intensities are kept alongside. Each step is
 * matched to one atlas row through the chosen identifier columns. Every atlas column is then
 * scored by its per-quantile fraction of valid values, the correlation of its values with the step
 * intensities and an interpolated lower intensity edge. The scores go into one supplementary table
 * and into two numeric rows appended to a copy of the atlas.
 */
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Join;
using Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PluginBasic3
{
    /// <summary>
    /// Runs as a two-input matrix step: input 0 is the atlas that gets scored and returned, and
    /// input 1 is the reference that supplies the ladder. GetParameters builds the settings that
    /// ProcessData reads by name, so the parameter names in both places must match.
    /// </summary>
    public class ConcentrationLadder: IMatrixMultiProcessing
    {
        public bool HasButton
        {
            get { return false; }
        }

        public Bitmap2 DisplayImage
        {
            get { return null; }
        }

        public string Description
        {
            get
            {
                return "Evaluates quality of an atlas based on a reference data set. Both input matrices should be logged already.";
            }
        }
        /// <summary>
        /// Index order matches ProcessData, which reads the atlas from inputData[0] and the
        /// reference from inputData[1].
        /// </summary>
        public string GetInputName(int index)
        {
            switch (index)
            {
                case 0:
                    return "Atlas";
                case 1:
                    return "Reference data";
                default:
                    throw new Exception("Never get here.");
            }
        }
        public string HelpOutput { get { return ""; } }
        public string[] HelpSupplTables { get { return new string[] { }; } }
        /// <summary>
        /// One supplementary table: the per-column score table that ProcessData assigns to
        /// supplTables.
        /// </summary>
        public int NumSupplTables { get { return 1; } }
        public string[] HelpDocuments { get { return new string[] { }; } }
        public int NumDocuments { get { return 0; } }
        public int MinNumInput { get { return 2; } }
        public int MaxNumInput { get { return 2; } }

        public string Name { get { return "Concentration ladder"; } }

        public string Heading { get { return null; } }

        /// <summary>
        /// The step is offered only when BuildType.publicVersion is false.
        /// </summary>
        public bool IsActive { get { return !BuildType.publicVersion; } }

        public float DisplayRank { get { return 0; } }
        public string Url { get { return ""; } }

        public int GetMaxThreads(Parameters parameters)
        {
            return 1;
        }
        public IMatrixData ProcessData(IMatrixData[] inputData, Parameters param,
            ref IMatrixData[] supplTables, ref IDocumentData[] documents,
            ProcessInfo processInfo)
        {
            IMatrixData refData = inputData[1];
            // The percentage of reference columns becomes a count; for example, 90 percent of 12
            // columns gives 10.8, which rounds to 11.
            int minValids = (int)Math.Round((param.GetParam<double>("Min. valid percentage").Value / 100) * refData.ColumnCount);
            int nsteps = param.GetParam<int>("Number of steps per quantile").Value;
            int nquantiles = param.GetParam<int>("Number of quantiles").Value;
            int atlasMatchingCol = param.GetParam<int>("Matching column in atlas table").Value;
            int refMatchingCol = param.GetParam<int>("Matching column in reference table").Value;
            double[][] stepIntensities;
            // Cloned because GetStepRowInds removes rows from the matrix it gets. The returned
            // indices are mapped back to rows of the unfiltered refData, which is what
            // refMatchIds below is built from.
            var x = GetStepRowInds((IMatrixData)refData.Clone(), minValids, nquantiles, nsteps, out stepIntensities);
            // Each element of stepRowInds is one rung, a quantile, holding reference row indices.
            // stepIntensities has the same shape and holds those rows' mean intensities, and
            // quantileIntensities holds the nquantiles + 1 intensities at the quantile limits.
            int[][] stepRowInds = x.Item1;
            double[] quantileIntensities = x.Item2;

            IMatrixData output = (IMatrixData)inputData[0].Clone();
            // Reference rows are matched to atlas rows through the identifier column chosen for
            // each table; reference entries are split at semicolons, so one row can carry several
            // identifiers.
            var atlasIdToRows = MatchingRowsByName.MapIdToRow(output, atlasMatchingCol, true);
            var refMatchIds = MatchingRowsByName.GetColumnSplitBySemicolon(refData, refMatchingCol);
            // Translates each reference step into an atlas row index, or -1 when no atlas row
            // matches, keeping the rung and step layout of stepRowInds.
            int[][] atlasStepRowInds = GetAtlasStepRowInds(stepRowInds, atlasIdToRows, refMatchIds, output);
            // For each atlas column: coverage per quantile, correlation with the step intensities,
            // and the lower edge.
            double[][] quantileCoverages = new double[output.ColumnCount][];
            double[] columnCorrelations = new double[output.ColumnCount];
            double[] quantileLowerEdge = new double[output.ColumnCount];
            for (int i = 0; i < output.ColumnCount; i++)
            {
                // The 3 is the edge percentage: the lower edge is where cumulative coverage
                // reaches 3 percent of its possible maximum.
                var p = ProcessColumn(output.Values.GetColumn(i).ToArray(), atlasStepRowInds, stepIntensities, 3, quantileIntensities);
                quantileCoverages[i] = p.Item1;
                columnCorrelations[i] = p.Item2;
                quantileLowerEdge[i] = p.Item3;
            }
            IMatrixData prm = (IMatrixData)refData.CreateNewInstance();
            // Row names of the score table: qsum first, then q{nquantiles} down to q1, then
            // Correlation and Lower edge, giving nquantiles + 3 names.
            var stringColumnNames = new List<string>() { "qsum" };
            for (int i = 0; i < nquantiles; i++)
            {
                stringColumnNames.Add("q" + (nquantiles - i));
            }
            stringColumnNames.Add("Correlation");
            stringColumnNames.Add("Lower edge");
            prm.AddStringColumn("Name", "", stringColumnNames.ToArray());
            string sumQuantName = "qsum";
            string corrName = "Correlation";
            // The table needs nquantiles + 3 rows, one per name above, and one column per atlas
            // column.
            prm.Values = new FloatMatrixIndexer(0, nquantiles + 3, output.ColumnCount);
            // Columns take the atlas column names, so each column of the score table describes one
            // atlas column.
            prm.ColumnNames = output.ColumnNames;
            double[] quantSum = new double[output.ColumnCount];
            for (int i = 0; i < output.ColumnCount; i++)
            {
                double sum = 0;
                for (int j = 0; j < nquantiles; j++)
                {
                    // Quantile j goes to row nquantiles - j. With 10 quantiles, quantile 9, the
                    // last in intensity sort order, lands in row 1 named q10, and quantile 0 lands
                    // in row 10 named q1.
                    prm.Values[nquantiles - j, i] = quantileCoverages[i][j];
                    sum += quantileCoverages[i][j];
                }
                prm.Values[0, i] = sum;
                quantSum[i] = sum;
                prm.Values[nquantiles + 1, i] = columnCorrelations[i];
                prm.Values[nquantiles + 2, i] = quantileLowerEdge[i];
            }
            // Copies of qsum and the correlations are also appended to the atlas copy as numeric
            // rows, one value per column.
            output.AddNumericRow(sumQuantName, sumQuantName, quantSum);
            output.AddNumericRow(corrName, corrName, columnCorrelations);
            supplTables = new IMatrixData[] { prm };
            return output;
        }

        /// <summary>
        /// Scores one atlas column. For each rung it counts the steps whose atlas row exists and
        /// whose value is not NaN, then divides by the full rung size, so unmatched steps (index
        /// -1) lower the coverage. Each matched valid point pairs the reference step intensity with
        /// the atlas value for the correlation, pooled over all rungs.
        /// </summary>
        private static Tuple<double[], double, double> ProcessColumn(double[] v, int[][] atlasStepRowInds, double[][] stepIntensities, double edgePercentage, double[] limitIntens)
        {
            double[] valids = new double[atlasStepRowInds.Length];
            List<double> intensities = new List<double>();
            List<double> values = new List<double>();
            for (int i = 0; i < atlasStepRowInds.Length; i++)
            {
                for (int j = 0; j < atlasStepRowInds[i].Length; j++)
                {
                    int ind = atlasStepRowInds[i][j];
                    if (ind < 0)
                    {
                        continue;
                    }
                    double val = v[ind];
                    if (!double.IsNaN(val))
                    {
                        valids[i]++;
                        intensities.Add(stepIntensities[i][j]);
                        values.Add(val);
                    }
                }
                // With 33 steps and 20 valid matches, the rung's coverage is 20 / 33, about 0.61.
                valids[i] /= atlasStepRowInds[i].Length;
            }
            double correlation = ArrayUtils.Correlation(intensities, values);
            // limitIntens is the quantile limit array, which has one more entry than valids.
            double quantileLowerEdge = CalcLowerEdge(valids, edgePercentage, limitIntens);
            return new Tuple<double[], double, double>(valids, correlation, quantileLowerEdge);

        }
        /// <summary>
        /// Finds the intensity at which cumulative coverage, summed from quantile 0 upward and
        /// divided by the number of quantiles, first reaches edgePercentage percent. cumSum[k] is
        /// the normalized coverage of the first k quantiles, so it lines up with limitIntens[k],
        /// the intensity at the start of quantile k.
        /// </summary>
        private static double CalcLowerEdge(double[] percValids, double edgePercentage, double[] limitIntens)
        {
            double[] cumSum = new double[percValids.Length + 1];
            for (int i = 0; i < percValids.Length; i++)
            {
                cumSum[i + 1] = cumSum[i] + percValids[i];
            }
            // When no step in any quantile is covered, the last limit intensity is returned.
            if (cumSum[cumSum.Length - 1] <= 0)     //array contains only zeroes
            {
                return limitIntens[limitIntens.Length - 1];
            }
            for (int i = 0; i < cumSum.Length; i++)
            {
                cumSum[i] /= percValids.Length;
            }
            double percentage = edgePercentage / 100;
            // BinarySearch works because cumSum never decreases, since coverages are never
            // negative. A negative result is the bitwise complement of the first index holding a
            // larger value.
            int ind = Array.BinarySearch(cumSum, percentage);
            if (ind >= 0)
            {
                return limitIntens[ind];
            }
            // Example with 10 quantiles and coverages of 0, 0.1 and 0.5 for the first three:
            // cumSum begins 0, 0, 0.01, 0.06. Searching for 0.03 gives insertion point 3, and the
            // result is 0.6 * limitIntens[2] + 0.4 * limitIntens[3].
            int lowerEdgeColumn = (-1 - ind);
            // The insertion point equals limitIntens.Length only if every cumSum entry is below
            // the percentage.
            if (lowerEdgeColumn >= limitIntens.Length)      //edge percentage not reached
            {
                return limitIntens[limitIntens.Length - 1];
            }
            //interpolate
            double cumSumBelow = cumSum[lowerEdgeColumn - 1];
            // For a positive percentage, lowerEdgeColumn is at least 1 here, because cumSum[0] is
            // 0 and so never exceeds it.
            double cumSumHigher = cumSum[lowerEdgeColumn];
            double minIntensity = limitIntens[lowerEdgeColumn - 1];
            double maxIntensity = limitIntens[lowerEdgeColumn];
            // Linear interpolation between the two limit intensities, weighted by how far the
            // percentage lies between the neighbouring cumSum values.
            double weightBelow = (cumSumHigher - percentage) / (cumSumHigher - cumSumBelow);
            double weightHigher = (percentage - cumSumBelow) / (cumSumHigher - cumSumBelow);
            return minIntensity * weightBelow + maxIntensity * weightHigher;
        }
        /// <summary>
        /// For each reference step, looks up the atlas rows sharing any of its identifiers and
        /// picks one. Valid counts and mean intensities of all atlas rows are computed once and
        /// reused for every step.
        /// </summary>
        private static int[][] GetAtlasStepRowInds(int[][] stepRowInds, Dictionary<string, List<int>> atlasIdToRows, string[][] matchCol, IMatrixData output)
        {
            var x = CalcAtlasProperties(output);
            int[] atlasNumValids = x.Item1;
            double[] atlasAvIntensities = x.Item2;

            int[][] atlasStepRowInds = new int[stepRowInds.Length][];
            for (int i = 0; i < atlasStepRowInds.Length; i++)
            {
                atlasStepRowInds[i] = new int[stepRowInds[i].Length];
                for (int j = 0; j < atlasStepRowInds[i].Length; j++)
                {
                    // stepRowInds holds indices into the unfiltered reference, which is what
                    // matchCol is built from.
                    atlasStepRowInds[i][j] = GetAtlasStepRowInd(matchCol[stepRowInds[i][j]], atlasIdToRows, atlasNumValids, atlasAvIntensities);
                }
            }
            return atlasStepRowInds;
        }
        /// <summary>
        /// Valid counts and means for every atlas row, indexed by atlas row; they are used only to
        /// break ties between matching rows.
        /// </summary>
        private static Tuple<int[], double[]> CalcAtlasProperties(IMatrixData output)
        {
            int[] numValids = new int[output.RowCount];
            double[] avIntensities = new double[output.RowCount];
            for (int i = 0; i < output.RowCount; i++)
            {
                var rowVals = output.Values.GetRow(i).ToArray();
                var res = CalcRowProperties(rowVals);
                numValids[i] = res.Item1;
                avIntensities[i] = res.Item2;
            }
            return new Tuple<int[], double[]>(numValids, avIntensities);
        }
        /// <summary>
        /// Counts the non-NaN values and averages them; with no valid value the division is 0.0 /
        /// 0, which gives NaN.
        /// </summary>
        private static Tuple<int, double> CalcRowProperties(double[] x)
        {
            int numValids = 0;
            double intens = 0;
            foreach (var v in x)
            {
                if (!double.IsNaN(v))
                {
                    intens += v;
                    numValids++;
                }
            }
            intens /= numValids;
            return new Tuple<int, double>(numValids, intens);
        }
        /// <summary>
        /// Chooses one atlas row among those matching the identifiers. No match gives -1 and a
        /// single match is taken as is. Several matches are narrowed first to those with the most
        /// valid values, then to the highest mean intensity.
        /// </summary>
        private static int GetAtlasStepRowInd(string[] ids, Dictionary<string, List<int>> atlasIdToRows, int[] atlasNumValids, double[] atlasAvIntensities)
        {
            int[] inds = MatchingRowsByName.GetIndices(ids, true, atlasIdToRows);
            if (inds.Length == 0)
            {
                return -1;
            }
            if (inds.Length == 1)
            {
                return inds[0];
            }
            //more than 1 hit
            //get those with most valids
            var numValids = ArrayUtils.SubArray(atlasNumValids, inds);
            // MaxInds returns positions within numValids, so they are mapped back through inds.
            var bestNumValidsInds = ArrayUtils.MaxInds(numValids);
            if (bestNumValidsInds.Length == 1)
            {
                return inds[bestNumValidsInds[0]];
            }
            inds = ArrayUtils.SubArray(inds, bestNumValidsInds);
            //get those with highest intensity
            var intens = ArrayUtils.SubArray(atlasAvIntensities, inds);
            // A row with no valid values has a NaN mean; setting it to double.MinValue ranks it
            // below any real mean.
            for (int i = 0; i < intens.Length; i++)
            {
                if (double.IsNaN(intens[i]))
                {
                    intens[i] = double.MinValue;
                }
            }
            return inds[ArrayUtils.MaxInd(intens)];
        }
        //returns nsteps steps per quantile
        //take all rows above minVlids and sort them by variance
        //fill with rows that are below minValids, also sorted by variance
        private static Tuple<int[][], double[]> GetStepRowInds(IMatrixData mdata, int minValids, int nquantiles, int nsteps, out double[][] stepIntensities)
        {
            //using the machinery created for filtering data has its advantages later on
            int initialMinValids = (int)Math.Round(0.25 * mdata.ColumnCount);
            // The first filter is looser: 25 percent of the columns, but never above minValids, so
            // rows short of minValids can still fill a rung later. With 12 columns and minValids
            // 11, this is round(3.0) = 3.
            initialMinValids = Math.Min(initialMinValids, minValids);
            var validRows = GetValidRows(mdata, initialMinValids);
            mdata.ExtractRows(validRows);
            // Row statistics, quantiles and steps all use positions in the filtered rows until the
            // conversion below.
            var rvals = CalcRowValues(mdata);
            double[] intens = rvals.Item1, vars = rvals.Item2;
            int[] nvalids = rvals.Item3;
            var qs = GetQuantileInds(intens, nquantiles);
            int[][] quantileInds = qs.Item1;
            double[] quantileIntensities = qs.Item2;
            // GetLadder uses the full minValids to prefer rows with enough valid values.
            var stepInds = GetLadder(quantileInds, nsteps, vars, nvalids, minValids);

            // Computed before the conversion below, since intens is indexed by filtered row
            // positions.
            stepIntensities = CalcStepIntensities(stepInds, intens);

            //convert these to indices in mdata
            for (int i = 0; i < stepInds.Length; i++)
            {
                //convert
                stepInds[i] = ArrayUtils.SubArray(validRows, stepInds[i]);
            }
            return new Tuple<int[][], double[]>(stepInds, quantileIntensities);
        }

        /// <summary>
        /// Looks up the mean intensity of every step, keeping the rung and step layout of
        /// stepRowInds.
        /// </summary>
        private static double[][] CalcStepIntensities(int[][] stepRowInds, double[] intens)
        {
            var stepIntens = new double[stepRowInds.Length][];
            for (int rung = 0; rung < stepIntens.Length; rung++)
            {
                stepIntens[rung] = new double[stepRowInds[rung].Length];
                for (int step = 0; step < stepIntens[rung].Length; step++)
                {
                    stepIntens[rung][step] = intens[stepRowInds[rung][step]];
                }
            }
            return stepIntens;
        }

        private static int[][] GetLadder(int[][] quantileInds, int nsteps, double[] var, int[] nvalids, int minValids)
        {
            int[][] stepInds = new int[quantileInds.Length][];
            for (int i = 0; i < stepInds.Length; i++)
            {
                stepInds[i] = GetSteps(quantileInds[i], nsteps, var, nvalids, minValids);
            }
            return stepInds;
        }

        /// <summary>
        /// Picks nsteps rows from one quantile. If enough rows have at least minValids valid
        /// values, the first nsteps of them in variance order are taken. Otherwise all of those
        /// rows are kept, and the remaining places are filled from the other rows in variance
        /// order.
        /// </summary>
        private static int[] GetSteps(int[] rowInds, int nsteps, double[] var, int[] nvalids, int minValids)
        {
            // A quantile with no more than nsteps rows is used whole, so a rung can be shorter
            // than nsteps.
            if (rowInds.Length <= nsteps)
            {
                return rowInds;
            }
            var rv_nv = ArrayUtils.SubArray(nvalids, rowInds);
            var rv_var = ArrayUtils.SubArray(var, rowInds);
            List<int> haveMinValids = new List<int>();
            List<int> haveNotMinValids = new List<int>();
            for (int i = 0; i < rv_nv.Length; i++)
            {
                if (rv_nv[i] >= minValids)
                {
                    haveMinValids.Add(i);
                    continue;
                }
                haveNotMinValids.Add(i);
            }
            if (haveMinValids.Count >= nsteps)
            {
                var rvvHaveMinValids = ArrayUtils.SubArray(rv_var, haveMinValids);
                var indsRvvHaveMinValids = ArrayUtils.SubArray(ArrayUtils.Order(rvvHaveMinValids), nsteps);

                // The selected values are positions within haveMinValids, which in turn holds
                // positions within rowInds, so both mappings are applied.
                return ArrayUtils.SubArray(rowInds, ArrayUtils.SubArray(haveMinValids, indsRvvHaveMinValids));
            }
            // For example, with nsteps 33 and 25 rows meeting minValids, 8 more come from the
            // rest. The rest always has enough rows, because rowInds is longer than nsteps.
            int remainingSteps = nsteps - haveMinValids.Count;
            var rvvHaveNotMinValids = ArrayUtils.SubArray(rv_var, haveNotMinValids);
            var indsRvvHaveNotMinValids = ArrayUtils.SubArray(ArrayUtils.Order(rvvHaveNotMinValids), remainingSteps);
            return ArrayUtils.SubArray(rowInds, ArrayUtils.Concat(haveMinValids, ArrayUtils.SubArray(haveNotMinValids, indsRvvHaveNotMinValids)));
        }

        /// <summary>
        /// Splits rows into nquantiles groups of consecutive positions in the intensity sort order.
        /// Limit q is round(n / nquantiles * q), and Math.Round rounds halves to even. So n = 25
        /// with 10 quantiles gives limits 0, 2, 5, 8, 10, 12, 15, 18, 20, 22, 25 and groups of 2 or
        /// 3 rows.
        /// </summary>
        private static Tuple<int[][], double[]> GetQuantileInds(double[] intens, int nquantiles)
        {
            int n = intens.Length;
            int[] inds = ArrayUtils.Order(intens);
            int[][] quantileInds = new int[nquantiles][];
            int[] quantileLimits = new int[nquantiles + 1];
            for (int quantile = 0; quantile <= nquantiles; quantile++)
            {
                quantileLimits[quantile] = (int)Math.Round((double)n / nquantiles * quantile);
            }
            double[] quantileIntens = new double[nquantiles + 1];
            for (int i = 0; i <= nquantiles; i++)
            {
                // The last limit equals n, one past the final position, so it is clamped to the
                // last row and gives the intensity of the last row in sort order.
                quantileIntens[i] = intens[inds[Math.Min(quantileLimits[i], intens.Length - 1)]];
            }
            for (int i = 0; i < nquantiles; i++)
            {
                // Each group is the slice of sorted positions from one limit to the next.
                quantileInds[i] = ArrayUtils.SubArray(inds, quantileLimits[i], quantileLimits[i + 1]);
            }
            return new Tuple<int[][], double[]>(quantileInds, quantileIntens);
        }

        /// <summary>
        /// For each row: the mean of the non-NaN values, the population variance around it (divided
        /// by the valid count, not by count minus one), and the valid count. A row with no valid
        /// value gets mean 0 and variance 0 through the guards.
        /// </summary>
        private static Tuple<double[], double[], int[]> CalcRowValues(IMatrixData mdata)
        {
            double[] intens = new double[mdata.RowCount], var = new double[mdata.RowCount];
            int[] nvalids = new int[mdata.RowCount];
            for (int row = 0; row < mdata.RowCount; row++)
            {
                double bmu = 0;
                int numValids = 0;
                for (int col = 0; col < mdata.ColumnCount; col++)
                {
                    double val = mdata.Values[row, col];
                    if (!double.IsNaN(val))
                    {
                        bmu += val;
                        numValids++;
                    }
                }
                if (numValids > 0)
                {
                    bmu /= numValids;
                }
                intens[row] = bmu;
                nvalids[row] = numValids;
                double sd = 0;
                for (int col = 0; col < mdata.ColumnCount; col++)
                {
                    double val = mdata.Values[row, col];
                    if (!double.IsNaN(val))
                    {
                        sd += (val - bmu) * (val - bmu);
                    }
                }
                if (numValids > 0)
                {
                    sd /= numValids;
                }
                var[row] = sd;
            }
            return new Tuple<double[], double[], int[]>(intens, var, nvalids);
        }

        /// <summary>
        /// A row is dropped if it has fewer than initialMinValids valid values, or if any of the
        /// category columns Reverse, Potential contaminant or Only identified by site flags it,
        /// where that column is present. Surviving row indices are returned in ascending order.
        /// </summary>
        private static int[] GetValidRows(IMatrixData mdata, int initialMinValids)
        {
            bool[] basicInvalids = GetInitialInvalids(mdata, initialMinValids);
            int ri = GetColInd(mdata, "Reverse");
            if (ri >= 0)
            {
                bool[] reverses = GetInvalids(mdata.GetCategoryColumnAt(ri));
                basicInvalids = ArrayUtils.Or(basicInvalids, reverses);
            }
            ri = GetColInd(mdata, "Potential contaminant");
            if (ri >= 0)
            {
                bool[] contaminants = GetInvalids(mdata.GetCategoryColumnAt(ri));
                basicInvalids = ArrayUtils.Or(basicInvalids, contaminants);
            }
            ri = GetColInd(mdata, "Only identified by site");
            if (ri >= 0)
            {
                bool[] site = GetInvalids(mdata.GetCategoryColumnAt(ri));
                basicInvalids = ArrayUtils.Or(basicInvalids, site);
            }
            List<int> validRows = new List<int>();
            for (int i = 0; i < basicInvalids.Length; i++)
            {
                if (!basicInvalids[i])
                {
                    validRows.Add(i);
                }
            }
            return validRows.ToArray();
        }
        private static bool[] GetInitialInvalids(IMatrixData mdata, int initialMinValids)
        {
            bool[] invalids = new bool[mdata.RowCount];
            for (int i = 0; i < invalids.Length; i++)
            {
                invalids[i] = GetInitialInvalid(mdata, i, initialMinValids);
            }
            return invalids;
        }
        /// <summary>
        /// A value counts as valid when it is not NaN; a row exactly at initialMinValids is kept.
        /// </summary>
        private static bool GetInitialInvalid(IMatrixData mdata, int row, int initialMinValids)
        {
            int numValids = 0;
            for (int i = 0; i < mdata.ColumnCount; i++)
            {
                if (!double.IsNaN(mdata.Values[row, i]))
                {
                    numValids++;
                }
            }
            return numValids < initialMinValids;
        }
        private static bool[] GetInvalids(string[][] catCol)
        {
            bool[] invalids = new bool[catCol.Length];
            for (int i = 0; i < invalids.Length; i++)
            {
                var x = catCol[i];
                // Only the first category of a row is checked, and the row is flagged when that
                // category is exactly +.
                invalids[i] = x.Length > 0 && x[0].Equals("+");
            }
            return invalids;
        }

        /// <summary>
        /// IndexOf gives -1 when the column is absent, which GetValidRows uses to skip that filter.
        /// </summary>
        private static int GetColInd(IMatrixData mdata, string name)
        {
            return mdata.CategoryColumnNames.IndexOf(name);
        }

        public Parameters GetParameters(IMatrixData[] inputData, ref string errString)
        {
            // The default matching choice is the first column whose lower-cased name contains this
            // text. FindIndex gives -1 when none does, and Math.Max turns that into the first
            // column.
            string tryFind = "uniprot";
            var atlasData = inputData[0];
            var refData = inputData[1];
            // Matching choices list the string column names followed by the numeric column names,
            // and the chosen value is an index into that combined list.
            var atlasCols = atlasData.StringColumnNames.Concat(atlasData.NumericColumnNames).ToList();
            var refCols = refData.StringColumnNames.Concat(refData.NumericColumnNames).ToList();
            Parameter[] parameters = new Parameter[]
            {
                new IntParam("Number of quantiles", 10), 
                new IntParam("Number of steps per quantile", 33),
                new DoubleParam("Min. valid percentage", 90),
                new SingleChoiceParam("Matching column in atlas table"){Values = atlasCols, Value = Math.Max(0, atlasCols.FindIndex(col => col.ToLower().Contains(tryFind))), Help = "The column in the atlas (first) matrix that is used for matching rows."},
                new SingleChoiceParam("Matching column in reference table") { Values = refCols, Value = Math.Max(0, refCols.FindIndex(col => col.ToLower().Contains(tryFind))), Help = "The column in the reference (second) matrix that is used for matching rows." }
            };
            return new Parameters(parameters);
        }

    }
}
