/*
 * Offers an upload activity that reads NGS alignment data into a matrix by handing the user's
 * choices to NgsActivity. GetParameters builds a two-level form: an "Experiment" choice whose
 * selected sub-group holds the file inputs, followed by top-level settings shared by both
 * experiments. LoadData first applies the thread count from GetMaxThreads, then reads the selected
 * sub-group and the top-level settings and calls the matching NgsActivity method, which fills
 * mdata. The parameter names read in LoadData must match those created in GetParameters, and the
 * two lookup arrays must stay in the order of their choice values.
 */
using System.Linq;
using BaseLib.Graphic;
using BaseLibS.Graph;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase.Properties;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.Ngs;
using Utils.Parsing.Ngs.Sam;

namespace PluginBase.NgsUpload {
    public class NgsUpload : IMatrixUpload {
        public string Description => "Load information from NGS data.";
        public Bitmap2 DisplayImage => GraphUtils.ToBitmap2(Resources.ngsUpload);
        /// <summary>
        /// No supplementary tables or documents are declared, and LoadData leaves supplTables and
        /// documents untouched.
        /// </summary>
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://docs.example/doku.php?id=perseus:user:activities:MatrixUpload:NgsUpload";

        /// <summary>
        /// Indexed by the "Strand specificity" choice, so this order must match its values: "Not
        /// stranded", "Stranded (sense)", "Stranded (antisense)".
        /// </summary>
        private readonly StrandSpecificityEnum[] _strandL = new[] {StrandSpecificityEnum.NotStranded, StrandSpecificityEnum.Forwardstranded, StrandSpecificityEnum.ReverseStranded};
        /// <summary>
        /// Indexed by the "Feature type name" choice: 0 ("Exons") gives Exon and 1 ("CDSs") gives
        /// Cds, so reordering either list changes which feature is counted.
        /// </summary>
        private readonly FeatureEnum[] _featureL = new[] { FeatureEnum.Exon, FeatureEnum.Cds };

        /// <summary>
        /// Builds the form that LoadData reads. Files and feature type sit inside the "Experiment"
        /// sub-groups, so LoadData must fetch them from the selected sub-group. Annotation, MAPQ,
        /// strand, uncertain-read and thread settings sit at top level and are fetched from param
        /// directly.
        /// </summary>
        public Parameters GetParameters(ref string errString) {
            var geneExpressionParams = new Parameters(
                new MultiFileParam("Files") { Filter = "BAM (Binary Sequence Alignment/Map) (*.bam)|*.bam", Help = "Please specify here names of files to be uploaded including its full path." },
                new SingleChoiceWithSubParams("Feature type name") { Values = new[] { "Exons", "CDSs" }, ParamNameWidth = 150, TotalWidth = 500, Help = "", SubParams = new[] { new Parameters(), new Parameters() } }
            );

            // Sub-group for choice 1; LoadData reads its peptide files, BAM files and genome
            // sequence and passes them to SpliceEventExpression.
            var proteomicsParams = new Parameters(
                new MultiFileParam("Proteomics Peptide Files") { Filter = "MaxQuant peptide.txt (*.txt)|*.txt", Help = "Please specify here names of files to be uploaded including its full path." },
                new MultiFileParam("Transcriptomics Files") { Filter = "BAM (Binary Sequence Alignment/Map) (*.bam)|*.bam", Help = "Please specify here names of files to be uploaded including its full path." },
                new FileParam("Genome sequence") { Filter = "Protein fasta (*.fasta)|*.fasta|Fa (*.fa)|*.fa", Help = "Please specify here the name of the File to be uploaded including its full path." },
                new BoolParam("Report non-binary splicing events", false) {Help = Resources.NonBinarySplicingParam}
            );

            // The order of Values fixes the integer that LoadData switches on: "Gene expression"
            // is 0 and "Isoform expression" is 1, each paired with the sub-group at the same
            // index.
            var spliceEventParams = new Parameters (
                new SingleChoiceWithSubParams("Experiment") {
                Values = new[] { "Gene expression", "Isoform expression" },
                ParamNameWidth = 150, TotalWidth = 650, Help = Resources.RnaSeqParam,
                SubParams = new[] { geneExpressionParams, proteomicsParams }
            },
                new FileParam("Genome annotation") { Filter = "Zipped gtf (*.gtf.gz)|*.gtf.gz|Gtf (*.gtf)|*.gtf|Binary gtf (*.gtf.bin.gz)|*.gtf.bin.gz", Help = "Please specify here the name of the File to be uploaded including its full path." },
                new IntParam("Minimum MAPQ Quality", 13) { Help = "Keep all reads with mapping quality equal or more than this parameter. By definition, the value equals -10*log10(P{mapping position is wrong}), rounded to the nearest integer. The default value 13 corresponds to 0.05 probability of wrong mapping. Any value which is out of the range [0,255], will be considered as 13 by default." },
                new SingleChoiceWithSubParams("Strand specificity") { Values = new[] { "Not stranded", "Stranded (sense)", "Stranded (antisense)" }, ParamNameWidth = 150, TotalWidth = 500, Help = "Depending on which RNA library preparation method was used, reads will mostly be aligned to the same (sense) or opposite (anti-sense) strand as the feature. Alternatively reads can be aligned to both strands (not stranded). If you don't know which method was used specify the \"Not stranded\".", SubParams = new[] { new Parameters(), new Parameters(), new Parameters() } },
                new BoolParam("Include uncertain reads", false) { Help = "Reads, which crossing the annotated splice events, the start or end boarder of a feature, should be included or not?" },
                new IntParam("Number of threads", 1) {Help = "It's worth to use the same number of threads as number of BAM files"}
            );
        
            return spliceEventParams;
        }

        /// <summary>
        /// Builds an alternative form that offers only the gene expression experiment. Strand,
        /// MAPQ, uncertain-read, annotation and feature settings are placed inside that sub-group
        /// rather than at top level. Only "Number of threads" keeps the top-level position it has
        /// in GetParameters.
        /// </summary>
        public Parameters GetParameters0(ref string errString) {
            var geneExpressionParams = new Parameters(
                new MultiFileParam("Files") { Filter = "BAM (Binary Sequence Alignment/Map) (*.bam)|*.bam", Help = "Please specify here names of files to be uploaded including its full path." },
                new SingleChoiceWithSubParams("Strand specificity") { Values = new[] { "Not stranded", "Stranded (sense)", "Stranded (antisense)" }, ParamNameWidth = 150, TotalWidth = 500, Help = "Depending on which RNA library preparation method was used, reads will mostly be aligned to the same (sense) or opposite (anti-sense) strand as the feature. Alternatively reads can be aligned to both strands (not stranded). If you don't know which method was used specify the \"Not stranded\".", SubParams = new[] { new Parameters(), new Parameters(), new Parameters() } },
                new IntParam("Minimum MAPQ Quality", 13) { Help = "Keep all reads with mapping quality equal or more than this parameter. By definition, the value equals -10*log10(P{mapping position is wrong}), rounded to the nearest integer. The default value 13 corresponds to 0.05 probability of wrong mapping. Any value which is out of the range [0,255], will be considered as 13 by default." },
                new BoolParam("Include uncertain reads", false) { Help = "Reads, which crossing the annotated splice events, the start or end boarder of a feature, should be included or not?" },
                new FileParam("Genome annotation") { Filter = "Zipped gtf (*.gtf.gz)|*.gtf.gz|Gtf (*.gtf)|*.gtf|Binary gtf (*.gtf.bin.gz)|*.gtf.bin.gz", Help = "Please specify here the name of the File to be uploaded including its full path." },
                new SingleChoiceWithSubParams("Feature type name") { Values = new[] { "Exons", "CDSs" }, ParamNameWidth = 150, TotalWidth = 500, Help = "", SubParams = new[] { new Parameters(), new Parameters() } }
            );

            var spliceEventParams = new Parameters(
                new SingleChoiceWithSubParams("Experiment") {
                    Values = new[] { "Gene expression" },
                    ParamNameWidth = 150, TotalWidth = 650, Help = Resources.RnaSeqParam,
                    SubParams = new[] { geneExpressionParams }
                },
                new IntParam("Number of threads", 1) { Help = "It's worth to use the same number of threads as number of BAM files" }
            );

            return spliceEventParams;
        }


        /// <summary>
        /// Reads the form built by GetParameters and runs one analysis into mdata. Strand and
        /// feature choices become enum values by indexing _strandL and _featureL, so a choice index
        /// outside those arrays throws IndexOutOfRangeException.
        /// </summary>
        public void LoadData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            // Set before dispatching so the processInfo passed to NgsActivity already carries the
            // thread count; a requested 0 becomes 1.
            processInfo.Settings.Nthreads = GetMaxThreads(param);
            // The value is the index of the selected experiment. GetSubParameters returns only
            // that choice's sub-group, so names such as "Files" are looked up there and not in
            // param.
            var paramWithSubParams = param.GetParamWithSubParams<int>("Experiment") ;
            var subParams = paramWithSubParams.GetSubParameters ();
            
            switch (paramWithSubParams.Value) {
                case 0 : //gene expression
                    // Gene expression path: the BAM files and the feature type come from the
                    // sub-group, and every other argument comes from top level.
                    NgsActivity.GeneExpression(mdata, processInfo,  
                                               subParams.GetParam<string[]>("Files").Value,
                                               _strandL[param.GetParam<int>("Strand specificity").Value],
                                               param.GetParam<int>("Minimum MAPQ Quality").Value,
                                               param.GetParam<bool>("Include uncertain reads").Value,
                                               param.GetParam<string>("Genome annotation").Value,
                                               _featureL[subParams.GetParam<int>("Feature type name").Value]
                                               );
                    break;
                case 1 : // splice events expression
                    // Isoform path: the peptide files, BAM files and genome sequence come from the
                    // sub-group, and no feature type is passed.
                    NgsActivity.SpliceEventExpression(mdata, processInfo,
                                                      subParams.GetParam<string[]>("Proteomics Peptide Files").Value,
                                                      subParams.GetParam<string[]>("Transcriptomics Files").Value,
                                                      subParams.GetParam<string>("Genome sequence").Value,
                                                      _strandL[param.GetParam<int>("Strand specificity").Value],
                                                      param.GetParam<int>("Minimum MAPQ Quality").Value,
                                                      param.GetParam<bool>("Include uncertain reads").Value,
                                                      param.GetParam<string>("Genome annotation").Value
                                                      );                   
                    break;
                
                case 2 : //should not pass here unless the two actions above are wrong coded
                    break;

                case 3: //should not pass here unless the two actions above are wrong coded
                    break;

                default : //impossible
                    throw new System.Exception("Error: new experiment value.");
            }
            // Clears the status text and resets progress to 0 once the analysis returns.
            processInfo.Status("");
            processInfo.Progress(0);
        }

        public string Name => "Next generation sequencing data upload";

        public bool HasButton => true;
        public float DisplayRank => 13;
        public bool IsActive => true;

        /// <summary>
        /// Clamps the requested thread count to at least 1, so 0 or -3 give 1 and 4 gives 4.
        /// LoadData uses the result for processInfo.Settings.Nthreads.
        /// </summary>
        public int GetMaxThreads(Parameters parameters) {
            int numThreads = parameters.GetParam<int>("Number of threads").Value;
            return numThreads < 1 ? 1 : numThreads;
        }
    }
}
