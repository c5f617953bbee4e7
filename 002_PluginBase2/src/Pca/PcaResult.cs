using System;
using BaseLibS.Table;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PluginBase2.Pca {
    /// <summary>
    /// The result of the independent component analysis: the components (one row per data row,
    /// one column per component), the principal component analysis they were separated from and
    /// the terms found enriched along the components.
    /// </summary>
    [Serializable]
    public class PcaResult : IAnalysisResult {
        internal readonly double[,] components;
        internal readonly double[] variances;
        internal readonly double[,] covariance;
        internal readonly int[] highind;
        internal readonly IMatrixData mdata;
        internal readonly CorrelationResult correlations;
        internal readonly double[,] axes;

        /// <summary>
        /// components: n × k values of the data rows on the k components. possv: the variances of
        /// the principal components, descending. covmatrix: the covariance of the main columns.
        /// highind: the principal components with a variance above zero. sortedAms: the principal
        /// axes as columns, in the order of possv.
        /// </summary>
        public PcaResult(double[,] components, double[] possv, double[,] covmatrix, int[] highind, IMatrixData mdata,
            CorrelationResult correlationResult, double[,] sortedAms) {
            this.components = components;
            variances = possv;
            covariance = covmatrix;
            this.highind = highind;
            this.mdata = mdata;
            correlations = correlationResult;
            axes = sortedAms;
        }

        public string Heading => "ICA";

        public int ComponentCount => components.GetLength(1);

        public string GetComponentName(int i) {
            return "Component " + (i + 1);
        }

        public object CreateUiElement(Action<string> updateStatus, Action<IData> newData) {
            return new PcaResultControl(this);
        }

        /// <summary>
        /// One row per term found enriched: the component, the categorical column, the term, the
        /// number of rows carrying it, the mean difference inside minus outside, the p-value and
        /// the Benjamini-Hochberg FDR.
        /// </summary>
        public DataTable2 CreateEnrichmentTable() {
            DataTable2 table = new DataTable2("Enrichment");
            table.AddColumn("Component", 90, ColumnType.Text);
            table.AddColumn("Column", 100, ColumnType.Text);
            table.AddColumn("Term", 150, ColumnType.Text);
            table.AddColumn("Size", 60, ColumnType.Integer);
            table.AddColumn("Difference", 80, ColumnType.Numeric);
            table.AddColumn("P value", 80, ColumnType.Numeric);
            table.AddColumn("Benjamini-Hochberg FDR", 80, ColumnType.Numeric);
            for (int i = 0; i < correlations.Count; i++) {
                DataRow2 row = table.NewRow();
                row[0] = GetComponentName(correlations.GetComponentAt(i));
                row[1] = correlations.GetTypeAt(i);
                row[2] = correlations.GetNameAt(i);
                row[3] = correlations.GetSizeAt(i);
                row[4] = correlations.GetDifferenceAt(i);
                row[5] = correlations.GetPvalueAt(i);
                row[6] = correlations.GetBhAt(i);
                table.AddRow(row);
            }
            return table;
        }

        /// <summary>
        /// One row per principal component with a variance above zero: its variance, its share of
        /// the total variance and its axis (one entry per main column).
        /// </summary>
        public DataTable2 CreatePrincipalComponentTable() {
            DataTable2 table = new DataTable2("Principal components");
            table.AddColumn("Principal component", 110, ColumnType.Text);
            table.AddColumn("Variance", 80, ColumnType.Numeric);
            table.AddColumn("% of total variance", 80, ColumnType.Numeric);
            foreach (string name in mdata.ColumnNames) {
                table.AddColumn(name, 80, ColumnType.Numeric);
            }
            double total = 0;
            foreach (double v in variances) {
                total += v;
            }
            foreach (int c in highind) {
                DataRow2 row = table.NewRow();
                row[0] = "PC " + (c + 1);
                row[1] = variances[c];
                row[2] = 100 * variances[c] / total;
                for (int j = 0; j < axes.GetLength(0); j++) {
                    row[3 + j] = axes[j, c];
                }
                table.AddRow(row);
            }
            return table;
        }

        /// <summary>
        /// The covariance matrix of the main columns.
        /// </summary>
        public DataTable2 CreateCovarianceTable() {
            DataTable2 table = new DataTable2("Covariance");
            table.AddColumn("Column", 100, ColumnType.Text);
            foreach (string name in mdata.ColumnNames) {
                table.AddColumn(name, 80, ColumnType.Numeric);
            }
            for (int i = 0; i < covariance.GetLength(0); i++) {
                DataRow2 row = table.NewRow();
                row[0] = mdata.ColumnNames[i];
                for (int j = 0; j < covariance.GetLength(1); j++) {
                    row[1 + j] = covariance[i, j];
                }
                table.AddRow(row);
            }
            return table;
        }
    }
}
