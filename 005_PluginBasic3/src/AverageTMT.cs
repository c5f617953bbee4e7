/*
 * Sets up a matrix step in which the user picks intensity columns and reporter columns from a
 * single list of main and numeric columns, then hands the work to a per-count calculation.
 * GetParameters builds both selections over that combined numbering, and GetName and GetColumn
 * decode the same numbering. ProcessData checks that both selections are non-empty and uses the
 * reporter count, 1 to 16, to choose one Transform pair. The public Transform overload copies the
 * arrays into lists and calls the private overload. The private overload runs the matching
 * AveragedCalculation Calc once per intensity column through a ThreadDistributor, and every job
 * shares the same data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PluginBasic3
{
    /// <summary>
    /// A matrix step that dispatches on the number of selected reporter columns, from 1 to 16, and
    /// runs the matching Calc once per selected intensity column.
    /// </summary>
    public class AverageTMT : IMatrixProcessing
    {
        /// <summary>
        /// The step offers no button and no image: HasButton returns false and DisplayImage returns
        /// null, so the host has nothing extra to draw.
        /// </summary>
        public bool HasButton { get { return false; } }
        public Bitmap2 DisplayImage { get { return null; } }
        public string Description
        {
            get
            {
                return "All values in the specified columns are transformed according to the given formula.";
            }
        }

        /// <summary>
        /// The name shown for this step is a fixed string and does not follow the class name, so
        /// anything that looks the step up by its shown name depends on this text.
        /// </summary>
        public string Name
        {
            get
            {
                return "Perseus Ruler";
            }
        }

        /// <summary>
        /// No heading is given; the host receives null here.
        /// </summary>
        public string Heading { get { return null; } }
        /// <summary>
        /// The step is active only when Utils.BuildType.publicVersion is false, so builds with that
        /// flag set report the step as inactive.
        /// </summary>
        public bool IsActive { get { return !Utils.BuildType.publicVersion; } }
        /// <summary>
        /// A fixed rank of -10 is handed to the host; it does not depend on the data or the
        /// parameters.
        /// </summary>
        public float DisplayRank { get { return -10; } }
        /// <summary>
        /// The step produces no supplementary tables or documents: the help arrays are empty and
        /// both counts are 0, which matches ProcessData never assigning supplTables or documents.
        /// </summary>
        public string[] HelpSupplTables { get { return new string[] { }; } }
        public int NumSupplTables { get { return 0; } }
        public string[] HelpDocuments { get { return new string[] { }; } }
        public int NumDocuments { get { return 0; } }
        public string Url { get { return ""; } }
        /// <summary>
        /// One thread: every Calc appends columns to the same matrix, which is not safe to do from
        /// several threads at once.
        /// </summary>
        public int GetMaxThreads(Parameters parameters)
        {
            return 1;
        }

        /// <summary>
        /// Builds the two column selections. mdata is read only for its names and column count, and
        /// errorString is never set, so building the parameters cannot report an error.
        /// </summary>
        public Parameters GetParameters(IMatrixData mdata, ref string errorString)
        {
            // Main column names come first, followed by numeric column names, so a selected index
            // i below ColumnCount is a main column and i - ColumnCount indexes the numeric
            // columns; GetName and GetColumn decode this same layout.
            var names = ArrayUtils.Concat(mdata.ColumnNames, mdata.NumericColumnNames);
            // The default selects every main column and no numeric column. With 3 main and 2
            // numeric columns, names has 5 entries and the default is {0, 1, 2}.
            var allMainColumns = ArrayUtils.ConsecutiveInts(mdata.ColumnCount);
            // Both selections get the same list and the same default, so if the user changes
            // neither, the reporter count equals ColumnCount and that count alone picks the
            // branch. For example, 10 main columns lead to Transform10, and 17 or more lead to the
            // plex error.
            var parameters = new Parameter[]
            {
                new MultiChoiceParam("Intensity") {Value = allMainColumns, Values = names, Help=""},
                new MultiChoiceParam("Reporter Intensities n-plex") {Values = names, Value = allMainColumns, Help=""},

            };
            return new Parameters(parameters);
        }

        /// <summary>
        /// Reads the two selections and either sets an error string or calls exactly one
        /// TransformN, where N is the number of selected reporter columns. mdata is passed straight
        /// on, so any change happens on the caller's matrix.
        /// </summary>
        public void ProcessData(
            IMatrixData mdata,
            Parameters param,
            ref IMatrixData[] supplTables,
            ref IDocumentData[] documents,
            ProcessInfo processInfo)
        {
            // Both selections are indices in the combined numbering built by GetParameters, not
            // plain main-column indices.
            var intensity = param.GetParam<int[]>("Intensity").Value;
            var reportersintensity = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
            // Intensity is checked first, so when both selections are empty only one message is
            // set. On any error no Transform runs and mdata is left as it was.
            if (intensity.Length == 0)
            {
                processInfo.ErrString = "Please select some columns.";
            }
            else if (reportersintensity.Length == 0)
            {
                // This message is the same as in the empty-intensity case, so the text does not
                // say which selection was empty.
                processInfo.ErrString = "Please select some columns.";
            }
            else if (reportersintensity.Length == 16)
            {
                // ind1 and rep1 are read from param again. They hold the same selections as
                // intensity and reportersintensity above, so the branch test and the call see the
                // same reporter count.
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                // The thread count comes from processInfo.NumThreads, and each branch passes it
                // unchanged to the ThreadDistributor.
                Transform16(mdata, ind1, rep1, processInfo.NumThreads);
            }

            else if (reportersintensity.Length == 15)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform15(mdata, ind1, rep1, processInfo.NumThreads);

            }
            else if (reportersintensity.Length == 14)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform14(mdata, ind1, rep1, processInfo.NumThreads);

            }
            else if (reportersintensity.Length == 13)

            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform13(mdata, ind1, rep1, processInfo.NumThreads);

            }
            else if (reportersintensity.Length == 12)
                {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform12(mdata, ind1, rep1, processInfo.NumThreads);

            }
            else if (reportersintensity.Length == 11)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform11(mdata, ind1, rep1, processInfo.NumThreads);

            }
            else if (reportersintensity.Length == 10)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform10(mdata, ind1, rep1, processInfo.NumThreads);

            }
            else if (reportersintensity.Length == 9)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform9(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 8)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform8(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 7)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform7(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 6)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform6(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 5)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform5(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 4)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform4(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 3)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform3(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 2)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                Transform2(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length == 1)
            {
                var ind1 = param.GetParam<int[]>("Intensity").Value;
                var rep1 = param.GetParam<int[]>("Reporter Intensities n-plex").Value;
                // A single reporter column reaches Transform1, so every count from 1 to 16 has its
                // own branch and a matching Calc.
                Transform1(mdata, ind1, rep1, processInfo.NumThreads);
            }
            else if (reportersintensity.Length > 16)
            {
                // Lengths 0 and 1 through 16 are handled above, and an array length cannot be
                // negative, so every remaining count, 17 or more, reaches this branch.
                processInfo.ErrString = "To date the max of TMT plex is 16plex";
            }
        }

        /// <summary>
        /// The help text says the output keeps the input structure; what actually changes in data
        /// depends on the AveragedCalculation methods.
        /// </summary>
        public string HelpOutput
        {
            get
            {
                return
                    "The output matrix has the same structure as the input matrix. Values in the selected columns will be transformed.";
            }
        }
        /// <summary>
        /// Runs one job per selected intensity column. The ThreadDistributor receives
        /// intensityInds.Count jobs, and job j calls Calc4 with the j-th intensity index.
        /// </summary>
        private static void Transform4(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            // Each job passes the chosen intensity index, the full reporters and intensities
            // arrays, the reporter list and the shared data, in that order; reporters comes before
            // intensities here. With intensities {5, 7}, job 0 uses index 5 and job 1 uses index
            // 7.
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc4(intensityInds[j], reporters, intensities, reportersInds, data)));
            // The method returns nothing; its effect is whatever the Calc calls do to data.
            td.Start();
        }
        /// <summary>
        /// Copies both arrays element by element into lists, so list1 and list2 hold the same
        /// values in the same order. The six-argument call then selects the private overload.
        /// </summary>
        public static void Transform4(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform4(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// Same pattern as Transform4, but each job calls Calc1; ProcessData reaches it when
        /// exactly one reporter column is selected.
        /// </summary>
        private static void Transform1(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc1(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        /// <summary>
        /// Entry point for a one-reporter selection; it copies the arrays into lists and hands over
        /// to the private Transform1.
        /// </summary>
        public static void Transform1(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform1(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column, each calling Calc2; ProcessData reaches it with two
        /// reporter columns.
        /// </summary>
        private static void Transform2(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc2(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        /// <summary>
        /// Copies the arrays into lists and calls the private Transform2; the arrays themselves are
        /// passed along as well.
        /// </summary>
        public static void Transform2(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform2(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc12, reached with twelve reporter columns.
        /// </summary>
        private static void Transform12(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc12(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform12(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform12(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc13, reached with thirteen reporter columns.
        /// </summary>
        private static void Transform13(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc13(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform13(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform13(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc14, reached with fourteen reporter columns.
        /// </summary>
        private static void Transform14(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc14(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform14(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform14(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc15, reached with fifteen reporter columns.
        /// </summary>
        private static void Transform15(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc15(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform15(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform15(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc16, the largest count ProcessData accepts.
        /// </summary>
        private static void Transform16(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc16(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        /// <summary>
        /// Reached from the 16-reporter branch; it copies the arrays into lists and calls the
        /// private overload as the other counts do.
        /// </summary>
        public static void Transform16(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform16(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc3, reached with three reporter columns.
        /// </summary>
        private static void Transform3(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc3(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform3(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform3(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc5, reached with five reporter columns.
        /// </summary>
        private static void Transform5(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc5(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform5(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform5(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc7, reached with seven reporter columns.
        /// </summary>
        private static void Transform7(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc7(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform7(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform7(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc6, reached with six reporter columns.
        /// </summary>
        private static void Transform6(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc6(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform6(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform6(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc8, reached with eight reporter columns.
        /// </summary>
        private static void Transform8(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc8(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform8(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform8(data, list1, list2, intensities, reporters, nthreads);
        } 
        /// <summary>
        /// One job per intensity column calling Calc9, reached with nine reporter columns.
        /// </summary>
        private static void Transform9(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc9(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform9(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform9(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc11, reached with eleven reporter columns.
        /// </summary>
        private static void Transform11(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc11(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        public static void Transform11(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform11(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// One job per intensity column calling Calc10, reached with ten reporter columns.
        /// </summary>
        private static void Transform10(IMatrixData data, IList<int> intensityInds, IList<int> reportersInds, int[] intensities, int[] reporters, int nthreads)
        {
            var td = new ThreadDistributor(nthreads, intensityInds.Count, (j => AveragedCalculation.Calc10(intensityInds[j], reporters, intensities, reportersInds, data)));
            td.Start();
        }
        /// <summary>
        /// Copies the arrays into lists and calls the private Transform10; the public and private
        /// overloads differ only in their parameter lists.
        /// </summary>
        public static void Transform10(IMatrixData data, int[] intensities, int[] reporters, int nthreads)
        {
            var list1 = new List<int>();
            var list2 = new List<int>();
            foreach (var i in intensities) { list1.Add(i); }
            foreach (var i in reporters) { list2.Add(i); }
            Transform10(data, list1, list2, intensities, reporters, nthreads);
        }
        /// <summary>
        /// Maps an index in the combined numbering back to a name. With ColumnCount 3, i = 1 gives
        /// ColumnNames[1] and i = 4 gives NumericColumnNames[1].
        /// </summary>
        private static string GetName(IMatrixData mdata, int i)
        {
            if (i < mdata.ColumnCount)
                return mdata.ColumnNames[i];
            // Subtracting ColumnCount turns the combined index into a numeric-column index,
            // matching the order in which GetParameters concatenated the names.
            i -= mdata.ColumnCount;
            return mdata.NumericColumnNames[i];
        }
        /// <summary>
        /// Returns the column at a combined index as floats, using the same split as GetName. Main
        /// columns come from mdata.Values and numeric ones from NumericColumns, and both pass
        /// through ArrayUtils.ToFloats.
        /// </summary>
        private static float[] GetColumn(IMatrixData mdata, int i)
        {
            if (i < mdata.ColumnCount)
                return ArrayUtils.ToFloats(mdata.Values.GetColumn(i));
            i -= mdata.ColumnCount;
            // With ColumnCount 3, i = 4 becomes 1 here and reads NumericColumns[1].
            return ArrayUtils.ToFloats(mdata.NumericColumns[i]);
        }

    }
}
