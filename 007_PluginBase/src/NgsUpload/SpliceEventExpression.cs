/*
 * Builds a splicing expression matrix that sets RNA-seq read counts beside peptide evidence for
 * alternative splicing events. The GTF annotation is loaded first, then the genome FASTA is turned
 * into a binary copy or an existing one is reused. BAM reads are counted onto each gene's
 * splice-graph edges in parallel, one channel per BAM file, and peptide records mapped to genome
 * edges are read and merged. For each protein-coding gene, the transcript and protein splice
 * graphs become site graphs, their common two-path events are kept, and each path's reads and
 * peptides are summed from the edges it uses. Errors travel as strings, with string.Empty meaning
 * success.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using BaseLib.Param;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using Utils.Parsing.FastA;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.Ngs.Sam;

namespace PluginBase.NgsUpload
{
    using Utils = global::Utils;
    using GenomeBioMap = global::Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap;

    /// <summary>
    /// Has no fields, so all state passes through parameters and out values; the one object written
    /// from several threads is the GTF map handed to the BAM workers.
    /// </summary>
    public static class SpliceEventExpression
    {
        /// <summary>
        /// Runs the pipeline through the overload with out values, then sorts and numbers the
        /// records and fills mdata; on error only processInfo.ErrString is set and mdata is left
        /// untouched.
        /// </summary>
        public static void SpliceEventExpressionImpl(string[] proteomicsFiles, string[] genomicsFiles, string genomeGtfFile,
            string genomeFastaFile, StrandSpecificityEnum specificity, bool includeUncertainRead,
            byte minMapq, int tslValue, ProcessInfo processInfo, IMatrixData mdata
        )
        {
            // A failed GTF or BAM load is reported, and no table is written.
            SpliceEventExpressionImpl(proteomicsFiles, genomicsFiles, genomeGtfFile, genomeFastaFile, specificity,includeUncertainRead,minMapq, tslValue, processInfo, out var records,
                out var genomicsColumnNames, out var proteomicsColumnNames, out var error);
            if (error != string.Empty)
            {
                processInfo.ErrString = error;
                return;
            }

            // Sorting uses the records' own comparison, and it runs before numbering, so an id
            // reflects the sorted position.
            Array.Sort(records);

            // Ids come from the position in the whole sorted array, so invalid records leave gaps:
            // if the second record is invalid, the valid ones read s1, s3, s4. Invalid records
            // keep whatever Id they already had, and they are still written to the table.
            for (int i = 0; i < records.Length; i++)
            {
                if (records[i].IsValid())
                {
                    records[i].Id = string.Format("s{0}", i + 1);
                }
            }

            WriteOutputTable(mdata, records, genomicsColumnNames, proteomicsColumnNames , processInfo);
        }

        /// <summary>
        /// Lays out the matrix as one pair of columns per genomics file, then one pair per
        /// proteomics experiment. Example with genomics A, B and proteomics P: columns 0–3 are
        /// A.Path1, A.Path2, B.Path1, B.Path2 and columns 4–5 are P.Path1, P.Path2. Annotation, CDS
        /// read count and peptide columns are added after that.
        /// </summary>
        private static void WriteOutputTable(IMatrixData mdata, SpliceEventTableRecord[] records,
            string[] genomicsColumnNames, string[] proteomicsColumnNames, ProcessInfo processInfo)
        {

            processInfo.Status("Writing table.");

            mdata.Name = "Splicing expression matrix";
            mdata.Origin = "Splicing expression matrix";

            int numColumnNames = genomicsColumnNames.Length * 2 + proteomicsColumnNames.Length * 2;
            string[] cols = new string[genomicsColumnNames.Length * 2 + proteomicsColumnNames.Length * 2];

            for (int i = 0; i < genomicsColumnNames.Length; i++)
            {
                // Internal paths are numbered 0 and 1 but the labels say Path1 and Path2, so
                // Path0Reads goes under ".Path1" and Path1Reads under ".Path2".
                cols[2 * i] = "Genomics." + genomicsColumnNames[i] + ".Path1";
                cols[2 * i + 1] = "Genomics." + genomicsColumnNames[i] + ".Path2";
            }

            for (int i = 0; i < proteomicsColumnNames.Length; i++)
            {
                // Proteomics pairs start after all 2·G genomics columns; with G = 2 and i = 0 the
                // index is 4.
                var index = 2 * (genomicsColumnNames.Length + i);
                cols[index] = "Proteomics." + proteomicsColumnNames[i] + ".Path1";
                cols[index + 1] = "Proteomics." + proteomicsColumnNames[i] + ".Path2";
            }


            mdata.ColumnNames = cols.ToList();

            double[,] vals = new double[records.Length, numColumnNames];

            for (int i = 0; i < records.Length; i++)
            {
                int k = 0;
                for (; k < genomicsColumnNames.Length; k++)
                {
                    // Every record reaching this table has all its TranscriptomicsRecords filled,
                    // because DetectingSplicingEvents only adds a record after filling them.
                    vals[i, 2 * k] = records[i].TranscriptomicsRecords[k].Path0Reads;
                    vals[i, 2 * k + 1] = records[i].TranscriptomicsRecords[k].Path1Reads;
                }

                for (int j = 0; j < proteomicsColumnNames.Length; j++)
                {
                    double count0 = 0;
                    double count1 = 0;
                    // A proteomics cell holds the sum of MS/MS counts over the distinct peptides
                    // of that path; peptides with a zero count for this experiment were never
                    // stored.
                    foreach (ProteomicsRecordPeptide prp in  records[i].ProteomicsRecords[j].Path0Peptides.Values)
                    {
                        count0 += prp.MsmsCountPeptide;
                    }
                    foreach (ProteomicsRecordPeptide prp in records[i].ProteomicsRecords[j].Path1Peptides.Values)
                    {
                        count1 += prp.MsmsCountPeptide;
                    }

                    vals[i, 2 * (j + genomicsColumnNames.Length)] = count0;
                    vals[i, 2 * (j + genomicsColumnNames.Length) + 1] = count1;
                }
            }

            mdata.Values.Set(vals);

            // One array per annotation column, each indexed like the rows of vals; the category
            // columns need one string array per row.
            string[] ids = new string[records.Length];
            string[][] chr = new string[records.Length][];
            string[] ensg = new string[records.Length];
            string[] gname = new string[records.Length];
            double[] pl = new double[records.Length];
            double[] pr = new double[records.Length];
            string[][] dim = new string[records.Length][];
            string[] code = new string[records.Length];
            string[][] type = new string[records.Length][];
            string[] tpath1 = new string[records.Length];
            string[] tpath2 = new string[records.Length];
            string[] ppath1 = new string[records.Length];
            string[] ppath2 = new string[records.Length];

            for (int i = 0; i < records.Length; i++)
            {
                ids[i] = records[i].Id;
                chr[i] = new[] { records[i].Chr };
                ensg[i] = records[i].Ensg;
                gname[i] = records[i].GeneName;
                pl[i] = records[i].PosLeft;
                pr[i] = records[i].PosRight;
                // Dimension and type are written as categories so rows can be grouped on them;
                // code and positions stay free text.
                dim[i] = new[] { records[i].Description.D.ToString() };
                code[i] = records[i].Description.Code;

                type[i] = new[] { records[i].Description.Type.ToString() };
                // Transcripts[0] and Transcripts[1] hold the transcript ids whose partition bit is
                // set on each of the two site paths, joined with ";".
                tpath1[i] = string.Join(";", records[i].Description.Transcripts[0]);
                tpath2[i] = string.Join(";", records[i].Description.Transcripts[1]);

                // The positions columns hold the string form of each SitePath.
                ppath1[i] = $"{records[i].Description.Paths[0]}";
                ppath2[i] = $"{records[i].Description.Paths[1]}";
            }

            mdata.AddStringColumn("Splicing Event id", "", ids);
            mdata.AddCategoryColumn("Chromosome", "", chr);
            mdata.AddStringColumn("Gene id", "", ensg);
            mdata.AddStringColumn("Gene name", "", gname);
            mdata.AddNumericColumn("Event start position", "", pl);
            mdata.AddNumericColumn("Event end position", "", pr);
            mdata.AddCategoryColumn("Event dimension", "", dim);
            mdata.AddStringColumn("Event code", "", code);
            mdata.AddCategoryColumn("Event type", "", type);
            mdata.AddStringColumn("Transcripts Path1", "", tpath1);
            mdata.AddStringColumn("Transcripts Path2", "", tpath2);
            mdata.AddStringColumn("Positions Path1", "", ppath1);
            mdata.AddStringColumn("Positions Path2", "", ppath2);


            // One CDS read count column per genomics file, taken from the gene's full coverage in
            // the matching channel, so every event of the same gene shows the same values.
            for (int i = 0; i < genomicsColumnNames.Length; i++)
            {
                double[] cidxrc = new double[records.Length];
                for (int j = 0; j < records.Length; j++)
                {
                    // CdsReadCount is one array per gene, shared by every record of that gene.
                    cidxrc[j] = records[j].CdsReadCount[i];
                }
                mdata.AddNumericColumn("Cds read count." + genomicsColumnNames[i], "", cidxrc);

            }

            // Peptide sequences are listed in the dictionary's enumeration order, with one
            // Path1/Path2 column pair per proteomics experiment.
            for (int i = 0; i < proteomicsColumnNames.Length; i++)
            {
                string[] path0 = new string[records.Length];
                string[] path1 = new string[records.Length];
                for (int j = 0; j < records.Length; j++)
                {
                    var path0l = new System.Collections.Generic.List<string>();
                    foreach (System.Collections.Generic.KeyValuePair < string, ProteomicsRecordPeptide > kv in records[j].ProteomicsRecords[i].Path0Peptides)
                    {
                        path0l.Add(kv.Value.Peptide);
                    }
                    path0[j] = string.Join(";", path0l);

                    var path1l = new System.Collections.Generic.List<string>();
                    foreach (ProteomicsRecordPeptide kv in records[j].ProteomicsRecords[i].Path1Peptides.Values)
                    {
                        path1l.Add(kv.Peptide);
                    }
                    path1[j] = string.Join(";", path1l);
                }

                mdata.AddStringColumn("Peptides." + proteomicsColumnNames[i] + ".Path1", "", path0);
                mdata.AddStringColumn("Peptides." + proteomicsColumnNames[i] + ".Path2", "", path1);
            }
            // Clears the status text once the table is complete.
            processInfo.Status("");
        }





        /// <summary>
        /// Runs the whole pipeline in order: GTF, FASTA binary, BAM counting, proteomics reading,
        /// then event detection. BAM counting has to finish writing edge scores into genomeGtfMap
        /// before DetectingSplicingEvents reads them. Only a GTF failure stops early, with all
        /// outputs null.
        /// </summary>
        public static void SpliceEventExpressionImpl(string[] proteomicsFiles, string[] genomicsFiles, string genomeGtfFile,
            string genomeFastaFile, StrandSpecificityEnum specificity, bool includeUncertainRead,
            byte minMapq, int tslValue, ProcessInfo processInfo, 
            out SpliceEventTableRecord[] records, out string[] genomicsColumnNames,
            out string[] proteomicsColumnNames, out string error)
        {

            processInfo.Status("Processing GTF file.");
            // One score channel is set up per genomics file; later code indexes edge scores by
            // file position.
            LoadGtf(genomeGtfFile, tslValue, genomicsFiles.Length, out var genomeGtfMap, out error);
            if (error != string.Empty)
            {
                records = null;
                genomicsColumnNames = proteomicsColumnNames = null;
                return;
            }

            processInfo.Status("Processing Fasta file.");

            // The binary cache sits next to the FASTA file, and only its existence is checked, so
            // an existing ".bin" is reused as is.
            string bin = genomeFastaFile + ".bin";
            if (!File.Exists(bin))
            {
                using (var f = new StreamReader(new FileStream(genomeFastaFile, FileMode.Open, FileAccess.Read)))
                using (var b = new BinaryWriter(new FileStream(bin, FileMode.Create, FileAccess.Write)))
                {
                    FastaBinary.FastaBinaryMaker(f, b, Utils.Parsing.Dna.Set.DnaN);
                }
            }


            processInfo.Status("Processing Genomics expression.");

            // The error from this step is not checked here; it is returned to the caller, which
            // checks it only after proteomics reading and event detection have run.
            NgsSplicingExpressionProcessing(genomicsFiles, genomeGtfMap, specificity, includeUncertainRead, minMapq, processInfo.threadDistributors,
                processInfo.NumThreads, out error);

            processInfo.Status("Processing Proteomics expression.");

            var edge2proteomics = new System.Collections.Generic.Dictionary<Edge, System.Collections.Generic.HashSet<SplicePeptideRecord>>();

            SplicePeptideRecords splicePeptideRecords;
            using (var b = new BinaryReader(new FileStream(bin, FileMode.Open, FileAccess.Read)))
            {
                var fastaBinary = new FastaBinary(b);

                // Peptide records are read per proteomics file against the genome and GTF map,
                // then merged into one set whose ExperimentColumnNames give the proteomics
                // channels.
                var splicePeptideRecordsPerFile = SplicePeptideRecords.Read(proteomicsFiles, fastaBinary, genomeGtfMap);
                splicePeptideRecords = SplicePeptideRecords.Merge(splicePeptideRecordsPerFile);
            }

            processInfo.Status("Detecting Splicing Events.");
            // Reads the edge scores that the BAM workers have written into genomeGtfMap.
            records = DetectingSplicingEvents(splicePeptideRecords, genomeGtfMap, genomicsFiles);
            


            // Genomics column names are the BAM file names without their extension, so two files
            // with the same base name give the same name.
            genomicsColumnNames = new string[genomicsFiles.Length];
            for (int i = 0; i < genomicsFiles.Length; i++)
            {
                genomicsColumnNames[i] = Path.GetFileNameWithoutExtension(genomicsFiles[i]);
            }

            proteomicsColumnNames = splicePeptideRecords.ExperimentColumnNames;

        }

        /// <summary>
        /// Turns gene splice graphs into table records: finds events common to the transcript and
        /// protein site graphs, keeps two-path events, and attaches read counts and peptides for
        /// each path. Genes that are not protein-coding, or that have no protein splice graph, are
        /// skipped.
        /// </summary>
        private static SpliceEventTableRecord[] DetectingSplicingEvents(SplicePeptideRecords splicePeptideRecords,
            GenomeBioMap.GenomeBioMap genomeGtfMap, string[] genomicsFiles)

        {
            var edge2Peptides = new System.Collections.Generic.Dictionary<Edge, System.Collections.Generic.List<SplicePeptideRecord>>();


            // Builds an index from each genome edge to the peptides that cover it; a peptide
            // spanning several edges shows up in several lists.
            foreach (SplicePeptideRecord spr in splicePeptideRecords.Records)
            {
                foreach (Edge e in spr.GenomeCoordinate.Edges)
                {
                    if (!edge2Peptides.ContainsKey(e))
                    {
                        edge2Peptides[e] = new System.Collections.Generic.List<SplicePeptideRecord>();
                    }
                    edge2Peptides[e].Add(spr);
                }
            }

            System.Collections.Generic.List<SpliceEventTableRecord> records = new System.Collections.Generic.List<SpliceEventTableRecord>();
            foreach (var gene in genomeGtfMap.Genes.Values)
            {
                if (gene.BioType != Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes.BioTypeEnum.ProteinCoding || gene.ProteinSpliceGraph == null)
                {
                    continue;
                }

                int[] cdsReadCount = new int[genomicsFiles.Length];

                for (int i = 0; i < genomicsFiles.Length; i++)
                {
                    // Full coverage is cast to int, so any fraction is dropped.
                    cdsReadCount[i] = (int) gene.ProteinSpliceGraph.GetFullCoverage(i);
                }

                // Each site map records, for a left site and a right site, the original graph edge
                // between them; the counts below are read through it.
                var transcriptGraphSite = Transform(gene.TranscriptSpliceGraph, out var transcriptSite2Edge);
                var proteinGraphSite = Transform(gene.ProteinSpliceGraph, out var proteinSite2Edge);

                transcriptGraphSite.FindAlternativeSpliceEvents(false);
                proteinGraphSite.FindAlternativeSpliceEvents(false);

                // A null intersection means the gene has no common events and is skipped.
                var pe = Utils.Ngs.SiteGraph.SiteSpliceGraph.Intersect(transcriptGraphSite.AlternativeSpliceEvents, proteinGraphSite.AlternativeSpliceEvents);
                if (pe == null)
                {
                    continue;
                }
                foreach (var v in pe)
                {
                    var eJunction = v.Item2;
                    // Only events of dimension 2 are kept, which matches the two-path requirement
                    // in GetCount.
                    if (eJunction.D != 2)
                    {
                        continue;
                    }

                    SpliceEventTableRecord r = new SpliceEventTableRecord
                    {
                        Chr = gene.Chr,
                        PosLeft = eJunction.GetLeftPosition,
                        PosRight = eJunction.GetRightPosition,
                        Ensg = gene.Id,
                        GeneName = gene.Name,
                        CdsReadCount = cdsReadCount,
                        Description = new SpliceEventDescription
                        {
                            D = eJunction.D,
                            Code = eJunction.Code,
                            Transcripts = GetTranscripts(eJunction.SitePaths, gene),
                            Type = eJunction.Type,
                            Paths = eJunction.SitePaths
                        },
                        TranscriptomicsRecords = new TranscriptomicsRecord[genomicsFiles.Length],
                        ProteomicsRecords = new ProteomicsRecord[splicePeptideRecords.ExperimentColumnNames.Length]
                    };


                    // Read counts come from the protein graph's site-to-edge map. A null result
                    // means the junction does not have exactly two paths, and no record is added.
                    var transcriptCounts = GetCount(eJunction, proteinSite2Edge, genomicsFiles.Length);

                    if (transcriptCounts == null)
                        continue;

                    for (int i = 0; i < genomicsFiles.Length; i++)
                    {
                        r.TranscriptomicsRecords[i] = new TranscriptomicsRecord
                        {
                            Path0Reads = transcriptCounts[0, i],
                            Path1Reads = transcriptCounts[1, i],
                        };
                    }

                    // This cannot return null here: it applies the same two-path test that was
                    // just passed above.
                    var proteomicsCounts = GetCount(eJunction, proteinSite2Edge, edge2Peptides);
                    for (int i = 0; i < splicePeptideRecords.ExperimentColumnNames.Length; i++)
                    {
                        r.ProteomicsRecords[i] = new ProteomicsRecord();

                        foreach (var spr in proteomicsCounts.Item1)
                        {
                            // A peptide with no MS/MS spectra in experiment i is left out of that
                            // experiment only.
                            if (spr.MsMsCount[i] == 0)
                                continue;

                            // The same sequence can arrive several times through different edges
                            // of one path; only the first is kept, so its count is not added
                            // twice.
                            if (r.ProteomicsRecords[i].Path0Peptides.ContainsKey(spr.Sequence))
                                continue;

                            r.ProteomicsRecords[i].Path0Peptides.Add(spr.Sequence,
                                new ProteomicsRecordPeptide()
                                {
                                    Peptide = spr.Sequence,
                                    MsmsCountPeptide = spr.MsMsCount[i],
                                    IntensityPeptide = spr.Intenisities[i]
                                });
                        }

                        foreach (var spr in proteomicsCounts.Item2)
                        {
                            if (spr.MsMsCount[i] == 0)
                                continue;

                            if (r.ProteomicsRecords[i].Path1Peptides.ContainsKey(spr.Sequence))
                                continue;

                            r.ProteomicsRecords[i].Path1Peptides.Add(spr.Sequence,
                                new ProteomicsRecordPeptide()
                                {
                                    Peptide = spr.Sequence,
                                    MsmsCountPeptide = spr.MsMsCount[i],
                                    IntensityPeptide = spr.Intenisities[i]
                                });
                        }
                    }
                    records.Add(r);
                }

            }

            return records.ToArray();

        }

        /// <summary>
        /// Sums read scores along each of an event's two paths, per channel. The result is [path,
        /// channel]: row 0 is path 0 and row 1 is path 1, with n columns. It returns null unless
        /// the junction has exactly two paths.
        /// </summary>
        public static int[,] GetCount(Utils.Ngs.SiteGraph.AlternativeSpliceEvent e, System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge >> counts, int n)
        {
            // GetJunction gives, for each path, the pairs of left and right sites it connects;
            // each pair is looked up in counts to find the original edge.
            var junction = Utils.Ngs.SiteGraph.AlternativeSpliceEventEnumUtils.GetJunction(e.SitePaths);

            if (junction.Length != 2)
            {
                return null;
            }

            int[,] transcriptCounts = new int[2, n];

            var edges = new System.Collections.Generic.List<Edge>[junction.Length];
            for (int ithPath = 0; ithPath < junction.Length; ithPath++)
            {
                edges[ithPath] = new System.Collections.Generic.List<Edge>();
                foreach (var lr in junction[ithPath])
                {
                    // Site pairs with no matching edge are skipped, so a path with no known edges
                    // sums to zero.
                    if (counts.ContainsKey(lr.Key) && counts[lr.Key].ContainsKey(lr.Value))
                    {
                        edges[ithPath].Add(counts[lr.Key][lr.Value]);
                    }
                }
            }

            // Example with n = 2: if path 0 uses edges scoring {3, 1} and {2, 0}, row 0 becomes
            // {5, 1}.
            for (int i = 0; i < transcriptCounts.GetLength(0); i++)
            {
                for (int j = 0; j < transcriptCounts.GetLength(1); j++)
                {
                    // The result is the sum of the scores of all edges found on the path.
                    for (int k = 0; k < edges[i].Count; k++)
                    {
                        transcriptCounts[i, j] += edges[i][k].Score[j];
                    }
                    
                }
            }
            return transcriptCounts;
        }

        /// <summary>
        /// Finds the edges of each of the event's two paths the same way as the read-count
        /// overload, then gathers every peptide on those edges. Item1 holds path 0 and Item2 holds
        /// path 1. Duplicates are kept; the caller removes them by sequence. It returns null unless
        /// there are exactly two paths.
        /// </summary>
        public static Tuple<SplicePeptideRecord[], SplicePeptideRecord[]> GetCount(Utils.Ngs.SiteGraph.AlternativeSpliceEvent e, System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge>> counts,
            System.Collections.Generic.Dictionary<Edge, System.Collections.Generic.List<SplicePeptideRecord>> edge2Peptides)
        {
            var junction = Utils.Ngs.SiteGraph.AlternativeSpliceEventEnumUtils.GetJunction(e.SitePaths);

            if (junction.Length != 2)
            {
                return null;
            }

            var edges = new System.Collections.Generic.List<Edge>[junction.Length];

            for (int ithPath = 0; ithPath < junction.Length; ithPath++)
            {
                edges[ithPath] = new System.Collections.Generic.List<Edge>();
                foreach (var lr in junction[ithPath])
                {
                    if (counts.ContainsKey(lr.Key) && counts[lr.Key].ContainsKey(lr.Value))
                    {
                        edges[ithPath].Add(counts[lr.Key][lr.Value]);
                    }
                }
            }

            var proteomicsRecords =
                new Tuple<System.Collections.Generic.List<SplicePeptideRecord>, System.Collections.Generic.List<SplicePeptideRecord>>(
                    new System.Collections.Generic.List<SplicePeptideRecord>(),
                    new System.Collections.Generic.List<SplicePeptideRecord>());


            foreach (Edge eg in edges[0])
            {
                if (edge2Peptides.ContainsKey(eg))
                {
                    foreach (var spr in edge2Peptides[eg])
                    {
                        proteomicsRecords.Item1.Add(spr);
                    }
                }
            }

            foreach (Edge eg in edges[1])
            {
                if (edge2Peptides.ContainsKey(eg))
                {
                    foreach (var spr in edge2Peptides[eg])
                    {
                        proteomicsRecords.Item2.Add(spr);
                    }
                }
            }

            return new Tuple<SplicePeptideRecord[], SplicePeptideRecord[]>(proteomicsRecords.Item1.ToArray(),
                proteomicsRecords.Item2.ToArray());
        }


        /// <summary>
        /// Maps each path's partition bits to the gene's transcript ids by position. For example,
        /// Partition {true, false, true} gives TranscriptIds[0] and TranscriptIds[2].
        /// </summary>
        public static string[][] GetTranscripts(Utils.Ngs.SiteGraph.SitePath[] paths, GenomeBioMap.Gene g)
        {
            System.Collections.Generic.List<string[]> l = new System.Collections.Generic.List<string[]>();

            for (int i = 0; i < paths.Length; i++)
            {
                var pi = paths[i];

                System.Collections.Generic.List<string> si = new System.Collections.Generic.List<string>();

                for (int j = 0; j < pi.Partition.Length; j++)
                {
                    if (pi.Partition[j])
                    {
                        si.Add(g.TranscriptIds[j]);
                    }
                }

                l.Add(si.ToArray());
            }
            return l.ToArray();
        }

        /// <summary>
        /// Converts a node-based splice graph into a site graph. Each node boundary becomes a site
        /// carrying the set of transcripts that enter or leave there. sites2Edge maps each left
        /// site and right site to the original edge, so event paths can be traced back to scored
        /// edges. Coordinates are negated on the reverse strand so that sites still run in
        /// increasing order.
        /// </summary>
        static Utils.Ngs.SiteGraph.SiteSpliceGraph Transform(Utils.Parsing.GenomeRange.FeatureFormat.SpliceGraph sg, out System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge>> sites2Edge)
        {

            sites2Edge = new System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge>>();
            System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge> edges = new System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge>();

            Utils.Ngs.SiteGraph.Site mergedSite;

            // The columns of Topology are transcripts: Topology[i, j] is true when node i belongs
            // to transcript j.
            var n = sg.Topology.GetLength(1);
            var ms = new bool[n];

            System.Collections.Generic.List<Utils.Ngs.SiteGraph.Site> allSites= new System.Collections.Generic.List<Utils.Ngs.SiteGraph.Site>();

            System.Collections.Generic.Dictionary<int, Utils.Ngs.SiteGraph.Site> ir2Site = new System.Collections.Generic.Dictionary<int, Utils.Ngs.SiteGraph.Site>();

            // Any Orient value other than true takes the reverse branch below.
            if (sg.Orient == true)
            {

                for (int i = 0; i < sg.Nodes.Length; i++)
                {


                    // A node is merged with a neighbour when they touch end to start with no gap
                    // between them.
                    var mergedPre = i != 0 && sg.Nodes[i - 1].End == sg.Nodes[i].Start;
                    var mergedPos = i != (sg.Nodes.Length - 1) && sg.Nodes[i].End == sg.Nodes[i + 1].Start;

                    var index = (int)sg.Nodes[i].Start;

                    // A merged node gets no start site of its own: its start coordinate is the
                    // previous node's end site, and adding it again would make Dictionary.Add
                    // throw on the repeated key.
                    if (!mergedPre)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            ms[j] = sg.Topology[i, j];
                        }

                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.SemiBeginning,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );

                        ir2Site.Add(index, mergedSite);

                        allSites.Add(mergedSite);
                    }


                    var changeLeft = false;
                    var changeRight = false;

                    index = (int) sg.Nodes[i].End;

                    // At a node's end, for each transcript: d1 means it is absent from this node
                    // but present in the touching next node, so it enters here; d2 means it is in
                    // this node and either there is no touching next node or it is absent from it,
                    // so it leaves here. Transcripts in both nodes pass straight through and are
                    // left out of the mask.
                    for (int j = 0; j < n; j++)
                    {
                        var d1 = mergedPos
                            && ((!sg.Topology[i, j] && sg.Topology[i + 1, j]));

                        var d2 = (!mergedPos && sg.Topology[i, j])
                                 ||
                                 (mergedPos && sg.Topology[i, j] && !sg.Topology[i + 1, j]);


                        changeLeft |= d1;

                        changeRight |= d2;

                        ms[j] = (d1 || d2);

                    }

                    // Only entering transcripts give SemiBeginning and only leaving ones give
                    // SemiEnd. Both together, or neither (every transcript passes through), give
                    // DoubleJunction.
                    if (changeLeft && !changeRight)
                    {
                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.SemiBeginning,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );
                    }
                    else if (!changeLeft && changeRight)
                    {
                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.SemiEnd,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );
                    }
                    else
                    {
                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.DoubleJunction,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );
                    }

                    ir2Site.Add(index, mergedSite);
                    allSites.Add(mergedSite);
                }


                // On the forward strand an edge runs from the end site of NodeFrom to the start
                // site of NodeTo. If NodeTo is merged with its predecessor, that start coordinate
                // resolves to the predecessor's end site.
                foreach (var e in sg.Edges)
                {
                    Utils.Ngs.SiteGraph.Site theLeft = ir2Site[(int) sg.Nodes[e.NodeFrom].End],
                        theRight = ir2Site[(int) sg.Nodes[e.NodeTo].Start];

                    if (!sites2Edge.TryGetValue(theLeft, out edges))
                    {
                        edges = new System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge>();
                        sites2Edge.Add(theLeft, edges);
                    }


                    // Dictionary.Add throws if two edges join the same pair of sites.
                    edges.Add(theRight, e);

                }
            }
            else
            {
                // Mirror of the forward branch: nodes are walked from last to first, and a node's
                // start site is at -End while its end site is at -Start. For example, a node
                // spanning 100–200 gives a start site at -200 and an end site at -100. The roles
                // of mergedPre and mergedPos swap.
                for (int i = sg.Nodes.Length - 1; i >= 0; i--)
                {

                    var mergedPre = i != 0 && sg.Nodes[i - 1].End == sg.Nodes[i].Start;
                    var mergedPos = i != (sg.Nodes.Length - 1) && sg.Nodes[i].End == sg.Nodes[i + 1].Start;


                    var index = -(int)sg.Nodes[i].End;

                    if (!mergedPos)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            ms[j] = sg.Topology[i, j];
                        }

                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.SemiBeginning,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );

                        ir2Site.Add(index, mergedSite);

                        allSites.Add(mergedSite);
                    }


                    var changeLeft = false;
                    var changeRight = false;

                    index = -(int)sg.Nodes[i].Start;

                    for (int j = 0; j < n; j++)
                    {
                        // Here the "next" node is i - 1, because the walk runs backwards.
                        var d1 = mergedPre
                            && ((!sg.Topology[i, j] && sg.Topology[i - 1, j]));

                        var d2 = (!mergedPre && sg.Topology[i, j])
                                 ||
                                 (mergedPre && sg.Topology[i, j] && !sg.Topology[i - 1, j]);


                        changeLeft |= d1;

                        changeRight |= d2;

                        ms[j] = (d1 || d2);

                    }

                    if (changeLeft && !changeRight)
                    {
                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.SemiBeginning,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );
                    }
                    else if (!changeLeft && changeRight)
                    {
                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.SemiEnd,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );
                    }
                    else
                    {
                        mergedSite = new Utils.Ngs.SiteGraph.Site(
                            index,
                            Utils.Ngs.SiteGraph.SiteType.DoubleJunction,
                            new Utils.Ngs.SiteGraph.BitArrayM(ms)
                        );
                    }

                    ir2Site.Add(index, mergedSite);
                    allSites.Add(mergedSite);
                }


                foreach (var e in sg.Edges)
                {
                    // On the reverse strand an edge goes from the site at -Start of NodeFrom to
                    // the site at -End of NodeTo.
                    Utils.Ngs.SiteGraph.Site theLeft = ir2Site[-(int)sg.Nodes[e.NodeFrom].Start],
                        theRight = ir2Site[-(int)sg.Nodes[e.NodeTo].End];

                    if (!sites2Edge.TryGetValue(theLeft, out edges))
                    {
                        edges = new System.Collections.Generic.Dictionary<Utils.Ngs.SiteGraph.Site, Edge>();
                        sites2Edge.Add(theLeft, edges);
                    }


                    edges.Add(theRight, e);

                }
            }

            return new Utils.Ngs.SiteGraph.SiteSpliceGraph(allSites.ToArray());
        }

        /// <summary>
        /// Opens every BAM, counts reads onto the GTF map with one task per file, then closes the
        /// files. If opening fails, nothing is counted. Otherwise the reported error is whatever
        /// closing the files produced.
        /// </summary>
        public static void NgsSplicingExpressionProcessing(string[] genomicsFiles, GenomeBioMap.GenomeBioMap genomeGtfMap,
            StrandSpecificityEnum specificity, bool includeUncertainRead,
            byte minMapq, System.Collections.Generic.List<ThreadDistributor> threadDistributor, int numThreads, out string error)
        {

            LoadBam(genomicsFiles, out Utils.Parsing.Ngs.Bam[] genomicsBamHandles, out error);

            if (error != string.Empty)
                return;

            // Task i reads BAM i and writes into channel i of the edge scores, so file order must
            // match the channel order set up in LoadGtf.
            var hh = new ThreadDistributor(numThreads, genomicsBamHandles.Length,
                (int i) => NgsSplicingExpressionProcessingImpl(i,
                    genomicsBamHandles[i], genomeGtfMap, specificity,
                    includeUncertainRead, minMapq));

            // The distributor is added to processInfo's list before it is started.
            threadDistributor.Add(hh);
            hh.Start();


            // Closing runs after Start returns, and it replaces the error value.
            UnloadBam(genomicsFiles, genomicsBamHandles, out error);
        }

        /// <summary>
        /// Streams the alignments of one BAM and adds each one that passes the filters to the
        /// matching gene in channel index. The reference-id buffers and the counter are local to
        /// this call, so each worker has its own.
        /// </summary>
        private static void NgsSplicingExpressionProcessingImpl(int index, Utils.Parsing.Ngs.Bam bamHandle, GenomeBioMap.GenomeBioMap genomeGtfMap,
            StrandSpecificityEnum specificity, bool includeUncertainRead, byte minMapq)
        {
            int[] excludeRefId = new int[50];
            int[] includeRefId = new int[50];
            bool[] isMapq255 = new bool[100];


            int cnt = 0;
            int lastRefId = -1;
            
            Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap.Chromosome chr = null;
           
            foreach (var t in bamHandle.GetAlignment(T => new Record2(T), false))
            {
                // Alignments arrive grouped by reference. When the reference changes, the counter
                // resets and the chromosome is looked up by reference name. References missing
                // from the GTF leave chr null, and their alignments are skipped.
                if (lastRefId != t.SeqL.RefId)
                {
                    lastRefId = t.SeqL.RefId;
                    cnt = 0;
                    genomeGtfMap.Chromosomes.TryGetValue(bamHandle.Head.Id2RefName[lastRefId], out chr);
                }
                

                // A pair passes only if both mates reach minMapq. With minMapq 10, mates at 30 and
                // 5 are skipped; a single mate at 12 is compared with min(12, 10) = 10 and kept.
                if (chr == null || Math.Min(t.SeqL.Mapq, t.SeqR == null ? minMapq : t.SeqR.Mapq) < minMapq)
                    continue;

                // Add2Gene writes into channel index of the matching gene's splice-graph scores.
                genomeGtfMap.Add2Gene(t, FeatureEnum.Splicing, specificity,chr, index, ref cnt, 
                    ref excludeRefId, ref includeRefId, ref isMapq255, includeUncertainRead,
                    GenomeBioMap.CountEnum.Gene);
            }
        }

        /// <summary>
        /// Parses the GTF into a GenomeBioMap and gives every gene one score slot per channel. Any
        /// exception while opening or parsing becomes an error string with a null map. On success
        /// the error is string.Empty, which is the value callers compare against.
        /// </summary>
        public static void LoadGtf(string genomeGtfFile, int tslValue, int nChannels,
            out GenomeBioMap.GenomeBioMap genomeGtfMap, out string error)
        {

            try
            {
                // Opens read-only, allows other readers, and uses a 64 KiB buffer.
                using (var fileStream1 = new FileStream(genomeGtfFile, FileMode.Open, FileAccess.Read, FileShare.Read, 1 << 16))
                {
                    genomeGtfMap = new GenomeBioMap.GenomeBioMap(new Gtf().GetIEnumerable(fileStream1), tslValue, true);
                }
            }
            catch (Exception e)
            {
                genomeGtfMap = null;
                error = $"Cannot open gtf `{genomeGtfFile}` file: {e}";
                return;
            }

            // This must run before any BAM counting, because Add2Gene and GetCount index edge
            // scores by channel.
            foreach (var gene in genomeGtfMap.Genes)
            {
                gene.Value.InitSpliceGraphScores(nChannels, FeatureEnum.Splicing);
            }

            error = String.Empty;
        }

        /// <summary>
        /// Opens each BAM through a BGZF decompressing stream. Any failure, including a missing
        /// file, is recorded by index. If any file fails, the handles that did open are disposed
        /// and the error lists the failed paths joined with ";". On success the error is
        /// string.Empty.
        /// </summary>
        private static void LoadBam(string[] genomicsFiles, out Utils.Parsing.Ngs.Bam[] genomicsBamHandles, out string error)
        {
            genomicsBamHandles = new Utils.Parsing.Ngs.Bam[genomicsFiles.Length];
            System.Collections.Generic.HashSet<int> illFormattedFiles = new System.Collections.Generic.HashSet<int>();

            for (int i = 0; i < genomicsFiles.Length; i++)
            {
                try
                {
                    genomicsBamHandles[i] = new Utils.Parsing.Ngs.Bam(
                        new Utils.Parsing.Bgzf.BgzfStream(new FileStream(genomicsFiles[i], FileMode.Open, FileAccess.Read),
                            System.IO.Compression.CompressionMode.Decompress, System.IO.Compression.CompressionLevel.Optimal, false, 1 << 16));
                }
                catch
                {
                    genomicsBamHandles[i] = null;
                    illFormattedFiles.Add(i);
                }

            }

            if (illFormattedFiles.Count != 0)
            {
                var v = new System.Collections.Generic.List<string>();
                for (int i = 0; i < genomicsFiles.Length; i++)
                {
                    if (illFormattedFiles.Contains(i))
                    {
                        v.Add(genomicsFiles[i]);
                    }
                    else
                    {
                        // Failed entries are null and are not disposed; only handles that opened
                        // are closed here.
                        genomicsBamHandles[i].Dispose();
                    }

                }

                error = "Cannot open " + string.Join(";", v) + " file(s).";
                return;
            }

            error = string.Empty;

        }

        /// <summary>
        /// Disposes every handle. Files whose Dispose throws are listed in the error as "Cannot
        /// close …". Otherwise the error is string.Empty.
        /// </summary>
        private static void UnloadBam(string[] genomicsFiles, Utils.Parsing.Ngs.Bam[] genomicsBamHandles, out string error)
        {

            System.Collections.Generic.HashSet<int> illFormattedFiles = new System.Collections.Generic.HashSet<int>();

            // A throwing Dispose does not stop the loop, so the remaining handles are still
            // closed.
            for (int i = 0; i < genomicsBamHandles.Length; i++)
            {
                try
                {
                    genomicsBamHandles[i].Dispose();
                }
                catch
                {
                    illFormattedFiles.Add(i);
                }

            }

            if (illFormattedFiles.Count != 0)
            {
                var v = new System.Collections.Generic.List<string>();
                for (int i = 0; i < genomicsFiles.Length; i++)
                {
                    if (illFormattedFiles.Contains(i))
                    {
                        v.Add(genomicsFiles[i]);
                    }
                }

                error = "Cannot close " + string.Join(";", v) + " file(s).";
                return;
            }

            error = string.Empty;

        }


    }
}
