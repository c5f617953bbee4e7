/*
 * Runs, on one chosen category row, the same per-row pairwise Tukey-style comparison that
 * PostHocTests performs, line for line. Only a single grouping is read, so the computation is
 * one-way. Each row's finite values are split by group, groups with fewer than two values are
 * dropped, and the rest are ranked by mean and tested pair by pair. Results replace the matrix
 * with signed -log10 p scores per group and add a text column of significant pairs.
 */
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusPluginLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PluginBase.Test
{
	public class PostHocTesttwowayANOVA : IMatrixProcessing
	{
		public bool HasButton => false;
		public Bitmap2 DisplayImage => null;
		public string Name => "Post hoc test for two-way ANOVA";
		public string Heading => "Tests";
		/// <summary>
		/// Unlike PostHocTests, this processing reports itself as inactive and has an empty Url.
		/// </summary>
		public bool IsActive => false;
		public float DisplayRank => 12;
		public string[] HelpSupplTables => new string[0];
		public int NumSupplTables => 0;
		public string[] HelpDocuments => new string[0];
		public int NumDocuments => 0;
		public string Url => "";
		public string Description => "Post-hoc analysis is performed, e.g. on the significant findings of an ANOVA test.";
		public string HelpOutput => "";

		public int GetMaxThreads(Parameters parameters)
		{
			return 1;
		}

		public Parameters GetParameters(IMatrixData mdata, ref string errorString)
		{
			var firstGroupParameters = new SingleChoiceParam("Grouping")
			{
				Values = mdata.CategoryRowNames,
			};
			return new Parameters(firstGroupParameters,
				new DoubleParam("FDR", 0.05)
				);

		}

		public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo)
		{
			double fdr = param.GetParam<double>("FDR").Value;
			int groupInd = param.GetParam<int>("Grouping").Value;
			var annotRow = mdata.GetCategoryRowAt(groupInd);
			// Groups are the distinct categories of the chosen row in first-seen order; their
			// indices fix the output column order.
			var groupNames = ArrayUtils.UniqueValuesPreserveOrder(ArrayUtils.Concat(annotRow));
			var colInds = PerseusPluginUtils.GetMainColIndices(annotRow, groupNames);
			double percentile = 1 - fdr;

			var pWithSign = new double[mdata.RowCount, groupNames.Length];
			var signPairs = new List<string>[mdata.RowCount];
			for (int i = 0; i < mdata.RowCount; i++)
			{
				var values = new double[colInds.Length][];
				for (int j = 0; j < values.Length; j++)
				{
					values[j] = GetValues(i, colInds[j], mdata);
				}
				var canUse = new List<int>();
				for (int j = 0; j < values.Length; j++)
				{
					// Requiring more than one value per group keeps DF = nrVals - n at least n, so
					// the division below never hits zero.
					if (values[j].Length > 1)
					{
						canUse.Add(j);
					}
				}
				values = ArrayUtils.SubArray(values, canUse.ToArray());
				int n = values.Length;
				// With fewer than two usable groups there is no pair to test, so the row stays all
				// zeros with an empty pairs entry.
				if (n < 2)
				{
					continue;
				}
				var means = new double[n];
				int nrVals = 0;
				for (int j = 0; j < n; j++)
				{
					means[j] = ArrayUtils.Mean(values[j]);
					nrVals += values[j].Length;
				}
				double mse = 0;
				for (int j = 0; j < n; j++)
				{
					for (int c = 0; c < values[j].Length; c++)
					{
						mse += (values[j][c] - means[j]) * (values[j][c] - means[j]);
					}
				}
				double DF = nrVals - n;
				mse = mse / DF;
				int[] o = ArrayUtils.Order(means);
				means = ArrayUtils.SubArray(means, o);
				values = ArrayUtils.SubArray(values, o);
				// Maps each sorted position back to its original group index, e.g. canUse {1,4}
				// with order {1,0} gives {4,1}.
				int[] groupInds = ArrayUtils.SubArray(canUse, o);
				for (int j = 0; j < means.Length; j++)
				{
					for (int c = j + 1; c < means.Length; c++)
					{
						// Non-negative because of the ascending sort; the divisor accounts for
						// unequal group sizes.
						double tstat = (means[c] - means[j]) / Math.Sqrt(0.5 * mse * ((1.0 / values[j].Length) + (1.0 / values[c].Length)));
						// cv from tukey
						double cv = Utils.Num.NumR.Qtukey(percentile, 1, means.Length, DF, true, false);
						double p = Utils.Num.NumR.Ptukey(tstat, 1, means.Length, DF, false, false);

						if (tstat > cv)
						{
							if (signPairs[i] == null)
							{
								signPairs[i] = new List<string>();
							}
							signPairs[i].Add(groupNames[groupInds[c]] + "_" + groupNames[groupInds[j]]);
							// A cell keeps the largest -log10 p among its significant pairs,
							// positive when its group had the higher mean in that pair and
							// negative when it had the lower.
							double fs = -Math.Log10(p);
							if (fs > Math.Abs(pWithSign[i, groupInds[c]]))
							{
								pWithSign[i, groupInds[c]] = fs;
							}
							if (fs > Math.Abs(pWithSign[i, groupInds[j]]))
							{
								pWithSign[i, groupInds[j]] = -fs;
							}
						}
					}
				}

			}
			mdata.Values.Set(pWithSign);
			mdata.ClearAnnotationRows();
			mdata.ColumnNames = new List<string>(groupNames);
			mdata.ColumnDescriptions = new List<string>(groupNames);

			var pairsString = new string[signPairs.Length];
			for (int i = 0; i < pairsString.Length; i++)
			{
				// Rows with no significant pair get an empty string; otherwise the "higher_lower"
				// names are joined by semicolons.
				pairsString[i] = signPairs[i] == null ? "" : StringUtils.Concat(";", signPairs[i]);
			}
			mdata.AddStringColumn("Significant pairs", "Significant pairs", pairsString);
		}

		private static double[] GetValues(int row, IEnumerable<int> cols, IMatrixData data)
		{
			var vals = new List<double>();
			foreach (int col in cols)
			{
				double val = data.Values.Get(row, col);
				if (!double.IsNaN(val) && !double.IsInfinity(val))
				{
					vals.Add(val);
				}
			}
			return vals.ToArray();
		}
	}
}
