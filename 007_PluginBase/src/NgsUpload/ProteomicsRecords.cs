/*
 * Collects per-peptide MS/MS counts and intensities for the two alternative paths of a splice
 * event, with each path held in its own dictionary keyed by peptide. Convert2String flattens both
 * dictionaries into six comma-separated text columns. IsValid reports whether any peptide on
 * either path has a non-zero MS/MS count.
 */
using BaseLibS.Util;
using PerseusApi.Document;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Utils.MultiDimArrays;
using Utils.Ngs.Alignment;
using Utils.Ngs.SiteGraph;
using Utils.Parsing.Dna;
using Utils.Parsing.FastA;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes;
using Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap;

namespace PluginBase.NgsUpload
{
    public class ProteomicsRecordPeptide
    {
        public string Peptide = null;
        public double IntensityPeptide = 0;
        public int MsmsCountPeptide = 0;
    }

    public class ProteomicsRecord
    {
        public Dictionary<string, ProteomicsRecordPeptide> Path0Peptides = new Dictionary<string, ProteomicsRecordPeptide>();
        public Dictionary<string, ProteomicsRecordPeptide> Path1Peptides = new Dictionary<string, ProteomicsRecordPeptide>();

        /// <summary>
        /// Returns the columns in a fixed order: path-0 keys, counts and intensities, then the same
        /// three for path 1. Within a path, entries follow dictionary enumeration, so the three
        /// lists stay aligned. Example: path 0 holding AB (2, 1.5) and CD (0, 0) gives AB,CD then
        /// 2,0 then 1.5,0. An empty path gives three empty strings.
        /// </summary>
        public string[] Convert2String()
        {
            List<string>[] res = new List<string>[6];
            for (int i = 0; i < 6; ++i)
            {
                res[i] = new List<string>();
            }
            foreach (KeyValuePair<string, ProteomicsRecordPeptide> pep in Path0Peptides)
            {
                res[0].Add(pep.Key);
                res[1].Add(pep.Value.MsmsCountPeptide.ToString());
                // Invariant culture keeps the decimal point a dot, so a decimal comma cannot be
                // confused with the list separator.
                res[2].Add(pep.Value.IntensityPeptide.ToString(CultureInfo.InvariantCulture));
            }

            foreach (KeyValuePair<string, ProteomicsRecordPeptide> pep in Path1Peptides)
            {
                res[3].Add(pep.Key);
                res[4].Add(pep.Value.MsmsCountPeptide.ToString());
                res[5].Add(pep.Value.IntensityPeptide.ToString(CultureInfo.InvariantCulture));
            }

            string[] res2 = new string[6];
            for (int i = 0; i < 6; ++i)
            {
                string x = String.Join(",", res[i]);
                if (x == null) x = "";
                res2[i] = x;
            }
            return (res2);
        }

        /// <summary>
        /// Sums MS/MS counts over both paths, so a count on only one path is enough to be valid.
        /// </summary>
        public bool IsValid()
        {
            int sum = 0;
            foreach (KeyValuePair<string, ProteomicsRecordPeptide> pep in Path0Peptides)
            {
                sum += pep.Value.MsmsCountPeptide;
            }
            foreach (KeyValuePair<string, ProteomicsRecordPeptide> pep in Path1Peptides)
            {
                sum += pep.Value.MsmsCountPeptide;
            }
            return (sum != 0);
        }
    }
}
