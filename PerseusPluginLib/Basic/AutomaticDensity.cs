using System;
using PerseusApi.Matrix;

namespace PerseusPluginLib.Basic{
	/// <summary>How the density at a point is estimated.</summary>
	public enum DensityEstimationType{
		/// <summary>The number of points in the point's cell of a grid and in the eight cells around it.</summary>
		Neighbors,
		/// <summary>The number of points in the point's own cell of the grid, the earlier estimate.</summary>
		Deprecated
	}

	/// <summary>
	/// The density of the points of a two-dimensional scatter plot of a matrix, one value per row.
	/// </summary>
	public static class AutomaticDensity{
		/// <summary>
		/// The density of each row in the plane of two columns, counted on a grid of points x points
		/// cells over the range of the finite values (see DensityEstimationType). A column index counts the main columns first,
		/// then the numeric columns. Rows with a value that is not finite get NaN. With normalize the
		/// densities are divided by their maximum; with logValues the values are logarithmised
		/// (natural logarithm) before counting.
		/// </summary>
		public static double[] CalcDensity(IMatrixData mdata, int xIndex, int yIndex, int points, bool normalize,
			bool logValues, DensityEstimationType type){
			double[] x = GetColumn(mdata, xIndex, logValues);
			double[] y = GetColumn(mdata, yIndex, logValues);
			double[] result = new double[mdata.RowCount];
			double xmin = double.MaxValue, xmax = double.MinValue, ymin = double.MaxValue, ymax = double.MinValue;
			for (int i = 0; i < result.Length; i++){
				if (!Valid(x[i]) || !Valid(y[i])){
					continue;
				}
				xmin = Math.Min(xmin, x[i]);
				xmax = Math.Max(xmax, x[i]);
				ymin = Math.Min(ymin, y[i]);
				ymax = Math.Max(ymax, y[i]);
			}
			int[] cellX = new int[result.Length];
			int[] cellY = new int[result.Length];
			int[,] counts = new int[points, points];
			for (int i = 0; i < result.Length; i++){
				if (!Valid(x[i]) || !Valid(y[i])){
					cellX[i] = -1;
					continue;
				}
				cellX[i] = Cell(x[i], xmin, xmax, points);
				cellY[i] = Cell(y[i], ymin, ymax, points);
				counts[cellX[i], cellY[i]]++;
			}
			double max = 0;
			for (int i = 0; i < result.Length; i++){
				if (cellX[i] < 0){
					result[i] = double.NaN;
					continue;
				}
				int sum = 0;
				int reach = type == DensityEstimationType.Neighbors ? 1 : 0;
				for (int a = Math.Max(0, cellX[i] - reach); a <= Math.Min(points - 1, cellX[i] + reach); a++){
					for (int b = Math.Max(0, cellY[i] - reach); b <= Math.Min(points - 1, cellY[i] + reach); b++){
						sum += counts[a, b];
					}
				}
				result[i] = sum;
				max = Math.Max(max, sum);
			}
			if (normalize && max > 0){
				for (int i = 0; i < result.Length; i++){
					result[i] /= max;
				}
			}
			return result;
		}

		private static bool Valid(double v){
			return !double.IsNaN(v) && !double.IsInfinity(v);
		}

		private static int Cell(double v, double min, double max, int points){
			if (max <= min){
				return 0;
			}
			return Math.Min(points - 1, (int) ((v - min) / (max - min) * points));
		}

		private static double[] GetColumn(IMatrixData mdata, int index, bool log){
			double[] result = new double[mdata.RowCount];
			for (int i = 0; i < result.Length; i++){
				double v = index < mdata.ColumnCount ? mdata.Values.Get(i, index) : mdata.NumericColumns[index - mdata.ColumnCount][i];
				result[i] = log ? (v > 0 ? Math.Log(v) : double.NaN) : v;
			}
			return result;
		}
	}
}
