/*
 * Divides a total column among N reporter columns row by row and appends one adjusted numeric
 * column per reporter to the matrix passed in. Each CalcN first resolves its total index and its N
 * reporter indices through GetColumn into float arrays. It then runs N passes over the rows, each
 * pass filling one double array and handing it to AddNumericColumn before the next pass starts.
 * Names come from GetNumColName, which is looked up again for every new column, after any earlier
 * columns of the same call have been added. Nothing is held between calls: the only shared state
 * is the IMatrixData argument, which all methods read and the CalcN methods extend.
 */
using BaseLibS.Num;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PluginBasic3
{
	/// <summary>
	/// Each CalcN divides one total column among exactly N reporters, row by row. A reporter's
	/// share is its value over the summed reporter values of that row, and the adjusted value is
	/// the total times that share. One numeric column per reporter is appended, named "Adj_" +
	/// total name + "_" + reporter name. When every value in a row is finite and the sum is not
	/// zero, the N adjusted values add back to the total, apart from rounding. All CalcN methods
	/// take the same parameters. reportersInds must hold at least N flat indices to read, reporters
	/// at least N indices to name.
	/// </summary>
	public class AveragedCalculation
	{
		// this gets called from all the other calcXX methods

		public static string GetNumColName(int i, IMatrixData mdata)
		{
			// Treats columns as one flat index range: main columns first, then numeric columns,
			// then multi-numeric columns. With ColumnCount 6 and NumericColumnCount 3, index 4
			// names main column 4, index 7 names numeric column 1 and index 10 names multi-numeric
			// column 1. A negative index short-circuits to an empty string. A CalcN whose
			// reporters entry is -1 therefore still builds a name, and that name ends in a bare
			// underscore.
			if (i < 0)
				return "";
			// The counts are read from mdata on each call and not kept. A lookup made after a
			// CalcN has added columns therefore uses the counts as they stand at that point.
			if (i < mdata.ColumnCount)
				return mdata.ColumnNames[i];
			// j is the offset past the main block: with ColumnCount 6 and i = 8, j is 2.
			var j = i - mdata.ColumnCount;
			// In that example, with three numeric columns, j = 2 picks NumericColumnNames[2], the
			// last numeric name.
			if (j < mdata.NumericColumnCount)
				return mdata.NumericColumnNames[j];
			// Anything past both blocks is taken as a multi-numeric offset, with no upper check
			// here. i = 11 with 6 main and 3 numeric columns gives j = 2, and j must be inside
			// MultiNumericColumnNames for the lookup to succeed.
			j -= mdata.NumericColumnCount;
			return mdata.MultiNumericColumnNames[j];
		}

		/// <summary>
		/// Reads column values by the same flat index as GetNumColName, but covers only the main
		/// and numeric blocks and returns floats. It has no branch for multi-numeric indices and no
		/// test for negatives. Each c and each reportersInds entry that a CalcN passes must
		/// therefore lie between 0 and ColumnCount + NumericColumnCount - 1.
		/// </summary>
		public static float[] GetColumn(IMatrixData mdata, int i)
		{
			// An index inside the main block reads a column of the Values matrix, so the total and
			// any reporter may come from main columns as well as numeric ones.
			if (i < mdata.ColumnCount)
				return mdata.Values.GetColumn(i).ToFloats();
			// i is rebased in place onto the numeric list: with ColumnCount 6, flat index 7
			// becomes 1 and reads NumericColumns[1].
			i -= mdata.ColumnCount;
			// Both branches end in ToFloats, so every CalcN starts its arithmetic from float
			// values, whichever block the column came from.
			return mdata.NumericColumns[i].ToFloats();
		}

		/// <summary>
		/// Handles the one-reporter case. The row sum of a single reporter is that reporter, so the
		/// share is the value over itself. The output equals the total whenever the reporter is
		/// finite and non-zero: total 42 with reporter 7 gives 42 * (7 / 7) = 42.
		/// </summary>
		public static void Calc1(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			// c and reportersInds[0] are resolved against the column counts on entry, because both
			// reads run before the single AddNumericColumn at the end.
			var thecol = GetColumn(data, c);
			var calcType1_col1 = GetColumn(data, reportersInds[0]);
			// item1 is reassigned on every row before it is used as a divisor, so its initial 0
			// never reaches a division.
			double item1 = 0;
			// The array is sized from the total column, while the loop stops at data.RowCount. The
			// total, reporter and output arrays must each hold at least RowCount values, or
			// indexing them throws.
			var newColValues = new double[thecol.Length];
			for (var r = 0; r < data.RowCount; r++)
			{
				// With one reporter this is the whole sum, so item1 and the numerator below are
				// the same float.
				item1 = calcType1_col1[r];
				// A zero reporter gives 0.0 / 0.0 = NaN, so that row gets NaN instead of the
				// total: total 42 with reporter 0 yields NaN. A NaN reporter gives NaN the same
				// way.
				newColValues[r] = thecol[r] * ((double)calcType1_col1[r] / (double)(item1));
				
				// An infinite total is the case this check changes: total +infinity with reporter
				// 3 would give infinity * 1 = +infinity, and it is set to NaN here. An infinite
				// reporter already gives infinity / infinity = NaN.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType1_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			// The name is built from c and reporters[0]. For a one-reporter call,
			// reportersInds[0] must read the column that reporters[0] names.
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// The column is added only after the loop has filled every row, with an empty string
			// as the second argument.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);
		}

		/// <summary>
		/// Splits the total between two reporters. With total 100 and reporters 30 and 10, the sum
		/// is 40, the shares are 0.75 and 0.25, and the two appended columns hold 75 and 25. The
		/// first column is complete and added before the second pass begins, so the two
		/// AddNumericColumn calls come in reporter order.
		/// </summary>
		public static void Calc2(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			// All three reads happen here, before either AddNumericColumn call. Both passes use
			// these same arrays instead of reading the matrix again.
			var thecol = GetColumn(data, c);
			var calcType2_col1 = GetColumn(data, reportersInds[0]);
			var calcType2_col2 = GetColumn(data, reportersInds[1]);
			// item1 and item2 hold the same row sum, each in its own pass. Each is reassigned
			// before use, so no value carried across rows affects the result.
			double item1 = 0;
			double item2 = 0;
			// newColValues feeds the first added column and newColValues1 the second; both are
			// sized by the total column.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			for (var r = 0; r < data.RowCount; r++)
			{
				// Both operands are float, so the addition is rounded in float and only then
				// widened to double. The division that follows is done in double on that rounded
				// sum.
				item1 = calcType2_col1[r] + calcType2_col2[r];
				// Negative reporters are not excluded: reporters -10 and 50 sum to 40. With total
				// 100, this pass writes -25 and the next writes 125, which still add to 100.
				newColValues[r] = thecol[r] * ((double)calcType2_col1[r] / (double)item1);
				// Only the total and this pass's own reporter are tested. If the second reporter
				// is infinite, the sum is infinite and this share is 30 / infinity = 0. This
				// column then gets 100 * 0 = 0 for that row, and the check does not turn it into
				// NaN.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType2_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}

			// The label comes from c and reporters[k], while the data comes from c and
			// reportersInds[k]. The caller must keep these pairs pointing at the same columns for
			// the name to describe the values.
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// This first column exists before the second name is looked up below.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);
			// The second pass runs over the same rows, with the second reporter as numerator and
			// the same two-term denominator.
			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType2_col1[r] + calcType2_col2[r];
				// If the reporters cancel, for example 5 and -5, the shares are 5 / 0 = +infinity
				// and -5 / 0 = -infinity. With total 100 the two columns get +infinity and
				// -infinity. Both stay, because the check below tests only the inputs, which are
				// finite.
				newColValues1[r] = thecol[r] * ((double)calcType2_col2[r] / (double)item2);
				// Mirrors the first pass's check for the second reporter. An infinite first
				// reporter turns this share into 0 rather than NaN.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType2_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			
			// Looked up after the first new column has been added, so GetNumColName sees the
			// column counts including whatever that call changed.
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);
		}


		/// <summary>
		/// Splits the total among three reporters. With total 60 and reporters 1, 2 and 3, the sum
		/// is 6, the shares are 1/6, 2/6 and 3/6, and the three columns hold 10, 20 and 30. Each
		/// reporter gets a full pass over all rows, followed by its own AddNumericColumn.
		/// </summary>
		public static void Calc3(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			// If reportersInds is an array or List with fewer than three entries, these reads
			// throw before any column is added, leaving the matrix as it was.
			var calcType3_col1 = GetColumn(data, reportersInds[0]);
			var calcType3_col2 = GetColumn(data, reportersInds[1]);
			var calcType3_col3 = GetColumn(data, reportersInds[2]);
			// There is one sum holder per pass, and all three get the same value for a given row.
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// The denominator is the sum of all three reporters in every pass, so all three
				// shares of a row are measured against one value.
				item1 = calcType3_col1[r] + calcType3_col2[r] + calcType3_col3[r];
				// In the example row, reporters 1, 2, 3 give a share of 1 / 6 here, and 60 times
				// that is 10.
				newColValues[r] = thecol[r] * ((double)calcType3_col1[r] / (double)item1);
				// A NaN total isn't matched by IsInfinity, but NaN times any share is NaN, so the
				// result is NaN anyway. Only infinities need the explicit override.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType3_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// This is the first of three columns; the next two are added after their own passes.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				// This is the same expression over the same arrays as in the first pass, so for
				// each row it reproduces item1's sum.
				item2 = calcType3_col1[r] + calcType3_col2[r] + calcType3_col3[r];
				newColValues1[r] = thecol[r] * ((double)calcType3_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType3_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType3_col1[r] + calcType3_col2[r] + calcType3_col3[r];
				// Third pass: 3 / 6 = 0.5 of the total 60 gives 30, and 10 + 20 + 30 adds back to
				// 60.
				newColValues2[r] = thecol[r] * ((double)calcType3_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType3_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			// The third name uses reporters[2]. Because reporters is an int array, fewer than
			// three entries throws here, after two columns have already been added.
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);
		}

		/// <summary>
		/// Splits the total among four reporters. Total 8 with reporters 1, 1, 1, 1 sums to 4,
		/// every share is 0.25, and each of the four columns gets 2.
		/// </summary>
		public static void Calc4(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			var calcType4_col1 = GetColumn(data, reportersInds[0]);
			var calcType4_col2 = GetColumn(data, reportersInds[1]);
			var calcType4_col3 = GetColumn(data, reportersInds[2]);
			// Four reporter arrays plus the total are read up front, and all later passes work
			// only on these five arrays.
			var calcType4_col4 = GetColumn(data, reportersInds[3]);
			// There are four sum holders, one per pass, and each is overwritten on every row.
			double item1 = 0;
            double item2 = 0;
            double item3 = 0;
			double item4 = 0;
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
                // A reporter of 0 with a non-zero sum gives share 0 and output 0, not NaN.
                // Reporters 0, 2, 2, 4 with total 8 give 0, 2, 2 and 4.
                item1 = calcType4_col1[r] + calcType4_col2[r] + calcType4_col3[r] + calcType4_col4[r];
                // The output is the first reporter's share of the four-term sum, times the total:
                // 0 / 8 of 8 is 0 in the example row.
                newColValues[r] = thecol[r] * ((double)calcType4_col1[r] / (double)item1);
				// A NaN in the third reporter alone is not tested here. It still makes the sum
				// NaN, and so every column of that row NaN.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType4_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			// c is shared by all four names, and only the reporter part changes.
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// Added before the second pass starts; the second pass does not read this array.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);
			
			for (var r = 0; r < data.RowCount; r++)
			{
                // Only the numerator changes in this pass; the four-term sum is rebuilt from the
                // same arrays.
                item2 = calcType4_col1[r] + calcType4_col2[r] + calcType4_col3[r] + calcType4_col4[r];
                newColValues1[r] = thecol[r] * ((double)calcType4_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType4_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
                item3 = calcType4_col1[r] + calcType4_col2[r] + calcType4_col3[r] + calcType4_col4[r];
                // Third pass, with the third reporter as numerator: in the 0, 2, 2, 4 row this is
                // 2 / 8 = 0.25 of 8, giving 2.
                newColValues2[r] = thecol[r] * ((double)calcType4_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType4_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

            for (var r = 0; r < data.RowCount; r++)
            {
                item4 = calcType4_col1[r] + calcType4_col2[r] + calcType4_col3[r] + calcType4_col4[r];
                // Final pass: 4 / 8 = 0.5 of 8 gives 4, and the row's four outputs 0 + 2 + 2 + 4
                // add back to the total 8.
                newColValues3[r] = thecol[r] * ((double)calcType4_col4[r] / (double)item4);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType4_col4[r]))
                {
                    newColValues3[r] = double.NaN;
                }
            }
            // reporters is an int array, so an array with fewer than four entries throws
            // IndexOutOfRangeException here, after three columns have already been added.
            var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
            data.AddNumericColumn("Adj_" + colName3, "", newColValues3);
        }

		/// <summary>
		/// Splits the total among five reporters. With total 50 and reporters 1, 2, 3, 4 and 0, the
		/// sum is 10 and the five columns hold 5, 10, 15, 20 and 0. The five-term sum is rebuilt in
		/// each of the five passes.
		/// </summary>
		public static void Calc5(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
            var thecol = GetColumn(data, c);
			var calcType5_col1 = GetColumn(data, reportersInds[0]);
			var calcType5_col2 = GetColumn(data, reportersInds[1]);
			var calcType5_col3 = GetColumn(data, reportersInds[2]);
			var calcType5_col4 = GetColumn(data, reportersInds[3]);
			// The fifth read takes reportersInds[4]. All five indices must lie in the main or
			// numeric block, because GetColumn reads only those.
			var calcType5_col5 = GetColumn(data, reportersInds[4]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
            double item4 = 0;
			double item5 = 0;
			// There are five output arrays, each sized by the total column and each handed to its
			// own AddNumericColumn.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// Float addition runs left to right in reportersInds order. When the values differ
				// greatly in size, the rounding of the sum can depend on that order.
				item1 = calcType5_col1[r] + calcType5_col2[r] + calcType5_col3[r] + calcType5_col4[r] + calcType5_col5[r];
				// In the example row, 1 / 10 of the total 50 gives 5.
				newColValues[r] = thecol[r] * ((double)calcType5_col1[r] / (double)item1);
				// An infinite reporter other than the first makes the sum infinite and this share
				// 0, so this column writes 0 for that row. Only the first reporter and the total
				// are tested.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType5_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			// The first of five names, each built from c.
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// Added right after its pass, so every later name lookup in this method runs after
			// this call.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);
			
			for (var r = 0; r < data.RowCount; r++)
			{
                item2 = calcType5_col1[r] + calcType5_col2[r] + calcType5_col3[r] + calcType5_col4[r] + calcType5_col5[r];
                newColValues1[r] = thecol[r] * ((double)calcType5_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType5_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
                item3 = calcType5_col1[r] + calcType5_col2[r] + calcType5_col3[r] + calcType5_col4[r] + calcType5_col5[r];
                // Third pass: 3 / 10 = 0.3 of 50 gives 15 in the example row.
                newColValues2[r] = thecol[r] * ((double)calcType5_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType5_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
                item4 = calcType5_col1[r] + calcType5_col2[r] + calcType5_col3[r] + calcType5_col4[r] + calcType5_col5[r];
                // Fourth pass: 4 / 10 = 0.4 of 50 gives 20 in the example row.
                newColValues3[r] = thecol[r] * ((double)calcType5_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType5_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
                item5 = calcType5_col1[r] + calcType5_col2[r] + calcType5_col3[r] + calcType5_col4[r] + calcType5_col5[r];
                // The example's zero reporter lands in this pass: 0 / 10 = 0, so the fifth column
                // holds 0. The five outputs 5 + 10 + 15 + 20 + 0 add to 50.
                newColValues4[r] = thecol[r] * ((double)calcType5_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType5_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			// A negative reporters[4] gives an empty reporter part, so the name ends in an
			// underscore right after the total name.
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);
		}

		/// <summary>
		/// Splits the total among six reporters. Total 12 with every reporter 2 sums to 12, each
		/// share is 1/6, and each of the six columns gets 2. A NaN in any one reporter makes the
		/// shared sum NaN, so every column of that row is NaN.
		/// </summary>
		public static void Calc6(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
            var thecol = GetColumn(data, c);
			var calcType6_col1 = GetColumn(data, reportersInds[0]);
			var calcType6_col2 = GetColumn(data, reportersInds[1]);
			var calcType6_col3 = GetColumn(data, reportersInds[2]);
			var calcType6_col4 = GetColumn(data, reportersInds[3]);
			var calcType6_col5 = GetColumn(data, reportersInds[4]);
			// The sixth read uses reportersInds[5]. Indices may repeat; a repeated index reads the
			// same values twice and counts them twice in the sum.
			var calcType6_col6 = GetColumn(data, reportersInds[5]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
            double item4 = 0;
            double item5 = 0;
			double item6 = 0;
			// There are six outputs, one per reporter, and each is written over all rows before it
			// is added.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];

			// The loop is bounded by data.RowCount, so each reporter array, the total array and
			// every output array must have at least that many entries.
			for (var r = 0; r < data.RowCount; r++)
			{
                // Row example: reporters 2, 2, NaN, 2, 2, 2 sum to NaN, so even the finite first
                // share 2 / NaN is NaN.
                item1 = calcType6_col1[r] + calcType6_col2[r] + calcType6_col3[r] + calcType6_col4[r] + calcType6_col5[r] + calcType6_col6[r];
                newColValues[r] = thecol[r] * ((double)calcType6_col1[r] / (double)item1);
				// The NaN in that example comes from the division, not from this check, because
				// IsInfinity is false for NaN.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType6_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// The first of six columns goes in before the second pass computes anything.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
                item2 = calcType6_col1[r] + calcType6_col2[r] + calcType6_col3[r] + calcType6_col4[r] + calcType6_col5[r] + calcType6_col6[r];
                newColValues1[r] = thecol[r] * ((double)calcType6_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType6_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
                item3 = calcType6_col1[r] + calcType6_col2[r] + calcType6_col3[r] + calcType6_col4[r] + calcType6_col5[r] + calcType6_col6[r];
                // Third pass: in the all-2 row, 2 / 12 of the total 12 gives 2.
                newColValues2[r] = thecol[r] * ((double)calcType6_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType6_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
                item4 = calcType6_col1[r] + calcType6_col2[r] + calcType6_col3[r] + calcType6_col4[r] + calcType6_col5[r] + calcType6_col6[r];
                newColValues3[r] = thecol[r] * ((double)calcType6_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType6_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
                item5 = calcType6_col1[r] + calcType6_col2[r] + calcType6_col3[r] + calcType6_col4[r] + calcType6_col5[r] + calcType6_col6[r];
                // The fifth pass uses the same six-term sum, with the fifth reporter as numerator;
                // the all-2 row again gives 2.
                newColValues4[r] = thecol[r] * ((double)calcType6_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType6_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
                item6 = calcType6_col1[r] + calcType6_col2[r] + calcType6_col3[r] + calcType6_col4[r] + calcType6_col5[r] + calcType6_col6[r];
                // Sixth pass: with all reporters at 2 and total 12 this writes 2, and the six
                // columns add back to 12.
                newColValues5[r] = thecol[r] * ((double)calcType6_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType6_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			// The sixth name reads reporters[5]. Equal entries in reporters give two different
			// columns the same name.
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);
		}

		/// <summary>
		/// Splits the total among nine reporters. Total 90 with reporters 1 through 9 sums to 45,
		/// so reporter k gets k / 45 of 90, which is 2k: the outputs are 2, 4, ..., 18. There are
		/// nine passes, each with a nine-term sum and one AddNumericColumn.
		/// </summary>
		public static void Calc9(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			var calcType9_col1 = GetColumn(data, reportersInds[0]);
			var calcType9_col2 = GetColumn(data, reportersInds[1]);
			var calcType9_col3 = GetColumn(data, reportersInds[2]);
			var calcType9_col4 = GetColumn(data, reportersInds[3]);
			var calcType9_col5 = GetColumn(data, reportersInds[4]);
			var calcType9_col6 = GetColumn(data, reportersInds[5]);
			var calcType9_col7 = GetColumn(data, reportersInds[6]);
			var calcType9_col8 = GetColumn(data, reportersInds[7]);
			// This is the last of nine reads. reportersInds needs at least nine entries, and any
			// extra entries are ignored.
			var calcType9_col9 = GetColumn(data, reportersInds[8]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			double item8 = 0;
			double item9 = 0;
			// There are nine outputs, matched to reporters[0] through reporters[8] for naming.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// Zero-sum row: reporters 2 and -2 with seven zeros sum to 0. The shares become 2
				// / 0 = +infinity, -2 / 0 = -infinity and 0 / 0 = NaN. With total 5 the columns
				// get +infinity, -infinity and NaN, and the infinities stay because every input is
				// finite.
				item1 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				// In the 1 to 9 example, the first share is 1 / 45, and 90 times that is 2.
				newColValues[r] = thecol[r] * ((double)calcType9_col1[r] / (double)item1);
				// Only the total and the first reporter are tested, so the infinite outputs of a
				// zero-sum row pass through unchanged.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// Added before the second pass. All nine names share the total name, which is fetched
			// fresh with each GetNumColName call.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				newColValues1[r] = thecol[r] * ((double)calcType9_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				newColValues2[r] = thecol[r] * ((double)calcType9_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
				item4 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				// Fourth pass: 4 / 45 of 90 gives 8.
				newColValues3[r] = thecol[r] * ((double)calcType9_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
				item5 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				newColValues4[r] = thecol[r] * ((double)calcType9_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
				item6 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				newColValues5[r] = thecol[r] * ((double)calcType9_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
				item7 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				// Seventh pass: 7 / 45 of 90 gives 14.
				newColValues6[r] = thecol[r] * ((double)calcType9_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
				item8 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				newColValues7[r] = thecol[r] * ((double)calcType9_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);

			for (var r = 0; r < data.RowCount; r++)
			{
				item9 = calcType9_col1[r] + calcType9_col2[r] + calcType9_col3[r] + calcType9_col4[r] + calcType9_col5[r] + calcType9_col6[r] + calcType9_col7[r] + calcType9_col8[r] + calcType9_col9[r];
				// Ninth pass: 9 / 45 of 90 gives 18, and 2 + 4 + ... + 18 adds back to 90.
				newColValues8[r] = thecol[r] * ((double)calcType9_col9[r] / (double)item9);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType9_col9[r]))
				{
					newColValues8[r] = double.NaN;
				}
			}
			// reporters[8] names the ninth column. reporters needs at least nine entries, even
			// though only reportersInds supplies data.
			var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
			data.AddNumericColumn("Adj_" + colName8, "", newColValues8);
		}


		/// <summary>
		/// Splits the total among eight reporters. Total 16 with reporters 1, 1, 2, 2, 2, 2, 3, 3
		/// sums to 16, so each output equals its reporter value. An infinite reporter in a row
		/// makes that reporter's column NaN and every other column of the row 0.
		/// </summary>
		public static void Calc8(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			var calcType8_col1 = GetColumn(data, reportersInds[0]);
			var calcType8_col2 = GetColumn(data, reportersInds[1]);
			var calcType8_col3 = GetColumn(data, reportersInds[2]);
			var calcType8_col4 = GetColumn(data, reportersInds[3]);
			var calcType8_col5 = GetColumn(data, reportersInds[4]);
			var calcType8_col6 = GetColumn(data, reportersInds[5]);
			var calcType8_col7 = GetColumn(data, reportersInds[6]);
			// This is the eighth and last reporter read; GetColumn for it runs before any of the
			// eight columns is added.
			var calcType8_col8 = GetColumn(data, reportersInds[7]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			double item8 = 0;
			// There are eight output arrays, filled and added one after another.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// Infinite-reporter row: the third reporter at +infinity makes this sum +infinity.
				// The first reporter, if finite, then has share 0 and output total * 0 = 0.
				item1 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				// In the 1, 1, 2, 2, 2, 2, 3, 3 row with total 16, this gives 16 * (1 / 16) = 1.
				newColValues[r] = thecol[r] * ((double)calcType8_col1[r] / (double)item1);
				// In the infinite-reporter row this check leaves the 0 in place. The pass whose
				// own reporter is infinite is the one that writes NaN.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			// The first of eight names, all built from c.
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// The column is added at once, so the second pass starts with it already in the
			// matrix.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				newColValues1[r] = thecol[r] * ((double)calcType8_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				newColValues2[r] = thecol[r] * ((double)calcType8_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
				item4 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				// Fourth pass: the fourth reporter is 2 of 16 in the example row, which gives 2.
				newColValues3[r] = thecol[r] * ((double)calcType8_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
				item5 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				newColValues4[r] = thecol[r] * ((double)calcType8_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
				item6 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				newColValues5[r] = thecol[r] * ((double)calcType8_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
				item7 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				// Seventh pass: 3 / 16 of 16 gives 3.
				newColValues6[r] = thecol[r] * ((double)calcType8_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
				item8 = calcType8_col1[r] + calcType8_col2[r] + calcType8_col3[r] + calcType8_col4[r] + calcType8_col5[r] + calcType8_col6[r] + calcType8_col7[r] + calcType8_col8[r];
				// Eighth pass: 3 / 16 of 16 gives 3, and the eight outputs add back to 16.
				newColValues7[r] = thecol[r] * ((double)calcType8_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType8_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			// The eighth name comes from reporters[7] and the current column counts.
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);
		}

		/// <summary>
		/// Splits the total among seven reporters. Total 70 with every reporter 10 sums to 70, each
		/// share is 1/7, and each column gets 10. An infinite total writes NaN into all seven
		/// columns of that row, because each pass tests thecol.
		/// </summary>
		public static void Calc7(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
            var thecol = GetColumn(data, c);
			var calcType7_col1 = GetColumn(data, reportersInds[0]);
			var calcType7_col2 = GetColumn(data, reportersInds[1]);
			var calcType7_col3 = GetColumn(data, reportersInds[2]);
			var calcType7_col4 = GetColumn(data, reportersInds[3]);
			var calcType7_col5 = GetColumn(data, reportersInds[4]);
			var calcType7_col6 = GetColumn(data, reportersInds[5]);
			// reportersInds[6] is the last index read. The seven arrays then serve as both sum
			// terms and numerators.
			var calcType7_col7 = GetColumn(data, reportersInds[6]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// Total 0 with a non-zero sum gives 0 in every column. Total 0 with a zero sum
				// gives NaN: a non-zero reporter's share is infinite and 0 * infinity is NaN,
				// while a zero reporter's share is 0 / 0.
				item1 = calcType7_col1[r] + calcType7_col2[r] + calcType7_col3[r] + calcType7_col4[r] + calcType7_col5[r] + calcType7_col6[r] + calcType7_col7[r];
				// In the all-10 row, 10 / 70 of 70 gives 10.
				newColValues[r] = thecol[r] * ((double)calcType7_col1[r] / (double)item1);
				// In the zero-total row no input is infinite, so any NaN there comes from the
				// arithmetic, not from this override.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType7_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// This is the first of seven columns, and its name uses reporters[0].
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType7_col1[r] + calcType7_col2[r] + calcType7_col3[r] + calcType7_col4[r] + calcType7_col5[r] + calcType7_col6[r] + calcType7_col7[r];
				newColValues1[r] = thecol[r] * ((double)calcType7_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType7_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType7_col1[r] + calcType7_col2[r] + calcType7_col3[r] + calcType7_col4[r] + calcType7_col5[r] + calcType7_col6[r] + calcType7_col7[r];
				// The third pass keeps the same seven-term sum, with the third reporter on top.
				newColValues2[r] = thecol[r] * ((double)calcType7_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType7_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
				item4 = calcType7_col1[r] + calcType7_col2[r] + calcType7_col3[r] + calcType7_col4[r] + calcType7_col5[r] + calcType7_col6[r] + calcType7_col7[r];
				newColValues3[r] = thecol[r] * ((double)calcType7_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType7_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
				item5 = calcType7_col1[r] + calcType7_col2[r] + calcType7_col3[r] + calcType7_col4[r] + calcType7_col5[r] + calcType7_col6[r] + calcType7_col7[r];
				// Fifth pass: the all-10 row again gives 10 / 70 of 70, which is 10.
				newColValues4[r] = thecol[r] * ((double)calcType7_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType7_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
				item6 = calcType7_col1[r] + calcType7_col2[r] + calcType7_col3[r] + calcType7_col4[r] + calcType7_col5[r] + calcType7_col6[r] + calcType7_col7[r];
				newColValues5[r] = thecol[r] * ((double)calcType7_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType7_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
				item7 = calcType7_col1[r] + calcType7_col2[r] + calcType7_col3[r] + calcType7_col4[r] + calcType7_col5[r] + calcType7_col6[r] + calcType7_col7[r];
				// Seventh pass: the seven outputs of 10 in the all-10 row add back to 70.
				newColValues6[r] = thecol[r] * ((double)calcType7_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType7_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			// The last name reads reporters[6], and the method ends once this seventh column is
			// added.
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);
		}

		/// <summary>
		/// Splits the total among ten reporters, and negative values pass through. Total 10 with
		/// reporters -1 and 3 plus eight zeros gives sum 2 and shares -0.5 and 1.5. The outputs are
		/// -5 and 15, with 0 for the zero reporters.
		/// </summary>
		public static void Calc10(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			var calcType10_col1 = GetColumn(data, reportersInds[0]);
			var calcType10_col2 = GetColumn(data, reportersInds[1]);
			var calcType10_col3 = GetColumn(data, reportersInds[2]);
			var calcType10_col4 = GetColumn(data, reportersInds[3]);
			var calcType10_col5 = GetColumn(data, reportersInds[4]);
			var calcType10_col6 = GetColumn(data, reportersInds[5]);
			var calcType10_col7 = GetColumn(data, reportersInds[6]);
			var calcType10_col8 = GetColumn(data, reportersInds[7]);
			var calcType10_col9 = GetColumn(data, reportersInds[8]);
			// This is the tenth read, and each of the ten indices must point into the main or
			// numeric block.
			var calcType10_col10 = GetColumn(data, reportersInds[9]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			double item8 = 0;
			double item9 = 0;
			double item10 = 0;
			// There are ten outputs in reporter order; the first feeds colName and the last feeds
			// colName9.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];
			var newColValues9 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// With ten terms added in float, rounding can build up; the sum is widened to
				// double only after all ten additions.
				item1 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				// In the example row, -1 / 2 = -0.5 of 10 gives -5.
				newColValues[r] = thecol[r] * ((double)calcType10_col1[r] / (double)item1);
				// Negative values are not tested. Only an infinite total or an infinite value in
				// this reporter turns into NaN.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// Added before the second pass. The ten passes read only the arrays fetched on entry,
			// never the columns they add.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				newColValues1[r] = thecol[r] * ((double)calcType10_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				newColValues2[r] = thecol[r] * ((double)calcType10_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
				item4 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				// Fourth pass: a zero reporter with sum 2 gives 0 / 2 = 0.
				newColValues3[r] = thecol[r] * ((double)calcType10_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
				item5 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				newColValues4[r] = thecol[r] * ((double)calcType10_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
				item6 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				newColValues5[r] = thecol[r] * ((double)calcType10_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
				item7 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				// The seventh pass runs over the same ten arrays; a zero reporter in the example
				// row again yields 0.
				newColValues6[r] = thecol[r] * ((double)calcType10_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
				item8 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				newColValues7[r] = thecol[r] * ((double)calcType10_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);

			for (var r = 0; r < data.RowCount; r++)
			{
				item9 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				newColValues8[r] = thecol[r] * ((double)calcType10_col9[r] / (double)item9);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col9[r]))
				{
					newColValues8[r] = double.NaN;
				}
			}
			var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
			data.AddNumericColumn("Adj_" + colName8, "", newColValues8);

			for (var r = 0; r < data.RowCount; r++)
			{
				item10 = calcType10_col1[r] + calcType10_col2[r] + calcType10_col3[r] + calcType10_col4[r] + calcType10_col5[r] + calcType10_col6[r] + calcType10_col7[r] + calcType10_col8[r] + calcType10_col9[r] + calcType10_col10[r];
				// Tenth pass: in the example row, -5 + 15 + eight zeros add back to 10.
				newColValues9[r] = thecol[r] * ((double)calcType10_col10[r] / (double)item10);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType10_col10[r]))
				{
					newColValues9[r] = double.NaN;
				}
			}
			// reporters[9] names the tenth column. An array with fewer than ten entries throws
			// here, after nine columns have been added.
			var colName9 = GetNumColName(c, data) + "_" + GetNumColName(reporters[9], data);
			data.AddNumericColumn("Adj_" + colName9, "", newColValues9);
		}

		/// <summary>
		/// Splits the total among eleven reporters, with eleven passes and eleven appended columns.
		/// Total 22 with every reporter 1 sums to 11, each share is 1/11, and each column gets 2.
		/// </summary>
		public static void Calc11(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
            var thecol = GetColumn(data, c);
			var calcType11_col1 = GetColumn(data, reportersInds[0]);
			var calcType11_col2 = GetColumn(data, reportersInds[1]);
			var calcType11_col3 = GetColumn(data, reportersInds[2]);
			var calcType11_col4 = GetColumn(data, reportersInds[3]);
			var calcType11_col5 = GetColumn(data, reportersInds[4]);
			var calcType11_col6 = GetColumn(data, reportersInds[5]);
			var calcType11_col7 = GetColumn(data, reportersInds[6]);
			var calcType11_col8 = GetColumn(data, reportersInds[7]);
			var calcType11_col9 = GetColumn(data, reportersInds[8]);
			var calcType11_col10 = GetColumn(data, reportersInds[9]);
			// This is the eleventh read; the loop bodies below only index these arrays by r.
			var calcType11_col11 = GetColumn(data, reportersInds[10]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			double item8 = 0;
			double item9 = 0;
			double item10 = 0;
			double item11 = 0;
            // There are eleven outputs, newColValues through newColValues10.
            var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];
			var newColValues9 = new double[thecol.Length];
			var newColValues10 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
                // Float rounding example: reporters 16777216 and 1 with nine zeros sum in float to
                // 16777216, because 16777217 has no float form. The shares become 1 and 1 /
                // 16777216, so the outputs add to slightly more than the total.
                item1 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				// In the all-1 row, 1 / 11 of 22 gives 2.
				newColValues[r] =  thecol[r] * ((double)calcType11_col1[r] / (double)item1);
				// Only the total and the first reporter are tested here, so an infinite reporter
				// gives NaN in this pass only when it is the first reporter.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// The first column goes in here; the other ten follow, one after each pass.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				newColValues1[r] = thecol[r] * ((double)calcType11_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				newColValues2[r] = thecol[r] * ((double)calcType11_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
				item4 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				// The fourth pass takes its numerator from the fourth reporter; the all-1 row
				// again gives 2.
				newColValues3[r] = thecol[r] * ((double)calcType11_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
				item5 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				newColValues4[r] = thecol[r] * ((double)calcType11_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
				item6 =  calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				newColValues5[r] = thecol[r] * ((double)calcType11_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
				item7 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				// Seventh pass: in the rounding example this share is 0 / 16777216 = 0.
				newColValues6[r] = thecol[r] * ((double)calcType11_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
				item8 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
				newColValues7[r] = thecol[r] * ((double)calcType11_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);
            for (var r = 0; r < data.RowCount; r++)
            {
                item9 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
                newColValues8[r] = thecol[r] * ((double)calcType11_col9[r] / (double)item9);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col9[r]))
                {
                    newColValues8[r] = double.NaN;
                }
            }
            var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
            data.AddNumericColumn("Adj_" + colName8, "", newColValues8);
            for (var r = 0; r < data.RowCount; r++)
            {
                item10 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
                newColValues9[r] = thecol[r] * ((double)calcType11_col10[r] / (double)item10);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col10[r]))
                {
                    newColValues9[r] = double.NaN;
                }
            }
            var colName9 = GetNumColName(c, data) + "_" + GetNumColName(reporters[9], data);
            data.AddNumericColumn("Adj_" + colName9, "", newColValues9);
            for (var r = 0; r < data.RowCount; r++)
            {
                item11 = calcType11_col1[r] + calcType11_col2[r] + calcType11_col3[r] + calcType11_col4[r] + calcType11_col5[r] + calcType11_col6[r] + calcType11_col7[r] + calcType11_col8[r] + calcType11_col9[r] + calcType11_col10[r] + calcType11_col11[r];
                // Eleventh pass: the all-1 row gives 2 here, and the eleven outputs add to 22.
                newColValues10[r] = thecol[r] * ((double)calcType11_col11[r] / (double)item11);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType11_col11[r]))
                {
                    newColValues10[r] = double.NaN;
                }
            }
            // The eleventh name uses reporters[10]; an array with fewer than eleven entries throws
            // here, after ten columns have been added.
            var colName10 = GetNumColName(c, data) + "_" + GetNumColName(reporters[10], data);
            data.AddNumericColumn("Adj_" + colName10, "", newColValues10);
        }

		/// <summary>
		/// Splits the total among twelve reporters. Total 120 with every reporter 5 sums to 60,
		/// each share is 1/12, and each column gets 10. The twelve AddNumericColumn calls run in
		/// reporter order, 0 to 11.
		/// </summary>
		public static void Calc12(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			var calcType12_col1 = GetColumn(data, reportersInds[0]);
			var calcType12_col2 = GetColumn(data, reportersInds[1]);
			var calcType12_col3 = GetColumn(data, reportersInds[2]);
			var calcType12_col4 = GetColumn(data, reportersInds[3]);
			var calcType12_col5 = GetColumn(data, reportersInds[4]);
			var calcType12_col6 = GetColumn(data, reportersInds[5]);
			var calcType12_col7 = GetColumn(data, reportersInds[6]);
			var calcType12_col8 = GetColumn(data, reportersInds[7]);
			var calcType12_col9 = GetColumn(data, reportersInds[8]);
			var calcType12_col10 = GetColumn(data, reportersInds[9]);
			var calcType12_col11 = GetColumn(data, reportersInds[10]);
			// This is the twelfth read. If two entries of reportersInds are equal, the same column
			// enters the sum twice.
			var calcType12_col12 = GetColumn(data, reportersInds[11]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			double item8 = 0;
			double item9 = 0;
			double item10 = 0;
			double item11 = 0;
			double item12 = 0;
			// There are twelve outputs, one per reporter.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];
			var newColValues9 = new double[thecol.Length];
			var newColValues10 = new double[thecol.Length];
			var newColValues11 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// Duplicate example: suppose the first two entries of reportersInds both point at
				// a column holding 4 and the others sum to 2. The sum is then 10, and each of the
				// two duplicate columns gets 0.4 of the total.
				item1 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				// In the all-5 row, 5 / 60 of 120 gives 10.
				newColValues[r] = thecol[r] * ((double)calcType12_col1[r] / (double)item1);
				// A duplicated infinite reporter is caught in both of its passes, because each
				// pass tests its own array.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// Added before the second pass; GetNumColName(c, data) is called again for each of the
			// twelve names.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues1[r] = thecol[r] * ((double)calcType12_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues2[r] = thecol[r] * ((double)calcType12_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
				item4 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				// The fourth pass uses the same twelve-term sum; in the all-5 row it writes 10.
				newColValues3[r] = thecol[r] * ((double)calcType12_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
				item5 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues4[r] = thecol[r] * ((double)calcType12_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
				item6 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues5[r] = thecol[r] * ((double)calcType12_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
				item7 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues6[r] = thecol[r] * ((double)calcType12_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
				item8 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				// Eighth pass: in the all-5 row this writes 10.
				newColValues7[r] = thecol[r] * ((double)calcType12_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);
			for (var r = 0; r < data.RowCount; r++)
			{
				item9 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues8[r] = thecol[r] * ((double)calcType12_col9[r] / (double)item9);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col9[r]))
				{
					newColValues8[r] = double.NaN;
				}
			}
			var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
			data.AddNumericColumn("Adj_" + colName8, "", newColValues8);
			for (var r = 0; r < data.RowCount; r++)
			{
				item10 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues9[r] = thecol[r] * ((double)calcType12_col10[r] / (double)item10);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col10[r]))
				{
					newColValues9[r] = double.NaN;
				}
			}
			var colName9 = GetNumColName(c, data) + "_" + GetNumColName(reporters[9], data);
			data.AddNumericColumn("Adj_" + colName9, "", newColValues9);
			for (var r = 0; r < data.RowCount; r++)
			{
				item11 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				newColValues10[r] = thecol[r] * ((double)calcType12_col11[r] / (double)item11);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col11[r]))
				{
					newColValues10[r] = double.NaN;
				}
			}
			var colName10 = GetNumColName(c, data) + "_" + GetNumColName(reporters[10], data);
			data.AddNumericColumn("Adj_" + colName10, "", newColValues10);
			for (var r = 0; r < data.RowCount; r++)
			{
				item12 = calcType12_col1[r] + calcType12_col2[r] + calcType12_col3[r] + calcType12_col4[r] + calcType12_col5[r] + calcType12_col6[r] + calcType12_col7[r] + calcType12_col8[r] + calcType12_col9[r] + calcType12_col10[r] + calcType12_col11[r] + calcType12_col12[r];
				// Twelfth pass: the twelve outputs of 10 in the all-5 row add back to 120.
				newColValues11[r] = thecol[r] * ((double)calcType12_col12[r] / (double)item12);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType12_col12[r]))
				{
					newColValues11[r] = double.NaN;
				}
			}
			// The twelfth name reads reporters[11]; equal entries there would give two columns the
			// same name.
			var colName11 = GetNumColName(c, data) + "_" + GetNumColName(reporters[11], data);
			data.AddNumericColumn("Adj_" + colName11, "", newColValues11);
		}

		/// <summary>
		/// Splits the total among thirteen reporters. Total 26 with every reporter 1 sums to 13,
		/// each share is 1/13, and each column gets 2. A NaN total gives NaN in all thirteen
		/// columns through the multiplication alone, without any check.
		/// </summary>
		public static void Calc13(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
            var thecol = GetColumn(data, c);
			var calcType13_col1 = GetColumn(data, reportersInds[0]);
			var calcType13_col2 = GetColumn(data, reportersInds[1]);
			var calcType13_col3 = GetColumn(data, reportersInds[2]);
			var calcType13_col4 = GetColumn(data, reportersInds[3]);
			var calcType13_col5 = GetColumn(data, reportersInds[4]);
			var calcType13_col6 = GetColumn(data, reportersInds[5]);
			var calcType13_col7 = GetColumn(data, reportersInds[6]);
			var calcType13_col8 = GetColumn(data, reportersInds[7]);
			var calcType13_col9 = GetColumn(data, reportersInds[8]);
			var calcType13_col10 = GetColumn(data, reportersInds[9]);
			var calcType13_col11 = GetColumn(data, reportersInds[10]);
			var calcType13_col12 = GetColumn(data, reportersInds[11]);
			// This is the thirteenth read, reportersInds[12].
			var calcType13_col13 = GetColumn(data, reportersInds[12]);
            double item1 = 0;
            double item2 = 0;
            double item3 = 0;
            double item4 = 0;
            double item5 = 0;
            double item6 = 0;
            double item7 = 0;
            double item8 = 0;
            double item9 = 0;
            double item10 = 0;
            double item11 = 0;
            double item12 = 0;
			double item13 = 0;
			// There are thirteen outputs, newColValues through newColValues12.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];
			var newColValues9 = new double[thecol.Length];
			var newColValues10 = new double[thecol.Length];
			var newColValues11 = new double[thecol.Length];
			var newColValues12 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
                // A NaN in the total doesn't enter this sum, which depends on the reporters only;
                // the NaN comes in at the multiplication below.
                item1 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
				// A NaN total times any share is NaN. In the all-1 row with total 26, this gives
				// 2.
				newColValues[r] = thecol[r] * ((double)calcType13_col1[r] / (double)item1);
				// IsInfinity is false for NaN, so a NaN total passes this test and keeps the NaN
				// already written.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// This is the first of thirteen columns, and its name prefix comes from the current
			// name of c.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
                item2 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues1[r] = thecol[r] * ((double)calcType13_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
                item3 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues2[r] = thecol[r] * ((double)calcType13_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
                item4 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                // The fourth pass keeps the same thirteen-term denominator; in the all-1 row it
                // gives 2.
                newColValues3[r] = thecol[r] * ((double)calcType13_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
                item5 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues4[r] = thecol[r] * ((double)calcType13_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
                item6 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues5[r] = thecol[r] * ((double)calcType13_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
                item7 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues6[r] = thecol[r] * ((double)calcType13_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
                item8 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues7[r] = thecol[r] * ((double)calcType13_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);
            for (var r = 0; r < data.RowCount; r++)
            {
                item9 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                // Ninth pass: 1 / 13 of 26 in the example row gives 2.
                newColValues8[r] = thecol[r] * ((double)calcType13_col9[r] / (double)item9);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col9[r]))
                {
                    newColValues8[r] = double.NaN;
                }
            }
            var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
            data.AddNumericColumn("Adj_" + colName8, "", newColValues8);
            for (var r = 0; r < data.RowCount; r++)
            {
                item10 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues9[r] = thecol[r] * ((double)calcType13_col10[r] / (double)item10);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col10[r]))
                {
                    newColValues9[r] = double.NaN;
                }
            }
            var colName9 = GetNumColName(c, data) + "_" + GetNumColName(reporters[9], data);
            data.AddNumericColumn("Adj_" + colName9, "", newColValues9);
            for (var r = 0; r < data.RowCount; r++)
            {
                item11 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues10[r] = thecol[r] * ((double)calcType13_col11[r] / (double)item11);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col11[r]))
                {
                    newColValues10[r] = double.NaN;
                }
            }
            var colName10 = GetNumColName(c, data) + "_" + GetNumColName(reporters[10], data);
            data.AddNumericColumn("Adj_" + colName10, "", newColValues10);
            for (var r = 0; r < data.RowCount; r++)
            {
                item12 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
                newColValues11[r] = thecol[r] * ((double)calcType13_col12[r] / (double)item12);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col12[r]))
                {
                    newColValues11[r] = double.NaN;
                }
            }
            var colName11 = GetNumColName(c, data) + "_" + GetNumColName(reporters[11], data);
            data.AddNumericColumn("Adj_" + colName11, "", newColValues11);
			for (var r = 0; r < data.RowCount; r++)
			{
				item13 = calcType13_col1[r] + calcType13_col2[r] + calcType13_col3[r] + calcType13_col4[r] + calcType13_col5[r] + calcType13_col6[r] + calcType13_col7[r] + calcType13_col8[r] + calcType13_col9[r] + calcType13_col10[r] + calcType13_col11[r] + calcType13_col12[r] + calcType13_col13[r];
				// Thirteenth pass: the thirteen outputs of 2 add back to 26.
				newColValues12[r] = thecol[r] * ((double)calcType13_col13[r] / (double)item13);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType13_col13[r]))
				{
					newColValues12[r] = double.NaN;
				}
			}
			// reporters[12] names the last column; reporters needs thirteen entries.
			var colName12 = GetNumColName(c, data) + "_" + GetNumColName(reporters[12], data);
			data.AddNumericColumn("Adj_" + colName12, "", newColValues12);
		}

		/// <summary>
		/// Splits the total among fourteen reporters. Total 28 with every reporter 1 sums to 14 and
		/// gives 2 per column. Names repeat if reporters holds the same index twice, because each
		/// name is built only from c and reporters[k].
		/// </summary>
		public static void Calc14(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			var calcType14_col1 = GetColumn(data, reportersInds[0]);
			var calcType14_col2 = GetColumn(data, reportersInds[1]);
			var calcType14_col3 = GetColumn(data, reportersInds[2]);
			var calcType14_col4 = GetColumn(data, reportersInds[3]);
			var calcType14_col5 = GetColumn(data, reportersInds[4]);
			var calcType14_col6 = GetColumn(data, reportersInds[5]);
			var calcType14_col7 = GetColumn(data, reportersInds[6]);
			var calcType14_col8 = GetColumn(data, reportersInds[7]);
			var calcType14_col9 = GetColumn(data, reportersInds[8]);
			var calcType14_col10 = GetColumn(data, reportersInds[9]);
			var calcType14_col11 = GetColumn(data, reportersInds[10]);
			var calcType14_col12 = GetColumn(data, reportersInds[11]);
			var calcType14_col13 = GetColumn(data, reportersInds[12]);
			// This is the fourteenth read. GetColumn doesn't check for negative entries, so each
			// entry must be a real main or numeric index.
			var calcType14_col14 = GetColumn(data, reportersInds[13]);
            double item1 = 0;
            double item2 = 0;
            double item3 = 0;
            double item4 = 0;
            double item5 = 0;
            double item6 = 0;
            double item7 = 0;
            double item8 = 0;
            double item9 = 0;
            double item10 = 0;
            double item11 = 0;
            double item12 = 0;
			double item13 = 0;
			double item14 = 0;
			// There are fourteen outputs, one per pass.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];
			var newColValues9 = new double[thecol.Length];
			var newColValues10 = new double[thecol.Length];
			var newColValues11 = new double[thecol.Length];
			var newColValues12 = new double[thecol.Length];
			var newColValues13 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
                // Mixed-sign row: reporters 7 and -7 with twelve zeros sum to 0 here. For a
                // non-zero total, the two non-zero reporters' columns get infinities of opposite
                // sign and the zero reporters' columns get NaN.
                item1 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
				// In the all-1 row, 1 / 14 of 28 gives 2.
				newColValues[r] = thecol[r] * ((double)calcType14_col1[r] / (double)item1);
				// In the mixed-sign row no input is infinite, so the infinities from the zero sum
				// pass through.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// Added before the second pass begins, so later name lookups see the counts after this
			// call.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
                item2 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues1[r] = thecol[r] * ((double)calcType14_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
                item3 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues2[r] = thecol[r] * ((double)calcType14_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
                item4 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                // The fourth pass uses the same fourteen-term sum; the all-1 row gives 2.
                newColValues3[r] = thecol[r] * ((double)calcType14_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
                item5 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues4[r] = thecol[r] * ((double)calcType14_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
                item6 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues5[r] = thecol[r] * ((double)calcType14_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
                item7 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues6[r] = thecol[r] * ((double)calcType14_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
                item8 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues7[r] = thecol[r] * ((double)calcType14_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);
            for (var r = 0; r < data.RowCount; r++)
            {
                item9 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                // Ninth pass: in the all-1 row this also writes 2.
                newColValues8[r] = thecol[r] * ((double)calcType14_col9[r] / (double)item9);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col9[r]))
                {
                    newColValues8[r] = double.NaN;
                }
            }
            var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
            data.AddNumericColumn("Adj_" + colName8, "", newColValues8);
            for (var r = 0; r < data.RowCount; r++)
            {
                item10 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues9[r] = thecol[r] * ((double)calcType14_col10[r] / (double)item10);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col10[r]))
                {
                    newColValues9[r] = double.NaN;
                }
            }
            var colName9 = GetNumColName(c, data) + "_" + GetNumColName(reporters[9], data);
            data.AddNumericColumn("Adj_" + colName9, "", newColValues9);
            for (var r = 0; r < data.RowCount; r++)
            {
                item11 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues10[r] = thecol[r] * ((double)calcType14_col11[r] / (double)item11);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col11[r]))
                {
                    newColValues10[r] = double.NaN;
                }
            }
            var colName10 = GetNumColName(c, data) + "_" + GetNumColName(reporters[10], data);
            data.AddNumericColumn("Adj_" + colName10, "", newColValues10);
            for (var r = 0; r < data.RowCount; r++)
            {
                item12 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues11[r] = thecol[r] * ((double)calcType14_col12[r] / (double)item12);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col12[r]))
                {
                    newColValues11[r] = double.NaN;
                }
            }
            var colName11 = GetNumColName(c, data) + "_" + GetNumColName(reporters[11], data);
            data.AddNumericColumn("Adj_" + colName11, "", newColValues11);
            for (var r = 0; r < data.RowCount; r++)
            {
                item13 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
                newColValues12[r] = thecol[r] * ((double)calcType14_col13[r] / (double)item13);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col13[r]))
                {
                    newColValues12[r] = double.NaN;
                }
            }
            var colName12 = GetNumColName(c, data) + "_" + GetNumColName(reporters[12], data);
            data.AddNumericColumn("Adj_" + colName12, "", newColValues12);
			for (var r = 0; r < data.RowCount; r++)
			{
				item14 = calcType14_col1[r] + calcType14_col2[r] + calcType14_col3[r] + calcType14_col4[r] + calcType14_col5[r] + calcType14_col6[r] + calcType14_col7[r] + calcType14_col8[r] + calcType14_col9[r] + calcType14_col10[r] + calcType14_col11[r] + calcType14_col12[r] + calcType14_col13[r] + calcType14_col14[r];
				// Fourteenth pass: the fourteen outputs of 2 add back to 28.
				newColValues13[r] = thecol[r] * ((double)calcType14_col14[r] / (double)item14);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType14_col14[r]))
				{
					newColValues13[r] = double.NaN;
				}
			}
			// If reporters[13] equals an earlier entry, this name matches one already built in
			// this call.
			var colName13 = GetNumColName(c, data) + "_" + GetNumColName(reporters[13], data);
			data.AddNumericColumn("Adj_" + colName13, "", newColValues13);
		}

		
		/// <summary>
		/// Splits the total among fifteen reporters. Total 30 with every reporter 1 sums to 15 and
		/// gives 2 per column. Fifteen arrays are read, fifteen passes run, and fifteen columns are
		/// added in reporter order.
		/// </summary>
		public static void Calc15(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
            var thecol = GetColumn(data, c);
			var calcType15_col1 = GetColumn(data, reportersInds[0]);
			var calcType15_col2 = GetColumn(data, reportersInds[1]);
			var calcType15_col3 = GetColumn(data, reportersInds[2]);
			var calcType15_col4 = GetColumn(data, reportersInds[3]);
			var calcType15_col5 = GetColumn(data, reportersInds[4]);
			var calcType15_col6 = GetColumn(data, reportersInds[5]);
			var calcType15_col7 = GetColumn(data, reportersInds[6]);
			var calcType15_col8 = GetColumn(data, reportersInds[7]);
			var calcType15_col9 = GetColumn(data, reportersInds[8]);
			var calcType15_col10 = GetColumn(data, reportersInds[9]);
			var calcType15_col11 = GetColumn(data, reportersInds[10]);
			var calcType15_col12 = GetColumn(data, reportersInds[11]);
			var calcType15_col13 = GetColumn(data, reportersInds[12]);
			var calcType15_col14 = GetColumn(data, reportersInds[13]);
			// This is the fifteenth read, so reportersInds must hold at least fifteen entries.
			var calcType15_col15 = GetColumn(data, reportersInds[14]);
			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			double item8 = 0;
			double item9 = 0;
			double item10 = 0;
			double item11 = 0;
			double item12 = 0;
			double item13 = 0;
			double item14 = 0;
			double item15 = 0;
			// There are fifteen outputs, one per reporter.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];
			var newColValues9 = new double[thecol.Length];
			var newColValues10 = new double[thecol.Length];
			var newColValues11 = new double[thecol.Length];
			var newColValues12 = new double[thecol.Length];
			var newColValues13 = new double[thecol.Length];
			var newColValues14 = new double[thecol.Length];
			
			for (var r = 0; r < data.RowCount; r++)
			{
                // If the float sum overflows, as with two reporters at 3e38, it becomes +infinity.
                // Each finite reporter's share is then 0, and the row's outputs are 0.
                item1 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
				// In the all-1 row, 1 / 15 of 30 gives 2.
				newColValues[r] = thecol[r] * ((double)calcType15_col1[r] / (double)item1);
				// In the overflow row this test doesn't fire, because neither input is infinite.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// This is the first of fifteen columns, added before any other pass runs.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
                item2 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues1[r] = thecol[r] * ((double)calcType15_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
                item3 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues2[r] = thecol[r] * ((double)calcType15_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
                item4 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                // The fourth pass runs over the same fifteen arrays, with the numerator from the
                // fourth reporter.
                newColValues3[r] = thecol[r] * ((double)calcType15_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
                item5 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues4[r] = thecol[r] * ((double)calcType15_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
                item6 =calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues5[r] = thecol[r] * ((double)calcType15_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
                item7 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues6[r] = thecol[r] * ((double)calcType15_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
                item8 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues7[r] = thecol[r] * ((double)calcType15_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);
            for (var r = 0; r < data.RowCount; r++)
            {
                item9 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                // Ninth pass: in the all-1 row it writes 2.
                newColValues8[r] = thecol[r] * ((double)calcType15_col9[r] / (double)item9);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col9[r]))
                {
                    newColValues8[r] = double.NaN;
                }
            }
            var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
            data.AddNumericColumn("Adj_" + colName8, "", newColValues8);
            for (var r = 0; r < data.RowCount; r++)
            {
                item10 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues9[r] = thecol[r] * ((double)calcType15_col10[r] / (double)item10);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col10[r]))
                {
                    newColValues9[r] = double.NaN;
                }
            }
            var colName9 = GetNumColName(c, data) + "_" + GetNumColName(reporters[9], data);
            data.AddNumericColumn("Adj_" + colName9, "", newColValues9);
            for (var r = 0; r < data.RowCount; r++)
            {
                item11 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues10[r] = thecol[r] * ((double)calcType15_col11[r] / (double)item11);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col11[r]))
                {
                    newColValues10[r] = double.NaN;
                }
            }
            var colName10 = GetNumColName(c, data) + "_" + GetNumColName(reporters[10], data);
            data.AddNumericColumn("Adj_" + colName10, "", newColValues10);
            for (var r = 0; r < data.RowCount; r++)
            {
                item12 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues11[r] = thecol[r] * ((double)calcType15_col12[r] / (double)item12);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col12[r]))
                {
                    newColValues11[r] = double.NaN;
                }
            }
            var colName11 = GetNumColName(c, data) + "_" + GetNumColName(reporters[11], data);
            data.AddNumericColumn("Adj_" + colName11, "", newColValues11);
            for (var r = 0; r < data.RowCount; r++)
            {
                item13 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues12[r] = thecol[r] * ((double)calcType15_col13[r] / (double)item13);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col13[r]))
                {
                    newColValues12[r] = double.NaN;
                }
            }
            var colName12 = GetNumColName(c, data) + "_" + GetNumColName(reporters[12], data);
            data.AddNumericColumn("Adj_" + colName12, "", newColValues12);
            for (var r = 0; r < data.RowCount; r++)
            {
                item14 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
                newColValues13[r] = thecol[r] * ((double)calcType15_col14[r] / (double)item14);
                if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col14[r]))
                {
                    newColValues13[r] = double.NaN;
                }
            }
            var colName13 = GetNumColName(c, data) + "_" + GetNumColName(reporters[13], data);
            data.AddNumericColumn("Adj_" + colName13, "", newColValues13);
			for (var r = 0; r < data.RowCount; r++)
			{
				item15 = calcType15_col1[r] + calcType15_col2[r] + calcType15_col3[r] + calcType15_col4[r] + calcType15_col5[r] + calcType15_col6[r] + calcType15_col7[r] + calcType15_col8[r] + calcType15_col9[r] + calcType15_col10[r] + calcType15_col11[r] + calcType15_col12[r] + calcType15_col13[r] + calcType15_col14[r] + calcType15_col15[r];
				// Fifteenth pass: the fifteen outputs of 2 add back to 30.
				newColValues14[r] = thecol[r] * ((double)calcType15_col15[r] / (double)item15);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType15_col15[r]))
				{
					newColValues14[r] = double.NaN;
				}
			}
			// reporters[14] names the fifteenth column; an array with fewer than fifteen entries
			// throws here, after fourteen columns have been added.
			var colName14 = GetNumColName(c, data) + "_" + GetNumColName(reporters[14], data);
			data.AddNumericColumn("Adj_" + colName14, "", newColValues14);
		}

		/// <summary>
		/// Splits the total among sixteen reporters, the largest case here. Total 32 with every
		/// reporter 1 sums to 16 and gives 2 per column. Each of the sixteen passes rebuilds the
		/// sixteen-term sum.
		/// </summary>
		public static void Calc16(int c, int[] reporters, int[] intensities, IList<int> reportersInds, IMatrixData data)
		{
			var thecol = GetColumn(data, c);
			var calcType16_col1 = GetColumn(data, reportersInds[0]);
			var calcType16_col2 = GetColumn(data, reportersInds[1]);
			var calcType16_col3 = GetColumn(data, reportersInds[2]);
			var calcType16_col4 = GetColumn(data, reportersInds[3]);
			var calcType16_col5 = GetColumn(data, reportersInds[4]);
			var calcType16_col6 = GetColumn(data, reportersInds[5]);
			var calcType16_col7 = GetColumn(data, reportersInds[6]);
			var calcType16_col8 = GetColumn(data, reportersInds[7]);
			var calcType16_col9 = GetColumn(data, reportersInds[8]);
			var calcType16_col10 = GetColumn(data, reportersInds[9]);
			var calcType16_col11 = GetColumn(data, reportersInds[10]);
			var calcType16_col12 = GetColumn(data, reportersInds[11]);
			var calcType16_col13 = GetColumn(data, reportersInds[12]);
			var calcType16_col14 = GetColumn(data, reportersInds[13]);
			var calcType16_col15 = GetColumn(data, reportersInds[14]);
			// This is the sixteenth read, reportersInds[15]; all sixteen indices must point into
			// the main or numeric block.
			var calcType16_col16 = GetColumn(data, reportersInds[15]);

			double item1 = 0;
			double item2 = 0;
			double item3 = 0;
			double item4 = 0;
			double item5 = 0;
			double item6 = 0;
			double item7 = 0;
			double item8 = 0;
			double item9 = 0;
			double item10 = 0;
			double item11 = 0;
			double item12 = 0;
			double item13 = 0;
			double item14 = 0;
			double item15 = 0;
			double item16 = 0;
			// There are sixteen outputs, one per reporter.
			var newColValues = new double[thecol.Length];
			var newColValues1 = new double[thecol.Length];
			var newColValues2 = new double[thecol.Length];
			var newColValues3 = new double[thecol.Length];
			var newColValues4 = new double[thecol.Length];
			var newColValues5 = new double[thecol.Length];
			var newColValues6 = new double[thecol.Length];
			var newColValues7 = new double[thecol.Length];
			var newColValues8 = new double[thecol.Length];
			var newColValues9 = new double[thecol.Length];
			var newColValues10 = new double[thecol.Length];
			var newColValues11 = new double[thecol.Length];
			var newColValues12 = new double[thecol.Length];
			var newColValues13 = new double[thecol.Length];
			var newColValues14 = new double[thecol.Length];
			var newColValues15 = new double[thecol.Length];

			for (var r = 0; r < data.RowCount; r++)
			{
				// Each pass makes sixteen float additions per row. The rounded sum is the same in
				// every pass, because each pass adds the same terms in the same order.
				item1 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				// In the all-1 row, 1 / 16 of 32 gives 2.
				newColValues[r] = thecol[r] * ((double)calcType16_col1[r] / (double)item1);
				// As in every pass, only the total and this pass's own reporter are tested.
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col1[r]))
				{
					newColValues[r] = double.NaN;
				}
			}
			var colName = GetNumColName(c, data) + "_" + GetNumColName(reporters[0], data);
			// This is the first of sixteen columns to be added.
			data.AddNumericColumn("Adj_" + colName, "", newColValues);

			for (var r = 0; r < data.RowCount; r++)
			{
				item2 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues1[r] = thecol[r] * ((double)calcType16_col2[r] / (double)item2);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col2[r]))
				{
					newColValues1[r] = double.NaN;
				}
			}
			var colName1 = GetNumColName(c, data) + "_" + GetNumColName(reporters[1], data);
			data.AddNumericColumn("Adj_" + colName1, "", newColValues1);

			for (var r = 0; r < data.RowCount; r++)
			{
				item3 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues2[r] = thecol[r] * ((double)calcType16_col3[r] / (double)item3);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col3[r]))
				{
					newColValues2[r] = double.NaN;
				}
			}
			var colName2 = GetNumColName(c, data) + "_" + GetNumColName(reporters[2], data);
			data.AddNumericColumn("Adj_" + colName2, "", newColValues2);

			for (var r = 0; r < data.RowCount; r++)
			{
				item4 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				// The fourth pass keeps the sixteen-term sum; the all-1 row gives 2.
				newColValues3[r] = thecol[r] * ((double)calcType16_col4[r] / (double)item4);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col4[r]))
				{
					newColValues3[r] = double.NaN;
				}
			}
			var colName3 = GetNumColName(c, data) + "_" + GetNumColName(reporters[3], data);
			data.AddNumericColumn("Adj_" + colName3, "", newColValues3);

			for (var r = 0; r < data.RowCount; r++)
			{
				item5 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues4[r] = thecol[r] * ((double)calcType16_col5[r] / (double)item5);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col5[r]))
				{
					newColValues4[r] = double.NaN;
				}
			}
			var colName4 = GetNumColName(c, data) + "_" + GetNumColName(reporters[4], data);
			data.AddNumericColumn("Adj_" + colName4, "", newColValues4);

			for (var r = 0; r < data.RowCount; r++)
			{
				item6 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues5[r] = thecol[r] * ((double)calcType16_col6[r] / (double)item6);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col6[r]))
				{
					newColValues5[r] = double.NaN;
				}
			}
			var colName5 = GetNumColName(c, data) + "_" + GetNumColName(reporters[5], data);
			data.AddNumericColumn("Adj_" + colName5, "", newColValues5);

			for (var r = 0; r < data.RowCount; r++)
			{
				item7 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues6[r] = thecol[r] * ((double)calcType16_col7[r] / (double)item7);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col7[r]))
				{
					newColValues6[r] = double.NaN;
				}
			}
			var colName6 = GetNumColName(c, data) + "_" + GetNumColName(reporters[6], data);
			data.AddNumericColumn("Adj_" + colName6, "", newColValues6);

			for (var r = 0; r < data.RowCount; r++)
			{
				item8 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues7[r] = thecol[r] * ((double)calcType16_col8[r] / (double)item8);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col8[r]))
				{
					newColValues7[r] = double.NaN;
				}
			}
			var colName7 = GetNumColName(c, data) + "_" + GetNumColName(reporters[7], data);
			data.AddNumericColumn("Adj_" + colName7, "", newColValues7);
			for (var r = 0; r < data.RowCount; r++)
			{
				item9 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				// Ninth pass: in the all-1 row this gives 2.
				newColValues8[r] = thecol[r] * ((double)calcType16_col9[r] / (double)item9);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col9[r]))
				{
					newColValues8[r] = double.NaN;
				}
			}
			var colName8 = GetNumColName(c, data) + "_" + GetNumColName(reporters[8], data);
			data.AddNumericColumn("Adj_" + colName8, "", newColValues8);
			for (var r = 0; r < data.RowCount; r++)
			{
				item10 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues9[r] = thecol[r] * ((double)calcType16_col10[r] / (double)item10);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col10[r]))
				{
					newColValues9[r] = double.NaN;
				}
			}
			var colName9 = GetNumColName(c, data) + "_" + GetNumColName(reporters[9], data);
			data.AddNumericColumn("Adj_" + colName9, "", newColValues9);
			for (var r = 0; r < data.RowCount; r++)
			{
				item11 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues10[r] = thecol[r] * ((double)calcType16_col11[r] / (double)item11);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col11[r]))
				{
					newColValues10[r] = double.NaN;
				}
			}
			var colName10 = GetNumColName(c, data) + "_" + GetNumColName(reporters[10], data);
			data.AddNumericColumn("Adj_" + colName10, "", newColValues10);
			for (var r = 0; r < data.RowCount; r++)
			{
				item12 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues11[r] = thecol[r] * ((double)calcType16_col12[r] / (double)item12);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col12[r]))
				{
					newColValues11[r] = double.NaN;
				}
			}
			var colName11 = GetNumColName(c, data) + "_" + GetNumColName(reporters[11], data);
			data.AddNumericColumn("Adj_" + colName11, "", newColValues11);
			for (var r = 0; r < data.RowCount; r++)
			{
				item13 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues12[r] = thecol[r] * ((double)calcType16_col13[r] / (double)item13);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col13[r]))
				{
					newColValues12[r] = double.NaN;
				}
			}
			var colName12 = GetNumColName(c, data) + "_" + GetNumColName(reporters[12], data);
			data.AddNumericColumn("Adj_" + colName12, "", newColValues12);
			for (var r = 0; r < data.RowCount; r++)
			{
				item14 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues13[r] = thecol[r] * ((double)calcType16_col14[r] / (double)item14);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col14[r]))
				{
					newColValues13[r] = double.NaN;
				}
			}
			var colName13 = GetNumColName(c, data) + "_" + GetNumColName(reporters[13], data);
			data.AddNumericColumn("Adj_" + colName13, "", newColValues13);
			for (var r = 0; r < data.RowCount; r++)
			{
				item15 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				newColValues14[r] = thecol[r] * ((double)calcType16_col15[r] / (double)item15);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col15[r]))
				{
					newColValues14[r] = double.NaN;
				}
			}
			var colName14 = GetNumColName(c, data) + "_" + GetNumColName(reporters[14], data);
			data.AddNumericColumn("Adj_" + colName14, "", newColValues14);
			for (var r = 0; r < data.RowCount; r++)
			{
				item16 = calcType16_col1[r] + calcType16_col2[r] + calcType16_col3[r] + calcType16_col4[r] + calcType16_col5[r] + calcType16_col6[r] + calcType16_col7[r] + calcType16_col8[r] + calcType16_col9[r] + calcType16_col10[r] + calcType16_col11[r] + calcType16_col12[r] + calcType16_col13[r] + calcType16_col14[r] + calcType16_col15[r] + calcType16_col16[r];
				// Sixteenth pass: the sixteen outputs of 2 add back to 32.
				newColValues15[r] = thecol[r] * ((double)calcType16_col16[r] / (double)item16);
				if (double.IsInfinity(thecol[r]) || double.IsInfinity(calcType16_col16[r]))
				{
					newColValues15[r] = double.NaN;
				}
			}
			// reporters[15] names the last column, so reporters needs sixteen entries.
			var colName15 = GetNumColName(c, data) + "_" + GetNumColName(reporters[15], data);
			data.AddNumericColumn("Adj_" + colName15, "", newColValues15);
		}
	}
}
