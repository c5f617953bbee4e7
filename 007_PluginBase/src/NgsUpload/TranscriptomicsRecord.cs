/*
 * Holds two read counts for a splice event, one per alternative path, both starting at zero and
 * set by callers.
 */
using System.Dynamic;
using BaseLibS.Graph;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Util;
using Utils.MultiDimArrays;
using Utils.Ngs.SiteGraph;
using Utils.Parsing.FastA;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap;

namespace PluginBase.NgsUpload
{
    public class TranscriptomicsRecord
    {
        public int Path0Reads = 0;
        public int Path1Reads = 0;
    }
}
