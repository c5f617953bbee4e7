using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes;
using Utils.Parsing.Ngs.Sam;

namespace Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap
{
    /// <summary>
    /// What one read is counted as.
    /// </summary>
    public enum CountEnum
    {
        Gene
    }

    /// <summary>
    /// The genes of one chromosome, ordered by start. MaxEnd[i] is the largest end of genes 0..i, so
    /// the genes a position can lie in start at the first i with MaxEnd[i] at or after it.
    /// </summary>
    public class Chromosome
    {
        public string Name;
        public string[] GeneIds;
        public Gene[] Genes;
        public uint[] MaxEnd;
    }

    /// <summary>
    /// The genome annotation read from a GTF: genes, transcripts and proteins by id and the genes
    /// of each chromosome.
    /// </summary>
    public class GenomeBioMap
    {
        public readonly Dictionary<string, Chromosome> Chromosomes = new Dictionary<string, Chromosome>();
        public readonly Dictionary<string, Gene> Genes = new Dictionary<string, Gene>();
        public readonly Dictionary<string, Transcript> Transcripts = new Dictionary<string, Transcript>();
        public readonly Dictionary<string, Protein> Proteins = new Dictionary<string, Protein>();

        /// <summary>
        /// Builds the map from the exon and CDS lines (transcript lines give the transcript's
        /// biotype and tags, gene lines the gene's). Transcripts whose transcript_support_level is
        /// a number above tslValue are left out, a transcript without that level is kept; genes
        /// left without transcripts are dropped. CDS lines name their protein by protein_id, or by
        /// their transcript id without one. With spliceGraphs each gene gets its transcript (exon)
        /// and, when it has CDSs, its protein (CDS) splice graph.
        /// </summary>
        public GenomeBioMap(IEnumerable<GtfRecord> records, int tslValue, bool spliceGraphs)
        {
            var geneRecords = new Dictionary<string, GtfRecord>();
            var transcriptRecords = new Dictionary<string, GtfRecord>();
            var exons = new Dictionary<string, List<Tuple<uint, uint>>>();
            var cdss = new Dictionary<string, List<Cds>>();
            var transcriptOrder = new List<string>();
            foreach (var r in records)
            {
                var geneId = r.GetAttribute("gene_id");
                if (geneId == null)
                    continue;
                if (r.Feature == "gene")
                {
                    geneRecords[geneId] = r;
                    continue;
                }
                var trId = r.GetAttribute("transcript_id");
                if (trId == null)
                    continue;
                if (!transcriptRecords.ContainsKey(trId) || r.Feature == "transcript")
                {
                    if (!transcriptRecords.ContainsKey(trId)) transcriptOrder.Add(trId);
                    transcriptRecords[trId] = r;
                }
                if (!geneRecords.ContainsKey(geneId)) geneRecords[geneId] = r;
                if (r.Feature == "exon")
                {
                    if (!exons.TryGetValue(trId, out var l)) exons[trId] = l = new List<Tuple<uint, uint>>();
                    l.Add(Tuple.Create(r.Start, r.End));
                }
                else if (r.Feature == "CDS")
                {
                    var protId = r.GetAttribute("protein_id") ?? trId;
                    if (!cdss.TryGetValue(protId, out var l)) cdss[protId] = l = new List<Cds>();
                    l.Add(new Cds(r.Start, r.End + 1));
                    if (!Proteins.ContainsKey(protId)) Proteins[protId] = new Protein {Id = protId, TranscriptId = trId};
                }
            }
            var geneTranscripts = new Dictionary<string, List<string>>();
            foreach (var trId in transcriptOrder)
            {
                var r = transcriptRecords[trId];
                if (int.TryParse(new string((r.GetAttribute("transcript_support_level") ?? "").TakeWhile(char.IsDigit).ToArray()), out int tsl) && tsl > tslValue)
                    continue;
                if (!exons.ContainsKey(trId))
                    continue;
                var ex = exons[trId];
                ex.Sort((a, b) => a.Item1.CompareTo(b.Item1));
                var tr = new Transcript
                {
                    Id = trId,
                    GeneId = r.GetAttribute("gene_id"),
                    BioType = BioType.Parse(r.GetAttribute("transcript_biotype") ?? r.GetAttribute("transcript_type")),
                    Tags = r.GetAttributes("tag").Select(BioType.ParseTag).ToArray(),
                    ProteinIds = Proteins.Values.Where(p => p.TranscriptId == trId).Select(p => p.Id).ToArray(),
                    Exons = ex.ToArray()
                };
                Transcripts.Add(trId, tr);
                if (!geneTranscripts.TryGetValue(tr.GeneId, out var l)) geneTranscripts[tr.GeneId] = l = new List<string>();
                l.Add(trId);
            }
            foreach (var p in Proteins.Values.ToArray())
            {
                if (!Transcripts.ContainsKey(p.TranscriptId))
                {
                    Proteins.Remove(p.Id);
                    continue;
                }
                var c = cdss[p.Id];
                c.Sort((a, b) => a.Start.CompareTo(b.Start));
                p.Cdss = c.ToArray();
            }
            var chrGenes = new Dictionary<string, List<Gene>>();
            foreach (var kv in geneTranscripts)
            {
                var r = geneRecords[kv.Key];
                var trs = kv.Value.Select(id => Transcripts[id]).ToArray();
                var gene = new Gene
                {
                    Id = kv.Key,
                    Name = r.GetAttribute("gene_name") ?? kv.Key,
                    Chr = r.Chr,
                    Orientation = r.Orientation,
                    BioType = BioType.Parse(r.GetAttribute("gene_biotype") ?? r.GetAttribute("gene_type")),
                    TranscriptIds = kv.Value.ToArray(),
                    ProteinIds = trs.SelectMany(t => t.ProteinIds).ToArray(),
                    TranscriptStart = trs.Min(t => t.Exons[0].Item1),
                    TranscriptEnd = trs.Max(t => t.Exons[t.Exons.Length - 1].Item2),
                    Exons = Gene.Merge(trs.SelectMany(t => t.Exons)),
                };
                var trCds = trs.Select(t => t.ProteinIds.SelectMany(p => Proteins[p].Cdss).Select(c => Tuple.Create(c.Start, c.End - 1)).ToArray()).ToArray();
                gene.Cdss = Gene.Merge(trCds.SelectMany(c => c));
                if (spliceGraphs)
                {
                    gene.TranscriptSpliceGraph = new SpliceGraph(gene.Orientation, trs.Select(t => t.Exons).ToArray());
                    if (gene.Cdss.Length > 0)
                        gene.ProteinSpliceGraph = new SpliceGraph(gene.Orientation, trCds);
                }
                Genes.Add(gene.Id, gene);
                if (!chrGenes.TryGetValue(gene.Chr, out var l)) chrGenes[gene.Chr] = l = new List<Gene>();
                l.Add(gene);
            }
            foreach (var kv in chrGenes)
            {
                var genes = kv.Value.OrderBy(g => g.TranscriptStart).ToArray();
                var maxEnd = new uint[genes.Length];
                for (int i = 0; i < genes.Length; i++)
                    maxEnd[i] = Math.Max(i == 0 ? 0 : maxEnd[i - 1], genes[i].TranscriptEnd);
                Chromosomes.Add(kv.Key, new Chromosome {Name = kv.Key, Genes = genes, GeneIds = genes.Select(g => g.Id).ToArray(), MaxEnd = maxEnd});
            }
        }

        /// <summary>
        /// Counts one read of sample index on the genes of the chromosome. cnt is the first gene the
        /// read may lie in and is moved along with the reads (which come ordered by position).
        /// Genes on a strand the read may not come from are passed over. For exons or CDSs a read is
        /// certain for a gene when each of its blocks lies inside one merged feature of the gene,
        /// uncertain when it only overlaps features; it adds 1 to the Score of the one gene it is
        /// certain for, or, when includeUncertainRead is set and it is certain for none, of the one
        /// gene it overlaps; a read that fits several genes is not counted. For splicing the read
        /// is added to the protein splice graph of every gene it overlaps. includeRefId and
        /// excludeRefId hold the indices of the certain and uncertain genes and grow when needed.
        /// </summary>
        public void Add2Gene(Record2 t, FeatureEnum feature, StrandSpecificityEnum specificity, Chromosome chr, int index, ref int cnt,
            ref int[] excludeRefId, ref int[] includeRefId, ref bool[] isMapq255, bool includeUncertainRead, CountEnum countEnum)
        {
            uint start = t.Start, end = t.End;
            while (cnt < chr.Genes.Length && chr.MaxEnd[cnt] < start) cnt++;
            while (cnt > 0 && chr.MaxEnd[cnt - 1] >= start) cnt--;
            var blocks = t.GetBlocks();
            int nInclude = 0, nExclude = 0;
            for (int i = cnt; i < chr.Genes.Length && chr.Genes[i].TranscriptStart < end; i++)
            {
                var gene = chr.Genes[i];
                if (specificity == StrandSpecificityEnum.Forwardstranded && t.Orientation != gene.Orientation ||
                    specificity == StrandSpecificityEnum.ReverseStranded && t.Orientation == gene.Orientation)
                    continue;
                if (feature == FeatureEnum.Splicing)
                {
                    gene.ProteinSpliceGraph?.AddRead(blocks, index, includeUncertainRead);
                    continue;
                }
                var features = gene.GetFeatures(feature);
                bool overlaps = false, certain = true;
                foreach (var mate in blocks)
                {
                    foreach (var bl in mate)
                    {
                        bool inside = false;
                        foreach (var f in features)
                        {
                            if (bl.Item1 <= f.Item2 && f.Item1 < bl.Item2) overlaps = true;
                            if (f.Item1 <= bl.Item1 && bl.Item2 <= f.Item2 + 1) inside = true;
                        }
                        certain &= inside;
                    }
                }
                if (!overlaps)
                    continue;
                if (certain)
                {
                    if (nInclude == includeRefId.Length) Array.Resize(ref includeRefId, 2 * nInclude);
                    includeRefId[nInclude++] = i;
                }
                else
                {
                    if (nExclude == excludeRefId.Length) Array.Resize(ref excludeRefId, 2 * nExclude);
                    excludeRefId[nExclude++] = i;
                }
            }
            if (feature == FeatureEnum.Splicing)
                return;
            if (nInclude == 1)
                chr.Genes[includeRefId[0]].Score[index]++;
            else if (nInclude == 0 && nExclude == 1 && includeUncertainRead)
                chr.Genes[excludeRefId[0]].Score[index]++;
        }
    }
}
