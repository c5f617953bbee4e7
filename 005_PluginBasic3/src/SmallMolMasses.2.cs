/*
 * Groups the values of a chosen m/z column into clusters with one-dimensional clustering and
 * replaces the matrix with one row per cluster. Each row holds the cluster's mean m/z and its
 * standard deviation, the mean intensity from a second chosen column, and the member count. Rows
 * are ordered by cluster size, largest first.
 */
using System;
using System.Linq;
using BaseLibS.Api;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase;
using Utils;

namespace PluginBasic3
{
    public class SmallMolMasses : IMatrixProcessing
    {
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

        public bool IsActive => Utils.BuildType.advancedPerseusFeatures;
        public float DisplayRank => 0;

        public int GetMaxThreads(Parameters parameters)
        {
            return 1;
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo)
        {
            double[] mass = mdata.NumericColumns[param.GetParam<int>("m/z values").Value];
            double[] ints = mdata.NumericColumns[param.GetParam<int>("Intensity values").Value];
            // Each cluster is an array of row indices into mass and ints, so both columns are read
            // at the same rows.
            var mzClust = Utils.Num.Clust.OneDClustering.Clustering(mass, 0.00025, 8);
            var sizes = new double[mzClust.Length];
            for (int i = 0; i < sizes.Length; i++)
            {
                sizes[i] = mzClust[i].Length;
            }

            // Order gives ascending positions and reversing puts the largest cluster first;
            // mzClust and sizes share that order so they stay aligned, e.g. sizes [2, 5, 3] become
            // [5, 3, 2].
            int[] order = sizes.Order();
            Array.Reverse(order);
            mzClust = mzClust.SubArray(order);
            sizes = sizes.SubArray(order);
            int rowCount = mzClust.Length;
            var mav = new double[mzClust.Length];
            var stddev = new double[mzClust.Length];
            var inten = new double[mzClust.Length];
            for (int i = 0; i < mav.Length; i++)
            {
                int[] ind = mzClust[i];
                // MeanAndStddev returns the mean and writes the deviation into stddev[i].
                mav[i] = mass.SubArray(ind).MeanAndStddev(out stddev[i]);
                inten[i] = ints.SubArray(ind).Mean();
            }
            // Clear removes the input columns; mass and ints are fully used before this point.
            mdata.Clear();
            mdata.Values.Set(new double[rowCount, 0]);
            mdata.Quality.Set(new double[rowCount, 0]);
            mdata.IsImputed.Set(new bool[rowCount, 0]);
            mdata.AddNumericColumn("Av", "", mav);
            mdata.AddNumericColumn("Stddev", "", stddev);
            mdata.AddNumericColumn("Intensity", "", inten);
            mdata.AddNumericColumn("Count", "", sizes);
        }

        /// <summary>
        /// Both choices list the numeric columns, and ProcessData uses the chosen indices directly
        /// into NumericColumns.
        /// </summary>
        public Parameters GetParameters(IMatrixData mdata, ref string errorString)
        {
            return new Parameters(new Parameter[] {
                new SingleChoiceParam("m/z values") { Values = mdata.NumericColumnNames },
                new SingleChoiceParam("Intensity values") { Values = mdata.NumericColumnNames } });
        }
        
    }
}
