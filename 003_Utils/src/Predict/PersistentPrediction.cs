/*
 * Trains and serves a CNTK recurrent model that predicts one numeric value per peptide sequence.
 * The public Train overload wraps each sample's single metadata vector in a one-element array and
 * passes it on. The detailed Train then turns modifications and metadata into plain arrays, using
 * the static GetModifications and GetMetaData helpers. It also measures the target range and
 * metadata shape, and trains a Model built from those. RnnCntkSequenceRegressionModel holds that
 * Model and reuses the same helpers so prediction inputs take the same array layout as training
 * inputs.
 */
using System;
using System.Collections.Generic;
using BaseLibS.Api;
using BaseLibS.Mol;
using BaseLibS.Num.Vector;
using BaseLibS.Param;
using BaseLibS.Util;
using DeepLearningCNTK.Models;
using DeepLearningCNTK.Models.SequenceRegression;


namespace Utils.Predict {
    public class RnnCntkSequenceClassification : SequenceClassificationMethod {
        public override string Name { get => "RNN CNTK"; }
        public override string Description { get => ""; }
        public override float DisplayRank { get => 1; }
        public override bool IsActive { get => true; }
        public override Parameters Parameters { get => new Parameters(); }

        public override SequenceClassificationModel Train(string[] sequences, PeptideModificationState[] modifications, BaseVector[] metadata, int[][] y, int ngroups, AllModifications allMods, Parameters param, int nthreads, Responder responder, string path){
            return new RnnCntkSequenceClassificationModel();
        }
    }

    public class RnnCntkSequenceClassificationModel : SequenceClassificationModel {
        public override double[] PredictStrength(string sequence, PeptideModificationState modifications, BaseVector metadata) {
            throw new NotSupportedException();
        }

        public override void Write(string filePath) {
            throw new NotSupportedException();
        }

        public override void Read(string filePath) {
            throw new NotSupportedException();
        }
    }

    public class RnnCntkSequenceRegression : SequenceRegressionMethod {
        private const double MetadataEmbeddingRate = 0.2;
        /// <summary>
        /// Prediction type passed to ModelParameters.GetBestModelParameters to pick the network
        /// settings at training time.
        /// </summary>
        private readonly PredictionType _type;

        public override string Name { get => "RNN CNTK"; }
        public override string Description { get => ""; }
        public override float DisplayRank { get => 1; }
        public override bool IsActive { get => true; }
        public override Parameters Parameters { get => new Parameters(); }

        public RnnCntkSequenceRegression(PredictionType type) {
            _type = type;
        }
    
        /// <summary>
        /// Builds one entry per peptide from that peptide's Modifications array, keeping input
        /// order so mods[i] lines up with sequences[i].
        /// </summary>
        public static void GetModifications(PeptideModificationState[] modifications, out ushort[][] mods) {
            mods = new ushort[modifications.Length][];

            for (int i = 0; i < modifications.Length; i++) {
                mods[i] = modifications[i].Modifications;
            }
        }

        /// <summary>
        /// Converts per-sample metadata vectors into nested double arrays indexed
        /// [sample][entry][value]. Leaves metas null when metadata is null, its first sample is
        /// null, or the first sample has no entries. The entry count n comes from sample 0, so
        /// every sample is expected to have at least n entries.
        /// </summary>
        public static void GetMetaData(BaseVector[][] metadata, out double[][][] metas) {
            metas = null;
            if (metadata != null && metadata[0] != null && metadata[0].Length != 0) {
                metas = new double[metadata.Length][][];
                int n = metadata[0].Length;
                for (int i = 0; i < metadata.Length; i++) {
                    metas[i] = new double[n][];
                    for (int j = 0; j < n; j++) {
                        metas[i][j]=new double[metadata[i][j].Length];
                        for (int k = 0; k < metadata[i][j].Length; k++) {
                            metas[i][j][k] = metadata[i][j][k];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trains the CNTK model. y holds one target per sequence, and
        /// modifications[i].Modifications needs an entry for each residue of sequences[i]. metadata
        /// may be null, giving a model built with null metadata info. The allAas, allMods and param
        /// arguments are accepted but not used in this method.
        /// </summary>
        public SequenceRegressionModel Train(string[] sequences,
            PeptideModificationState[] modifications,
            BaseVector[][] metadata,
            double[] y,
            string allAas,
            AllModifications allMods,
            Parameters param,
            int nthreads,
            Responder responder) {


            // Target range handed to the Model. For y = {12.5, 3.0, 40.2} this gives min 3.0 and
            // max 40.2.
            double minRetentionTime = double.MaxValue;
            double maxRetentionTime = double.MinValue;
            for (int i = 0; i < y.Length; i++) {
                minRetentionTime = Math.Min(minRetentionTime, y[i]);
                maxRetentionTime = Math.Max(maxRetentionTime, y[i]);
            }
            // Collects each distinct (residue, modification code) pair seen in the training data;
            // the HashSet keeps only one copy of repeated pairs.
            var modificationIndices = new HashSet<Tuple<char, ushort>>();
            for (int i = 0; i < sequences.Length; i++) {
                for (int j = 0; j < sequences[i].Length; j++) {
                    modificationIndices.Add(new Tuple<char, ushort>(sequences[i][j],
                        modifications[i].Modifications[j]));
                }
            }
            ushort[][] mods;
            GetModifications(modifications, out mods);
            double[][][] metas = null;
            MetaDataInfo[] metaInfo = null;
            // Same emptiness test as GetMetaData, so metaInfo and metas are either both built or
            // both left null.
            if (metadata != null && metadata[0] != null && metadata[0].Length != 0) {
                int nmeta = metadata[0].Length;
                metaInfo = new MetaDataInfo[nmeta];
                for (int i = 0; i < nmeta; i++) {
                    // The length in sample 0 decides the kind of every metadata entry. A one-value
                    // entry is treated as a scalar and scanned across all samples for its min and
                    // max.
                    if (metadata[0][i].Length == 1) {
                        var minMeta = double.MaxValue;
                        var maxMeta = double.MinValue;
                        for (int j = 0; j < metadata.Length; j++) {
                            minMeta = Math.Min(minMeta, metadata[j][i][0]);
                            maxMeta = Math.Max(maxMeta, metadata[j][i][0]);
                        }
                        metaInfo[i] = new MetaDataInfo(minMeta, maxMeta);
                    } else {
                        // Longer entries get a range of 0 to 1, their length, and an embedding
                        // size of length times 0.2, truncated. For example, a length of 12 gives
                        // an embedding size of 2.
                        metaInfo[i] = new MetaDataInfo(0, 1, metadata[0][i].Length,
                            (int) (metadata[0][i].Length*MetadataEmbeddingRate));
                    }
                }

                GetMetaData(metadata, out metas);

            }
            var modelParameters = ModelParameters.GetBestModelParameters(_type, metaInfo);
            var model = new Model(minRetentionTime, maxRetentionTime, metaInfo, modificationIndices,  modelParameters);
            // The fixed seed makes repeated training on the same data start from the same random
            // state.
            var rand = new Random(123);
#pragma warning disable CS0618 // Type or member is obsolete
            // Without a responder the model gets a null log. With a responder the chosen
            // parameters are logged first, and training gets a log callback that discards its
            // messages.
            if (responder == null) {
                model.Train(sequences, y, metas, mods, log: null, nthreads: nthreads, rand: rand);
            } else {
                responder?.Log(modelParameters.ToString());
                model.Train(sequences, y, metas, mods, log: s => { }, nthreads: nthreads, rand: rand);
            }
#pragma warning restore CS0618 // Type or member is obsolete
            return new RnnCntkSequenceRegressionModel(model);
        }


        /// <summary>
        /// Writes one tab-separated line per sample: sequence, modification codes joined by ';',
        /// then, when metas is present, entries joined by ';' with values joined by '|', then the
        /// target. Metadata values use invariant culture.
        /// </summary>
        public static void WriteDataIntoLog(string[] sequences, ushort[][] mods, double[][][] metas, double[] y, Responder responder) {
            for (int i = 0; i < sequences.Length; i++) {
                var modsString = new List<string>();
                foreach (var mod in mods[i]) {
                    modsString.Add(mod.ToString());
                }
                if (metas!=null) {
                    var metaString = new List<string>();
                    foreach (var meta1 in metas[i]) {
                        var t1 = new List<string>();
                        foreach (var d in meta1) {
                            t1.Add(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        metaString.Add(string.Join("|", t1));
                    }
                    responder?.Log(string.Format("{0}\t{1}\t{2}\t{3}", sequences[i], string.Join(";", modsString), string.Join(";", metaString), y[i]));
                }
                else {
                    responder?.Log(string.Format("{0}\t{1}\t{2}", sequences[i], string.Join(";", modsString), y[i]));
                }
            
            }
        }

        /// <summary>
        /// Each sample carries at most one metadata vector here. Each vector is wrapped in a
        /// one-element array, so the detailed Train sees exactly one metadata entry per sample.
        /// </summary>
        public override SequenceRegressionModel Train(string[] sequences, PeptideModificationState[] modifications, BaseVector[] metadata, double[] y, AllModifications allMods,
            Parameters param, int nthreads, Responder responder, string path) {
            if (metadata == null) {
                return Train(sequences, modifications, null, y, PredictionMethod.aas, allMods, param, nthreads, responder);
            } else {
                var metas = new BaseVector[metadata.Length][];
                for (int i = 0; i < metadata.Length; i++) {
                    metas[i] = new BaseVector[]{metadata[i]};
                }
                return Train(sequences, modifications, metas, y, PredictionMethod.aas, allMods, param, nthreads, responder);
            }
        }
    }

    public class RnnCntkSequenceRegressionModel : SequenceRegressionModel {
        /// <summary>
        /// Set by the training constructor or by Read; it stays null after the parameterless
        /// constructor until Read is called.
        /// </summary>
        private Model _model;

        public RnnCntkSequenceRegressionModel() {
        }

        public RnnCntkSequenceRegressionModel(Model model) {
            _model = model;
        }
        public override double[] Predict(string sequence, PeptideModificationState modification, BaseVector metadata) {
            // Predicts a batch of one and returns the first row.
            return Predict(new []{sequence}, new []{modification}, metadata == null ? null : new []{metadata})[0];
        }
        /// <summary>
        /// Mirrors the training overload: each metadata vector becomes a one-entry array. The flat
        /// result is then split into one single-value row per sequence.
        /// </summary>
        public override double[][] Predict(string[] sequence, PeptideModificationState[] modification, BaseVector[] metadata) {
            if (metadata == null) {
                return ToArrays(Predict(sequence, modification, (BaseVector[][]) null));
            } else {
                var metas = new BaseVector[metadata.Length][];
                for (int i = 0; i < metadata.Length; i++) {
                    metas[i] = new BaseVector[]{metadata[i]};
                }
                return ToArrays(Predict(sequence, modification, metas));
            }
        }

        /// <summary>
        /// Example: {1.5, 2.0} becomes {{1.5}, {2.0}}.
        /// </summary>
        private double[][] ToArrays(double[] x) {
            var r=new double[x.Length][];
            for (int i = 0; i < r.Length; i++) {
                r[i]=new double[]{x[i]};
            }
            return r;
        }

        /// <summary>
        /// Converts inputs with the same helpers used in training so the Model sees the same
        /// layout. Prediction always runs with 30 threads.
        /// </summary>
        public double[] Predict(string[] sequence, PeptideModificationState[] modification, BaseVector[][] metadata) {
            ushort[][] mods;
            RnnCntkSequenceRegression.GetModifications(modification, out mods);
            double[][][] metas;
            RnnCntkSequenceRegression.GetMetaData(metadata, out metas);

            return _model.Predict(sequence, metas, mods, nthreads: 30);
        }

        /// <summary>
        /// Replaces any held model with the one loaded from filePath.
        /// </summary>
        public override void Read(string filePath) {
            _model = Model.Read(filePath);
        }

        public override void Write(string filePath) {
            _model.Write(filePath);
        }
    }
}
