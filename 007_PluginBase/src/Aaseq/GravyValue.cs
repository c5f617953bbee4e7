/*
 * Adds a numeric GRAVY column to the matrix. For each row it reads the chosen sequence cell, keeps
 * only the text before the first ';', and averages the per-letter Gravy values from
 * AminoAcids.LetterToAa. GetParameters preselects the string column to use, ProcessData checks
 * that choice and fills the new column, and CalcGravy does the averaging for one row.
 */
using BaseLibS.Graph;
using BaseLibS.Mol;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase.Aaseq;
using Utils;

namespace PluginBase.Aaseq {
    public class GravyValue : IMatrixProcessing {
        public bool HasButton => false;
        public Bitmap2 DisplayImage => null;
        public string HelpOutput => "Same as input matrix with a numerical column added containing the GRAVY values.";
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;

        public string Name => "GRAVY";
        public string Heading => "AA sequence";
        public bool IsActive => BuildType.advancedPerseusFeatures;
        public float DisplayRank => 0;

        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://help.example/doku.php?id=perseus:internal:activities:MatrixProcessing:AAsequence:GravyValue";
        public string Description => "Calculate the grand average of hydropathy (GRAVY) value for protein sequences. The GRAVY value is defined by the sum of hydropathy values of all amino acids divided by the protein length. Kyte and Doolittle, J Mol Biol. 1982 May 5;157(1):105-32";
        public int GetMaxThreads(Parameters parameters) {
            // Returns int.MaxValue, so this plugin sets no thread limit of its own.
            return int.MaxValue;
        }

        /// <summary>
        /// Truncates a copy of the sequences, so the string column itself stays as it is.
        /// </summary>
        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            var seqIdx = param.GetParam<int>("Sequence").Value;
            // A negative index means no column was chosen, so the error is reported and no column
            // is added.
            if (seqIdx < 0) {
                processInfo.ErrString = "Please specify a 'Sequence' column.";
                return;
            }
            var sequences = (string[]) mdata.StringColumns[seqIdx].Clone();
            
            for (int r = 0; r < sequences.Length; r++) {
                // Only the first of several ';'-joined sequences is scored; for example "MKV;AAA"
                // becomes "MKV".
                if (sequences[r].Contains(";")) {
                    sequences[r] = sequences[r].Substring(0,sequences[r].IndexOf(';'));
                }
            }
            var gravy = new double[mdata.RowCount];
            for (int r = 0; r < sequences.Length; r++) {
                gravy[r] = CalcGravy(sequences[r]);
            }
            mdata.AddNumericColumn("GRAVY", "GRAVY", gravy);
        }

        /// <summary>
        /// Characters that are not keys of LetterToAa are left out of both the sum and the count,
        /// so the result is the mean over recognized letters only. A string with no recognized
        /// letters gives 0.0/0.0, which is NaN.
        /// </summary>
        private static double CalcGravy(string s) {
            double ret = 0.0;
            double count = 0.0;
            foreach (char c in s) {
                if (AminoAcids.LetterToAa.ContainsKey(c)) {
                    ret += AminoAcids.LetterToAa[c].Gravy;
                    count++;
                }
            }
            return ret / count;
        }

        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            // If no column name equals "SEQUENCE" after upper-casing, the first string column is
            // preselected.
            int seqIdx = 0;
            var columnNames = mdata.StringColumnNames;
            for (int i = 0; i < columnNames.Count; i++) {
                if (columnNames[i].ToUpper().Equals("SEQUENCE")) {
                    seqIdx = i;
                    break;
                }
            }
            var sequenceParam = new SingleChoiceParam("Sequence") {
                Values = columnNames,
                Value = seqIdx,
                Help = "Specify here the column that contains the peptide or protein sequences."
            };
            return new Parameters(sequenceParam);
        }
    }
}
