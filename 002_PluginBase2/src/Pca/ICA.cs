using System;
using BaseLibS.Num;

namespace PluginTimeSeries {
    /// <summary>
    /// Independent component analysis by the FastICA fixed-point iteration with deflation: the
    /// mixed signals are centred and whitened, then one unit vector after the other is driven to a
    /// maximum of non-Gaussianity, measured by the contrast function, orthogonal to those found
    /// before.
    /// </summary>
    public static class ICA {
        /// <summary>
        /// The contrast function G measuring non-Gaussianity. Cosh: G(u) = log cosh u, with
        /// g(u) = tanh u. Exponential: G(u) = -exp(-u²/2), with g(u) = u exp(-u²/2).
        /// </summary>
        public enum ContrastFunction {
            Cosh,
            Exponential
        }

        /// <summary>
        /// Seed of the random start vectors, so that a run can be repeated.
        /// </summary>
        private const int seed = 7;

        /// <summary>
        /// Separates the mixed signals x (one signal per row, one observation per column) into
        /// independent components. At most ncomp components are found, and no more than the
        /// whitened data have dimensions (directions of zero variance are dropped). result holds
        /// one component per row, scaled to unit variance; vectors holds the unmixing vectors as
        /// rows, so that result = vectors · (x - row means). A component converges when the dot
        /// product of successive vectors differs from ±1 by less than delta, or after maxIterations
        /// steps.
        /// </summary>
        public static (double[,] result, double[,] vectors) ICAProcessing(double[,] x, int ncomp, int maxIterations,
            ContrastFunction contrastFunction, double delta) {
            int m = x.GetLength(0);
            int n = x.GetLength(1);
            double[,] centered = new double[m, n];
            for (int i = 0; i < m; i++) {
                double mean = 0;
                for (int j = 0; j < n; j++) {
                    mean += x[i, j];
                }
                mean /= n;
                for (int j = 0; j < n; j++) {
                    centered[i, j] = x[i, j] - mean;
                }
            }
            // Whitening by the principal components: z = D^-1/2 E^T x.
            var (possv, _, axes, highind) = NumUtil.Svd(Transpose(centered));
            int k = Math.Max(0, Math.Min(ncomp, highind.Length));
            double[,] whitening = new double[k, m];
            for (int c = 0; c < k; c++) {
                double scale = 1 / Math.Sqrt(possv[highind[c]]);
                for (int i = 0; i < m; i++) {
                    whitening[c, i] = axes[i, highind[c]] * scale;
                }
            }
            double[,] z = Multiply(whitening, centered);
            double[,] w = new double[k, k];
            Random2 random = new Random2(seed);
            double[] u = new double[n];
            for (int p = 0; p < k; p++) {
                double[] wp = new double[k];
                for (int i = 0; i < k; i++) {
                    wp[i] = random.NextGaussian();
                }
                Decorrelate(wp, w, p);
                for (int iter = 0; iter < maxIterations; iter++) {
                    // w+ = E{z g(w^T z)} - E{g'(w^T z)} w
                    double[] next = new double[k];
                    double meanDerivative = 0;
                    for (int j = 0; j < n; j++) {
                        double wz = 0;
                        for (int i = 0; i < k; i++) {
                            wz += wp[i] * z[i, j];
                        }
                        Contrast(contrastFunction, wz, out double g, out double dg);
                        for (int i = 0; i < k; i++) {
                            next[i] += z[i, j] * g;
                        }
                        meanDerivative += dg;
                    }
                    for (int i = 0; i < k; i++) {
                        next[i] = (next[i] - meanDerivative * wp[i]) / n;
                    }
                    Decorrelate(next, w, p);
                    double dot = 0;
                    for (int i = 0; i < k; i++) {
                        dot += next[i] * wp[i];
                    }
                    wp = next;
                    if (Math.Abs(1 - Math.Abs(dot)) < delta) {
                        break;
                    }
                }
                for (int i = 0; i < k; i++) {
                    w[p, i] = wp[i];
                }
            }
            return (Multiply(w, z), Multiply(w, whitening));
        }

        /// <summary>
        /// The transpose of x.
        /// </summary>
        public static double[,] Transpose(double[,] x) {
            double[,] result = new double[x.GetLength(1), x.GetLength(0)];
            for (int i = 0; i < x.GetLength(0); i++) {
                for (int j = 0; j < x.GetLength(1); j++) {
                    result[j, i] = x[i, j];
                }
            }
            return result;
        }

        private static void Contrast(ContrastFunction contrastFunction, double u, out double g, out double dg) {
            if (contrastFunction == ContrastFunction.Exponential) {
                double e = Math.Exp(-u * u / 2);
                g = u * e;
                dg = (1 - u * u) * e;
            } else {
                g = Math.Tanh(u);
                dg = 1 - g * g;
            }
        }

        /// <summary>
        /// Gram-Schmidt step of the deflation: removes from v its projections on the first p rows
        /// of w and scales it to unit length.
        /// </summary>
        private static void Decorrelate(double[] v, double[,] w, int p) {
            for (int q = 0; q < p; q++) {
                double dot = 0;
                for (int i = 0; i < v.Length; i++) {
                    dot += v[i] * w[q, i];
                }
                for (int i = 0; i < v.Length; i++) {
                    v[i] -= dot * w[q, i];
                }
            }
            double norm = 0;
            foreach (double d in v) {
                norm += d * d;
            }
            norm = Math.Sqrt(norm);
            for (int i = 0; i < v.Length; i++) {
                v[i] /= norm;
            }
        }

        private static double[,] Multiply(double[,] a, double[,] b) {
            int rows = a.GetLength(0);
            int inner = a.GetLength(1);
            int cols = b.GetLength(1);
            double[,] result = new double[rows, cols];
            for (int i = 0; i < rows; i++) {
                for (int k = 0; k < inner; k++) {
                    double aik = a[i, k];
                    for (int j = 0; j < cols; j++) {
                        result[i, j] += aik * b[k, j];
                    }
                }
            }
            return result;
        }
    }
}
