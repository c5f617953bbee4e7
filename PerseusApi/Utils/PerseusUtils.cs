using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLibS.Num.Matrix;
using BaseLibS.Param;
using BaseLibS.Parse;
using BaseLibS.Util;
using PerseusApi.Matrix;

namespace PerseusApi.Utils{
	/// <summary>The reading of matrix text files, shared by the matrix upload and the paste.</summary>
	public static class PerseusUtils{
		/// <summary>Lines starting with one of these are comments (annotation rows "#!{Name}...").</summary>
		public static readonly string[] commentPrefix = {"#"};
		/// <summary>Cells that look like comments but are data (a spreadsheet's missing value).</summary>
		public static readonly string[] commentPrefixExceptions = {"#N/A", "#n/a"};
		/// <summary>The codes of a "Type" annotation row, in category order: main, numerical, categorical, text, multi-numerical.</summary>
		public static readonly string[] typeCodes = {"E", "N", "C", "T", "M"};
		public const string filterModeName = "Filter mode";
		public const string minValidName = "Min. number of valid values";

		/// <summary>
		/// The filter offered for the numbers of one category (main or numerical) of the given
		/// selected columns: none, or keep only rows with at least a number of valid (non-NaN)
		/// values in these columns.
		/// </summary>
		public static Parameter[] GetNumFilterParams(string[] selection){
			return new Parameter[]{
				new SingleChoiceWithSubParams(filterModeName){
					Values = new[]{"None", "Min. valid values"},
					SubParams = new[]{
						new Parameters(),
						new Parameters(new IntParam(minValidName, selection?.Length ?? 0){
							Help = "Rows with fewer valid values in the " + (selection?.Length ?? 0) +
								" selected columns are not loaded."
						})
					}
				}
			};
		}

		/// <summary>
		/// Guesses per column the category index (0 main ... 4 multi-numerical) from a "Type"
		/// annotation row of codes E, N, C, T, M; -1 for columns without a known code.
		/// </summary>
		public static int[] GetCategoriesFromTypes(string[] types){
			return types.Select(t => Array.IndexOf(typeCodes, (t ?? "").Trim())).ToArray();
		}

		/// <summary>
		/// Fills mdata from the table that reader gives: the columns of the given indices become the
		/// main, numerical, categorical, text and multi-numerical columns. Categorical and
		/// multi-numerical cells are split on ';', empty or unreadable numbers are NaN. Annotation
		/// rows "C:name" and "N:name" become categorical and numerical annotation rows of the main
		/// columns. filters holds per category the parameters of GetNumFilterParams (only main and
		/// numerical are used; null: no filtering).
		/// </summary>
		public static void LoadMatrixData(IMatrixData mdata, TextReader reader, char separator, int[] mainColIndices,
			int[] numColIndices, int[] catColIndices, int[] textColIndices, int[] multiNumColIndices,
			IList<Parameters[]> filters, Action<string> status){
			status?.Invoke("Reading table");
			Dictionary<string, string[]> annotationRows = new Dictionary<string, string[]>();
			List<string[]> rows = new List<string[]>();
			string[] names = TabSep.GetTable(reader, 0, commentPrefix, commentPrefixExceptions, annotationRows, separator,
				rows);
			int[] valid = Enumerable.Range(0, rows.Count).Where(i =>
				IsValidRow(rows[i], mainColIndices, GetFilter(filters, 0)) &&
				IsValidRow(rows[i], numColIndices, GetFilter(filters, 1))).ToArray();
			status?.Invoke("Filling matrix");
			double[,] values = new double[valid.Length, mainColIndices.Length];
			for (int i = 0; i < valid.Length; i++){
				for (int j = 0; j < mainColIndices.Length; j++){
					values[i, j] = Parser.Double(rows[valid[i]][mainColIndices[j]]);
				}
			}
			mdata.Clear();
			mdata.Values = new FloatMatrixIndexer();
			mdata.Values.Set(values);
			mdata.ColumnNames = mainColIndices.Select(j => names[j]).ToList();
			mdata.ColumnDescriptions = mainColIndices.Select(j => "").ToList();
			foreach (int j in numColIndices){
				mdata.AddNumericColumn(names[j], "", valid.Select(i => Parser.Double(rows[i][j])).ToArray());
			}
			foreach (int j in catColIndices){
				mdata.AddCategoryColumn(names[j], "", valid.Select(i => SplitCategories(rows[i][j])).ToArray());
			}
			foreach (int j in textColIndices){
				mdata.AddStringColumn(names[j], "", valid.Select(i => rows[i][j]).ToArray());
			}
			foreach (int j in multiNumColIndices){
				mdata.AddMultiNumericColumn(names[j], "", valid.Select(i => SplitNumbers(rows[i][j])).ToArray());
			}
			foreach (KeyValuePair<string, string[]> a in annotationRows){
				if (a.Key.StartsWith("C:")){
					mdata.AddCategoryRow(a.Key.Substring(2), "", mainColIndices.Select(j => SplitCategories(a.Value[j])).ToArray());
				} else if (a.Key.StartsWith("N:")){
					mdata.AddNumericRow(a.Key.Substring(2), "", mainColIndices.Select(j => Parser.Double(a.Value[j])).ToArray());
				}
			}
		}

		/// <summary>
		/// A new, empty matrix of the template's kind holding the given main values and column names.
		/// </summary>
		public static IMatrixData CreateMatrixData(IMatrixData template, double[,] values, List<string> columnNames){
			IMatrixData mdata = (IMatrixData) template.CreateNewInstance();
			mdata.Values.Set(values);
			mdata.ColumnNames = columnNames;
			mdata.ColumnDescriptions = columnNames.Select(n => "").ToList();
			return mdata;
		}

		private static Parameters[] GetFilter(IList<Parameters[]> filters, int category){
			return filters != null && category < filters.Count ? filters[category] : null;
		}

		private static bool IsValidRow(string[] row, int[] colIndices, Parameters[] filter){
			if (filter == null){
				return true;
			}
			foreach (Parameters p in filter){
				SingleChoiceWithSubParams mode = p?.GetParam(filterModeName) as SingleChoiceWithSubParams;
				if (mode == null || mode.Value != 1){
					continue;
				}
				int minValid = mode.GetSubParameters().GetParam<int>(minValidName).Value;
				if (colIndices.Count(j => !double.IsNaN(Parser.Double(row[j]))) < minValid){
					return false;
				}
			}
			return true;
		}

		private static string[] SplitCategories(string s){
			return s.Split(new[]{';'}, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
		}

		private static double[] SplitNumbers(string s){
			return s.Split(new[]{';'}, StringSplitOptions.RemoveEmptyEntries).Select(Parser.Double).ToArray();
		}
	}
}
