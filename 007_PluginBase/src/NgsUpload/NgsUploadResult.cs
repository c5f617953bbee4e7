/*
 * Collects per-gene results from a genome annotation map and reshapes them into column arrays for
 * a matrix. The constructor walks every gene of every chromosome in the map and records its
 * transcripts or proteins with their lengths, its position, name and biotype, and a zeroed
 * expression row with one slot per file. GeneExpression is the master key set:
 * RemoveNonProteinCoding deletes from it alone, and each table property enumerates its keys, so
 * all tables share one row order and leave out removed genes. ObjectExpression is not filled here
 * and must hold an entry for every remaining gene before ObjecttExpressionTable is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Parsing.GenomeRange.FeatureFormat;
using Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes;
using Utils.Parsing.GenomeRange.FeatureFormat.GenomeBioMap;
using Utils.Parsing.Ngs.Sam;

namespace PluginBase.NgsUpload {
    public class NgsGtfUploadResult {
        public readonly Dictionary<string, float[]> GeneExpression = new Dictionary<string, float[]>();
        public readonly Dictionary<string, string[]> GeneBiotype = new Dictionary<string, string[]>();
        public readonly Dictionary<string, GenePosition> GenePosition = new Dictionary<string, GenePosition>();
        public readonly Dictionary<string, string> GeneName = new Dictionary<string, string>();

        /// <summary>
        /// Per gene, the names of its transcripts (Exon) or proteins (Cds); ObjectLen keeps the
        /// same order, so ObjectLen[g][i] is the length of ObjectNames[g][i].
        /// </summary>
        public readonly Dictionary<string, string[]> ObjectNames = new Dictionary<string, string[]>();
        public readonly Dictionary<string, uint[]> ObjectLen = new Dictionary<string, uint[]>();
        /// <summary>
        /// Per gene, one array per file; ObjecttExpressionTable reads it as
        /// ObjectExpression[gene][file].
        /// </summary>
        public readonly Dictionary<string, double[][]> ObjectExpression = new Dictionary<string, double[][]>();
        
        /// <summary>
        /// Adds one entry per gene id to every dictionary except ObjectExpression. Dictionary.Add
        /// throws ArgumentException if a gene id appears under two chromosomes.
        /// </summary>
        public NgsGtfUploadResult (GenomeBioMap map, FeatureEnum feature, int nFiles)
        {
            foreach (string chr in map.Chromosomes.Keys) {
                foreach (string geneid in map.Chromosomes[chr].GeneIds) {

                    switch (feature) {
                        case FeatureEnum.Exon :
                            ObjectNames.Add(geneid, map.Genes[geneid].TranscriptIds);
                            ObjectLen[geneid] = new uint[map.Genes[geneid].TranscriptIds.Length];
                            for (int i = 0; i < map.Genes[geneid].TranscriptIds.Length; i++) {
                                // A transcript id missing from map.Transcripts gets length 0
                                // instead of failing the lookup.
                                ObjectLen[geneid][i] = (uint) (map.Transcripts.ContainsKey(map.Genes[geneid].TranscriptIds[i]) ? map.Transcripts[map.Genes[geneid].TranscriptIds[i]].Length : 0);
                            }
                            break;

                        case FeatureEnum.Cds :
                            ObjectNames.Add(geneid, map.Genes[geneid].ProteinIds);
                            ObjectLen[geneid] = new uint[map.Genes[geneid].ProteinIds.Length];
                            for (int i = 0; i < map.Genes[geneid].ProteinIds.Length; i++) {
                                ObjectLen[geneid][i] = map.Proteins[map.Genes[geneid].ProteinIds[i]].Length;
                            }
                            break;
                    }

                    // Also replaces the gene's Score in the passed map with a zeroed array of
                    // nFiles, so constructing this result changes the map itself.
                    map.Genes[geneid].Score = new float[nFiles];
                    GeneExpression.Add(geneid, new float[nFiles]);
                    GenePosition.Add(geneid, new GenePosition(map.Genes[geneid].TranscriptStart, map.Genes[geneid].TranscriptEnd, map.Genes[geneid].Orientation,map.Genes[geneid].Chr));
                    GeneName.Add(geneid, map.Genes[geneid].Name);
                    // Stored as a one-element array, the form that RemoveNonProteinCoding and
                    // GeneBiotypeTable expect.
                    GeneBiotype.Add(geneid, new[] { new BioType(map.Genes[geneid].BioType).ToString() });
                }
            }
        }

        /// <summary>
        /// Removes a gene from GeneExpression when none of its biotype strings equals
        /// "protein_coding". The other dictionaries keep the entry, but no table returns it because
        /// every table follows the GeneExpression keys. The loop enumerates GeneBiotype, so
        /// removing from GeneExpression does not alter the collection being enumerated.
        /// </summary>
        public void RemoveNonProteinCoding() {
            foreach (var item in GeneBiotype) {
                var isNonCoding = item.Value.All(group => group != "protein_coding");
                if (isNonCoding) GeneExpression.Remove(item.Key);
            }
        }

        public string[] GeneNameTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new string[geneids.Length];
                for (var i = 0; i < arr.Length; i++) {
                    arr[i] = GeneName[geneids[i]];
                }
                return arr;
            }
        }

        public string[][] GeneBiotypeTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new string[geneids.Length][];
                for (var i = 0; i < arr.Length; i++) {
                    arr[i] = GeneBiotype[geneids[i]];
                }
                return arr;
            }
        }

        public string[][] GenePositionChrTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                // Built and unwrapped through a one-element outer array; the result has one
                // single-string row per gene.
                var arr = new[] { new string[geneids.Length][] };
                for (var i = 0; i < arr[0].Length; i++) {
                    arr[0][i] = new[] { GenePosition[geneids[i]].Chr };
                }
                return arr[0];
            }
        }

        public string[][] GenePositionOrientTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new string[geneids.Length][];
                for (var i = 0; i < arr.Length; i++) {
                    // True orientation is written as "+" and false as "-".
                    arr[i] = new[] { GenePosition[geneids[i]].Orientation ? "+" : "-" };
                }
                return arr;
            }
        }

        public double[] GenePositionStartTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new double[geneids.Length];
                for (var i = 0; i < arr.Length; i++) {
                    arr[i] = GenePosition[geneids[i]].Start;
                }
                return arr;
            }
        }

        public double[] GenePositionEndTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new double[geneids.Length];
                for (var i = 0; i < arr.Length; i++) {
                    arr[i] = GenePosition[geneids[i]].End;
                }
                return arr;
            }
        }

        public string[] ObjectNamesTable { 
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new string[geneids.Length];
                for (var i = 0; i < geneids.Length; i++) {
                    // Names are comma-joined, so T1 and T2 give "T1,T2", and a gene with no
                    // objects gives an empty string.
                    arr[i] = string.Join(",", ObjectNames[geneids[i]]);
                }
                return arr;
            }
        }

        public double[][][] ObjecttExpressionTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                // The file count is taken from the first gene's expression array; with no genes,
                // First() throws InvalidOperationException.
                var nCol = GeneExpression[geneids.First()];
                // Transposes gene-major data to file-major, so arr[file][gene] is
                // ObjectExpression[gene][file]; for example, 2 files and 3 genes give 2 arrays of
                // 3.
                var arr = new double[nCol.Length][][];
                for (var i = 0; i < nCol.Length; i++) {
                    arr[i] = new double[geneids.Length][];
                    for (var j = 0; j < geneids.Length; j++) {
                        arr[i][j] = ObjectExpression[geneids[j]][i];
                    }
                }
                return arr;
            }
        }

        public double[] MinObjectLengthTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new double[geneids.Length];
                for (var i = 0; i < geneids.Length; i++) {
                    // A gene with no objects keeps the default 0, and the same holds in
                    // MaxObjectLengthTable.
                    if (ObjectLen[geneids[i]].Length != 0) arr[i] = ObjectLen[geneids[i]].Min();
                }
                return arr;
            }
        }

        public double[] MaxObjectLengthTable {
            get {
                var geneids = GeneExpression.Keys.ToArray();
                var arr = new double[geneids.Length];
                for (var i = 0; i < geneids.Length; i++) {
                    if (ObjectLen[geneids[i]].Length != 0) arr[i] = ObjectLen[geneids[i]].Max();
                }
                return arr;
            }
        }

        public double[][] ObjectLengthTable {
            get {
                var arr = new double[GeneExpression.Keys.Count][];
                var geneids = GeneExpression.Keys.ToArray();
                for (var i = 0; i < geneids.Length; i++) {
                    var len = ObjectLen[geneids[i]].Length;
                    arr[i] = new double[ObjectLen[geneids[i]].Length];
                    for (var j = 0; j < len; j++) {
                        arr[i][j] = ObjectLen[geneids[i]][j];
                    }
                }
                return arr;
            }
        }

        public float[,] ExpressionTable {
            get {
                // The column count comes from the last expression row, and the constructor made
                // every row nFiles long. For example, 3 genes and 2 files give a 3 by 2 array;
                // with no genes, Last() throws.
                var arr = new float[GeneExpression.Keys.Count, GeneExpression.Values.Last().Length];
                var geneids = GeneExpression.Keys.ToArray();
                var len = GeneExpression.Values.Last().Length;

                for (var i = 0; i < geneids.Length; i++) {
                    for (var j = 0; j < len; j++) {
                        arr[i, j] = GeneExpression[geneids[i]][j];
                    }
                }
                return arr;
            }
        }
    }

    /// <summary>
    /// Holds a gene's transcript start and end, strand orientation and chromosome as copied from
    /// the map; true orientation is shown as "+" in the tables.
    /// </summary>
    public class GenePosition {
        public uint Start;
        public uint End;
        public bool Orientation;
        public string Chr;

        public GenePosition(uint start, uint end, bool orient, string chr) {
            Start = start;
            End = end;
            Orientation = orient;
            Chr = chr;
        }
    }
}
