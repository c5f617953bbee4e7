/*
 * Describes one alternative splice event as a table row: its chromosome, left and right positions,
 * gene, read counts, and per-entry transcriptomics and proteomics evidence. A
 * SpliceEventDescription prints the event's paths as a tab-separated line. Rows sort by
 * chromosome, then by the magnitude of the left position, then of the right position.
 */
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Ngs.SiteGraph;

namespace PluginBase.NgsUpload
{
    public class SpliceEventTableRecord : IComparable
    {
        public string Id;
        public string Chr;
        public int PosLeft;
        public int PosRight;
        public string Ensg;
        public string GeneName;
        public int[] GeneReadCount;
        public int[] CdsReadCount;

        public SpliceEventDescription Description = null;
        public TranscriptomicsRecord[] TranscriptomicsRecords = null;
        public ProteomicsRecord[] ProteomicsRecords = null;

        /// <summary>
        /// Unlike ProteomicsRecord.IsValid, this requires MS/MS evidence on both paths, totalled
        /// over all proteomics records. ProteomicsRecords must be set, since iterating a null array
        /// throws.
        /// </summary>
        public bool IsValid()
        {
            int sumPath0 = 0;
            int sumPath1 = 0;
            foreach (ProteomicsRecord record in ProteomicsRecords)
            {
                foreach (ProteomicsRecordPeptide pep in record.Path0Peptides.Values)
                {
                    sumPath0 += pep.MsmsCountPeptide;
                }
                foreach (ProteomicsRecordPeptide pep in record.Path1Peptides.Values)
                {
                    sumPath1 += pep.MsmsCountPeptide;
                }
            }
            return (sumPath0 != 0 && sumPath1 != 0);
        }

        public int CompareTo(object obj)
        {
            if (obj == this) return 0;
            // Null, or any other runtime type including subclasses, compares as -1, which places
            // this record first.
            if (obj == null || obj.GetType() != typeof(SpliceEventTableRecord)) return -1;
            SpliceEventTableRecord rec = (SpliceEventTableRecord)obj;
            int i = string.CompareOrdinal(Chr, rec.Chr);
            if (i == 0)
            {
                // Widening to long before Math.Abs avoids the overflow that int.MinValue would
                // cause as an int. Comparing magnitudes puts a PosLeft of -500 after one of 300.
                i = Math.Abs((long)PosLeft).CompareTo(Math.Abs((long)rec.PosLeft));
                if (i == 0)
                {
                    i = Math.Abs((long)PosRight).CompareTo(Math.Abs((long)rec.PosRight));
                }
            }
            return (i);
        }
    }

    public class SpliceEventDescription
    {
        public int D;
        public string Code;
        public AlternativeSpliceEventEnum Type;
        public SitePath[] Paths;
        public string[][] Transcripts;

        /// <summary>
        /// Joins each path's transcript names with colons, the paths with semicolons, and the four
        /// fields with tabs. For example, D=2 with paths [T1,T2] and [T3] yields 2, Code, Type and
        /// T1:T2;T3. Paths is not printed.
        /// </summary>
        public override string ToString()
        {
            List<string> res = new List<string>();
            List<string> concatedPaths = new List<string>();
            for (int pathIdx = 0; pathIdx < Transcripts.Length; ++pathIdx)
            {
                List<string> path = new List<string>();
                for (int nodeIdx = 0; nodeIdx < Transcripts[pathIdx].Length; ++nodeIdx)
                {
                    path.Add(Transcripts[pathIdx][nodeIdx]);
                }
                concatedPaths.Add(String.Join(":", path));
            }

            res.AddRange(new string[]{
                D.ToString(),
                Code,
                Type.ToString(),
                string.Join(";", concatedPaths)
            });
            return (string.Join("\t", res));
        }
    }
}
