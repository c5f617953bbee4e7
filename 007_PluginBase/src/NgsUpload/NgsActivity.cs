/*
 * Builds Perseus matrices from sequencing data. GeneExpression reads a GTF annotation into a
 * GenomeBioMap, counts each BAM file's reads onto its genes on worker threads, and writes one
 * column per file. SpliceEventExpression checks its inputs and hands over to
 * SpliceEventExpressionImpl. Both check their files first with CheckFiles, which stops at the
 * first problem. Each failure is reported by setting processInfo.ErrString and returning, and
 * GeneExpression only writes to mdata after every check and the counting have passed. The map is
 * the shared state: CountReads adds each file's counts to the genes under that file's index, and
 * those scores are then copied into the result.
 */
using System;
using System.IO;
using System.Linq;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.Ngs.Sam;

namespace PluginBase.NgsUpload
{
    using GenomeBioMap = global::Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap;

    /// <summary>
    /// The two experiments of the sequencing data upload. Problems with the input files are
    /// reported in processInfo.ErrString and leave the matrix empty.
    /// </summary>
    public static class NgsActivity
    {
        /// <summary>
        /// Transcripts with a transcript support level up to this are kept, that is all of them.
        /// </summary>
        private const int TslValue = 5;

        /// <summary>
        /// The mapping quality used when the given one is outside 0..255.
        /// </summary>
        private const int DefaultMapq = 13;

        /// <summary>
        /// Any value in 0..255 passes through and anything else falls back to DefaultMapq, e.g. -1
        /// or 300 give DefaultMapq while 20 gives 20. The range check is what keeps the byte cast
        /// from wrapping.
        /// </summary>
        public static byte GetMinMapq(int minMapq)
        {
            return (byte) (minMapq < 0 || minMapq > 255 ? DefaultMapq : minMapq);
        }

        /// <summary>
        /// One row per gene of the annotation and one main column per BAM file with the number of
        /// reads counted on the gene's exons or CDSs, with the gene's id, name, biotype, position,
        /// transcripts (or proteins) and their lengths as annotation columns.
        /// </summary>
        public static void GeneExpression(IMatrixData mdata, ProcessInfo processInfo, string[] bamFiles,
            StrandSpecificityEnum strand, int minMapq, bool includeUncertain, string gtfFile, FeatureEnum feature)
        {
            // CheckFiles has already set ErrString when it fails, so returning is enough here.
            if (!CheckFiles(processInfo, gtfFile, bamFiles, "BAM"))
                return;
            byte mapq = GetMinMapq(minMapq);
            processInfo.Status("Processing GTF file.");
            GenomeBioMap.GenomeBioMap map;
            try
            {
                // The GTF is streamed with a 64 KiB buffer, and the map is built while the stream
                // is still open, since the records are read lazily from it.
                using (var fs = new FileStream(gtfFile, FileMode.Open, FileAccess.Read, FileShare.Read, 1 << 16))
                {
                    map = new GenomeBioMap.GenomeBioMap(new Gtf().GetIEnumerable(fs), TslValue, false);
                }
            }
            catch (Exception e)
            {
                processInfo.ErrString = $"Cannot read gtf file {gtfFile}: {e.Message}";
                return;
            }
            // An annotation without genes would only give an empty matrix, so it is reported as an
            // error instead.
            if (map.Genes.Count == 0)
            {
                processInfo.ErrString = $"The gtf file {gtfFile} holds no genes.";
                return;
            }
            // The result is sized for one count per gene and BAM file before any counting starts.
            var result = new NgsGtfUploadResult(map, feature, bamFiles.Length);
            processInfo.Status("Counting reads.");
            try
            {
                // Each BAM file i gets its own CountReads call, which adds to the map's genes
                // under column index i, so no two files write the same column. The distributor is
                // registered with processInfo before it is started.
                var td = new ThreadDistributor(processInfo.Settings.Nthreads, bamFiles.Length,
                    i => CountReads(bamFiles[i], i, map, feature, strand, mapq, includeUncertain));
                processInfo.threadDistributors.Add(td);
                td.Start();
            }
            catch (Exception e)
            {
                // An exception from a worker can arrive wrapped, so the inner exception's message
                // is reported when there is one.
                processInfo.ErrString = "Cannot read BAM file: " + (e.InnerException ?? e).Message;
                return;
            }
            // For each gene, the first bamFiles.Length scores, one per file, are copied from the
            // map into that gene's row of the result.
            foreach (var geneId in result.GeneExpression.Keys.ToArray())
            {
                Array.Copy(map.Genes[geneId].Score, result.GeneExpression[geneId], bamFiles.Length);
            }
            processInfo.Status("Writing table.");
            var expr = result.ExpressionTable;
            // The expression table is converted element by element into a new double matrix of the
            // same shape.
            var vals = new double[expr.GetLength(0), expr.GetLength(1)];
            for (int i = 0; i < vals.GetLength(0); i++)
                for (int j = 0; j < vals.GetLength(1); j++)
                    vals[i, j] = expr[i, j];
            mdata.Name = "Gene expression matrix";
            mdata.Origin = "Gene expression matrix";
            mdata.Values.Set(vals);
            // Column names are the file names without extension, e.g. /data/s1.bam gives s1, and
            // each file gets an empty description.
            mdata.ColumnNames = bamFiles.Select(Path.GetFileNameWithoutExtension).ToList();
            mdata.ColumnDescriptions = bamFiles.Select(f => "").ToList();
            // Exon counting is reported per transcript and CDS counting per protein, which names
            // the last three columns, e.g. "Transcript ids" and "Min transcript length".
            string objects = feature == FeatureEnum.Exon ? "Transcript" : "Protein";
            mdata.AddStringColumn("Gene id", "", result.GeneExpression.Keys.ToArray());
            mdata.AddStringColumn("Gene name", "", result.GeneNameTable);
            mdata.AddCategoryColumn("Biotype", "", result.GeneBiotypeTable);
            mdata.AddCategoryColumn("Chromosome", "", result.GenePositionChrTable);
            mdata.AddCategoryColumn("Strand", "", result.GenePositionOrientTable);
            mdata.AddNumericColumn("Gene start", "", result.GenePositionStartTable);
            mdata.AddNumericColumn("Gene end", "", result.GenePositionEndTable);
            mdata.AddStringColumn(objects + " ids", "", result.ObjectNamesTable);
            mdata.AddNumericColumn("Min " + objects.ToLower() + " length", "", result.MinObjectLengthTable);
            mdata.AddNumericColumn("Max " + objects.ToLower() + " length", "", result.MaxObjectLengthTable);
        }

        /// <summary>
        /// Streams one BAM file and passes each alignment that clears the chromosome and
        /// mapping-quality filters to Add2Gene under column index. cnt and the three buffers are
        /// per-file state handed over by ref, so Add2Gene can update or replace them.
        /// </summary>
        private static void CountReads(string bamFile, int index, GenomeBioMap.GenomeBioMap map, FeatureEnum feature,
            StrandSpecificityEnum strand, byte minMapq, bool includeUncertain)
        {
            int[] excludeRefId = new int[50];
            int[] includeRefId = new int[50];
            bool[] isMapq255 = new bool[100];
            int cnt = 0;
            int lastRefId = -1;
            GenomeBioMap.Chromosome chr = null;
            using (var bam = new global::Utils.Parsing.Ngs.Bam(new global::Utils.Parsing.Bgzf.BgzfStream(
                new FileStream(bamFile, FileMode.Open, FileAccess.Read), System.IO.Compression.CompressionMode.Decompress,
                System.IO.Compression.CompressionLevel.Optimal, false, 1 << 16)))
            {
                foreach (var t in bam.GetAlignment(m => new Record2(m), false))
                {
                    // When the reference id changes, the chromosome is looked up by the reference
                    // name from the BAM header, and cnt restarts at 0.
                    if (lastRefId != t.SeqL.RefId)
                    {
                        lastRefId = t.SeqL.RefId;
                        cnt = 0;
                        map.Chromosomes.TryGetValue(bam.Head.Id2RefName[lastRefId], out chr);
                    }
                    // Reads are skipped while no annotated chromosome is current. A pair passes
                    // only if both mates reach minMapq. With no right mate, minMapq takes the
                    // right mate's place, so the left mate alone decides: e.g. a left Mapq of 10
                    // against a minMapq of 13 gives a minimum of 10 and the read is skipped.
                    if (chr == null || Math.Min(t.SeqL.Mapq, t.SeqR == null ? minMapq : t.SeqR.Mapq) < minMapq)
                        continue;
                    map.Add2Gene(t, feature, strand, chr, index, ref cnt, ref excludeRefId, ref includeRefId,
                        ref isMapq255, includeUncertain, GenomeBioMap.CountEnum.Gene);
                }
            }
        }

        /// <summary>
        /// The splicing events of protein-coding genes that both the reads and the peptides
        /// support, one row per event (see SpliceEventExpression).
        /// </summary>
        public static void SpliceEventExpression(IMatrixData mdata, ProcessInfo processInfo, string[] peptideFiles,
            string[] bamFiles, string genomeFasta, StrandSpecificityEnum strand, int minMapq, bool includeUncertain,
            string gtfFile)
        {
            // The FASTA and peptide check runs only when the GTF and BAM check passed, so only one
            // problem is reported.
            if (!CheckFiles(processInfo, gtfFile, bamFiles, "BAM") || !CheckFiles(processInfo, genomeFasta, peptideFiles, "peptide"))
                return;
            try
            {
                global::PluginBase.NgsUpload.SpliceEventExpression.SpliceEventExpressionImpl(peptideFiles, bamFiles, gtfFile, genomeFasta, strand,
                    includeUncertain, GetMinMapq(minMapq), TslValue, processInfo, mdata);
            }
            catch (Exception e)
            {
                // As with the BAM counting, the inner exception's message is preferred when the
                // exception is wrapped.
                processInfo.ErrString = "Isoform expression failed: " + (e.InnerException ?? e).Message;
            }
        }

        /// <summary>
        /// Checks the single file first, then that the list is non-empty, then each listed file in
        /// turn. The first failure sets ErrString and returns false. kind only names the list in
        /// the message.
        /// </summary>
        private static bool CheckFiles(ProcessInfo processInfo, string file, string[] files, string kind)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                processInfo.ErrString = $"File not found: '{file}'.";
                return false;
            }
            if (files == null || files.Length == 0)
            {
                processInfo.ErrString = $"Please specify {kind} files.";
                return false;
            }
            foreach (var f in files)
            {
                if (!File.Exists(f))
                {
                    processInfo.ErrString = $"File not found: '{f}'.";
                    return false;
                }
            }
            return true;
        }
    }
}
