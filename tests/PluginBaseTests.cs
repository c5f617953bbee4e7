/*
 * Runs processings by their display names through PerseusWorkflowModel on small hand-built
 * matrices, checking both the matrices they add and the messages they report. It also checks the
 * chi-square, studentized range and Benjamini-Hochberg routines directly. Run is the shared path:
 * the processing comes from PerseusConstants and its default parameters from the matrix, a
 * caller's lambda changes them, and the model reports errors into messages and added data into the
 * list Run returns. Several tests run a processing a second time with bad input whose message must
 * be the only one collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using PerseusPluginLib.Utils;
using Utils.Num;
using Xunit;

namespace Tests{
	public class PluginBaseTests{
		/// <summary>
		/// Every Run in a test shares this list. xUnit makes a new instance per test, so each test
		/// starts with an empty list and asserts on the whole of it.
		/// </summary>
		private readonly List<string> messages = new List<string>();

		/// <summary>
		/// Descriptions are filled with empty strings so their count matches the names.
		/// </summary>
		private static MatrixData Matrix(double[,] values, params string[] names){
			MatrixData m = new MatrixData();
			m.Values.Set(values);
			m.ColumnNames = names.ToList();
			m.ColumnDescriptions = names.Select(n => "").ToList();
			return m;
		}

		/// <summary>Finds the processing by name through the loader, lets set change its default
		/// parameters and runs it through the workflow model; the processed matrix and the
		/// supplementary tables come back.</summary>
		private List<MatrixData> Run(string name, MatrixData m, Action<Parameters> set){
			IProcessing p = PerseusConstants.CreateProcessing(name, DataType.Matrix);
			string err = null;
			Parameters param = m.GetProcessingParameters(p, ref err);
			Assert.Null(err);
			set(param);
			PerseusWorkflowModel model = new PerseusWorkflowModel();
			model.AddData(m);
			model.AddProcessing(m, p, param, DataType.Matrix);
			List<MatrixData> added = new List<MatrixData>();
			// The third callback collects each added matrix in order and errors go to messages;
			// the other callbacks are ignored.
			model.Run(messages.Add, () => { }, d => added.Add((MatrixData) d), s => { }, i => { }, (r, id, t) => { }, true);
			return added;
		}

		[Fact]
		public void GravyAveragesTheHydropathyOfTheFirstSequence(){
			MatrixData m = Matrix(new double[,]{{1}, {2}}, "A");
			m.AddStringColumn("Sequence", "", new[]{"AK", "MKV;MAL"});
			MatrixData r = Run("GRAVY", m, p => { }).Single();
			// AK averages the hydropathies 1.8 and -3.9 to -1.05. In the second row only MKV,
			// before the ';', is used, while the string column keeps the whole cell.
			Assert.Equal(-1.05, r.NumericColumns[0][0], 10);
			Assert.Equal((1.9 - 3.9 + 4.2) / 3, r.NumericColumns[0][1], 10);
			Assert.Equal("MKV;MAL", r.StringColumns[0][1]);
			// -1 leaves no column chosen, which yields the only message of this test.
			Run("GRAVY", m, p => p.GetParam<int>("Sequence").Value = -1);
			Assert.Equal(new[]{"Please specify a 'Sequence' column."}, messages);
		}

		[Fact]
		public void LoadSequencesFromFastaAddsTheSequencesOfTheChosenIdentifiers(){
			string fasta = System.IO.Path.GetTempFileName();
			// P000 spans two lines that join to MKVAL. P001 and P003 are absent from the file,
			// giving an empty part between the ';' and an empty cell.
			System.IO.File.WriteAllText(fasta, ">P000 first\nMKV\nAL\n>P002\nGGG\n");
			MatrixData m = Matrix(new double[,]{{1}, {2}}, "A");
			m.AddStringColumn("Protein", "", new[]{"P000;P001;P002", "P003"});
			MatrixData r = Run("Load sequences from fasta", m, p => p.GetParam<string>("FASTA File").Value = fasta).Single();
			Assert.Equal(new[]{"Protein", "Sequence"}, r.StringColumnNames);
			Assert.Equal(new[]{"MKVAL;;GGG", ""}, r.StringColumns[1]);
			Run("Load sequences from fasta", m, p => p.GetParam<string>("FASTA File").Value = fasta + ".none");
			Assert.Equal(new[]{"File not found: '" + fasta + ".none'."}, messages);
		}

		[Fact]
		public void ConvertToNaNAtOrAboveTheThreshold(){
			MatrixData m = Matrix(new double[,]{{0, -0.5}, {2, double.NaN}}, "A", "B");
			MatrixData r = Run("Convert to NaN", m,
				p => p.GetParamWithSubParams<int>("Invalid values should be").Value = 1).Single();
			// With this choice 0 and 2 become NaN, -0.5 is kept, and the existing NaN stays NaN.
			Assert.Equal(new[]{double.NaN, -0.5, double.NaN, double.NaN}, new[]{r.Values[0, 0], r.Values[0, 1], r.Values[1, 0], r.Values[1, 1]});
		}

		private static double[,] CloudWithOutlier(){
			// A tight diagonal cloud of 40 points and one far point across the diagonal.
			double[,] v = new double[41, 2];
			// t takes 10 steps from -1 to 1, and e takes the offsets -0.15, -0.05, 0.05 and 0.15.
			// Each point (t + e, t - e) is off the line x = y by at most 0.15 per coordinate,
			// while (6, -6) lies far out on the line x = -y.
			for (int i = 0; i < 40; i++){
				double t = (i % 10 - 4.5) / 4.5;
				double e = (i / 10 - 1.5) / 10;
				v[i, 0] = t + e;
				v[i, 1] = t - e;
			}
			v[40, 0] = 6;
			v[40, 1] = -6;
			return v;
		}

		[Fact]
		public void MultidimensionalSignificanceFlagsTheOutlierOnly(){
			MatrixData r = Run("Multidimensional significance", Matrix(CloudWithOutlier(), "A", "B"), p => {
				p.GetParam<int[]>("Columns").Value = new[]{0, 1};
				// With -Log10 off, the first numeric column holds plain p-values, so the outlier's
				// must be tiny.
				p.GetParam<bool>("-Log10").Value = false;
			}).Single();
			Assert.Empty(messages);
			Assert.True(r.NumericColumns[0][40] < 1e-10);
			Assert.Equal(new[]{40}, Enumerable.Range(0, 41).Where(i => r.GetCategoryColumnEntryAt(0, i).Length > 0));
		}

		[Fact]
		public void ForwardReverseKeepsTheSignificantPointWithinTheAngle(){
			MatrixData m = Matrix(CloudWithOutlier(), "F", "R");
			m.AddStringColumn("Id", "", Enumerable.Range(0, 41).Select(i => "r" + i).ToArray());
			m.AddCategoryRow("Side", "", new[]{new[]{"fw"}, new[]{"rv"}});
			List<MatrixData> r = Run("Forward-reverse analysis", m, p => { });
			Assert.Empty(messages);
			// The annotations of the input outlive the clearing of the matrix.
			Assert.Equal(new[]{"r40"}, r[0].StringColumns[0]);
			Assert.Equal(new[]{"fw", "rv"}, r[0].GetCategoryColumnEntryAt(0, 0));
			Assert.Equal(new[]{"fw", "rv"}, r[1].GetCategoryRowAt(0)[0]);
			Assert.Equal(new[]{"log pval", "angles", "log ratio", "log ratio1", "log ratio2", "q-value"}, r[0].ColumnNames);
			// Row 40's log ratio1 column holds its F value of 6, and its angle is 0.
			Assert.Equal(6, r[0].Values[0, 3]);
			Assert.Equal(0, r[0].Values[0, 1], 10);
			Assert.Equal(new[]{"F_R"}, r[1].ColumnNames);
			m.ColumnNames.Add("X");
			m.Values.Set(new double[41, 3]);
			// Three columns: forward 0 and 2, reverse 1 by default.
			Run("Forward-reverse analysis", m, p => { });
			// Two forward columns against one reverse column are refused with this message.
			Assert.Equal(new[]{"Number of forward and reverse columns must be equal."}, messages);
		}

		[Fact]
		public void TukeyPostHocNamesTheSignificantPairs(){
			MatrixData m = Matrix(new double[,]{{1, 2, 1.5, 2.5, 10, 11}}, "a", "b", "c", "d", "e", "f");
			m.AddCategoryRow("Group", "", new[]{"g1", "g1", "g2", "g2", "g3", "g3"}.Select(s => new[]{s}).ToArray());
			MatrixData r = Run("Post hoc Tukey’s HSD test for one-way ANOVA", m, p => { }).Single();
			Assert.Equal(new[]{"g1", "g2", "g3"}, r.ColumnNames);
			// Only g3 lies far from the others, so only its two pairs are named.
			Assert.Equal("g3_g1;g3_g2", r.StringColumns[0][0]);
			// means 1.5, 2, 10.5, MSE 0.5 with 3 df: g3 against g1 gives q = 9 / sqrt(0.25) = 18.
			double fs = -Math.Log10(1 - NumR.Ptukey(18, 1, 3, 3, true, false));
			// g3, the highest, gets +fs, g1, the lowest, gets -fs, and g2 gets a smaller negative
			// value.
			Assert.Equal(fs, r.Values[0, 2], 6);
			Assert.Equal(-fs, r.Values[0, 0], 6);
			Assert.True(r.Values[0, 1] < 0 && r.Values[0, 1] > -fs);
		}

		[Fact]
		public void PresenceAbsenceNeedsBothConditions(){
			// Row 0 has two values in group A and none in B. Row 1 has only one value in A, so its
			// absence in B alone does not mark it.
			MatrixData m = Matrix(new double[,]{{5, 6, double.NaN, double.NaN}, {5, double.NaN, double.NaN, double.NaN}}, "a", "b", "c", "d");
			m.AddCategoryRow("Group", "", new[]{"A", "A", "B", "B"}.Select(s => new[]{s}).ToArray());
			MatrixData r = Run("Presence/absence filter", m, p => p.GetParamWithSubParams<int>("Grouping for absence")
				.GetSubParameters().GetParam<int[]>("Absent in").Value = new[]{1}).Single();
			Assert.Equal(new[]{"+"}, r.GetCategoryColumnEntryAt(0, 0));
			Assert.Empty(r.GetCategoryColumnEntryAt(0, 1));
		}

		[Fact]
		public void PearsonCorrelationWithTheNumericRow(){
			MatrixData m = Matrix(new double[,]{{2, 4, 6, 9}, {1, 3, 2, 4}}, "a", "b", "c", "d");
			IProcessing p = PerseusConstants.CreateProcessing("Correlation tests", DataType.Matrix);
			string err = null;
			// Without a numeric row the parameters cannot be built, and err says why.
			Assert.Null(m.GetProcessingParameters(p, ref err));
			Assert.Equal("No numeric row is loaded.", err);
			m.AddNumericRow("Time", "", new double[]{1, 2, 3, 4});
			MatrixData r = Run("Correlation tests", m, q => q.GetParamWithSubParams<int>("Type of association").GetSubParameters()
				.GetParamWithSubParams<int>("Use for truncation").Value = 1).Single();
			// Row 1: x - 2.5 = (-1.5, -0.5, 0.5, 1.5), y - 2.5 = (-1.5, 0.5, -0.5, 1.5): r = 4 / 5 = 0.8.
			Assert.Equal(new[]{"Pearson correlation Corr.Coef.", "Pearson correlation p-value (-log10)", "Pearson correlation q-value"},
				r.NumericColumnNames);
			Assert.Equal(0.8, r.NumericColumns[0][1], 10);
		}

		[Fact]
		public void CorrelationPermutationFdrIsMonotoneRepeatableAndKeepsTheGrouping(){
			// The seed 7 swaps columns b and d in the first randomization: |r| of A = 0.67, permuted
			// 0.13; of B = 0.38, permuted 0.98. Row A is constant within the groups {a, b}, {c}, {d}.
			MatrixData m = Matrix(new double[,]{{1, 1, 3, 2}, {1, 5, 4, 3}}, "a", "b", "c", "d");
			m.AddNumericRow("Time", "", new double[]{1, 2, 3, 4});
			m.AddCategoryRow("G", "", new[]{"g1", "g1", "g2", "g3"}.Select(s => new[]{s}).ToArray());
			// Runs one randomization with grouping choice g and returns the third numeric column,
			// the q-values.
			Func<int, double[]> q = g => Run("Correlation tests", m, p => {
				Parameters t = p.GetParamWithSubParams<int>("Type of association").GetSubParameters()
					.GetParamWithSubParams<int>("Use for truncation").GetSubParameters();
				t.GetParam<int>("Number of randomizations").Value = 1;
				t.GetParam<int>("Preserve grouping in randomizations").Value = g;
			}).Single().NumericColumns[2];
			Assert.Equal(new[]{0.5, 0.5}, q(0));
			// A second identical run gives the same q-values, so the randomization repeats from
			// run to run.
			Assert.Equal(new[]{0.5, 0.5}, q(0));
			// Within the groups A's permuted p-value equals its own and B's does not fall below B's.
			Assert.Equal(new[]{0, 0.5}, q(1));
		}

		[Fact]
		public void CorrelationPermutationFdrLeavesRowsWithoutPValueOut(){
			Func<double[,], MatrixData> q = v => {
				MatrixData m = Matrix(v, "a", "b", "c", "d");
				m.AddNumericRow("Time", "", new double[]{1, 2, 3, 4});
				return Run("Correlation tests", m, p => p.GetParamWithSubParams<int>("Type of association").GetSubParameters()
					.GetParamWithSubParams<int>("Use for truncation").GetSubParameters().GetParam<int>("Number of randomizations").Value = 1).Single();
			};
			// Row 2 is constant, so it has no p-value; adding it must not change the q-values of
			// rows 0 and 1.
			MatrixData r = q(new double[,]{{1, 2, 3, 4}, {1, 5, 4, 3}, {5, 5, 5, 5}});
			Assert.Equal(q(new double[,]{{1, 2, 3, 4}, {1, 5, 4, 3}}).NumericColumns[2], r.NumericColumns[2].Take(2));
			Assert.True(double.IsNaN(r.NumericColumns[2][2]));
			Assert.Empty(r.GetCategoryColumnEntryAt(0, 2));
		}

		[Fact]
		public void CorrelationGroupsByEachColumnsCategoriesAndRegressesDataOnTheNumericRow(){
			MatrixData m = Matrix(new double[,]{{1, 2, 3, -2, -3}, {2, 4, 6, 8, 10}}, "a", "b", "c", "d", "e");
			m.AddNumericRow("Time", "", new double[]{1, 2, 3, 4, 5});
			// Column a belongs to both x and y, so it enters both groups.
			m.AddCategoryRow("G", "", new[]{new[]{"x", "y"}, new[]{"x"}, new[]{"x"}, new[]{"y"}, new[]{"y"}});
			// Columns: coefficient and p-value of x, then of y.
			MatrixData r = Run("Correlation tests", m, p => p.GetParamWithSubParams<int>("Column mode").Value = 2).Single();
			// x covers a, b and c, with data 1, 2, 3 at times 1, 2, 3 and coefficient 1. y covers
			// a, d and e, with 1, -2, -3 at times 1, 4, 5 and coefficient -1.
			Assert.Equal(new[]{1.0, -1.0}, new[]{r.NumericColumns[0][0], r.NumericColumns[2][0]}, new ToleranceComparer());
			r = Run("Correlation tests", m, p => p.GetParamWithSubParams<int>("Type of association").Value = 1).Single();
			// Row 1 is 2, 4, 6, 8, 10 at times 1 to 5, a slope of 2.
			Assert.Equal(2, r.NumericColumns[0][1], 10);
		}

		[Fact]
		public void ChiSquareUpperTail(){
			// 3.841459 is the 95% point of chi-square with 1 df. With 2 df the upper tail is
			// exp(-x/2), so e^-1 at 2, and at 0 all the mass lies above.
			Assert.Equal(0.05, NumR.Pchisq(3.841459, 1), 6);
			Assert.Equal(Math.Exp(-1), NumR.Pchisq(2, 2), 10);
			Assert.Equal(1, NumR.Pchisq(0, 3));
		}

		[Fact]
		public void TukeyStudentizedRangeQuantiles(){
			// Two means: q = sqrt(2) t, with t(0.975, 10 df) = 2.228139.
			Assert.Equal(0.95, NumR.Ptukey(Math.Sqrt(2) * 2.228139, 1, 2, 10, true, false), 5);
			// Standard table values of the 95% studentized range for 3 means at 9 and 3 df, to two
			// decimals.
			Assert.Equal(3.95, NumR.Qtukey(0.95, 1, 3, 9, true, false), 2);
			Assert.Equal(5.91, NumR.Qtukey(0.95, 1, 3, 3, true, false), 2);
			Assert.Equal(0.05, NumR.Ptukey(NumR.Qtukey(0.05, 1, 4, 20, false, false), 1, 4, 20, false, false), 6);
		}

		[Fact]
		public void BenjaminiHochbergQValuesAreMonotone(){
			// The sorted p-values 0.01, 0.03, 0.04, 0.5, times 4 over their rank, give 0.04, 0.06,
			// 0.053 and 0.5. Taking the minimum from the top lowers 0.06 to 0.16 / 3, and only
			// 0.04 stays below 0.05, so only the first p is marked.
			string[][] sig = new[]{0.01, 0.04, 0.03, 0.5}.CalcBenjaminiHochbergFdr(0.05, out double[] q);
			Assert.Equal(new[]{0.04, 0.16 / 3, 0.16 / 3, 0.5}, q, new ToleranceComparer());
			Assert.Equal(new[]{1, 0, 0, 0}, sig.Select(s => s.Length));
		}

		/// <summary>
		/// GetHashCode returns 0 for all values so that two doubles within 1e-9 never land in
		/// different hash buckets.
		/// </summary>
		private class ToleranceComparer : IEqualityComparer<double>{
			public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-9;
			public int GetHashCode(double x) => 0;
		}
	}
}
