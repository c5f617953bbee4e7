/*
 * Helpers for a numeric row filter. They build the form where the user picks up to five columns,
 * writes up to five relations and chooses intersection or union. They then read that form back
 * into column indices and parsed Relation objects. GetRelationsNumFilter reads the form; it calls
 * GetColIndsNumFilter first so that the variable names it yields (x, y, z, ...) are the ones
 * GetRelations parses against. IsValidRowNumFilter tests one row of values, taken in the order of
 * those column indices, against the relations, and FilterRowsNew applies a chosen row set to the
 * matrix according to Filter mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Calc;
using BaseLibS.Num;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Matrix;

namespace PluginBasic3
{
    public static class QCUtils
    {
        /// <summary>
        /// Values equal the choice indices of the Filter mode parameter, so UnpackFilterModeParam
        /// can cast the index directly.
        /// </summary>
        public enum FilterMode
        {
            Reduce=0,
            Mark=1,
            Split=2,
        }
        public static Parameter[] GetNumFilterParams(string[] selection)
        {
            return new Parameter[]
            {
                GetColumnSelectionParameter(selection),
                GetRelationsParameter(),
                new SingleChoiceParam("Combine through", 0) {Values = new []{"intersection", "union"}},
            };
        }

        private static Parameter GetColumnSelectionParameter(string[] selection)
        {
            // Builds five alternative sub-forms; choosing entry i (shown as "i", index i-1) shows
            // i column choices, one per variable.
            var names = new string[5];
            var options = new Parameters[5];
            for (int i = 1; i <= 5; i++)
            {
                names[i - 1] = i + "";
                var columnParameters = new Parameter[i];
                for (int j = 0; j < i; j++)
                {
                    // Variable j defaults to column j, so with selection {A,B,C} and three
                    // variables, x, y and z start on A, B and C.
                    columnParameters[j] = new SingleChoiceParam(GetVariableName(j), j)
                    {
                        Values = selection
                    };
                }
                Parameters columnOptions = new Parameters(columnParameters);
                options[i - 1] = columnOptions;
            }
            return new SingleChoiceWithSubParams("Number of columns", 0)
            {
                Values = names,
                SubParams = options,ParamNameWidth = 120, TotalWidth = 800
            };
        }
        /// <summary>
        /// Same shape as the column selector: choice index k exposes text fields Relation 1 to
        /// Relation k+1, the names GetRelations and FilterRowsNew look up.
        /// </summary>
        public static Parameter GetRelationsParameter()
        {
            var names = new string[5];
            var options = new Parameters[5];
            for (int i = 1; i <= 5; i++)
            {
                names[i - 1] = i + "";
                var relationParams = new Parameter[i];
                for (int j = 0; j < i; j++)
                {
                    relationParams[j] = new StringParam("Relation " + (j + 1));
                }
                Parameters relationOptions = new Parameters(relationParams);
                options[i - 1] = relationOptions;
            }
            return new SingleChoiceWithSubParams("Number of relations", 0)
            {
                Values = names,
                SubParams = options,
                ParamNameWidth = 120, TotalWidth = 800
            };
        }
        public static Relation[] GetRelationsNumFilter(Parameters param, out string errString, out int[] colInds, out bool and)
        {
            // A null param returns null with an empty colInds and and=false but leaves errString
            // null, so callers must check the return value, not only the message.
            errString = null;
            if (param == null)
            {
                colInds = new int[0];
                and = false;
                return null;
            }
            // Choice 0 is intersection, so and is true when every relation must hold and false
            // when any one suffices.
            and = param.GetParam<int>("Combine through").Value == 0;
            string[] realVariableNames;
            colInds = GetColIndsNumFilter(param, out realVariableNames);
            if (colInds == null || colInds.Length == 0)
            {
                errString = "Please specify at least one column.";
                return null;
            }
            // Relations are parsed against the variable names of the selected columns, so y is
            // only usable with two or more columns, z with three, and so on.
            Relation[] result = GetRelations(param, realVariableNames);
            foreach (Relation relation in result)
            {
                // A null entry means that relation string could not be parsed; one bad relation
                // rejects the whole set.
                if (relation == null)
                {
                    errString = "Could not parse relations";
                    return null;
                }
            }
            return result;
        }
        private static int[] GetColIndsNumFilter(Parameters parameters, out string[] realVariableNames)
        {
            // The choice index is zero-based: index 2 means three columns named x, y, z, and
            // colInds holds each one's selected index in the column list.
            var p = parameters.GetParamWithSubParams<int>("Number of columns");
            int colCount = p.Value+1;
            int[] colInds = new int[colCount];
            realVariableNames = new string[colCount];
            var subparameters = p.GetSubParameters();
            for (int i = 0; i < colCount; i++)
            {
                realVariableNames[i] = GetVariableName(i);
                colInds[i] = subparameters.GetParam<int>(realVariableNames[i]).Value;
            }
            return colInds;
        }

        public static IMatrixData CreateSupplTabSplit(IMatrixData mdata, int[] rows)
        {
            IMatrixData newMatrixData = (IMatrixData) mdata.Clone();
	        newMatrixData.ExtractRows(rows);
	        return newMatrixData;
        }

        /// <summary>
        /// Keeps each character of input not in chars, e.g. "&gt;=0.5" with '&gt;', '&lt;', '='
        /// gives "0.5"; a null input throws when its Length is read.
        /// </summary>
        public static string RemoveChars(this string input, params char[] chars)
        {
            var s = new System.Text.StringBuilder();

            for (int i = 0; i < input.Length; i++)
            {
                if (!chars.Contains(input[i])) s.Append(input[i]);
            }

            return s.ToString();
        }
        public static void FilterRowsNew(IMatrixData mdata, Parameters parameters, int[] rows)
        {
            // Mode 0 reduces the matrix to rows and appends two numeric columns, qsum and corr,
            // each filled with one constant parsed from a relation string.
            if (parameters.GetParam<int>("Filter mode").Value == 0)
            {
                ParameterWithSubParams<int> p = parameters.GetParamWithSubParams<int>("Number of relations");
                string qsum = "qsum";
                string corr = "corr";
                
                double[] sum = new double[rows.Length];
                double[] corre = new double[rows.Length];
                var subparameters = p.GetSubParameters();
                // Reads the relation at position p.Value+1 and the one before it; with two
                // relations (p.Value 1) these are Relation 2 and Relation 1.
                string relation2 = subparameters.GetParam<string>("Relation " + (p.Value + 1)).Value;
                string relation1 = subparameters.GetParam<string>("Relation " + (p.Value)).Value;
                relation1 = relation1.Replace("x", string.Empty);
                string a = RemoveChars(relation1, new char[]{'>', '<', '='});
                double val1 = Convert.ToDouble(a);
                for (int i = 0; i < sum.Length; i++)
                {
                    sum[i] = val1;
                }

                relation2 = relation2.Replace("y", string.Empty);
                string b = RemoveChars(relation2, new char[] {'>', '<', '='});
                double val2 = Convert.ToDouble(b);

                for (int i = 0; i < corre.Length; i++)
                {
                    corre[i] = val2;
                }
                // Rows are extracted before the columns are added because sum and corre are sized
                // to rows.Length and must match the reduced row count.
                mdata.ExtractRows(rows);
                mdata.AddNumericColumn(qsum, qsum, sum);
                mdata.AddNumericColumn(corr, corr, corre);

            }
            else if(parameters.GetParam<int>("Filter mode").Value == 1)
            {
                // Sorts the caller's array in place; BinarySearch below needs ascending order.
                Array.Sort(rows);

                var categories = new string[mdata.RowCount][];
                for (int i = 0; i < categories.Length; i++)
                {
                    // Every row stays in the matrix; rows listed in rows get Keep and all others
                    // Discard in a new Filter category column.
                    bool isKeep = Array.BinarySearch(rows, i)>=0;
                    categories[i] = isKeep ? new string[] {"Keep"} : new string[]{"Discard"};
                }
               
                mdata.AddCategoryColumn("Filter", "", categories);
            }
            else if (parameters.GetParam<int>("Filter mode").Value == 2)
            {
                mdata.ExtractRows(rows);
            }
        }

        public static FilterMode UnpackFilterModeParam(Parameters parameters)
        {
            // Index 0 maps to Reduce, 1 to Mark and 2 to Split.
            return (FilterMode) parameters.GetParam<int>("Filter mode").Value;
        }

        public static bool IsValidRowNumFilter(double[] row, Relation[] relations, bool and)
        {
            // Keys are column positions, so variable x (index 0) is evaluated against row[0] and y
            // against row[1]; row must follow the colInds order.
            var rowDic = new Dictionary<int, double>();
            for (int i = 0; i < row.Length; i++)
            {
                rowDic.Add(i, row[i]);
            }
            bool[] rels = new bool[relations.Length];
            for (int i = 0; i < relations.Length; i++)
            {
                rels[i] = relations[i].NumEvaluateDouble(rowDic);
            }
            return and ? rels.And() : rels.Or();
        }
        private static Relation[] GetRelations(Parameters parameters, string[] realVariableNames)
        {
            var p = parameters.GetParamWithSubParams<int>("Number of relations");
            int relCount = p.Value + 1;
            var result = new List<Relation>();
            var subparameters = p.GetSubParameters();
            for (int i = 0; i < relCount; i++)
            {
                string parString = subparameters.GetParam<string>("Relation " + (i + 1)).Value;
                // A relation written with no variable, such as ">5", gets x prefixed and so
                // applies to the first selected column.
                if (parString.StartsWith(">") || parString.StartsWith("<") || parString.StartsWith("="))
                {
                    parString = "x" + parString;
                }
                string errString;
                // The parse message is not kept; the caller reports a generic error when it finds
                // a null result.
                Relation r = Relation.CreateFromString(parString, realVariableNames, new string[0], out errString);
                result.Add(r);
            }
            return result.ToArray();
        }
        public static SingleChoiceParam CreateFilterModeParamNew(bool column)
        {
            // The column flag only changes the label of option 1, between adding a category column
            // and a category row.
            return new SingleChoiceParam("Filter mode")
            {
                Values = new[] {"Reduce matrix", column ? "Add categorical column" : "Add categorical row","Split Matrix"}
            };
        }

        private static string GetVariableName(int i)
        {
            // Index 0 gives "x", 1 "y", 2 "z", then a and b; the forms allow at most five
            // variables.
            return "xyzabc"[i] + "";
        }
    }
}
