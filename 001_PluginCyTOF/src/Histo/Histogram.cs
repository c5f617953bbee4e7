/*
 * Offers a histogram view of chosen matrix columns. GetParameters builds a column multi-choice and
 * a name field, and AnalyzeData reads them back by the same keys and passes the matrix, the
 * selected indices and the name to HistogramResult.
 */
using BaseLib.Graphic;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase.Histo;
using PluginCyTOF.Properties;
using Utils;

namespace PluginCyTOF.Histo {
	public class Histogram : IMatrixAnalysis {

		public bool HasButton {
			get { return true; }
		}

		public Bitmap2 DisplayImage {
			get { return Resources.histogram_Image.ToBitmap2(); }
		}

		public string Name {
			get { return "Histo"; }
		}

		public bool IsActive {
			get { return BuildType.advancedPerseusFeatures; }
		}

		public float DisplayRank {
			get { return 1.5f; }
		}

        public string Heading
        {
			get { return "CyTOF"; }
        }

		public string Url {
			get { return "http://docs.example/doku.php?id=perseus:user:activities:MatrixAnalysis:Visualization:Histogram"; }
		}

		public string Description {
			get { return "The values are displayed in form of a histogram. Multiple columns can be displayed as separate histograms."; }
		}

		public int GetMaxThreads(Parameters parameters) {
			return 1;
		}

		public IAnalysisResult AnalyzeData(IMatrixData mdata, Parameters param, ProcessInfo processInfo) {
			// The keys here must match those made in GetParameters exactly, including the colon in
			// "Name:". An empty selection sets an error message and returns null instead of a
			// result.
			var selCols = param.GetParam<int[]>("Columns").Value;
			if (selCols.Length == 0) {
				processInfo.ErrString = "Please specify some columns to be used for histogramming.";
				return null;
			}
			string name = param.GetParam<string>("Name:").Value;
			return new HistogramResult(mdata, selCols, name);
		}


		public Parameters GetParameters(IMatrixData matrixData, ref string errorString) {
			// Choices list main columns, then numeric ones. The default selects indices 0 to
			// ColumnCount-1, so with 3 main and 2 numeric columns, indices 0, 1 and 2 start
			// checked.
			string[] colnames = ArrayUtils.Concat(matrixData.ColumnNames, matrixData.NumericColumnNames);
			var paramArray = new Parameter[] {
				new MultiChoiceParam("Columns") {Value = ArrayUtils.ConsecutiveInts(matrixData.ColumnCount), Values = colnames},
				new StringParam("Name:", "Histo")
			};
			return new Parameters(paramArray);
		}
	}
}
