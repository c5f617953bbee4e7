/*
 * Builds kernel density estimates of paired (2D) or triple (3D) samples on a regular grid of len
 * cells per axis, each grid normalized to sum to 1. The overloads with shared data first fix the
 * grid range, step sizes and a bandwidth matrix from all groups pooled together, then fill one
 * grid per group with those same values, so the grids line up cell for cell. The per-grid
 * overloads take those values back as input. Each point spreads a Gaussian weight over the cells
 * near its own cell, and the grid is divided by its total at the end.
 */
using System;

using BaseLibS.Num;

namespace Utils.Num
{
    public static class BayesUtil
    {
        /// <summary>
        /// Grid range, steps and hinv all come from the pooled data, so x, y, z (and weights, when
        /// given) must have one entry per group, matched by index. The returned min and step values
        /// turn a cell index back into a coordinate: xMin + i * xStep.
        /// </summary>
        public static (double[][,,], double, double, double, double, double, double, double[,]) GetJointProbDists(double[][] x, double[][] y, double[][] z, double margin = 0.06, int len = 250, double[][] weights = null)
        {
            double[] xsConcat = x.Concat();
            double[] ysConcat = y.Concat();
            double[] zsConcat = z.Concat();

            var (xMin, xMax) = GetMinMax(xsConcat, margin);
            var (yMin, yMax) = GetMinMax(ysConcat, margin);
            var (zMin, zMax) = GetMinMax(zsConcat, margin);

            // Example: data from 2 to 12 with margin 0.06 gives a range of 1.4 to 12.6, so len 250
            // gives a step of 0.0448.
            double xStep = (xMax - xMin) / len;
            double yStep = (yMax - yMin) / len;
            double zStep = (zMax - zMin) / len;

            var hinv = GetHinv(xsConcat, ysConcat, zsConcat, xStep, yStep, zStep);

            var res = new double[x.Length][,,];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = GetJointProbDist(x[i], y[i], z[i], xMin, xStep, yMin, yStep, zMin, zStep, hinv, len, weights != null ? weights[i] : null);
            }
            // hinv is returned so callers can reuse it when they build more grids that match
            // these.
            return (res, xMin, xStep, yMin, yStep, zMin, zStep, hinv);
        }

        /// <summary>
        /// Same as the pooled version for a single sample, so the grid and bandwidth depend only on
        /// this sample.
        /// </summary>
        public static (double[,,], double, double, double, double, double, double) GetJointProbDist(double[] x, double[] y, double[] z, double margin = 0.06, int len = 250, double[] weights = null)
        {
            var (xMin, xMax) = GetMinMax(x, margin);
            var (yMin, yMax) = GetMinMax(y, margin);
            var (zMin, zMax) = GetMinMax(z, margin);

            double xStep = (xMax - xMin) / len;
            double yStep = (yMax - yMin) / len;
            double zStep = (zMax - zMin) / len;

            var hinv = GetHinv(x, y, z, xStep, yStep, zStep);

            var res = GetJointProbDist(x, y, z, xMin, xStep, yMin, yStep, zMin, zStep, hinv, len, weights);
            return (res, xMin, xStep, yMin, yStep, zMin, zStep);
        }

        static double[,] GetHinv(double[] x, double[] y, double[] z, double xStep, double yStep, double zStep)
        {
            var cov = NumUtils.CalcCovariance(new double[][] { x, y, z });
            // The sample size is raised to the power 1/6, so a larger sample gives a larger
            // inverse bandwidth and a narrower kernel.
            double fact = Math.Pow(x.Length, 1 / 6.0);
            // Applied elementwise to the covariance, keeping the sign of each entry; a zero
            // covariance entry yields infinity.
            var hinv = NumUtils.ApplyFunction(cov, w => fact / (Math.Sign(w) * Math.Sqrt(Math.Abs(w))));
            // Column j is scaled by the step of axis j, so multiplying hinv by a vector of cell
            // offsets acts on offsets in data units.
            hinv[0, 0] *= xStep;
            hinv[1, 0] *= xStep;
            hinv[2, 0] *= xStep;
            hinv[0, 1] *= yStep;
            hinv[1, 1] *= yStep;
            hinv[2, 1] *= yStep;
            hinv[0, 2] *= zStep;
            hinv[1, 2] *= zStep;
            hinv[2, 2] *= zStep;
            return hinv;
        }

        /// <summary>
        /// Points with a NaN in any coordinate are skipped. Points that fall outside the grid still
        /// add to the cells of their neighborhood that lie inside it, because the loop bounds are
        /// clamped to 0 and len - 1.
        /// </summary>
        public static double[,,] GetJointProbDist(double[] x, double[] y, double[] z, double xMin, double xStep, double yMin, double yStep, double zMin, double zStep, double[,] hinv, int len, double[] weights)
        {
            int n = x.Length;
            // Half-width of the neighborhood, in cells, where the diagonal of hinv falls to 5
            // units. Example: standard deviation 1, n = 64 (factor 2) and step 0.01 give hinv[0,0]
            // = 0.02, so dx = 250.
            int dx = (int)(5 / hinv[0, 0]);
            int dy = (int)(5 / hinv[1, 1]);
            int dz = (int)(5 / hinv[2, 2]);
            var res = new double[len, len, len];
            for (int i = 0; i < n; i++)
            {
                double x0 = x[i];
                if (double.IsNaN(x0)) continue;
                int xInd = (int)Math.Floor((x0 - xMin) / xStep);
                double y0 = y[i];
                if (double.IsNaN(y0)) continue;
                int yInd = (int)Math.Floor((y0 - yMin) / yStep);
                double z0 = z[i];
                if (double.IsNaN(z0)) continue;
                double weight = weights != null ? weights[i] : 1;
                int zInd = (int)Math.Floor((z0 - zMin) / zStep);
                for (int xTest = Math.Max(xInd - dx, 0); xTest <= Math.Min(xInd + dx, len - 1); xTest++)
                {
                    for (int yTest = Math.Max(yInd - dy, 0); yTest <= Math.Min(yInd + dy, len - 1); yTest++)
                    {
                        for (int zTest = Math.Max(zInd - dz, 0); zTest <= Math.Min(zInd + dz, len - 1); zTest++)
                        {
                            // The offset is measured between whole cell indices, so each point
                            // counts as sitting at the lower corner of its cell.
                            double[] delta = new double[] { xTest - xInd, yTest - yInd, zTest - zInd };
                            var u1 = NumUtils.MatrixTimesVector(hinv, delta);
                            var value = weight * NumUtils.StandardGaussian(u1);
                            res[xTest, yTest, zTest] += value;
                        }
                    }
                }
            }

            // After this step the grid sums to 1 whatever the weights are. If no point added
            // anything, the sum is zero and every cell becomes NaN.
            double sum = res.Sum();
            for (int i = 0; i < res.GetLength(0); i++)
            {
                for (int j = 0; j < res.GetLength(1); j++)
                {
                    for (int k = 0; k < res.GetLength(2); k++)
                    {
                        res[i, j, k] /= sum;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Widens the observed range by margin times its width on each side, so the kernels near
        /// the extreme points still fit on the grid.
        /// </summary>
        public static (double, double) GetMinMax(double[] x, double margin)
        {
            x.MinMax(out var xMin, out var xMax);
            double d = xMax - xMin;
            xMin -= margin * d;
            xMax += margin * d;
            return (xMin, xMax);
        }

        /// <summary>
        /// Two-dimensional form of the pooled overload above, with the same rules on group counts,
        /// matching by index and returned grid values.
        /// </summary>
        public static (double[][,], double, double, double, double, double[,]) GetJointProbDists(double[][] x, double[][] y, double margin = 0.06, int len = 250, double[][] weights = null)
        {
            double[] xsConcat = x.Concat();
            double[] ysConcat = y.Concat();

            var (xMin, xMax) = GetMinMax(xsConcat, margin);
            var (yMin, yMax) = GetMinMax(ysConcat, margin);

            double xStep = (xMax - xMin) / len;
            double yStep = (yMax - yMin) / len;

            var hinv = GetHinv(xsConcat, ysConcat, xStep, yStep);

            var res = new double[x.Length][,];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = GetJointProbDist(x[i], y[i], xMin, xStep, yMin, yStep, hinv, len, weights != null ? weights[i] : null);
            }
            return (res, xMin, xStep, yMin, yStep, hinv);
        }

        /// <summary>
        /// 2x2 form of the 3D bandwidth matrix: the same factor n^(1/6), the same signed
        /// elementwise inverse square root, and column scaling by xStep and yStep.
        /// </summary>
        static double[,] GetHinv(double[] x, double[] y, double xStep, double yStep)
        {
            var cov = NumUtils.CalcCovariance(new double[][] { x, y });
            double fact = Math.Pow(x.Length, 1 / 6.0);
            var hinv = NumUtils.ApplyFunction(cov, w => fact / (Math.Sign(w) * Math.Sqrt(Math.Abs(w))));
            hinv[0, 0] *= xStep;
            hinv[1, 0] *= xStep;
            hinv[0, 1] *= yStep;
            hinv[1, 1] *= yStep;
            return hinv;
        }

        /// <summary>
        /// Two-dimensional form of the grid filler. It uses the same NaN skipping, clamped
        /// neighborhood and final normalization, so its output also sums to 1.
        /// </summary>
        public static double[,] GetJointProbDist(double[] x, double[] y, double xMin, double xStep, double yMin, double yStep, double[,] hinv, int len, double[] weights)
        {
            int n = x.Length;
            int dx = (int)(5 / hinv[0, 0]);
            int dy = (int)(5 / hinv[1, 1]);
            var res = new double[len, len];
            for (int i = 0; i < n; i++)
            {
                double x0 = x[i];
                if (double.IsNaN(x0)) continue;
                int xInd = (int)Math.Floor((x0 - xMin) / xStep);
                double y0 = y[i];
                if (double.IsNaN(y0)) continue;
                int yInd = (int)Math.Floor((y0 - yMin) / yStep);
                double weight = weights != null ? weights[i] : 1;
                for (int xTest = Math.Max(xInd - dx, 0); xTest <= Math.Min(xInd + dx, len - 1); xTest++)
                {
                    for (int yTest = Math.Max(yInd - dy, 0); yTest <= Math.Min(yInd + dy, len - 1); yTest++)
                    {
                        double[] delta = new double[] { xTest - xInd, yTest - yInd };
                        var u1 = NumUtils.MatrixTimesVector(hinv, delta);
                        var value = weight * NumUtils.StandardGaussian(u1);
                        res[xTest, yTest] += value;
                    }
                }
            }

            double sum = res.Sum();
            for (int i = 0; i < res.GetLength(0); i++)
            {
                for (int j = 0; j < res.GetLength(1); j++)
                {
                    res[i, j] /= sum;
                }
            }
            return res;
        }
    }
}
