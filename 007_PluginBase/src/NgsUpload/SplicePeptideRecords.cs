/*
 * Turns peptide tables into peptide records placed on the genome and on the protein splice graph.
 * Read parses every table and translates the protein-coding transcripts of the genome map into
 * protein sequences. It indexes them in one BurrowsWheelerProteinTransformation shared by all
 * tables, makes experiment names distinct across tables, and then, per table, keeps only peptides
 * whose matches fall in exactly one gene. Each kept peptide gets genomic segment coordinates from
 * GetStartEnd and a chain of splice-graph nodes and edges from GetNodesEdges. Merge joins the
 * per-table results by peptide sequence into one record set with concatenated experiment columns.
 */
using System;
using BaseLibS.Util;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils.MultiDimArrays;
using Utils.Ngs.Alignment;
using Utils.Parsing.Dna;
using Utils.Parsing.FastA;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap;
using BaseLibS.Num;

namespace PluginBase.NgsUpload
{
    /// <summary>
    /// Genomic placement of one peptide: Starts[k] and Ends[k] bound the k-th coding segment it
    /// covers, in peptide order. When the gene's orientation flag is false, both are negated so
    /// they still increase along the peptide. Nodes are the splice-graph nodes inside those
    /// segments, and Edges link consecutive nodes, so records built by GetRecords have one more
    /// node than edges.
    /// </summary>
    public class GenomePeptideCoordinate
    {
        public string Chr { get; }
        public int[] Starts { get; }
        public int[] Ends { get; }
        public Edge[] Edges { get; }
        public Node[] Nodes { get; }

        public GenomePeptideCoordinate(string chr, int[] starts, int[] ends, Edge[] edges, Node[] nodes)
        {
            Chr = chr;
            Starts = starts;
            Ends = ends;
            Edges = edges;
            Nodes = nodes;
        }
    }

    /// <summary>
    /// Peptide records of one table, or of several after Merge, with every record's count and
    /// intensity arrays indexed like ExperimentColumnNames.
    /// </summary>
    public class SplicePeptideRecords
    {
        public SplicePeptideRecord[] Records { get; }
        public string[] ExperimentColumnNames { get; }

        public SplicePeptideRecords(SplicePeptideRecord[] records, string[] experimentColumnNames)
        {
            Records = records;
            ExperimentColumnNames = experimentColumnNames;
        }

        /// <summary>
        /// Result element i belongs to peptideFiles[i]. proteinNames[k] names the protein at index
        /// k of the transform, which query results report as MatchRecordIndex.
        /// </summary>
        public static SplicePeptideRecords[] Read(string[] peptideFiles, FastaBinary fasta, GenomeBioMap genomeGtfMap)
        {
            string[][] columnNames, sequences;
            int[][][] msmsCounts;
            double[][][] intensities;
            ReadPeptideTable(peptideFiles, out columnNames, out sequences, out msmsCounts, out intensities);
            string[] proteinNames;
            string[] proteinSequences;
            SetSequences(fasta, genomeGtfMap, out proteinNames, out proteinSequences);
            SplicePeptideRecords[] res = new SplicePeptideRecords[peptideFiles.Length];
            BurrowsWheelerProteinTransformation bwt = new BurrowsWheelerProteinTransformation(proteinSequences);
            // Column names are fixed only after all tables are read, since uniqueness is judged
            // across every file.
            CorrectColumnNames(peptideFiles, columnNames, out columnNames);
            for (int ipep = 0; ipep < peptideFiles.Length; ++ipep)
            {
                SplicePeptideRecord[] records;
                GetRecords(sequences[ipep], msmsCounts[ipep], intensities[ipep], bwt, proteinNames, genomeGtfMap, out records);
                res[ipep] = new SplicePeptideRecords(records, columnNames[ipep]);
            }
            return (res);
        }

        /// <summary>
        /// Experiment columns are concatenated in input order, and ns keeps each input's width so
        /// Join can place values at the right offset. Example: inputs with 2 and 3 columns give 5
        /// columns, and a peptide found only in the second input gets zeros in columns 0 and 1.
        /// Records are grouped by exact sequence, so a sequence repeated within one input keeps
        /// only its last record. The result is not sorted.
        /// </summary>
        public static SplicePeptideRecords Merge(SplicePeptideRecords[] records)
        {
            int n = 0;
            int[] ns = new int[records.Length];
            for (int i = 0; i < records.Length; ++i)
            {
                n += records[i].ExperimentColumnNames.Length;
                ns[i] = records[i].ExperimentColumnNames.Length;
            }
            List<SplicePeptideRecord> res = new List<SplicePeptideRecord>();
            Dictionary<string, SplicePeptideRecord[]> dictionary = new Dictionary<string, SplicePeptideRecord[]>();
            string[] columnNames = new string[n];
            int offset = 0;
            for (int i = 0; i < records.Length; ++i)
            {
                for (int j = 0; j < records[i].ExperimentColumnNames.Length; ++j)
                {
                    columnNames[offset + j] = records[i].ExperimentColumnNames[j];
                }
                foreach (SplicePeptideRecord record in records[i].Records)
                {
                    // Each sequence gets one slot per input, left null where that input lacks it;
                    // Join turns those into zero columns.
                    if (!dictionary.ContainsKey(record.Sequence))
                        dictionary[record.Sequence] = new SplicePeptideRecord[records.Length];
                    dictionary[record.Sequence][i] = record;
                }
                offset += records[i].ExperimentColumnNames.Length;
            }
            foreach (SplicePeptideRecord[] spliceRecordArray in dictionary.Values)
            {
                res.Add(SplicePeptideRecord.Join(spliceRecordArray, ns));  
            }
            return new SplicePeptideRecords(res.ToArray(), columnNames);
        }

        /// <summary>
        /// Leaves the names unchanged when no name repeats anywhere. Otherwise every name of every
        /// file is prefixed. If the file names without extension are all distinct, that name is the
        /// prefix (a.txt with X becomes a.X). If not, a 1-based position is used (File2.X for the
        /// second file).
        /// </summary>
        private static void CorrectColumnNames(string[] peptideFiles, string[][] oldColumnNames, out string[][] newColumnNames)
        {
            HashSet<string> cn = new HashSet<string>();
            int n = 0;
            for (int i = 0; i < oldColumnNames.Length; ++i)
            {
                for (int j = 0; j < oldColumnNames[i].Length; ++j)
                {
                    cn.Add(oldColumnNames[i][j]);
                    ++n;
                }
            }
            if (cn.Count == n)
            {
                newColumnNames = oldColumnNames;
                return;
            }
            HashSet<string> fileNames = new HashSet<string>();
            int fCount = 0;
            foreach (string fileName in peptideFiles)
            {
                fileNames.Add(Path.GetFileNameWithoutExtension(fileName));
                ++fCount;
            }
            newColumnNames = new string[oldColumnNames.Length][];
            if (fCount == fileNames.Count)
            {
                for (int i = 0; i < oldColumnNames.Length; ++i)
                {
                    newColumnNames[i] = new string[oldColumnNames[i].Length];
                    string fileName = Path.GetFileNameWithoutExtension(peptideFiles[i]);
                    for (int j = 0; j < oldColumnNames[i].Length; ++j)
                    {
                        newColumnNames[i][j] = fileName + "." + oldColumnNames[i][j];
                    }
                }
                return;
            }
            for (int i = 0; i < oldColumnNames.Length; ++i)
            {
                newColumnNames[i] = new string[oldColumnNames[i].Length];
                for (int j = 0; j < oldColumnNames[i].Length; ++j)
                {
                    newColumnNames[i][j] = string.Format("File{0}.{1}", i + 1, oldColumnNames[i][j]);
                }
            }
        }

        /// <summary>
        /// For each peptide, collects every protein match from the transform with its position and
        /// maps each protein through its transcript to a gene. A peptide is dropped when it matches
        /// no gene or several genes, or when it occurs more than once in the same protein. It is
        /// also dropped when its splice-graph nodes do not form an edge-linked chain, or when its
        /// first or last genomic segment is at most one codon long. Counts and intensities for row
        /// ipep are passed on unchanged.
        /// </summary>
        private static void GetRecords(string[] sequences, int[][] msmsCounts, double[][] intensities, BurrowsWheelerProteinTransformation bwt, 
            string[] proteinNames, GenomeBioMap genomeGtfMap, out SplicePeptideRecord[] records)
        {
            List<SplicePeptideRecord> res = new List<SplicePeptideRecord>();
            for (int ipep = 0; ipep < sequences.Length; ++ipep)
            {
                HashSet<string> genes = new HashSet<string>();
                List<string> proteins = new List<string>();
                List<int> proteinPositions = new List<int>();
                foreach (QueryResult qr in bwt.Query(sequences[ipep], 0))
                {
                    proteins.Add(proteinNames[qr.MatchRecordIndex]);
                    proteinPositions.Add(qr.MatchPosition);
                    string transcript = genomeGtfMap.Proteins[proteinNames[qr.MatchRecordIndex]].TranscriptId;
                    genes.Add(genomeGtfMap.Transcripts[transcript].GeneId);
                }
                // Zero genes means no protein contains the peptide; more than one makes it
                // ambiguous.
                if (genes.Count != 1)
                {
                    continue;
                }
                string geneId = "";
                foreach (string g in genes)
                {
                    geneId = g;
                }
                Gene theGene = genomeGtfMap.Genes[geneId];
                HashSet<string> different = new HashSet<string>();
                foreach (string protein in proteins)
                {
                    different.Add(protein);
                }
                // A size mismatch means one protein was matched at two positions, so the peptide's
                // location is not unique.
                if (different.Count != proteins.Count)
                {
                    continue;
                }
                int[] starts;
                int[] ends;
                Cds[] cdss;
                // Only the first match is placed. Multiplying by 3 turns its amino-acid offset
                // into a nucleotide offset within that protein's concatenated coding segments.
                GetStartEnd(genomeGtfMap.Proteins[proteins[0]].Cdss, theGene.Orientation, proteinPositions[0] * 3, sequences[ipep].Length, out starts, out ends, out cdss);
                Edge[] edges;
                Node[] nodes;
                GetNodesEdges(theGene.ProteinSpliceGraph, cdss, starts[0], ends[ends.Length - 1], out edges, out nodes);
                // A peptide over n nodes needs n-1 connecting edges. A pair with no edge, or no
                // node at all, fails this check.
                if (nodes.Length != edges.Length + 1)
                {
                    continue;
                }
                int codonLength = 3;
                // Example: starts[0]=100 and ends[0]=103 differ by 3, so a peptide touching its
                // first segment by a single codon is dropped.
                if (ends[0] - starts[0] <= codonLength || ends[ends.Length - 1] - starts[starts.Length - 1] <= codonLength)
                {
                    continue;
                }
                res.Add(new SplicePeptideRecord(sequences[ipep], geneId, proteins.ToArray(), proteinPositions.ToArray(),
                    new GenomePeptideCoordinate(theGene.Chr, starts, ends, edges, nodes), msmsCounts[ipep], intensities[ipep]));
            }
            records = res.ToArray();
        }

        /// <summary>
        /// Builds parallel arrays of protein ids and sequences from every chromosome of the map,
        /// reading bases from the FASTA entry with the chromosome's name. Only protein_coding
        /// transcripts whose tags are all CCDS, basic, alternative_5_UTR or alternative_3_UTR are
        /// used, so an untagged transcript qualifies too. SetSequence stores the translation on the
        /// map's Protein object, where it stays after this returns.
        /// </summary>
        private static void SetSequences(FastaBinary fasta, GenomeBioMap genomeGtfMap,
            out string[] proteinNames, out string[] proteinSequences)
        {
            List<string> fNames = new List<string>();
            List<string> fSequences = new List<string>();
            foreach (KeyValuePair<string, Chromosome> chr in genomeGtfMap.Chromosomes)
            {
                BitArrayX ba = fasta[chr.Key];
                // iterate over different genes in the chromosome
                foreach (string geneId in chr.Value.GeneIds)
                {
                    Gene gene = genomeGtfMap.Genes[geneId];
                    // iterate over all protein coding transcripts
                    foreach (string transcriptId in gene.TranscriptIds)
                    {
                        Transcript transcript = genomeGtfMap.Transcripts[transcriptId];
                        if (transcript.BioType != global::Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes.BioTypeEnum.protein_coding)
                            continue;
                        bool isKnown = true;
                        foreach (global::Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes.TagEnum tag in transcript.Tags)
                        {
                            if (tag == global::Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes.TagEnum.CCDS ||
                                tag == global::Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes.TagEnum.basic ||
                                tag == global::Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes.TagEnum.alternative_5_UTR ||
                                tag == global::Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes.TagEnum.alternative_3_UTR)
                                continue;
                            isKnown = false;
                            break;
                        }
                        if (!isKnown)
                            continue;
                        // iterate over all protein isoforms
                        foreach (string proteinId in transcript.ProteinIds)
                        {
                            Protein prot = genomeGtfMap.Proteins[proteinId];
                            prot.SetSequence(ba, gene.Orientation);
                            // Proteins with '*', the usual stop-codon symbol, in their translation
                            // are left out of the index.
                            if (prot.Sequence.Contains('*')) continue;
                            fNames.Add(proteinId);
                            fSequences.Add(prot.Sequence);
                        }
                    }
                }
            }
            proteinNames = fNames.ToArray();
            proteinSequences = fSequences.ToArray();
        }

        /// <summary>
        /// Cuts a peptide into genomic pieces, one per coding segment it touches. proteinPosition
        /// is the nucleotide offset in the concatenated segments, and sum is the length of the
        /// segments already passed. The first loop finds the segment holding the start; the offset
        /// then moves 3 per residue to the end. The second loop closes each segment at its boundary
        /// and opens the next one. starts, ends and cdssOut are parallel and in peptide order.
        /// </summary>
        private static void GetStartEnd(Cds[] cdss, bool orientation, int proteinPosition, int sequenceLength,
            out int[] starts, out int[] ends, out Cds[] cdssOut)

        {
            List<int> startsL = new List<int>();
            List<int> endsL = new List<int>();
            List<Cds> cdssL = new List<Cds>();
            if (orientation)
            {
                int id = 0;
                uint sum = 0;
                // Stops at the segment containing the offset; >= moves an offset equal to a
                // boundary into the next segment.
                while (proteinPosition >= sum + cdss[id].Length)
                {
                    sum += cdss[id].Length;
                    ++id;
                }
                // Example: take segments A (Start 100, Length 10) and B (Start 200, Length 20),
                // offset 6 and 3 residues. The start is 106, and the end offset 15 passes A, so A
                // closes at its End and B opens at 200. The end is 200 + 15 - 10 = 205.
                startsL.Add((int)cdss[id].Start + proteinPosition - (int)sum);
                proteinPosition += 3 * sequenceLength;
                // Strict > keeps an end that lands exactly on a segment boundary in the current
                // segment instead of opening an empty piece.
                while (proteinPosition > sum + cdss[id].Length)
                {
                    endsL.Add((int)cdss[id].End);
                    cdssL.Add(cdss[id]);
                    sum += cdss[id].Length;
                    ++id;
                    startsL.Add((int)cdss[id].Start);
                }
                endsL.Add((int)cdss[id].Start + proteinPosition - (int)sum);
                cdssL.Add(cdss[id]);
            }
            else
            {
                // Reverse orientation walks the segments from last to first and negates
                // coordinates, measuring from each segment's End. Values therefore rise along the
                // peptide, as in the forward branch.
                int id = cdss.Length - 1;
                uint sum = 0;
                while (proteinPosition >= sum + cdss[id].Length)
                {
                    sum += cdss[id].Length;
                    --id;
                }
                startsL.Add(-(int)cdss[id].End + (int)(proteinPosition - sum));
                proteinPosition += 3 * sequenceLength;
                while (proteinPosition > sum + cdss[id].Length)
                {
                    // A piece in a reverse segment ends at its Start, negated.
                    endsL.Add(-(int)cdss[id].Start);
                    cdssL.Add(cdss[id]);
                    sum += cdss[id].Length;
                    --id;
                    startsL.Add(-(int)cdss[id].End);
                }
                endsL.Add(-(int)cdss[id].End + (int)(proteinPosition - sum));
                cdssL.Add(cdss[id]);
            }
            starts = startsL.ToArray();
            ends = endsL.ToArray();
            cdssOut = cdssL.ToArray();
        }

        /// <summary>
        /// Picks splice-graph nodes that lie wholly inside one of the given segments and overlap
        /// start to end under strict comparisons. It then links each consecutive pair with the
        /// first edge found between them. A pair without an edge adds nothing, so the caller sees
        /// fewer edges than nodes minus one.
        /// </summary>
        private static void GetNodesEdges(SpliceGraph sg, Cds[] cdss, int start, int end, out Edge[] edges, out Node[] nodes)

        {
            List<Edge> edgesL = new List<Edge>();
            List<Node> nodesL = new List<Node>();
            if (sg.Orient)
            {
                for (int j = 0; j < cdss.Length; j++)
                {
                    for (int i = 0; i < sg.Nodes.Length; ++i)
                    {
                        if (cdss[j].Start <= sg.Nodes[i].Start &&
                            sg.Nodes[i].End <= cdss[j].End &&
                            start < sg.Nodes[i].End &&
                            sg.Nodes[i].Start < end)
                        {
                            nodesL.Add(sg.Nodes[i]);
                        }
                    }
                }
                if (nodesL.Count > 1)
                {
                    for (int i = 1; i < nodesL.Count; ++i)
                    {
                        for (int j = 0; j < sg.Edges.Length; ++j)
                        {
                            // Edges hold node indices, so nodes are looked up in sg.Nodes and
                            // compared by reference.
                            if (ReferenceEquals(sg.Nodes[sg.Edges[j].NodeFrom], nodesL[i - 1])
                                && ReferenceEquals(sg.Nodes[sg.Edges[j].NodeTo], nodesL[i]))
                            {
                                edgesL.Add(sg.Edges[j]);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Undoes the negation from GetStartEnd and swaps the bounds: start -205 and end
                // -106 become 106 and 205.
                int s = start;
                start = -end;
                end = -s;
                // cdss arrived from last segment to first, so walking it backwards visits the
                // segments from first to last.
                for (int j = cdss.Length - 1; j >= 0; j--)
                {
                    for (int i = 0; i < sg.Nodes.Length; ++i)
                    {
                        if (cdss[j].Start <= sg.Nodes[i].Start &&
                            sg.Nodes[i].End <= cdss[j].End &&
                            start < sg.Nodes[i].End &&
                            sg.Nodes[i].Start < end)
                        {
                            nodesL.Add(sg.Nodes[i]);
                        }
                    }
                }
                if (nodesL.Count > 1)
                {
                    for (int i = 1; i < nodesL.Count; ++i)
                    {
                        for (int j = 0; j < sg.Edges.Length; ++j)
                        {
                            // In this orientation an edge runs from the later-listed node to the
                            // earlier one, so From and To are swapped.
                            if (ReferenceEquals(sg.Nodes[sg.Edges[j].NodeFrom], nodesL[i])
                                && ReferenceEquals(sg.Nodes[sg.Edges[j].NodeTo], nodesL[i - 1]))
                            {
                                edgesL.Add(sg.Edges[j]);
                                break;
                            }
                        }
                    }
                }
            }
            edges = edgesL.ToArray();
            nodes = nodesL.ToArray();
        }

        /// <summary>
        /// The header must contain Sequence, Reverse and Potential contaminant; a missing one gives
        /// index -1, and indexing a row with it throws. Each column starting with 'Experiment '
        /// holds MS/MS counts, and its suffix becomes the experiment name. The i-th 'Intensity '
        /// column is paired with the i-th experiment column purely by order. Rows flagged '+' as
        /// reverse or contaminant are skipped, and cells that fail to parse count as 0.
        /// </summary>
        private static void ReadPeptideTable(string[] peptideFiles, out string[][] columnNames, out string[][] sequences, out int[][][] msmsCounts, out double[][][] intensities)
        {
            List<string[]> cNames = new List<string[]>();
            List<string[]> seqs = new List<string[]>();
            List<int[][]> counts = new List<int[][]>();
            List<double[][]> ints = new List<double[][]>();
            foreach (string pepFile in peptideFiles)
            {
                List<string> columnNamesL = new List<string>();
                List<string> sequencesL = new List<string>();
                List<int[]> msmsCountsL = new List<int[]>();
                List<double[]> intensitiesL = new List<double[]>();
                using (StreamReader sr = new StreamReader(new FileStream(pepFile, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    // An empty file yields null here, and splitting it throws.
                    string line = sr.ReadLine();

                    string[] words = line.Split('\t');
                    int seqIdx = Array.IndexOf(words, "Sequence");
                    int revIdx = Array.IndexOf(words, "Reverse");
                    int contIdx = Array.IndexOf(words, "Potential contaminant");
                    List<int> msmsIdx = new List<int>();
                    List<int> intesityIdx = new List<int>();
                    for (int i = 0; i < words.Length; ++i)
                    {
                        if (words[i].StartsWith("Experiment "))
                        {
                            msmsIdx.Add(i);
                            columnNamesL.Add(words[i].Substring("Experiment ".Length));
                        }
                        else if (words[i].StartsWith("Intensity "))
                        {
                            intesityIdx.Add(i);
                        }
                    }
                    while ((line = sr.ReadLine()) != null)
                    {
                        words = line.Split('\t');
                        if (words[revIdx] == "+" || words[contIdx] == "+") continue;
                        sequencesL.Add(words[seqIdx]);
                        int[] peptideCounts = new int[columnNamesL.Count];
                        double[] peptideIntensities = new double[columnNamesL.Count];
                        for (int i = 0; i < columnNamesL.Count; ++i)
                        {
                            if (!int.TryParse(words[msmsIdx[i]], out peptideCounts[i])) peptideCounts[i] = 0;
                            if (!Parser.TryDouble(words[intesityIdx[i]], out peptideIntensities[i])) peptideIntensities[i] = 0;
                        }
                        msmsCountsL.Add(peptideCounts);
                        intensitiesL.Add(peptideIntensities);
                    }
                }
                cNames.Add(columnNamesL.ToArray());
                seqs.Add(sequencesL.ToArray());
                counts.Add(msmsCountsL.ToArray());
                ints.Add(intensitiesL.ToArray());
            }
            columnNames = cNames.ToArray();
            sequences = seqs.ToArray();
            msmsCounts = counts.ToArray();
            intensities = ints.ToArray();
        }
    }

    /// <summary>
    /// One peptide placed in a single gene, with all matching proteins and their amino-acid
    /// positions, its genomic coordinate, and MS/MS counts and intensities indexed by experiment
    /// column.
    /// </summary>
    public class SplicePeptideRecord
    {
        public string Sequence { get; }
        public string Gene { get; }
        public string[] Proteins { get; }
        public int[] ProteinPositions { get; }
        public GenomePeptideCoordinate GenomeCoordinate { get; }
        public int[] MsMsCount { get; }
        public double[] Intenisities { get; }

        public SplicePeptideRecord(string sequence, string gene, string[] proteins, int[] proteinPositions,
            GenomePeptideCoordinate genomeCoordinate, int[] msMsCount, double[] intenisities)
        {
            Sequence = sequence;
            Gene = gene;
            Proteins = proteins;
            ProteinPositions = proteinPositions;
            GenomeCoordinate = genomeCoordinate;
            MsMsCount = msMsCount;
            Intenisities = intenisities;
        }

        /// <summary>
        /// records has one slot per merged input, null where the peptide was absent, and ns gives
        /// each input's column count. Values are copied at running offsets, so absent inputs leave
        /// zeros. Gene, proteins and coordinate come from the first non-null record. At least one
        /// record must be non-null; Merge ensures this, since a slot array exists only once a
        /// record fills it.
        /// </summary>
        public static SplicePeptideRecord Join(SplicePeptideRecord[] records, int[] ns)
        {
            int n = ns.Sum();
            int[] msMsCount = new int[n];
            double[] intenisities = new double[n];
            int offset = 0;
            for (int i = 0; i < ns.Length; ++i)
            {
                if (records[i] != null)
                {
                    for (int j = 0; j < records[i].MsMsCount.Length; ++j)
                    {
                        msMsCount[offset + j] = records[i].MsMsCount[j];
                        intenisities[offset + j] = records[i].Intenisities[j];
                    }
                }
                offset += ns[i];
            }

            SplicePeptideRecord record = records.FirstOrDefault(r => r != null);

            return new SplicePeptideRecord(
                record.Sequence,
                record.Gene,
                record.Proteins,
                record.ProteinPositions,
                record.GenomeCoordinate,
                msMsCount,
                intenisities);
        }
    }
}
