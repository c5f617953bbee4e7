/*
 * Clusters the values of a chosen m/z column in one dimension and replaces the matrix with one row
 * per cluster. Each row holds the mean and standard deviation of m/z, the mean of the chosen
 * intensity column, and the member count. Rows are sorted so the largest cluster comes first.
 */
using System;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using Utils;
using Utils.Num.Clust;

namespace PluginBasic3 {
    public class SmallMolMasses : IMatrixProcessing {
        public bool HasButton => false;
        public Bitmap2 DisplayImage => null;
        public string Description => "";
        public string HelpOutput => "";
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixProcessing:Misc:SmallMolMasses";
        public string Name => "Small mol masses";
        public string Heading => null;
        public bool IsActive => !BuildType.publicVersion;
        public float DisplayRank => 0;

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            double[] mz = mdata.NumericColumns[param.GetParam<int>("m/z values").Value];
            double[] inten = mdata.NumericColumns[param.GetParam<int>("Intensity values").Value];
            // Each returned array lists the row indices of one cluster. The values 0.00025 and 8
            // are passed to OneDClustering.Clustering unchanged.
            int[][] clustering = OneDClustering.Clustering(mz, 0.00025, 8);
            double[] counts = new double[clustering.Length];
            for (int i = 0; i < counts.Length; i++) {
                counts[i] = clustering[i].Length;
            }
            // Order gives indices by ascending count, and the reverse gives descending order.
            // Clustering and counts are permuted with the same order so they stay aligned.
            // Example: counts [2, 5, 1] give order [2, 0, 1], reversed to [1, 0, 2], so counts
            // become [5, 2, 1].
            int[] order = ArrayUtils.Order(counts);
            Array.Reverse(order);
            clustering = ArrayUtils.SubArray(clustering, order);
            counts = ArrayUtils.SubArray(counts, order);
            int ngroups = clustering.Length;
            double[] av = new double[clustering.Length], stddev = new double[clustering.Length], intensity = new double[clustering.Length];
            for (int i = 0; i < av.Length; i++) {
                int[] indices = clustering[i];
                // Picks out the m/z and intensity values of this cluster's rows. MeanAndStddev
                // returns the mean and writes the standard deviation into stddev[i].
                av[i] = ArrayUtils.MeanAndStddev(ArrayUtils.SubArray(mz, indices), out stddev[i]);
                intensity[i] = ArrayUtils.Mean(ArrayUtils.SubArray(inten, indices));
            }
            // mz and inten were read into local arrays before this Clear, so the statistics stay
            // valid after the matrix is emptied. The zero-column matrices give exactly ngroups
            // rows for the columns added next.
            mdata.Clear();
            mdata.Values.Set(new double[ngroups, 0]);
            mdata.Quality.Set(new double[ngroups, 0]);
            mdata.IsImputed.Set(new bool[ngroups, 0]);
            mdata.AddNumericColumn("Av", "", av);
            mdata.AddNumericColumn("Stddev", "", stddev);
            mdata.AddNumericColumn("Intensity", "", intensity);
            mdata.AddNumericColumn("Count", "", counts);
        }

        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            return new Parameters(new Parameter[] {
                new SingleChoiceParam("m/z values") {Values = mdata.NumericColumnNames},
                new SingleChoiceParam("Intensity values") {Values = mdata.NumericColumnNames}
            });
        }
    }
}
