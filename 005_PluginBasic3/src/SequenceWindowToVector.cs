/*
 * Replaces the main matrix with a position-weighted one-hot encoding of a 13-residue sequence
 * window taken from a chosen string column. Each of the 13 positions gets 21 columns, one per
 * symbol in allAas, giving 273 columns named by offset from the centre and symbol. GetParameters
 * preselects a column named "sequence window".
 */
using System;
using System.Collections.Generic;
using BaseLibS.Num;
using BaseLibS.Num.Test.Univariate.NSample;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using BaseLibS.Graph;
using Utils;

namespace PluginBasic3 {

	public class SequenceWindowToVector : IMatrixProcessing {
		/// <summary>
		/// The symbol order sets the column order within each position block, and '_' is the 21st
		/// symbol.
		/// </summary>
		private const string allAas = "ARNDCEQGHILKMFPSTWYV_";

		public bool HasButton {
			get { return false; }
		}

		public Bitmap2 DisplayImage {
			get { return null; }
		}

		public string Description
		{
			get { return ""; }
		}

		public string HelpOutput
		{
			get { return ""; }
		}

		public string[] HelpSupplTables
		{
			get { return new string[0]; }
		}

		public int NumSupplTables
		{
			get { return 0; }
		}

		public string[] HelpDocuments
		{
			get { return new string[0]; }
		}

		public int NumDocuments
		{
			get { return 0; }
		}

		public string Url
		{
			get { return "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixProcessing:Modifications:SequenceWindowToVector"; }
		}

		public int GetMaxThreads(Parameters parameters)
		{
			return 1;
		}

		public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo)
		{
			OneWayAnovaTest anovaTest = new OneWayAnovaTest();
			string[] seqCol = mdata.StringColumns[param.GetParam<int>("Sequences").Value];
			var mat = new double[mdata.RowCount, 21 * 13];
			for (int rowInd = 0; rowInd < seqCol.Length; rowInd++) {
				string s = seqCol[rowInd];
				// Only the first 13 characters are read. A shorter string throws, and any
				// character outside allAas stops the run with an exception.
				for (int i = 0; i < 13; i++) {
					char aa = s[i];
					int aaInd = allAas.IndexOf(aa);
					if (aaInd < 0)
						throw new Exception("Illegal character " + aa);
					// The weight falls linearly from 1 at the centre (i = 6) to 0.7 at both ends;
					// i = 3 gives 1 − 0.3·0.5 = 0.85. All other cells of the row stay 0.
					mat[rowInd, i * 21 + aaInd] = 1 - 0.3f * System.Math.Abs((i - 6) / 6.0);
				}
			}
			var cols = new string[21 * 13];
			for (int i = 0; i < 13; i++) {
				for (int j = 0; j < 21; j++) {
					// Names combine the offset i − 6 with the symbol, so column 0 is "-6_A" and
					// column 126 is "0_A".
					cols[i * 21 + j] = (i - 6) + "_" + allAas[j];
				}
			}
			// Set replaces every previous main value, and the column names are replaced to match
			// the new 273 columns.
			mdata.Values.Set(mat);
			mdata.ColumnNames = new List<string>(cols);
		}

		private static double[] Extract(float[,] floats, int[] rows, int col) {
			double[] dvals = new double[rows.Length];
			for (int i = 0; i < dvals.Length; i++) {
				dvals[i] = floats[rows[i], col];
			}
			return dvals;
		}

		public Parameters GetParameters(IMatrixData mdata, ref string errorString)
		{
			// FindIndex returns -1 when no name matches, and Math.Max turns that into the first
			// column.
			int seqInd = Math.Max(0, mdata.StringColumnNames.FindIndex(n => n.ToLower().Equals("sequence window")));
			return new Parameters(new SingleChoiceParam("Sequences") { Values = mdata.StringColumnNames, Value = seqInd });
		}

		public string Name
		{
 get
 {
				return "Sequence window conversion";
			}
		}

		public string Heading
		{
 get
 {
				return "Modifications";
			}
		}

		public bool IsActive
		{
 get
 {
				return BuildType.advancedPerseusFeatures;
			}
		}

		public float DisplayRank
		{
 get
 {
				return 0;
			}
		}
	}
}
