/*
 * Reshapes a simulation result table into a protein-level matrix, matched against a fixed list of
 * eleven protein names. ProcessData uses GetIndex to map each row to a protein, then builds summed
 * values and joined names. It takes no parameters, so GetParameters returns an empty set. The
 * table must have a string column called "Name".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using BaseLibS.Graph;
using Utils;

namespace PluginBasic3 {
	public class SimmuneSimulationResultToMqOutput : IMatrixProcessing {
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

		public string HelpOutput {
			get { return ""; }
		}

		public string[] HelpSupplTables {
			get { return new string[0]; }
		}

		public int NumSupplTables {
			get { return 0; }
		}

		public string[] HelpDocuments {
			get { return new string[0]; }
		}

		public int NumDocuments {
			get { return 0; }
		}

		public string Name {
			get { return "Simulation results to MQ output"; }
		}

		public string Heading {
			get { return "Modeling"; }
		}

		public bool IsActive {
			get { return BuildType.advancedPerseusFeatures; }
		}

		public float DisplayRank {
			get { return 8f; }
		}

		public string Url
		{
			get { return "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixProcessing:Modeling:SimmuneSimulationResultToMqOutput"; }
		}

		public int GetMaxThreads(Parameters parameters) {
			return 1;
		}

		/// <summary>
		/// Groups row indices by the first listed protein name contained in the "Name" column and
		/// makes one row per protein that has rows: the sum of its rows' main values, their names
		/// joined by ';'. A row matching no name stops processing with an error.
		/// </summary>
		public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
								ref IDocumentData[] documents, ProcessInfo processInfo) {
			// List order matters because GetIndex returns the first protein whose name is a
			// case-sensitive substring of the cell. A cell containing both "Ste11" and "Ste5"
			// therefore goes to Ste11.
			var proteins = new[] { "Cdc14", "Fus3", "Gbg", "MP2C", "Msg5", "Ptc1", "Spa2p", "Ste11", "Ste20", "Ste5", "Ste7" };
			int ind = mdata.StringColumnNames.IndexOf("Name");
			var names = mdata.StringColumns[ind];
			List<int>[] indices = new List<int>[proteins.Length];
			for (int k = 0; k < proteins.Length; k++) {
				indices[k] = new List<int>();
			}
			for (int i = 0; i < names.Length; i++) {
				int n = GetIndex(names[i], proteins);
				if (n < 0) {
					processInfo.ErrString = "Cannot handle row " + names[i];
					return;
				}
				indices[n].Add(i);
			}
			string[][] newNames = new string[proteins.Length][];
			for (int k = 0; k < proteins.Length; k++) {
				// Names are gathered for every protein, but only the entries listed in valid are
				// used later.
				newNames[k] = ArrayUtils.SubArray(names, indices[k]);
			}
			int[] valid = Enumerable.Range(0, proteins.Length).Where(k => indices[k].Count > 0).ToArray();
			// The sums are taken from the original rows before ExtractRows runs, because the
			// indices lists point at rows of the unreduced matrix.
			double[,] values = new double[valid.Length, mdata.ColumnCount];
			for (int k = 0; k < valid.Length; k++) {
				for (int j = 0; j < mdata.ColumnCount; j++) {
					values[k, j] = indices[valid[k]].Sum(i => mdata.Values.Get(i, j));
				}
			}
			// Keeps each protein's first row so its other columns survive. Afterwards the matrix
			// has valid.Length rows, the size of the values set next.
			mdata.ExtractRows(valid.Select(k => indices[k][0]).ToArray());
			mdata.Values.Set(values);
			// Entries follow the order of valid, which is the same order as the kept rows.
			mdata.StringColumns[ind] = valid.Select(k => string.Join(";", newNames[k])).ToArray();
		}

		private int GetIndex(string s, string[] proteins) {
			for (int i = 0; i < proteins.Length; i++) {
				if (s.Contains(proteins[i])) {
					return i;
				}	
			}
			return -1;
		}

		public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
			return new Parameters();
		}
	}
}
