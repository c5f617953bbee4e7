/*
 * Finds, for each identifier in a chosen string column, the matching names from tab-separated
 * tables for pairs of organisms in the "inpara" folder under the config path, and adds the results
 * to the matrix. GetParameters builds its organism choices from those file names through
 * GetAllOrganisms and GetInParanoidFiles. ProcessData finds and reads one table per selected
 * target organism through GetFilename and ReadTable, and collects per-row results. ToCat and
 * ToMatrix then turn these results into an optional category column and a replacement numeric
 * matrix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using Utils;

namespace PluginBasic3 {
    public class AddOrthologs : IMatrixProcessing {
        public bool HasButton => false;
        public Bitmap2 DisplayImage => null;
        public string Description => "";
        public string HelpOutput => "";
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixProcessing:Addcontent:AddOrthologs";
        public string Name => "Orthologs";
        public string Heading => "Add content";
        /// <summary>
        /// Hidden whenever BuildType.publicVersion is true.
        /// </summary>
        public bool IsActive => !BuildType.publicVersion;
        public float DisplayRank => 0;

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            // The base organism is taken as its choice text (StringValue), not its index, because
            // the text is needed in the table file name and as the line-type prefix in ReadTable.
            string baseOrg = param.GetParam<int>("Base organism").StringValue;
            int i1 = param.GetParam<int>("Column").Value;
            // The selected targets arrive as one ';'-separated string. RemoveEmptyEntries gives an
            // empty array when nothing is selected, so the loop below never runs.
            string[] organisms = param.GetParam<int[]>("Target organisms").StringValue.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
            bool includeIds = param.GetParam<bool>("As IDs").Value;
            bool asCategoryCols = param.GetParam<bool>("As category columns").Value;
            bool asExpressionCols = param.GetParam<bool>("As expression columns").Value;
            List<string> orgs = new List<string>();
            List<double[]> datas = new List<double[]>();
            // One list per row, collecting every target organism with at least one hit for that
            // row. It spans all organisms, so it lives outside the loop and feeds the single
            // "Orthologs" category column.
            List<string>[] rowEntries = new List<string>[mdata.RowCount];
            for (int i = 0; i < rowEntries.Length; i++) {
                rowEntries[i] = new List<string>();
            }
            foreach (string organism in organisms) {
                // ReadTable returns null when no file exists in either name order, so such an
                // organism is skipped and adds no columns.
                Dictionary<string, string[]> tbl = ReadTable(baseOrg, organism);
                if (tbl == null) {
                    continue;
                }
                string[] col = mdata.StringColumns[i1];
                string[] result = new string[col.Length];
                string[][] cat = new string[col.Length][];
                double[] data2 = new double[col.Length];
                for (int i = 0; i < col.Length; i++) {
                    // The set merges hits shared by several IDs in one cell. For example, "A;B"
                    // where both A and B map to X gives just "X".
                    HashSet<string> pr = new HashSet<string>();
                    string s = col[i];
                    // An empty cell yields no IDs at all rather than one empty ID.
                    string[] split1 = s.Length > 0 ? s.Split(';') : new string[0];
                    foreach (string s1 in split1) {
                        if (tbl.ContainsKey(s1)) {
                            foreach (string s2 in tbl[s1]) {
                                pr.Add(s2);
                            }
                        }
                    }
                    string[] pr1 = pr.ToArray();
                    // Sorting makes the joined text independent of the set's internal order.
                    Array.Sort(pr1);
                    result[i] = StringUtils.Concat(";", pr1);
                    cat[i] = result[i].Length > 0 ? new[] {"+"} : new string[0];
                    if (result[i].Length > 0) {
                        rowEntries[i].Add(organism);
                    }
                    // A 1 marks a row with at least one hit and a 0 marks none; this array becomes
                    // the organism's column in the numeric matrix.
                    data2[i] = result[i].Length > 0 ? 1 : 0;
                }
                if (includeIds) {
                    // The new column name puts the organism before the source column name, e.g. "X
                    // ENSP".
                    mdata.AddStringColumn(organism + " " + mdata.StringColumnNames[i1], "", result);
                }
                if (asExpressionCols) {
                    orgs.Add(organism);
                    datas.Add(data2);
                }
            }
            if (asCategoryCols) {
                mdata.AddCategoryColumn("Orthologs", "", ToCat(rowEntries));
            }
            if (asExpressionCols && orgs.Count > 0) {
                // Replaces the numeric matrix with one column per organism that had a table, named
                // after that organism. Previous numeric columns are not kept.
                mdata.Values.Set(ToMatrix(datas));
                mdata.ColumnNames = orgs;
            }
        }

        /// <summary>
        /// Each row's organism list becomes a sorted array of category values; a row with no hits
        /// gets an empty array.
        /// </summary>
        private static string[][] ToCat(IList<List<string>> lists) {
            string[][] results = new string[lists.Count][];
            for (int i = 0; i < results.Length; i++) {
                results[i] = lists[i].ToArray();
                Array.Sort(results[i]);
            }
            return results;
        }

        /// <summary>
        /// Transposes per-organism columns into a rows-by-organisms matrix, so cols[c][r] goes to
        /// [r, c]. The row count is taken from cols[0], which is why the caller checks orgs.Count
        /// &gt; 0 first.
        /// </summary>
        private static double[,] ToMatrix(IList<double[]> cols) {
            double[,] result = new double[cols[0].Length, cols.Count];
            for (int r = 0; r < result.GetLength(0); r++) {
                for (int c = 0; c < result.GetLength(1); c++) {
                    result[r, c] = cols[c][r];
                }
            }
            return result;
        }

        /// <summary>
        /// Maps each base-organism name to all target-organism names that share its group ID. Each
        /// line has the group ID in field 0, a type in field 2 whose prefix names the organism, and
        /// the name in field 4; any other prefix throws. Example: group 7 with base name P1 and
        /// target names Q1 and Q2 gives P1 -&gt; [Q1, Q2].
        /// </summary>
        private static Dictionary<string, string[]> ReadTable(string org1, string org2) {
            string filename = GetFilename(org1, org2);
            if (filename == null) {
                return null;
            }
            Dictionary<int, List<string>> tbl1 = new Dictionary<int, List<string>>();
            Dictionary<int, List<string>> tbl2 = new Dictionary<int, List<string>>();
            StreamReader reader = FileUtils.GetReader(filename);
            string l;
            while ((l = reader.ReadLine()) != null) {
                string[] s = l.Split('\t');
                string type = s[2];
                int groupId = int.Parse(s[0]);
                string name = s[4];
                // The org1 prefix is tested first, so a type that starts with both names counts as
                // base organism.
                if (type.StartsWith(org1)) {
                    if (!tbl1.ContainsKey(groupId)) {
                        tbl1.Add(groupId, new List<string>());
                    }
                    tbl1[groupId].Add(name);
                } else if (type.StartsWith(org2)) {
                    if (!tbl2.ContainsKey(groupId)) {
                        tbl2.Add(groupId, new List<string>());
                    }
                    tbl2[groupId].Add(name);
                } else {
                    throw new Exception("Error parsing line: " + l);
                }
            }
            Dictionary<string, string[]> result = new Dictionary<string, string[]>();
            // Only base-organism names become keys, so lookups always go from base to target,
            // whichever file name order GetFilename found.
            foreach (int groupId in tbl1.Keys) {
                foreach (string s in tbl1[groupId]) {
                    result.Add(s, tbl2[groupId].ToArray());
                }
            }
            reader.Close();
            return result;
        }

        /// <summary>
        /// Tries "org1.fa-org2.fa" first, then "org2.fa-org1.fa", each as a plain name before the
        /// ".gz" name, and returns the first that exists, or null. Either order works because
        /// ReadTable sorts lines by type prefix, not by file name.
        /// </summary>
        private static string GetFilename(string org1, string org2) {
            string name = FileUtils.GetConfigPath() + Path.DirectorySeparatorChar + "inpara" + Path.DirectorySeparatorChar;
            string filename1 = name + "sqltable." + org1 + ".fa" + "-" + org2 + ".fa";
            if (File.Exists(filename1)) {
                return filename1;
            }
            if (File.Exists(filename1 + ".gz")) {
                return filename1 + ".gz";
            }
            string filename2 = name + "sqltable." + org2 + ".fa" + "-" + org1 + ".fa";
            if (File.Exists(filename2)) {
                return filename2;
            }
            if (File.Exists(filename2 + ".gz")) {
                return filename2 + ".gz";
            }
            return null;
        }

        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            // Organisms come from the table file names, so only organisms that have at least one
            // table are offered.
            string[] orgs = GetAllOrganisms();
            List<string> cols = mdata.StringColumnNames;
            // Column defaults to the first string column named "ENSP" in any case, else index 0.
            // Base organism defaults to the first sorted name containing "SAPIENS", else index 0.
            int prInd = 0;
            for (int i = 0; i < cols.Count; i++) {
                if (cols[i].ToUpper().Equals("ENSP")) {
                    prInd = i;
                    break;
                }
            }
            int sapInd = 0;
            for (int i = 0; i < orgs.Length; i++) {
                if (orgs[i].ToUpper().Contains("SAPIENS")) {
                    sapInd = i;
                    break;
                }
            }
            return new Parameters(new Parameter[] {
                new SingleChoiceParam("Base organism") {Values = orgs, Value = sapInd},
                new SingleChoiceParam("Column") {Values = cols, Value = prInd},
                new MultiChoiceParam("Target organisms") {Values = orgs},
                new BoolParam("As IDs") {Value = true},
                new BoolParam("As category columns"),
                new BoolParam("As expression columns"),
            });
        }

        private static string[] GetAllOrganisms() {
            IEnumerable<string> filenames = GetInParanoidFiles();
            HashSet<string> orgs = new HashSet<string>();
            foreach (string file in filenames) {
                // Adding 9 skips "sqltable.", and trimming 6 characters matches a trailing
                // ".fa.gz" (3 for a plain ".fa"). Example: "sqltable.X.fa-Y.fa.gz" gives "X.fa-Y", split into "X" (after
                // dropping ".fa") and "Y". Names containing '-' would split wrongly.
                int tmpind = file.IndexOf("sqltable." , StringComparison.InvariantCulture) + 9;
                int trim = file.EndsWith(".gz", StringComparison.InvariantCulture) ? 6 : 3;
                string tmpfile = file.Substring(tmpind, file.Length - tmpind - trim);
                string[] tmpfiles = tmpfile.Split('-');
                orgs.Add(tmpfiles[0].Substring(0,tmpfiles[0].Length-3));
                orgs.Add(tmpfiles[1]);
            }
            // The HashSet drops organisms that appear in several files; sorting gives a stable
            // order for the choice lists.
            string[] orgsa = orgs.ToArray();
            Array.Sort(orgsa);
            return orgsa;
        }

        /// <summary>
        /// Keeps files in the config "inpara" folder whose path contains both ".fa" and
        /// "sqltable.". Directory.GetFiles returns full paths, which is why GetAllOrganisms
        /// searches for "sqltable." instead of assuming the name starts with it.
        /// </summary>
        private static IEnumerable<string> GetInParanoidFiles() {
            string path = FileUtils.GetConfigPath() + Path.DirectorySeparatorChar + "inpara";
            string[] files = Directory.GetFiles(path);
            List<string> tmp = new List<string>();
            foreach (string f in files) {
                if (f.Contains(".fa") && f.Contains("sqltable.")) {
                    tmp.Add(f);
                }
            }
            return tmp.ToArray();
        }
    }
}
