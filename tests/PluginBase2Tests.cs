using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BaseLibS.Param;
using BaseLibS.Table;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using PerseusPluginLib.Load;
using PluginBase2.Pca;
using Xunit;

namespace Tests{
	public class PluginBase2Tests{
		/// <summary>
		/// Two independent uniform sources mixed into the main columns A and B; rows high on the
		/// first source carry the term "hi" (after "zz", so the terms of a cell are not sorted).
		/// </summary>
		private static MatrixData MixedSources(out double[] s1, out double[] s2){
			Random random = new Random(3);
			int n = 300;
			s1 = new double[n];
			s2 = new double[n];
			StringBuilder text = new StringBuilder("A\tB\tTerms\n#!{Type}E\tE\tC\n");
			for (int i = 0; i < n; i++){
				s1[i] = 2 * random.NextDouble() - 1;
				s2[i] = 2 * random.NextDouble() - 1;
				text.Append($"{s1[i] + 0.6 * s2[i]:R}\t{0.4 * s1[i] + s2[i]:R}\t{(s1[i] > 0.5 ? "zz;hi" : "lo")}\n");
			}
			return Upload(text.ToString());
		}

		private static MatrixData Upload(string text){
			string file = Path.Combine(Path.GetTempPath(), "pluginBase2Test.txt");
			File.WriteAllText(file, text);
			GenericMatrixUpload upload = new GenericMatrixUpload();
			string err = null;
			Parameters param = upload.GetParameters(ref err);
			param.GetDropTargets()[0].Drop(file);
			MatrixData mdata = new MatrixData();
			IData[] suppl = null;
			IDocumentData[] docs = null;
			mdata.Upload(upload, param, ref suppl, ref docs, new ProcessInfo(new Settings(), null, null, 1));
			return mdata;
		}

		private static double Correlation(double[] x, double[] y){
			double mx = x.Average(), my = y.Average();
			double sxy = x.Zip(y, (a, b) => (a - mx) * (b - my)).Sum();
			return sxy / Math.Sqrt(x.Sum(a => (a - mx) * (a - mx)) * y.Sum(b => (b - my) * (b - my)));
		}

		/// <summary>
		/// Runs the analysis with 2 components and the category enrichment on, through the workflow.
		/// </summary>
		private static PcaResult RunIca(MatrixData mdata){
			IAnalysis analysis = PerseusConstants.CreateAnalysis("Independent component analysis", DataType.Matrix);
			string err = null;
			Parameters param = mdata.GetAnalysisParameters(analysis, ref err);
			param.GetParam<int>("Number of Components").Value = 2;
			param.GetParamWithSubParams<bool>("Category enrichment in components").Value = true;
			PerseusWorkflowModel m = new PerseusWorkflowModel();
			m.AddData(mdata);
			m.AddAnalysis(mdata.Id, analysis, param, DataType.Matrix);
			List<string> messages = new List<string>();
			List<IAnalysisResult> results = new List<IAnalysisResult>();
			m.Run(messages.Add, () => { }, d => { }, s => { }, i => { }, (r, id, t) => results.Add(r), true);
			Assert.Empty(messages);
			return (PcaResult) results.Single();
		}

		[Fact]
		public void IcaSeparatesMixedSourcesAndFindsTheEnrichedTermWithStepUpFdrs(){
			MatrixData mdata = MixedSources(out double[] s1, out double[] s2);
			PcaResult result = RunIca(mdata);
			// The principal component variances add up to the total variance of the columns.
			double total = 0;
			for (int j = 0; j < 2; j++){
				double[] col = Enumerable.Range(0, mdata.RowCount).Select(i => mdata.Values[i, j]).ToArray();
				double mean = col.Average();
				total += col.Sum(v => (v - mean) * (v - mean)) / (col.Length - 1);
			}
			DataTable2 pcs = result.CreatePrincipalComponentTable();
			Assert.Equal(total, pcs.GetValuesInColumn(pcs.GetColumnIndex("Variance")).Sum(), 6);
			// Each source is recovered by one component, up to sign and order.
			double[][] comps = Enumerable.Range(0, 2)
				.Select(c => Enumerable.Range(0, mdata.RowCount).Select(i => result.components[i, c]).ToArray()).ToArray();
			int c1 = Math.Abs(Correlation(comps[0], s1)) > Math.Abs(Correlation(comps[1], s1)) ? 0 : 1;
			Assert.True(Math.Abs(Correlation(comps[c1], s1)) > 0.99);
			Assert.True(Math.Abs(Correlation(comps[1 - c1], s2)) > 0.99);
			// "hi" marks the high values of the first source, so it is enriched along its component.
			DataTable2 enrichment = result.CreateEnrichmentTable();
			int hi = Enumerable.Range(0, enrichment.RowCount).Single(r => (string) enrichment.GetEntry(r, 2) == "hi" &&
				(string) enrichment.GetEntry(r, 0) == result.GetComponentName(c1));
			Assert.True((double) enrichment.GetEntry(hi, 6) < 1e-10);
			// "zz" marks the same rows as "hi": equal p-values get equal Benjamini-Hochberg FDRs.
			int zz = Enumerable.Range(0, enrichment.RowCount).Single(r => (string) enrichment.GetEntry(r, 2) == "zz" &&
				(string) enrichment.GetEntry(r, 0) == result.GetComponentName(c1));
			Assert.Equal((double) enrichment.GetEntry(hi, 6), (double) enrichment.GetEntry(zz, 6));
		}

		[Fact]
		public void IcaWithFewerComponentsThanColumnsTestsEnrichmentOnItsOwnComponents(){
			Random random = new Random(7);
			StringBuilder text = new StringBuilder("A\tB\tC\tD\tGroup\n#!{Type}E\tE\tE\tE\tC\n");
			for (int i = 0; i < 60; i++){
				text.Append(string.Join("\t", Enumerable.Range(0, 4).Select(j => $"{random.NextDouble():R}")) + $"\t{(i < 30 ? "x" : "y")}\n");
			}
			PcaResult result = RunIca(Upload(text.ToString()));
			Assert.Equal(2, result.ComponentCount);
		}

		[Fact]
		public void EnrichmentNeedsThreeValuesOnEachSide(){
			IndependentComponentAnalysis.Test(new[]{5.0, 6}, new[]{0.0, 1, 2, 3}, out double p, out double diff);
			Assert.Equal((1.0, 0.0), (p, diff));
			IndependentComponentAnalysis.Test(new[]{5.0, 6, 7}, new[]{0.0, 1, 2, 3}, out p, out diff);
			Assert.Equal(4.5, diff);
			// All of the term's values lie above the others: u = 0, mu = 6, sigma = sqrt(8), z = -2.12.
			Assert.Equal(0.0339, p, 4);
		}
	}
}
