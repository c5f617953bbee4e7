/*
 * Offers the punchcard chart as a matrix analysis. Its parameter lets the user choose the string
 * column holding protein IDs. The preselected column is the first whose name contains "majority"
 * in any letter case, or else column 0. AnalyzeData reads that column, computes box-plot summaries
 * per numeric column and hands the matrix, summaries and IDs to PunchcardResult.
 */
using System;
using System.Collections.Generic;
using BaseLib.Graphic;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase.Properties;
using Utils;

namespace PluginBase.PunchcardChart {
	public class PunchcardPlotAnalysis : IMatrixAnalysis {
		public bool HasButton { get { return true; } }
		public Bitmap2 DisplayImage { get { return Resources.bub.ToBitmap2(); } }
		public string Description { get { return "Display each row of the matrix as a quantitative profile with each column defining a data point. Profiles can be queried by similarity to a reference profile."; } }

		public string Heading { get { return "Visualization"; } }
		public string Name { get { return "Punchcard Chart"; } }
		public bool IsActive { get { return BuildType.advancedPerseusFeatures; } }
		public float DisplayRank { get { return 1.0f; } }
		public string Url { get { return "http://docs.example/doku.php?id=perseus:user:activities:MatrixAnalysis:Visualization:ProfilePlot"; } }

		public int GetMaxThreads(Parameters parameters) {
			return 1;
		}

		public IAnalysisResult AnalyzeData(IMatrixData mdata, Parameters param, ProcessInfo processInfo) {
			int catCol = param.GetParam<int>("Protein IDs").Value;
			string[] ids = mdata.StringColumns[catCol];
			float[][] box = CalcBoxValues(mdata);
			return new PunchcardResult(mdata, box, ids);
		}

		/// <summary>
		/// Returns one five-value array per matrix column, indexed by column.
		/// </summary>
		public static float[][] CalcBoxValues(IMatrixData mdata) {
			float[][] box = new float[mdata.ColumnCount][];
			for (int col = 0; col < box.Length; col++) {
				box[col] = CalcBoxValues(ArrayUtils.ToFloats(mdata.Values.GetColumn(col)));
			}
			return box;
		}

		/// <summary>
		/// Drops NaN and both infinities and keeps the order of the remaining values.
		/// </summary>
		private static float[] GetValidValues(IEnumerable<float> data) {
			List<float> result = new List<float>();
			foreach (float f in data) {
				if (float.IsNaN(f) || float.IsInfinity(f)) {
					continue;
				}
				result.Add(f);
			}
			return result.ToArray();
		}
		
		/// <summary>
		/// Returns lower whisker, first quartile, median, third quartile and upper whisker, with
		/// the whiskers taken from the data inside quartile ∓ 1.5×IQR. With fewer than two finite
		/// values, all five are NaN. The data is sorted before the quantile and index lookups.
		/// Example: sorted 1,2,3,4,100 with quartiles 2 and 4 gives IQR 2 and bounds -1 and 7, so
		/// 100 lies outside and the upper whisker comes from 4.
		/// </summary>
		public static float[] CalcBoxValues(float[] data) {
			data = GetValidValues(data);
			if (data.Length < 2) {
				return new float[]{float.NaN, float.NaN, float.NaN, float.NaN, float.NaN};
			}
			Array.Sort(data);
			float[] temp = data.Quantiles(0.25, 0.5, 0.75);
			float iqr = temp[2] - temp[0];
			int minIdx = ArrayUtils.CeilIndex(data, temp[0] - 1.5f * iqr);
			int maxIdx = ArrayUtils.FloorIndex(data, temp[2] + 1.5f * iqr);
			return new[] {data[minIdx], temp[0], temp[1], temp[2], data[maxIdx]};
		}
		
		public Parameters GetParameters(IMatrixData matrixdData, ref string errorString) {
			SingleChoiceParam pId = new SingleChoiceParam("Protein IDs") {Help = "Specify the column containing the protein IDs"};
			pId.Values = matrixdData.StringColumnNames;
			// Taking [0] works when no name matches, because matchFirstIfNothingFound then returns
			// index 0.
			pId.Value = Match(matrixdData.StringColumnNames.ToArray(), new[] { "majority" }, false, true, true)[0];
			return new Parameters(pId);
		}

		/// <summary>
		/// Returns the indices of all haystack entries that match a needle. An entry matches a needle if it equals it or, if enabled, contains it.
		/// If nothing is found and matchFirstIfNothingFound is set, the first column is returned.
		/// </summary>
		public static int[] Match(string[] haystack, string[] needles, bool caseSensitive, bool matchSubstring, bool matchFirstIfNothingFound) {
			List<int> ret = new List<int>();
			for (int i = 0; i < haystack.Length; i++) {
				// Both sides are trimmed, and lowered when matching ignores case. An entry is
				// added once for each needle it matches, so the result can hold duplicates.
				string h = caseSensitive ? haystack[i] : haystack[i].ToLower();
				h = h.Trim();
				foreach (string needle in needles) {
					string n = caseSensitive ? needle : needle.ToLower();
					n = n.Trim();
					if (h.Equals(n) || (matchSubstring && h.Contains(n))) {
						ret.Add(i);
					}
				}
			}
			if ((ret.Count == 0) && matchFirstIfNothingFound) {
				ret.Add(0);
			}
			return ret.ToArray();
		}
	}
}
