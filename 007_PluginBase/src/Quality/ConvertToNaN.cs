/*
 * Lets the user pick a comparison and a threshold, then overwrites every matching cell of the main
 * expression matrix with NaN, in place. GetParameters offers four comparisons, each with its own
 * Threshold sub-parameter. ProcessData reads the chosen comparison index and that sub-parameter's
 * threshold, then walks every row and column of mdata.Values. NaN cells stay NaN, since every
 * comparison with NaN is false.
 */
using System;
using BaseLibS.Graph;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;

namespace PluginBase.Quality {
	internal class ConvertToNaN : IMatrixProcessing {

		public bool HasButton => false;
		public Bitmap2 DisplayImage => null;
		public string Description => "Expression values matching the filter will be converted to NaNs.";
		public string HelpOutput => "";
		public string[] HelpSupplTables => new string[0];
		public int NumSupplTables => 0;
		public string Name => "Convert to NaN";
		public string Heading => "Quality";
		public bool IsActive => true;
		public float DisplayRank => 2;
		public string[] HelpDocuments => new string[0];
		public int NumDocuments => 0;
		public string Url => "http://docs.example/doku.php?id=perseus:user:activities:MatrixProcessing:Quality:ConvertToNaN";

		/// <summary>
		/// Always runs on a single thread, whatever the parameters.
		/// </summary>
		public int GetMaxThreads(Parameters parameters) {
			return 1;
		}

		/// <summary>
		/// Each choice gets its own sub-parameter set, in the same order as Values, and each set
		/// holds a "Threshold", so ProcessData can read that name from whichever one is selected.
		/// </summary>
		public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
			return new Parameters(new Parameter[] {
				new SingleChoiceWithSubParams("Invalid values should be") {
					Values = new [] {"Greater than","Greater or equal","Less than","Less or equal"},
					SubParams = new[] {
						new Parameters(new Parameter[] {new DoubleParam("Threshold", 0) {
							Help = "Value defining which entry should be converted to NaN."
						} }),new Parameters(new Parameter[] {new DoubleParam("Threshold", 0) {
							Help = "Value defining which entry should be converted to NaN."
						} }),new Parameters(new Parameter[] {new DoubleParam("Threshold", 0) {
							Help = "Value defining which entry should be converted to NaN."
						} }),new Parameters(new Parameter[] {new DoubleParam("Threshold", 0) {
							Help = "Value defining which entry should be converted to NaN."
						} })
					}
				}
			});
		}

		public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
			ParameterWithSubParams<int> option = param.GetParamWithSubParams<int>("Invalid values should be");
			Parameters p = option.GetSubParameters();
			// The index follows the order of Values: 0 Greater than, 1 Greater or equal, 2 Less
			// than, 3 Less or equal.
			int invalidValues = option.Value;
			double threshold = p.GetParam<double>("Threshold").Value;
			// Values are changed in place in mdata, so no new matrix or supplementary table is
			// produced.
			for (int i = 0; i < mdata.RowCount; i++) {
				for (int j = 0; j < mdata.ColumnCount; j++) {
					double val = mdata.Values[i, j];
					switch (invalidValues) {
						// With threshold 0, a cell holding 0 is kept here but becomes NaN under
						// case 1; positive infinity becomes NaN here.
						case 0: if (val > threshold) mdata.Values[i, j] = double.NaN; break;
						case 1: if (val >= threshold) mdata.Values[i, j] = double.NaN; break;
						case 2: if (val < threshold) mdata.Values[i, j] = double.NaN; break;
						case 3: if (val <= threshold) mdata.Values[i, j] = double.NaN; break;
						// Reached only if the choice index is outside the four listed comparisons.
						default: throw new Exception("Should not happen.");
					}
				}
			}
		}
	}
}
