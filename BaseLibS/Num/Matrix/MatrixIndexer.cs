/*
 * Defines a double-valued matrix with a single-precision store, and a matching flag matrix with
 * the same shape operations. The abstract class declares the indexer, sizing and extraction, and
 * builds Get, Set, GetRow, GetColumn and IsInitialized on the indexer and counts alone.
 * FloatMatrixIndexer keeps values as float, so every write through the indexer or Set(double[,])
 * is rounded to single precision. ExtractRows replaces the store in place in both classes, while
 * ExtractColumns returns a new float matrix but rewrites the flag matrix in place.
 */
using System;

namespace BaseLibS.Num.Matrix{
	/// <summary>A rectangular matrix of numbers, read and written by row and column.</summary>
	[Serializable]
	public abstract class MatrixIndexer : ICloneable{
		public abstract int RowCount{ get; }
		public abstract int ColumnCount{ get; }
		public abstract double this[int i, int j]{ get; set; }
		public abstract void Init(int nrows, int ncols);
		public abstract void Set(double[,] value);
		public abstract void ExtractRows(int[] rows);
		/// <summary>A new matrix of the given columns, in the given order; this one is unchanged.</summary>
		public abstract MatrixIndexer ExtractColumns(int[] columns);
		public abstract object Clone();

		public double Get(int i, int j){
			return this[i, j];
		}

		public void Set(int i, int j, double value){
			this[i, j] = value;
		}

		public double[] GetRow(int i){
			double[] result = new double[ColumnCount];
			for (int j = 0; j < result.Length; j++){
				result[j] = this[i, j];
			}
			return result;
		}

		public double[] GetColumn(int j){
			double[] result = new double[RowCount];
			for (int i = 0; i < result.Length; i++){
				result[i] = this[i, j];
			}
			return result;
		}

		/// <summary>
		/// Either dimension above zero is enough, so a 0 by 5 matrix counts as initialized; the
		/// parameterless constructor gives 0 by 0 and so false.
		/// </summary>
		public bool IsInitialized(){
			return RowCount > 0 || ColumnCount > 0;
		}
	}

	/// <summary>Main values kept as single precision, the plainest store of a large matrix.</summary>
	[Serializable]
	public class FloatMatrixIndexer : MatrixIndexer{
		private float[,] values;

		public FloatMatrixIndexer() : this(new float[0, 0]){
		}

		/// <summary>
		/// The array reference is kept as given, so later writes to it by the caller show up in the
		/// matrix.
		/// </summary>
		public FloatMatrixIndexer(float[,] values){
			this.values = values;
		}

		public FloatMatrixIndexer(float value, int nrows, int ncols){
			values = new float[nrows, ncols];
			for (int i = 0; i < nrows; i++){
				for (int j = 0; j < ncols; j++){
					values[i, j] = value;
				}
			}
		}

		public override int RowCount => values.GetLength(0);
		public override int ColumnCount => values.GetLength(1);

		public override double this[int i, int j]{
			get => values[i, j];
			// Doubles beyond float range become infinity, and others lose precision, so reading
			// back need not return the written value.
			set => values[i, j] = (float) value;
		}

		/// <summary>
		/// Discards the old values; every cell starts at zero.
		/// </summary>
		public override void Init(int nrows, int ncols){
			values = new float[nrows, ncols];
		}

		public override void Set(double[,] value){
			values = new float[value.GetLength(0), value.GetLength(1)];
			for (int i = 0; i < value.GetLength(0); i++){
				for (int j = 0; j < value.GetLength(1); j++){
					values[i, j] = (float) value[i, j];
				}
			}
		}

		/// <summary>
		/// Rows may repeat or be reordered: {2, 0} gives two rows, old row 2 first; a bad index
		/// throws before the store is replaced, leaving the matrix as it was.
		/// </summary>
		public override void ExtractRows(int[] rows){
			float[,] result = new float[rows.Length, ColumnCount];
			for (int i = 0; i < rows.Length; i++){
				for (int j = 0; j < ColumnCount; j++){
					result[i, j] = values[rows[i], j];
				}
			}
			values = result;
		}

		public override MatrixIndexer ExtractColumns(int[] columns){
			float[,] result = new float[RowCount, columns.Length];
			for (int i = 0; i < RowCount; i++){
				for (int j = 0; j < columns.Length; j++){
					result[i, j] = values[i, columns[j]];
				}
			}
			return new FloatMatrixIndexer(result);
		}

		/// <summary>
		/// The float array is copied, so edits to the clone never reach this matrix.
		/// </summary>
		public override object Clone(){
			return new FloatMatrixIndexer((float[,]) values.Clone());
		}
	}

	/// <summary>A flag per matrix cell, such as "imputed".</summary>
	[Serializable]
	public class BoolMatrixIndexer : ICloneable{
		private bool[,] values;

		public BoolMatrixIndexer() : this(new bool[0, 0]){
		}

		public BoolMatrixIndexer(bool[,] values){
			this.values = values;
		}

		public int RowCount => values.GetLength(0);
		public int ColumnCount => values.GetLength(1);

		public bool this[int i, int j]{
			get => values[i, j];
			set => values[i, j] = value;
		}

		public void Init(int nrows, int ncols){
			values = new bool[nrows, ncols];
		}

		/// <summary>
		/// Unlike the float Set, the given array is kept without copying.
		/// </summary>
		public void Set(bool[,] value){
			values = value;
		}

		public bool IsInitialized(){
			return RowCount > 0 || ColumnCount > 0;
		}

		public void ExtractRows(int[] rows){
			bool[,] result = new bool[rows.Length, ColumnCount];
			for (int i = 0; i < rows.Length; i++){
				for (int j = 0; j < ColumnCount; j++){
					result[i, j] = values[rows[i], j];
				}
			}
			values = result;
		}

		/// <summary>
		/// Rewrites this matrix in place instead of returning a new one, so a caller filtering
		/// values and flags together keeps the float result but not this.
		/// </summary>
		public void ExtractColumns(int[] columns){
			bool[,] result = new bool[RowCount, columns.Length];
			for (int i = 0; i < RowCount; i++){
				for (int j = 0; j < columns.Length; j++){
					result[i, j] = values[i, columns[j]];
				}
			}
			values = result;
		}

		public object Clone(){
			return new BoolMatrixIndexer((bool[,]) values.Clone());
		}
	}
}
