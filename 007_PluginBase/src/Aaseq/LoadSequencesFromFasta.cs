/*
 * Reads a FASTA file into a map from identifier to sequence, then adds a "Sequence" text column.
 * Each cell of that column holds the sequences for the identifiers in the same row of the chosen
 * text column. ProcessData stops with an error if the file path does not exist, and GetParameters
 * offers the file and the identifier column to choose.
 */
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase.Aaseq;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils;
using Utils.Parsing.FastA;

namespace PluginBase.Aaseq
{
    /// <summary>
    /// Adds a text column "Sequence" with the FASTA file's sequences of each row's identifiers.
    /// </summary>
    public class LoadSequencesFromFasta : IMatrixProcessing
    {
        public bool HasButton => false;
        public Bitmap2 DisplayImage => null;
        public string HelpOutput => "";
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;

        public string Name => "Load sequences from fasta";
        public string Heading => "AA sequence";
        public bool IsActive => BuildType.advancedPerseusFeatures;
        public float DisplayRank => 0;

        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://help.example/doku.php?id=perseus:internal:activities:MatrixProcessing:AAsequence:LoadSequencesFromFasta";
        public string Description => "";
        public int GetMaxThreads(Parameters parameters) {
            return int.MaxValue;
        }

        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            string file = param.GetParam<string>("FASTA File").Value;
            // The path is checked before it is opened, so a missing file becomes a message in
            // processInfo and no column is added.
            if (!File.Exists(file)) {
                processInfo.ErrString = $"File not found: '{file}'.";
                return;
            }
            var sequences = new Dictionary<string, string>();
            using (var reader = new StreamReader(file)) {
                foreach (var entry in FastaReader.Read(reader)) {
                    // This uses indexer assignment, so when an identifier appears twice the
                    // sequence read last is kept.
                    sequences[entry.Key] = entry.Value;
                }
            }
            // Identifiers joined by ';' give sequences joined by ';', an unknown one an empty entry.
            string[] ids = mdata.StringColumns[param.GetParam<int>("Identifiers").Value];
            // The order and number of ';' parts are kept. For example, a cell "A;B" where only A
            // is in the file gives "seqA;". An empty cell splits into a single empty identifier.
            mdata.AddStringColumn("Sequence", "", ids.Select(cell => string.Join(";", cell.Split(';')
                .Select(id => sequences.TryGetValue(id, out string seq) ? seq : ""))).ToArray());
        }

        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            // The parameter names "FASTA File" and "Identifiers" must match the names read back in
            // ProcessData.
            return new Parameters(new Parameter[] {
                new FileParam("FASTA File"),
                new SingleChoiceParam("Identifiers") {
                    Values = mdata.StringColumnNames,
                    Help = "The text column with the identifiers whose sequences are looked up in the FASTA file."
                }
            });
        }
    }
}
