/*
 * Turns a chosen numerical annotation row into the matrix's quality values. Each main column's
 * annotation value becomes the quality of every cell in that column. GetParameters and ProcessData
 * are linked only by the parameter name "Numerical row", so the two spellings must stay equal.
 */
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using BaseLibS.Graph;
using Utils;

namespace PluginBasic3 {
    public class FilterQualityNumericalAnnotation : IMatrixProcessing {
		public bool HasButton {
			get { return false; }
		}

		public Bitmap2 DisplayImage {
			get { return null; }
		}

		public string HelpOutput {
			get { return "Same matrix but with columns in the new order implied by a numerical row."; }
		}

		public string[] HelpSupplTables {
			get { return new string[0]; }
		}

		public int NumSupplTables {
			get { return 0; }
		}

		public string Heading {
			get { return null; }
		}

		public string Name {
			get { return "Create quality by numerical annotation row"; }
		}

		public bool IsActive {
			get { return BuildType.advancedPerseusFeatures; }
		}

		public float DisplayRank {
			get { return 2.9f; }
		}

		public string[] HelpDocuments {
			get { return new string[0]; }
		}

		public int NumDocuments {
			get { return 0; }
		}

		public string Url {
			get { return "http://docs.example/doku.php?id=perseus:user:activities:MatrixProcessing:Rearrange:ReorderColumnsByNumAnnotationRow"; }
		}

		public string Description {
			get { return "The order of the columns as they appear in the matrix is changed according to the values in a numerical row in ascending order. This can be useful for displaying columns in a specific order in a heat map."; }
		}

		public int GetMaxThreads(Parameters parameters)
		{
			return 1;
		}

		public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
			// Value 0 preselects the first numerical row. If there are none, the list is empty and
			// ProcessData stops with an error instead.
			var p = new SingleChoiceParam("Numerical row") { Value = 0 };
			p.Values = mdata.NumericRowNames;
			p.Help = "Specify here the numerical row according to which the columns will be reordered.";
			return new Parameters(p);
		}

		public void ProcessData(IMatrixData data, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
			if (data.NumericRowCount == 0) {
				processInfo.ErrString = "Data contains no numerical columns";
				return;
			}
			int col = param.GetParam<int>("Numerical row").Value;
			double[] val = data.NumericRows[col];
			// The quality matrix has the same shape as the main values, and every row of column j
			// gets val[j]. For val = [0.1, 0.5], all cells in column 0 score 0.1 and all in column
			// 1 score 0.5.
			double[,] quality = new double[data.RowCount, data.ColumnCount];
			for (int j = 0; j < data.ColumnCount; j++) {
				for (int i = 0; i < data.RowCount; i++) {
					quality[i, j] = val[j];
				}
			}
			data.Quality.Set(quality);
			// Lower values count as better, so the columns with the smallest annotation values get
			// the best quality.
			data.QualityBiggerIsBetter = false;
		}
	}
}
