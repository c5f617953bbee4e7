using System;

namespace PluginTimeSeries {
    /// <summary>
    /// Principal component analysis of a matrix whose rows are items and whose columns are the
    /// variables.
    /// </summary>
    public static class NumUtil {
        /// <summary>
        /// Relative size below which a variance counts as zero (a direction the data do not span).
        /// </summary>
        private const double zeroVariance = 1e-10;

        /// <summary>
        /// Decomposes the covariance matrix of the columns of x (rows are items). As the covariance
        /// is symmetric and positive semi-definite, its singular values are its eigenvalues, the
        /// variances along the principal components.
        /// possv: the singular values in descending order, small negative rounding errors set to 0;
        /// their sum is the total variance. covmatrix: the covariance matrix of the columns.
        /// sortedAms: the principal axes as columns, in the order of possv, each turned so that its
        /// entry of largest magnitude is positive. highind: the indices of the components with a
        /// variance above zero, highest variance first.
        /// </summary>
        public static (double[] possv, double[,] covmatrix, double[,] sortedAms, int[] highind) Svd(double[,] x) {
            double[,] covmatrix = Covariance(x);
            SymmetricEigen(covmatrix, out double[] values, out double[,] vectors);
            int m = values.Length;
            double[] possv = new double[m];
            int count = 0;
            for (int i = 0; i < m; i++) {
                possv[i] = Math.Max(0, values[i]);
                if (possv[i] > zeroVariance * Math.Max(possv[0], double.Epsilon)) {
                    count++;
                }
            }
            int[] highind = new int[count];
            for (int i = 0; i < count; i++) {
                highind[i] = i;
            }
            return (possv, covmatrix, vectors, highind);
        }

        /// <summary>
        /// Covariance of the columns of x, with n - 1 in the denominator (n rows).
        /// </summary>
        private static double[,] Covariance(double[,] x) {
            int n = x.GetLength(0);
            int m = x.GetLength(1);
            double[] means = new double[m];
            for (int j = 0; j < m; j++) {
                for (int i = 0; i < n; i++) {
                    means[j] += x[i, j];
                }
                means[j] /= n;
            }
            double[,] cov = new double[m, m];
            for (int j = 0; j < m; j++) {
                for (int k = j; k < m; k++) {
                    double s = 0;
                    for (int i = 0; i < n; i++) {
                        s += (x[i, j] - means[j]) * (x[i, k] - means[k]);
                    }
                    cov[j, k] = s / Math.Max(1, n - 1);
                    cov[k, j] = cov[j, k];
                }
            }
            return cov;
        }

        /// <summary>
        /// Eigenvalues (descending) and eigenvectors (columns, same order) of the symmetric matrix a
        /// by cyclic Jacobi rotations. Each vector is turned so that its entry of largest magnitude
        /// is positive.
        /// </summary>
        private static void SymmetricEigen(double[,] a, out double[] values, out double[,] vectors) {
            int m = a.GetLength(0);
            double[,] b = (double[,]) a.Clone();
            double[,] v = new double[m, m];
            for (int i = 0; i < m; i++) {
                v[i, i] = 1;
            }
            for (int sweep = 0; sweep < 100; sweep++) {
                double off = 0;
                double diag = 0;
                for (int p = 0; p < m; p++) {
                    diag += b[p, p] * b[p, p];
                    for (int q = p + 1; q < m; q++) {
                        off += b[p, q] * b[p, q];
                    }
                }
                if (off <= 1e-30 * Math.Max(diag, double.Epsilon)) {
                    break;
                }
                for (int p = 0; p < m; p++) {
                    for (int q = p + 1; q < m; q++) {
                        if (b[p, q] == 0) {
                            continue;
                        }
                        // The rotation angle that zeroes b[p, q].
                        double theta = (b[q, q] - b[p, p]) / (2 * b[p, q]);
                        double t = Math.Sign(theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        if (theta == 0) {
                            t = 1;
                        }
                        double c = 1 / Math.Sqrt(t * t + 1);
                        double s = t * c;
                        for (int k = 0; k < m; k++) {
                            double bkp = b[k, p];
                            double bkq = b[k, q];
                            b[k, p] = c * bkp - s * bkq;
                            b[k, q] = s * bkp + c * bkq;
                        }
                        for (int k = 0; k < m; k++) {
                            double bpk = b[p, k];
                            double bqk = b[q, k];
                            b[p, k] = c * bpk - s * bqk;
                            b[q, k] = s * bpk + c * bqk;
                        }
                        for (int k = 0; k < m; k++) {
                            double vkp = v[k, p];
                            double vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq;
                            v[k, q] = s * vkp + c * vkq;
                        }
                    }
                }
            }
            int[] order = new int[m];
            double[] diagonal = new double[m];
            for (int i = 0; i < m; i++) {
                order[i] = i;
                diagonal[i] = b[i, i];
            }
            Array.Sort(order, (i, j) => diagonal[j].CompareTo(diagonal[i]));
            values = new double[m];
            vectors = new double[m, m];
            for (int j = 0; j < m; j++) {
                values[j] = diagonal[order[j]];
                int largest = 0;
                for (int i = 0; i < m; i++) {
                    if (Math.Abs(v[i, order[j]]) > Math.Abs(v[largest, order[j]])) {
                        largest = i;
                    }
                }
                double sign = v[largest, order[j]] < 0 ? -1 : 1;
                for (int i = 0; i < m; i++) {
                    vectors[i, j] = sign * v[i, order[j]];
                }
            }
        }
    }
}
