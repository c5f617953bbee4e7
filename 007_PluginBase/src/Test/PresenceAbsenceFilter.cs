/*
 * Marks each row with "+" in a new category column when it is both mostly absent in one chosen set
 * of groups and mostly present in another. GetParameters builds two grouping choices, each with
 * one sub-parameter set per category row that lists that row's group names. ProcessData turns the
 * chosen groups into column indices, then applies IsAbsent and IsPresent to each row's values in
 * those columns. Each test counts the values that pass a threshold and compares the count with a
 * percentage of the columns.
 */
using PerseusApi.Matrix;
using PerseusApi.Generic;
using PerseusApi.Document;
using BaseLibS.Param;
using BaseLibS.Num;
using PerseusPluginLib.Utils;
using BaseLibS.Graph;
using System.Linq;
using BaseLibS.Util;

namespace PluginBase.Test {
    public class PresenceAbsenceFilter : IMatrixProcessing {
        /// <summary>
        /// Shared total width for both grouping controls.
        /// </summary>
        public const int totWidth = 800;
        public bool HasButton => false;

        public Bitmap2 DisplayImage => null;

        public string Description => "";

        public string HelpOutput => "";

        public string Url => "";

        public string[] HelpSupplTables => new string[0];

        public int NumSupplTables => 0;

        public string Name => "Presence/absence filter";

        public string Heading => null;

        /// <summary>
        /// Active only when Utils.BuildType.publicVersion is false.
        /// </summary>
        public bool IsActive => !Utils.BuildType.publicVersion;

        public float DisplayRank => 0;

        public string[] HelpDocuments => new string[0];

        public int NumDocuments => 0;

        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            // The SubParams array is indexed by category row, so the selected grouping determines
            // which "Present in" list is shown and later read.
            var presenceParam = (new SingleChoiceWithSubParams("Grouping for presence") {
                Values = mdata.CategoryRowNames,
                SubParams = GetFirstGroupParameters(mdata)

            });
            presenceParam.Help = "";
            presenceParam.ParamNameWidth = 120;
            presenceParam.TotalWidth = totWidth;
            var absenceParam = (new SingleChoiceWithSubParams("Grouping for absence") {
                Values = mdata.CategoryRowNames,
                SubParams = GetSecondGroupParameters(mdata)
            });
            absenceParam.Help = "";
            absenceParam.ParamNameWidth = 120;
            absenceParam.TotalWidth = totWidth;
            // Percentages are entered on a 0–100 scale and divided by 100 in ProcessData; both
            // thresholds default to 0.
            return new Parameters(new Parameter[] {presenceParam, absenceParam, 
                                               new DoubleParam("Absence threshold", 0),
                                               new DoubleParam("Absence percentage", 80),
                                               new DoubleParam("Presence threshold", 0),
                                               new DoubleParam("Presence percentage", 80)
            });
        }

        private static Parameters[] GetFirstGroupParameters(IDataWithAnnotationRows mdata) {
            var p = new Parameters[mdata.CategoryRowCount];
            for (int i = 0; i < p.Length; i++)
            {
                var groupNames = ArrayUtils.UniqueValuesPreserveOrder(
                    ArrayUtils.Concat(mdata.GetCategoryRowAt(i)));
                // new int[1] is {0}, so by default the first group of each category row is
                // selected; the label must match the name read in GetPresenceColInds.
                p[i] = new Parameters(new MultiChoiceParam("Present in")
                {
                    Values = groupNames,
                    Value = new int[1],
                    Help = ""
                });
            }
            return p;
        }

        private static Parameters[] GetSecondGroupParameters(IDataWithAnnotationRows mdata)
        {
            var p = new Parameters[mdata.CategoryRowCount];
            for (int i = 0; i < p.Length; i++)
            {
                var groupNames = ArrayUtils.UniqueValuesPreserveOrder(
                    ArrayUtils.Concat(mdata.GetCategoryRowAt(i)));
                // Same layout as the presence lists; "Absent in" is the name GetAnsenceColInds
                // looks up.
                p[i] = new Parameters(new MultiChoiceParam("Absent in")
                {
                    Values = groupNames,
                    Value = new int[1],
                    Help = ""
                });
            }
            return p;
        }

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            int[] presenceColInds = GetPresenceColInds(mdata, param);
            int[] absenceColInds = GetAnsenceColInds(mdata, param);
            var absenceThreshold = param.GetParam<double>("Absence threshold").Value;
            var absenceFraction = param.GetParam<double>("Absence percentage").Value / 100;
              var presenceThreshold = param.GetParam<double>("Presence threshold").Value;
            var presenceFraction = param.GetParam<double>("Presence percentage").Value / 100;

            var scores = new string[mdata.RowCount][];
            for (int i = 0; i < mdata.RowCount; i++) {
                // Columns from selected groups are merged into one index list each; the row is
                // read once for each test.
                bool isAbsent = IsAbsent(ArrayUtils.SubArray(mdata.Values.GetRow(i).ToArray(), absenceColInds), absenceThreshold, absenceFraction);
                bool isPresent = IsPresent(ArrayUtils.SubArray(mdata.Values.GetRow(i).ToArray(), presenceColInds), presenceThreshold, presenceFraction);
                // Rows that fail either test get an empty category array rather than a marker.
                scores[i] = isAbsent && isPresent? new string[] { "+" } : new string[] {};
            }
            mdata.AddCategoryColumn("Presence absence result", "", scores);
        }

        private static bool IsPresent(double[] x, double presenceThreshold, double presenceFraction) {
            int sum = 0;
            foreach (double val in x) {
                if (val >= presenceThreshold) {
                    sum++;
                }
            }
            // Needs at least fraction times the column count, e.g. 80% of 3 columns is 2.4, so all
            // 3 must reach the threshold. NaN fails the >= comparison and never counts as present.
            // An empty selection gives 0 >= 0, which is true.
            return sum >= presenceFraction * x.Length;
        }

        private static bool IsAbsent(double[] x, double absenceThreshold, double absenceFraction) {
            int sum = 0;
            foreach (double val in x) {
                // Missing (NaN) values count as absent; with both thresholds at 0, a value of
                // exactly 0 counts as absent here and as present in IsPresent.
                if (double.IsNaN(val) || val <= absenceThreshold) {
                    sum++;
                }
            }
            // Like IsPresent, e.g. 80% of 5 columns needs 4 absent values; with no columns this
            // returns true.
            return sum >= absenceFraction * x.Length;
        }

        private static int[] GetPresenceColInds(IMatrixData mdata, Parameters param) {
            ParameterWithSubParams<int> fp = param.GetParamWithSubParams<int>("Grouping for presence");
            int groupInd = fp.Value;
            Parameters firstGroupParams = fp.GetSubParameters();
            int[] fvalues1 = firstGroupParams.GetParam<int[]>("Present in").Value;
            // Recomputes the group names in the same first-seen order as GetFirstGroupParameters,
            // so the selected indices pick the same names.
            var groupNames = ArrayUtils.UniqueValuesPreserveOrder(ArrayUtils.Concat(mdata.GetCategoryRowAt(groupInd)));
            int[][] colInds = PerseusPluginUtils.GetMainColIndices(mdata.GetCategoryRowAt(groupInd), ArrayUtils.SubArray(groupNames, fvalues1));
            return ArrayUtils.Concat(colInds);
        }

        private static int[] GetAnsenceColInds(IMatrixData mdata, Parameters param) {
            ParameterWithSubParams<int> fp = param.GetParamWithSubParams<int>("Grouping for absence");
            int groupInd = fp.Value;
            Parameters firstGroupParams = fp.GetSubParameters();
            int[] fvalues1 = firstGroupParams.GetParam<int[]>("Absent in").Value;
            var groupNames = ArrayUtils.UniqueValuesPreserveOrder(ArrayUtils.Concat(mdata.GetCategoryRowAt(groupInd)));
            // Only the chosen group names are passed, so colInds holds the columns of those groups
            // only, flattened into one array below.
            int[][] colInds = PerseusPluginUtils.GetMainColIndices(mdata.GetCategoryRowAt(groupInd), ArrayUtils.SubArray(groupNames, fvalues1));
            return ArrayUtils.Concat(colInds);
        }
    }
}
