using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase.Aaseq;
using System.IO;
using System.Linq;
using Utils;

namespace PluginBase.Aaseq
{
    /// <summary>
    /// Registers a processing step that asks for a file but leaves the matrix unchanged.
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

        /// <summary>
        /// Returns without touching mdata or setting an error, so running it has no effect.
        /// </summary>
        public void ProcessData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
        }

        /// <summary>
        /// The file parameter is offered but never read by ProcessData.
        /// </summary>
        public Parameters GetParameters(IMatrixData mdata, ref string errorString) {
            return new Parameters(new Parameter[] {
                new FileParam("FASTA File")
            });
        }
    }
}
