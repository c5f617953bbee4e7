/*
 * Scores, for every position of a sequence window and each of 20 amino acids, whether rows
 * carrying that residue have higher or lower values in a chosen column than the other rows, and
 * returns the scores as sequence-logo profiles. AnalyzeData trims the sequence column and fetches
 * each selected column through GetValues. Process then runs a Wilcoxon–Mann–Whitney test per
 * position and residue, and Normalize finally rescales all profiles together. Process takes the
 * window length from the first sequence, so every sequence is expected to be at least that long.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num;
using BaseLibS.Num.Test.Univariate.TwoSample;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase.SeqLogo;
using BaseLibS.Graph;
using Utils;
using Utils.Num.Test.Univariate.TwoSamples;

namespace PluginBasic3 {
	public class SequenceCorrelation : IMatrixAnalysis {
		public string Name {
			get { return "Sequence correlation"; }
		}

		public string Description {
			get { return "Experimental...please do not use."; }
		}

		public bool IsActive {
			get { return BuildType.advancedPerseusFeatures; }
		}

		public float DisplayRank {
			get { return 8f; }
		}

		public string Heading {
			get { return null; }
		}

		public bool HasButton {
			get { return false; }
		}

		public Bitmap2 DisplayImage {
			get { return null; }
		}

		public string Url
		{
			get { return "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixAnalysis:Misc:SequenceCorrelation"; }
		}

		public int GetMaxThreads(Parameters parameters) {
			return 1;
		}

		/// <summary>
		/// Produces two logo profiles per selected column: "up" from the right one-sided p-values
		/// and "down" from the left ones. Column indices cover expression columns first, then
		/// numeric columns.
		/// </summary>
		public IAnalysisResult AnalyzeData(IMatrixData mdata, Parameters param, ProcessInfo processInfo) {
			var cols = param.GetParam<int[]>("Columns").Value;
			var sequenceCol = param.GetParam<int>("Sequences").Value;
			string[] seqCol = (string[]) mdata.StringColumns[sequenceCol].Clone();
			// Keeps only the first sequence of a multi-sequence cell, in a copy of the column.
			for (int i = 0; i < seqCol.Length; i++) {
				if (seqCol[i].Contains(";")) {
					seqCol[i] = seqCol[i].Substring(0, seqCol[i].IndexOf(';'));
				}
			}
			var names = new List<string>();
			var profilem = new List<float[,]>();
			foreach (int col in cols) {
				string name;
				var values = GetValues(col, mdata, out name);
				float[,] profilel, profiler;
				Process(values, seqCol, out profilel, out profiler);
				names.Add(name + " up");
				names.Add(name + " down");
				profilem.Add(profiler);
				profilem.Add(profilel);
			}
			Normalize(profilem);
			return new SequenceLogoResult(names.ToArray(), profilem.ToArray(), null, null, null, null, "Sequence correlation");
		}

		private static void Normalize(IEnumerable<float[,]> profiles) {
			float maxx = 0;
			// Finds the largest column total over every profile by summing the 20 amino-acid rows
			// of each position. Row 20 is left out of both the sum and the scaling.
			foreach (var profile in profiles) {
				for (int i = 0; i < profile.GetLength(1); i++) {
					float sum = 0;
					for (int j = 0; j < 20; j++) {
						sum += profile[j, i];
					}
					if (sum > maxx) {
						maxx = sum;
					}
				}
			}
			// Dividing by one shared maximum makes the tallest position across all profiles equal
			// 1, so heights stay comparable between profiles and columns.
			foreach (var profile in profiles) {
				for (int i = 0; i < profile.GetLength(1); i++) {
					for (int j = 0; j < 20; j++) {
						profile[j, i] /= maxx;
					}
				}
			}
		}

		private static void Process(float[] col, string[] seqCol, out float[,] profileLeft, out float[,] profileRight) {
			TwoSampleTest test = new WilcoxonMannWhitneyTest();
			int numPos = seqCol[0].Length;
			List<int> goodInd = new List<int>();
			// Rows whose value is NaN are dropped from both the values and the sequences, which
			// keeps the two aligned by index.
			for(int i = 0; i < col.Length; i++) {
				if(!float.IsNaN(col[i]))
					goodInd.Add(i);
			}
			var indexInnen = goodInd.ToArray();
			col = ArrayUtils.SubArray(col, indexInnen);
			seqCol = ArrayUtils.SubArray(seqCol, indexInnen);
			int n = col.Length;
			// The arrays have 21 rows, but only rows 0 to 19 are filled, one per entry of
			// SequenceLogo.aas.
			profileLeft = new float[21, numPos];
			profileRight = new float[21, numPos];
			for (int posi = 0; posi < numPos; posi++) {
				for (int aai = 0; aai < 20; aai++) {
					var aa = SequenceLogo.aas[aai];
					var innen = new List<double>();
					var außen = new List<double>();
					for (int k = 0; k < n; k++) {
						// Rows with the residue at this position form the first sample, rows with
						// '_' join neither sample, and all other rows form the second.
						var c = seqCol[k][posi];
						if (c == aa)
							innen.Add(col[k]);
						else if (c != '_')
							außen.Add(col[k]);
					}
					double t = 0, df = 0, leveneP = 0, p = 0, pLeft = 0, pRight = 0, meanDiff = 0;
					test.Test(innen.ToArray(), außen.ToArray(), ref t, ref df, ref leveneP, ref p, ref pLeft,
						ref pRight, ref meanDiff);
					// Subtracting log10(20·numPos) equals taking −log10 of the p-value times the
					// number of tests. With numPos = 13 that is log10(260) ≈ 2.41, so pLeft = 1e-4
					// scores about 1.59, while pLeft = 0.01 would be negative and is clamped to 0.
					profileLeft[aai, posi] = System.Math.Max(0, -(float)System.Math.Log10(pLeft) - (float)System.Math.Log10(20*numPos));
					profileRight[aai, posi] = System.Math.Max(0, -(float)System.Math.Log10(pRight) - (float)System.Math.Log10(20 * numPos));
				}
			}
		}

		private static float[] GetValues(int ind, IMatrixData data, out string colName) {
			// Indices run over the main columns first and then the numeric columns, matching the
			// list built in GetParameters. With 5 main columns, index 7 reads numeric column 2.
			if (ind < data.ColumnCount) {
				colName = data.ColumnNames[ind];
				return ArrayUtils.ToFloats(data.Values.GetColumn(ind));
			} else {
				ind -= data.ColumnCount;
				colName = data.NumericColumnNames[ind];
				return ArrayUtils.ToFloats(data.NumericColumns[ind]);
			}
		}

		public Parameters GetParameters(IMatrixData matrixData, ref string errorString) {
			string[] cols = ArrayUtils.Concat(matrixData.ColumnNames, matrixData.NumericColumnNames);
			var stringColumnNames = matrixData.StringColumnNames;
			// Preselects a string column named "sequence window", ignoring case, and otherwise the
			// first string column.
			int defaultSeqInd = 0;
			for (int i = 0; i < stringColumnNames.Count; i++) {
				if (stringColumnNames[i].ToLower().Equals("sequence window")) {
					defaultSeqInd = i;
					break;
				}
			}
			return new Parameters(new SingleChoiceParam("Sequences") { Values = stringColumnNames, Value = defaultSeqInd },
				new MultiChoiceParam("Columns") { Values = cols });
		}
	}
}
