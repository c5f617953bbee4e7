using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Param;
using PerseusApi.Matrix;
using Utils.Num.Corr;

namespace PluginNetwork.Create{
	/// <summary>
	/// The parameters of a pull-down network analysis and how to read them: a gene name column, a
	/// bait grouping of the main columns (optionally split by a condition grouping), two levels of
	/// s0 and FDR for the volcano test, the number of randomizations and the correlation measure.
	/// </summary>
	public static class AutomaticPullDownNetwork{
		private const string geneColumnName = "Gene names";
		private const string baitGroupingName = "Bait grouping";
		private const string conditionGroupingName = "Condition grouping";
		private const string permutationsName = "Number of randomizations";
		private const string correlationName = "Profile correlation";
		private const string noCondition = "<None>";

		/// <summary>
		/// The parameters for the matrix, or an error string (and null) when the matrix has no text
		/// column for the gene names or no categorical row to group its columns by.
		/// </summary>
		public static (string errorString, Parameters param) GetParameters(IMatrixData mdata){
			if (mdata.StringColumnCount == 0){
				return ("Please add a text column holding the gene names.", null);
			}
			if (mdata.CategoryRowCount == 0){
				return ("Please define a categorical row that groups the columns by bait.", null);
			}
			int geneIndex = Math.Max(0, mdata.StringColumnNames.FindIndex(n => n.ToLower().StartsWith("gene name")));
			Parameters param = new Parameters(
				new SingleChoiceParam(geneColumnName, geneIndex){
					Values = mdata.StringColumnNames.ToArray(),
					Help = "The column of gene names; a bait is found in the data by its group name."
				},
				new SingleChoiceParam(baitGroupingName){
					Values = mdata.CategoryRowNames.ToArray(),
					Help = "Columns of the same group are the replicates of one bait. Each bait is tested against the columns of all other baits."
				},
				new SingleChoiceParam(conditionGroupingName){
					Values = new[]{noCondition}.Concat(mdata.CategoryRowNames).ToArray(),
					Help = "With a condition grouping each bait is tested per condition, against the other baits of the same condition."
				},
				new DoubleParam("Class A: S0", 1){Help = "S0 of the stricter class A interactors."},
				new DoubleParam("Class A: FDR", 0.01){Help = "FDR of the stricter class A interactors."},
				new DoubleParam("Class B: S0", 1){Help = "S0 of the class B interactors."},
				new DoubleParam("Class B: FDR", 0.05){Help = "FDR of the class B interactors."},
				new IntParam(permutationsName, 250){Help = "Randomizations of the columns for the permutation-based FDR."},
				new SingleChoiceParam(correlationName){
					Values = CorrelationFormula.allNames,
					Help = "How the profile of each protein is correlated to that of its bait (class C)."
				});
			return (null, param);
		}

		public static string[] GetGeneColumnParameters(IMatrixData mdata, Parameters param){
			return mdata.StringColumns[param.GetParam<int>(geneColumnName).Value];
		}

		/// <summary>
		/// One entry per bait and condition that has columns of its own and control columns: GroupA is
		/// the bait, GroupB the condition ("" without a condition grouping), and GroupAIdxs the bait's
		/// columns and the control columns (those of the other baits in the same condition).
		/// </summary>
		public static (string GroupA, string GroupB, (int[], int[]) GroupAIdxs)[] GetGroupingParameters(IMatrixData mdata,
			Parameters param){
			string[][] baits = mdata.GetCategoryRowAt(param.GetParam<int>(baitGroupingName).Value);
			int conditionIndex = param.GetParam<int>(conditionGroupingName).Value - 1;
			string[][] conditions = conditionIndex >= 0
				? mdata.GetCategoryRowAt(conditionIndex)
				: Enumerable.Repeat(new[]{""}, mdata.ColumnCount).ToArray();
			List<(string, string, (int[], int[]))> groups = new List<(string, string, (int[], int[]))>();
			foreach (string condition in conditions.SelectMany(c => c).Distinct().OrderBy(c => c, StringComparer.Ordinal)){
				int[] inCondition = Enumerable.Range(0, mdata.ColumnCount).Where(j => conditions[j].Contains(condition)).ToArray();
				foreach (string bait in inCondition.SelectMany(j => baits[j]).Distinct().OrderBy(c => c, StringComparer.Ordinal)){
					int[] baitColumns = inCondition.Where(j => baits[j].Contains(bait)).ToArray();
					int[] controlColumns = inCondition.Where(j => !baits[j].Contains(bait) && baits[j].Length > 0).ToArray();
					if (controlColumns.Length > 0){
						groups.Add((bait, condition, (baitColumns, controlColumns)));
					}
				}
			}
			return groups.ToArray();
		}

		/// <summary>The (s0, fdr) of the class, e.g. "Class A".</summary>
		public static (double s0, double fdr) GetTestParameters(Parameters param, string className){
			return (param.GetParam<double>(className + ": S0").Value, param.GetParam<double>(className + ": FDR").Value);
		}

		public static int GetPermutationsParameter(Parameters param){
			return param.GetParam<int>(permutationsName).Value;
		}

		public static CorrelationFormula GetCorrelationParameter(Parameters param){
			return CorrelationFormula.allTypes[param.GetParam<int>(correlationName).Value];
		}
	}
}
