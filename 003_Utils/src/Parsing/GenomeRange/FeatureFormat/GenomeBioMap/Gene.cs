using System;
using System.Collections.Generic;
using Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes;

namespace Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap
{
    /// <summary>
    /// A gene of the annotation with the transcripts kept for it. TranscriptStart and
    /// TranscriptEnd are the 1-based inclusive span of those transcripts. Exons and Cdss are the
    /// merged (union) intervals of all its exons and coding segments, 1-based inclusive, ascending.
    /// Score holds a read count per sample.
    /// </summary>
    public class Gene
    {
        public string Id;
        public string Name;
        public string Chr;
        public bool Orientation;
        public BioTypeEnum BioType;
        public uint TranscriptStart;
        public uint TranscriptEnd;
        public string[] TranscriptIds;
        public string[] ProteinIds;
        public Tuple<uint, uint>[] Exons;
        public Tuple<uint, uint>[] Cdss;
        public SpliceGraph TranscriptSpliceGraph;
        public SpliceGraph ProteinSpliceGraph;
        public float[] Score;

        /// <summary>
        /// Zeroes the per-sample scores of the graph the feature is counted on: the transcript
        /// graph for exons, the protein graph for CDSs and splicing.
        /// </summary>
        public void InitSpliceGraphScores(int nChannels, FeatureEnum feature)
        {
            var g = feature == FeatureEnum.Exon ? TranscriptSpliceGraph : ProteinSpliceGraph;
            g?.InitScores(nChannels);
        }

        /// <summary>
        /// The merged intervals the feature is counted on.
        /// </summary>
        public Tuple<uint, uint>[] GetFeatures(FeatureEnum feature)
        {
            return feature == FeatureEnum.Exon ? Exons : Cdss;
        }

        /// <summary>
        /// Unites overlapping or touching 1-based inclusive intervals into ascending disjoint ones.
        /// </summary>
        public static Tuple<uint, uint>[] Merge(IEnumerable<Tuple<uint, uint>> intervals)
        {
            var l = new List<Tuple<uint, uint>>(intervals);
            l.Sort((a, b) => a.Item1.CompareTo(b.Item1));
            var res = new List<Tuple<uint, uint>>();
            foreach (var iv in l)
            {
                if (res.Count > 0 && iv.Item1 <= res[res.Count - 1].Item2 + 1)
                {
                    var last = res[res.Count - 1];
                    res[res.Count - 1] = Tuple.Create(last.Item1, Math.Max(last.Item2, iv.Item2));
                }
                else
                {
                    res.Add(iv);
                }
            }
            return res.ToArray();
        }
    }
}
