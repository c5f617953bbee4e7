/*
 * Adds two category columns, mouse phenotype IDs and phenotype names, to a matrix, matched through
 * a chosen column of Ensembl gene identifiers. GetParameters preselects that column by name.
 * ProcessData hands its cells to GetCols, which first loads a tab-separated mapping file from the
 * configuration folder through ReadEnsg2Pheno and then translates each cell. The mapping file is
 * read anew on every run, and only the parameter name "ENSG column" links GetParameters to
 * ProcessData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBasic3.Properties;
using BaseLibS.Graph;
using Utils;

namespace PluginBasic3 {
    public class MousePhenotype : IMatrixProcessing {
		public bool HasButton {
			get { return false; }
		}

		public Bitmap2 DisplayImage {
			get { return null; }
		}

		public string Description {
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
			get { return "Mouse phenotype"; }
		}

		public string Heading {
			get { return "Add content"; }
		}

		public bool IsActive {
			get { return BuildType.advancedPerseusFeatures; }
		}

		public float DisplayRank {
			get { return 0f; }
		}

		public string Url {
			get { return "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixProcessing:Addcontent:MousePhenotype"; }
		}

		public int GetMaxThreads(Parameters parameters) {
			return 1;
		}

		public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
			// Picks the default column in three tiers, ignoring case: first a name containing both
			// "ensg" and "musculus", else the first name containing "ensg", else column 0.
			var colNames = mdata.StringColumnNames;
			int ind = -1;
			for (int i = 0; i < colNames.Count; i++) {
				var s = colNames[i].ToLower();
				if (s.Contains("ensg") && s.Contains("musculus")) {
					ind = i;
					break;
				}
			}
			if (ind == -1) {
				for (int i = 0; i < colNames.Count; i++) {
					var s = colNames[i].ToLower();
					if (s.Contains("ensg")) {
						ind = i;
						break;
					}
				}
			}
			if (ind == -1) {
				ind = 0;
			}
			return new Parameters(new SingleChoiceParam("ENSG column") {Values = colNames, Value = ind});
		}

		public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables,
			ref IDocumentData[] documents, ProcessInfo processInfo) {
			int ensgColInd = param.GetParam<int>("ENSG column").Value;
			string[] ensgCol = mdata.StringColumns[ensgColInd];
			string[][] phenoIdCol, phenoNameCol;
			GetCols(ensgCol, out phenoIdCol, out phenoNameCol);
			// Both new columns have one entry per matrix row, in row order.
			mdata.AddCategoryColumn("Mouse phenotype", "", phenoIdCol);
			mdata.AddCategoryColumn("Mouse phenotype name", "", phenoNameCol);
		}

		private static void GetCols(IList<string> ensgCol, out string[][] phenoIdCol, out string[][] phenoNameCol) {
			Dictionary<string, HashSet<string>> ensg2PhenoId, ensg2PhenoName;
			ReadEnsg2Pheno(out ensg2PhenoId, out ensg2PhenoName);
			phenoIdCol = new string[ensgCol.Count][];
			phenoNameCol = new string[ensgCol.Count][];
			for (int i = 0; i < ensgCol.Count; i++) {
				List<string> phenoIds = new List<string>();
				List<string> phenoNames = new List<string>();
				string s = ensgCol[i];
				// A cell can hold several identifiers separated by ';'. An empty cell yields no
				// identifiers and so an empty category entry, and identifiers absent from the
				// mapping file are skipped.
				string[] ensgs = s.Length > 0 ? s.Split(';') : new string[0];
				foreach (string ensg in ensgs) {
					if (!ensg2PhenoId.ContainsKey(ensg)) {
						continue;
					}
					string[] phenoIds1 = ensg2PhenoId[ensg].ToArray();
					// ReadEnsg2Pheno adds every key to both dictionaries together, so a key found
					// in ensg2PhenoId is always present here without a check.
					string[] phenoNames1 = ensg2PhenoName[ensg].ToArray();
					phenoIds.AddRange(phenoIds1);
					phenoNames.AddRange(phenoNames1);
				}
				// IDs and names are collected and deduplicated separately. Repeats coming from
				// several identifiers of one row collapse, and nothing keeps an ID and a name at
				// the same position paired.
				phenoIdCol[i] = ArrayUtils.UniqueValues(phenoIds.ToArray());
				phenoNameCol[i] = ArrayUtils.UniqueValues(phenoNames.ToArray());
			}
		}

		private static void ReadEnsg2Pheno(out Dictionary<string, HashSet<string>> ensg2PhenoId, out Dictionary<string, HashSet<string>> ensg2PhenoName) {
			string filename = BaseLibS.Util.FileUtils.GetConfigPath() + Path.DirectorySeparatorChar + "MRK_Ensembl_Pheno.rpt.txt";
			StreamReader reader = new StreamReader(filename);
			ensg2PhenoId = new Dictionary<string, HashSet<string>>();
			ensg2PhenoName = new Dictionary<string, HashSet<string>>();
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				// Each line needs at least six tab-separated fields: field 3 holds comma-separated
				// Ensembl identifiers, field 4 the phenotype ID and field 5 its name. A shorter
				// line throws IndexOutOfRangeException.
				string[] w = line.Split('\t');
				string[] ensgs = w[3].Length > 0 ? w[3].Split(',') : new string[0];
				string phenoId = w[4];
				string phenoName = w[5];
				// A line listing several identifiers adds its phenotype to each of them. The
				// HashSets drop repeats when one identifier meets the same phenotype on several
				// lines.
				foreach (string ensg in ensgs)
				{
					if (!ensg2PhenoId.ContainsKey(ensg)) {
						ensg2PhenoId.Add(ensg, new HashSet<string>());
						ensg2PhenoName.Add(ensg, new HashSet<string>());
					}
					ensg2PhenoId[ensg].Add(phenoId);
					ensg2PhenoName[ensg].Add(phenoName);
				}
			}
			reader.Close();
		}
	}
}
