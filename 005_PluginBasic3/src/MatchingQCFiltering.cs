/*
 * Merges two or three matrices by column name into one result matrix, and with two inputs adds QC
 * annotation rows taken from the second matrix. SpecialSort and SpecialSort3 build each merged
 * name list and the name-to-index maps that ProcessData uses to copy expression values and each
 * kind of annotation column into arrays prefilled with NaN, empty strings or empty arrays. With
 * two inputs the result keeps only the base matrix's rows and values and gains "Filter Values",
 * "Filter Columns", "qsum", "corr" and "Filter Applied" rows built from the other matrix's qsum
 * and Correlation rows. With three inputs the rows of all matrices are stacked in input order. In
 * both cases a "Matrix Name" string column records each row's source matrix, and nummatrix,
 * written in GetParameters and again in ProcessData, picks the branch.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Num;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Utils;

namespace PluginBasic3 {
    /// <summary>
    /// Declares exactly two inputs, one thread and an empty parameter set; all merging is done in
    /// ProcessData.
    /// </summary>
    public class MatchingQCFiltering : IMatrixMultiProcessing, IActivityWithHeading {
        /// <summary>
        /// Input count, written by GetParameters and again by ProcessData; ProcessData reads it
        /// only to choose between the two-input and three-input merge.
        /// </summary>
        public int nummatrix;
        

        public bool HasButton { get { return true; } }

        public Bitmap2 DisplayImage { get { return null; } }

        public string Name { get { return "Matching QC Filtering"; } } 

        public bool IsActive { get { return !Utils.BuildType.publicVersion; } }

        public float DisplayRank { get { return -3f; } }

        public string HelpOutput { get { return ""; } }
        
        public string Description {
            get { return "Two matrices are merged by matching columns by their names. The resulting matrix contains the rows of both matrices and a string column with the matrix names."; }
        }

        public string[] HelpSupplTables { get { return new string[0]; } }

        public int NumSupplTables { get { return 0; } }

        public string[] HelpDocuments { get { return new string[0]; } }

        public int NumDocuments { get { return 0; } }

        public int MinNumInput {
            get { return 2; }
        }

        public int MaxNumInput {
            get { return 2; }
        }

       

        public string Heading {
            get { return null; }
        }

        public string Url { get { return ""; } }

      

        /// <summary>
        /// Index 0 is the base matrix, whose rows and values the two-input result keeps; every
        /// other index is labelled "Other matrix".
        /// </summary>
        public string GetInputName(int index) {
            return index == 0 ? "Base matrix" : "Other matrix";
        }


       
        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        /// <summary>
        /// Records the input count for ProcessData and offers no user options, so errString is left
        /// as passed in.
        /// </summary>
        public Parameters GetParameters(IMatrixData[] inputData, ref string errString) {
            nummatrix = inputData.Length; 
            return new Parameters();
        }


        /// <summary>
        /// Returns the union of two name lists. Names in both lists come first in x's order, then
        /// names only in x, then names only in y, each in its own list's order. For x = [A, B, C]
        /// and y = [C, D, A] the shared set is {A, C} and the result is [A, C, B, D]. xdic and ydic
        /// map each name to its index in x and y. Dictionary.Add throws ArgumentException if one
        /// list repeats a name. Callers use ContainsKey on these maps to tell which input holds a
        /// merged column.
        /// </summary>
        private static string[] SpecialSort(IList<string> x, IList<string> y, out Dictionary<string, int> xdic, out Dictionary<string, int> ydic)
        {
            var xhash = ArrayUtils.ToHashSet(x);
            var yhash = ArrayUtils.ToHashSet(y);
            var overlaping = new HashSet<string>();
            // Collects the names present in both inputs. The hash set has no useful order, so the
            // order of the result is taken from x in the loops below.
            foreach (var o in xhash.Where(yhash.Contains))
            {
                overlaping.Add(o);
            }
            foreach (var o in overlaping)
            {
                if (xhash.Contains(o))
                {
                    xhash.Remove(o);
                }
                if (yhash.Contains(o))
                {
                    yhash.Remove(o);
                }
            }
            // Walking the original lists rather than the hash sets keeps the result in the inputs'
            // own column order.
            var ls = new List<string>();
            foreach (var o in x)
            {
                if (overlaping.Contains(o))
                {
                    ls.Add(o);
                }
            }
            foreach (var o in x)
            {
                if (!overlaping.Contains(o))
                {
                    ls.Add(o);
                }
            }
            foreach (var o in y)
            {
                if (!overlaping.Contains(o))
                {
                    ls.Add(o);
                }
            }
            // The maps hold positions in the caller's lists, which the copy loops use to read the
            // matching input column.
            xdic = new Dictionary<string, int>();
            for (int i = 0; i < x.Count; i++)
            {
                xdic.Add(x[i], i);
            }
            ydic = new Dictionary<string, int>();
            for (int i = 0; i < y.Count; i++)
            {
                ydic.Add(y[i], i);
            }
            return ls.ToArray();
        }
        /// <summary>
        /// Returns one value per column of mdata1. The condition looks at all names at once, so
        /// every entry gets the same value: 1 when any column name of mdata1 also occurs among
        /// mdata2's column names, otherwise 0.
        /// </summary>
        private static double[] SpecialSortAnno(IMatrixData mdata1,IMatrixData mdata2)
        {
            var xnames= mdata1.ColumnNames;
            var ynames = mdata2.ColumnNames;
            double[] retMat = new double[mdata1.ColumnCount]; 
            for (int i = 0; i < mdata1.ColumnCount; i++)
            {
                if (xnames.Any((x=>ynames.Contains(x) )))
                {
                    retMat[i] = 1;
                }
                else
                {
                    retMat[i] = 0;
                }

            }            
            return retMat.ToArray(); ;
        }
        /// <summary>
        /// Three-list form of SpecialSort. The shared set is built from x and y only, and z's names
        /// are tested against that set alone. Order is shared names in x's order, then x-only
        /// names, then y-only names, then z names not in the shared set. For x = [A, B], y = [B, C]
        /// and z = [B, E] the shared set is {B} and the result is [B, A, C, E]. Each out map gives
        /// a name's index in its own list, and a name repeated within one list makes Dictionary.Add
        /// throw.
        /// </summary>
        private static string[] SpecialSort3(IList<string> x, IList<string> y, IList<string> z, out Dictionary<string, int> xdic, out Dictionary<string, int> ydic,out Dictionary<string, int> zdic)
        {
            var xhash = ArrayUtils.ToHashSet(x);
            var yhash = ArrayUtils.ToHashSet(y);
            var zhash = ArrayUtils.ToHashSet(z);
            var overlaping = new HashSet<string>();
            foreach (var o in xhash.Where(yhash.Contains))
            {
                overlaping.Add(o);
            }
            foreach (var o in overlaping)
            {
                if (xhash.Contains(o))
                {
                    xhash.Remove(o);
                }
                if (yhash.Contains(o))
                {
                    yhash.Remove(o);
                }
                if (zhash.Contains(o))
                {
                    zhash.Remove(o);
                }
            }
            var ls = new List<string>();
            foreach (var o in x)
            {
                if (overlaping.Contains(o))
                {
                    ls.Add(o);
                }
            }
            foreach (var o in x)
            {
                if (!overlaping.Contains(o))
                {
                    ls.Add(o);
                }
            }
            foreach (var o in y)
            {
                if (!overlaping.Contains(o))
                {
                    ls.Add(o);
                }
            }
            foreach (var o in z)
            {
                if (!overlaping.Contains(o))
                {
                    ls.Add(o);
                }
            }
            xdic = new Dictionary<string, int>();
            for (int i = 0; i < x.Count; i++)
            {
                xdic.Add(x[i], i);
            }
            ydic = new Dictionary<string, int>();
            for (int i = 0; i < y.Count; i++)
            {
                ydic.Add(y[i], i);
            }
            zdic = new Dictionary<string, int>();
            for (int i = 0; i < z.Count; i++)
            {
                zdic.Add(z[i], i);
            }
            return ls.ToArray();
        }



        /// <summary>
        /// inputData[0] is the base matrix and also the template of the result. supplTables,
        /// documents and processInfo are left as passed in.
        /// </summary>
        public IMatrixData ProcessData(IMatrixData[] inputData, Parameters param,
            ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            // Names of the annotation rows added in the two-input branch. name4 is also the row
            // name looked up in the other matrix.
            string name = "Filter Values";
            string name2 = "Filter Columns";
            string name3 = "Filter Applied";
            string name4 = "qsum";
            string name5 = "corr";
            IMatrixData retMat = (IMatrixData) inputData[0].CreateNewInstance(DataType.Matrix);

            

            // Branches on the input count, set here too, as an activity read from a session runs
            // without GetParameters. For any count other than 2 or 3, the empty instance made
            // above is returned.
            nummatrix = inputData.Length;
            if (nummatrix == 2)
            {
               // Only base_m's rows become data rows of the two-input result. other_m contributes
               // only its column names and its qsum and Correlation values.
               var   base_m= inputData[0];
               var other_m = inputData[1];
                // Needs the other matrix to have the numeric rows "qsum" and "Correlation" that
                // the concentration ladder adds.
                var other_namesq = other_m.NumericRowNames;
                var other_qsum = other_m.NumericRows[other_namesq.IndexOf(name4)];
                // The other matrix's "Correlation" row is written to the result under the name
                // "corr".
                var other_corr = other_m.NumericRows[other_namesq.IndexOf("Correlation")];
                // The merged order puts shared columns first, so the annotation arrays below are
                // indexed by merged position j and not by either input's own column order.
                var columnNames = SpecialSort(base_m.ColumnNames, other_m.ColumnNames, out var xdic, out var ydic);
                double[] retq = new double[columnNames.Length];
                double[] retcorr = new double[columnNames.Length];
                // retqr starts as an empty category per column. retqd has no initial entries, but
                // the loop below sets every one, because each column goes through either the ydic
                // branch or the else branch.
                string[][] retqr = columnNames.Select(c => new string[0]).ToArray();
                string[][] retqd = new string[columnNames.Length][];
                double[] retrname = new double[columnNames.Length];
                // One "Matrix Name" entry per base row, each holding the base matrix's name.
                string[] retmat = new string[base_m.RowCount];
                for (int i = 0; i < base_m.RowCount; i++)
                {
                    
                    retmat[i] = base_m.Name;
                }
          
                string[] other_mat = new string[other_m.RowCount];
                for (int i = 0; i < other_m.RowCount; i++)
                {
                    other_mat[i] = other_m.Name;
                }
                int n_base = base_m.RowCount;
                int n_other = other_m.RowCount;
                // The row count is the base count alone, so the other matrix's rows are not
                // appended in this branch.
                var rowCount = n_base;
                // Every cell starts as NaN, so columns found only in the other matrix stay missing
                // in all rows.
                var values = new double[rowCount, columnNames.Length];
                for (var i = 0; i < values.GetLength(0); i++)
                {
                    for (var j = 0; j < values.GetLength(1); j++)
                    {
                        values[i, j] = double.NaN;
                    }
                }
                // xdic maps each merged name to its column in base_m. This is needed because
                // merged position j and the base column index differ when shared columns are moved
                // to the front.
                for (var j = 0; j < columnNames.Length; j++)
                {
                    if (xdic.ContainsKey(columnNames[j]))
                    {
                        var colIndex = xdic[columnNames[j]];
                        for (var i = 0; i < n_base; i++)
                        {
                            values[i, j] = base_m.Values.Get(i, colIndex);
                        }
                    }
                    // Runs for every result column whose name is also in the other matrix. It sets
                    // "Filter Values" to 1, copies qsum and corr of that column from the other
                    // matrix's rows, splits the name on ';' into "Filter Columns", and marks the
                    // column Keep. An empty name gets an empty category and Discard. Columns
                    // skipped here keep 0 in the numeric rows.
                    if (ydic.ContainsKey(columnNames[j]))
                    {
                        for (var i = 0; i < retrname.Length; i++)
                        {
                            retrname[j] = 1;
                        }
                        for (var i = 0; i < retq.Length; i++)
                        {

                            // ydic gives the column's index in the other matrix, and the QC rows
                            // are read at that index, not at j. If merged column 0 "A" is column 2
                            // of the other matrix, retq[0] = other_qsum[2].
                            retq[j] = other_qsum[ydic[columnNames[j]]];
                        }
                        for (var i = 0; i < retcorr.Length; i++)
                        {

                            retcorr[j] = other_corr[ydic[columnNames[j]]];
                        }
                        for (var i = 0; i < retqr.Length; i++)
                        {

                            // A name "A;B" becomes the category entry ["A", "B"]. A name without
                            // ';' becomes a one-element entry.
                            retqr[j] = columnNames[j].Length>0 ? columnNames[j].Split(';'):new string[0];
                            var asf = retqr[j] != null;
                            retqd[j] = columnNames[j].Length>0 ? (new string[] { "Keep" }):new string[] { "Discard" };
                        }


                    }
                    else
                    {
                        // Columns present only in the base matrix are marked Discard whatever
                        // their name.
                        for (var i = 0; i < retqd.Length; i++)
                        {
                            retqd[j] = columnNames[j].Length>0 ? (new string[] { "Discard" }): (new string[] { "Discard" });
                        }
                    }
                }


                // Numeric annotation columns of both inputs are merged by name, but only base
                // entries are copied, so a column found only in the other matrix is all NaN. xdic
                // and ydic are overwritten here with the maps for this name list.
                var numericcolumns = SpecialSort(base_m.NumericColumnNames, other_m.NumericColumnNames,  out xdic, out ydic);
                var numericcolumnsvals = new List<double[]>();
                for (var i = 0; i < numericcolumns.Length; i++)
                {
                    numericcolumnsvals.Add(new double[rowCount]);
                    for (var j = 0; j < rowCount; j++)
                    {
                        numericcolumnsvals[numericcolumnsvals.Count - 1][j] = double.NaN;
                    }
                }
                for (var i = 0; i < numericcolumns.Length; i++)
                {
                    if (xdic.ContainsKey(numericcolumns[i]))
                    {
                        var columnIndex = xdic[numericcolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            numericcolumnsvals[i][j] = base_m.NumericColumns[columnIndex][j];
                        }
                    }
                     
                }
                // String columns use the same scheme, with empty strings as the fill value for
                // names the base matrix lacks.
                var stringcolumns = SpecialSort(base_m.StringColumnNames, other_m.StringColumnNames, out xdic, out ydic);
                var stringcolumnsvals = new List<string[]>();
                for (var i = 0; i < stringcolumns.Length; i++)
                {
                    stringcolumnsvals.Add(new string[rowCount]);
                    for (var j = 0; j < rowCount; j++)
                    {
                        stringcolumnsvals[stringcolumnsvals.Count - 1][j] = "";
                    }
                }

                for (var i = 0; i < stringcolumns.Length; i++)
                {
                    if (xdic.ContainsKey(stringcolumns[i]))
                    {
                        var columnIndex = xdic[stringcolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            stringcolumnsvals[i][j] = base_m.StringColumns[columnIndex][j];
                        }
                    }
                    
                }

                // Category columns use empty arrays as the fill value. Base entries are read one
                // cell at a time through GetCategoryColumnEntryAt.
                var categorycolumns = SpecialSort(base_m.CategoryColumnNames, other_m.CategoryColumnNames,  out xdic, out ydic);
                var categorycolumnsvals = new List<string[][]>();
                for (var i = 0; i < categorycolumns.Length; i++)
                {
                    categorycolumnsvals.Add(new string[rowCount][]);
                    for (var j = 0; j < rowCount; j++)
                    {
                        categorycolumnsvals[categorycolumnsvals.Count - 1][j] = new string[0];
                    }
                }

                for (var i = 0; i < categorycolumns.Length; i++)
                {
                    if (xdic.ContainsKey(categorycolumns[i]))
                    {
                        var columnIndex = xdic[categorycolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            categorycolumnsvals[i][j] = base_m.GetCategoryColumnEntryAt(columnIndex, j);
                        }
                    }
                    
                }

                // Multi-numeric columns use empty double arrays as the fill value, and only base
                // entries are copied.
                var multinumericcolumns = SpecialSort(base_m.MultiNumericColumnNames, other_m.MultiNumericColumnNames,  out xdic, out ydic);
                var multinumericcolumnsvals = new List<double[][]>();
                for (var i = 0; i < multinumericcolumns.Length; i++)
                {
                    multinumericcolumnsvals.Add(new double[rowCount][]);
                    for (var j = 0; j < rowCount; j++)
                    {
                        multinumericcolumnsvals[multinumericcolumnsvals.Count - 1][j] = new double[0];
                    }
                }

                for (var i = 0; i < multinumericcolumns.Length; i++)
                {
                    if (xdic.ContainsKey(multinumericcolumns[i]))
                    {
                        var columnIndex = xdic[multinumericcolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            multinumericcolumnsvals[i][j] = base_m.MultiNumericColumns[columnIndex][j];
                        }
                    }
                    
                }
                var matrixname = "Matrix Name";
                var matrixdescription = "Description";
               
                // Builds the result from the base matrix and the merged values. Each kind of
                // annotation column is then assigned its merged name list and data list together,
                // so each pair has the same length and order.
                var ret_m = PerseusUtils.CreateMatrixData(inputData[0], values, columnNames.ToList());
                ret_m.NumericColumnNames = new List<string>(numericcolumns);
                // Descriptions are set from the column names.
                ret_m.NumericColumnDescriptions = ret_m.NumericColumnNames;
                ret_m.NumericColumns = numericcolumnsvals;
                ret_m.StringColumnNames = new List<string>(stringcolumns);
                ret_m.StringColumns= stringcolumnsvals;
                ret_m.CategoryColumnNames = new List<string>(categorycolumns);
                ret_m.CategoryColumnDescriptions = ret_m.CategoryColumnNames;
                ret_m.CategoryColumns= categorycolumnsvals;
                ret_m.MultiNumericColumnNames = new List<string> ( multinumericcolumns);
                ret_m.MultiNumericColumnDescriptions = ret_m.MultiNumericColumnNames;
                ret_m.MultiNumericColumns = multinumericcolumnsvals;
                HashSet<string> stringColumnNames = new HashSet<string>(ret_m.StringColumnNames); 
                
                // retmat has one entry per base row, matching the result's row count.
                ret_m.AddStringColumn(matrixname, matrixname,  retmat);
                // Adds annotation rows with one entry per result column, in columnNames order.
                ret_m.AddNumericRow(name, name, retrname);
                ret_m.AddCategoryRow(name2, name2, retqr);

                // qsum and corr hold 0 for result columns that have no counterpart in the other
                // matrix.
                ret_m.AddNumericRow(name4, name4, retq);
                ret_m.AddNumericRow(name5, name5, retcorr);
                // Keep or Discard per column, taken from retqd.
                ret_m.AddCategoryRow(name3, name3, retqd);
                
                stringColumnNames.Add(matrixname);
               

                return ret_m;
                
            }
            else if (nummatrix == 3)
            {
                // The input order fixes the order of the row blocks: base rows first, then
                // other_m's rows, then other2_m's rows.
                var base_m = inputData[0];
                var other_m = inputData[1];
                var other2_m = inputData[2];

                
                // Per-row source names for each input. They are joined below in the same order as
                // the row blocks.
                string[] retmat = new string[base_m.RowCount];
                for (int i = 0; i < base_m.RowCount; i++)
                {

                    retmat[i] = base_m.Name;
                }

                string[] other_mat = new string[other_m.RowCount];
                for (int i = 0; i < other_m.RowCount; i++)
                {
                    other_mat[i] = other_m.Name;
                }
                string[] other2_mat = new string[other2_m.RowCount];
                for (int i = 0; i < other2_m.RowCount; i++)
                {
                    other2_mat[i] = other2_m.Name;
                }
                int n_base = base_m.RowCount;
                int n_other = other_m.RowCount;
                int n_other2 = other2_m.RowCount;
                // With 3, 2 and 4 rows, n_tot is 9. Base rows take result rows 0 to 2, other_m's
                // rows take 3 and 4, and other2_m's rows take 5 to 8.
                int n_tot = n_base+n_other+n_other2;
                // concat them into one big matrix 
                var columnNames = SpecialSort3(base_m.ColumnNames, other_m.ColumnNames, other2_m.ColumnNames, out var xdic, out var ydic,out var zdic);
                // NaN is the fill value for any column an input lacks within that input's row
                // block.
                var values = new double[n_tot, columnNames.Length];
                for (var i = 0; i < values.GetLength(0); i++)
                {
                    for (var j = 0; j < values.GetLength(1); j++)
                    {
                        values[i, j] = double.NaN;
                    }
                }
                // Each input fills its own row block at an offset equal to the row counts of the
                // inputs before it, reading its column index from its own map.
                for (var j = 0; j < columnNames.Length; j++)
                {
                    if (xdic.ContainsKey(columnNames[j]))
                    {
                        var colIndex = xdic[columnNames[j]];
                        
                        for (var i = 0; i < n_base; i++)
                        {
                            values[i, j] = base_m.Values.Get(i, colIndex);
                        }
                    }
                    if (ydic.ContainsKey(columnNames[j]))
                    {
                        var colIndex = ydic[columnNames[j]];
                        for (var i = 0; i < n_other; i++)
                        {
                            // With n_base = 3, row 0 of other_m goes to result row 3.
                            values[i + n_base, j] = other_m.Values.Get(i, colIndex);
                        }
                    }
                    if (zdic.ContainsKey(columnNames[j]))
                    {
                        var colIndex = zdic[columnNames[j]];
                        for (var i = 0; i < n_other2; i++)
                        {
                            // other2_m's block starts after both earlier blocks, at n_base +
                            // n_other.
                            values[i + n_base + n_other, j] = other2_m.Values.Get(i, colIndex);
                        }
                    }

                }


               


                    // Numeric annotation columns are stacked the same way, with NaN where an input
                    // lacks a column. The three maps are overwritten here with the maps for this
                    // name list.
                    var numericcolumns = SpecialSort3(base_m.NumericColumnNames, other_m.NumericColumnNames,other2_m.NumericColumnNames, out xdic, out ydic, out zdic);
                var numericcolumnsvals = new List<double[]>();
                for (var i = 0; i < numericcolumns.Length; i++)
                {
                    numericcolumnsvals.Add(new double[n_tot]);
                    for (var j = 0; j < n_tot; j++)
                    {
                        numericcolumnsvals[numericcolumnsvals.Count - 1][j] = double.NaN;
                    }
                }
                for (var i = 0; i < numericcolumns.Length; i++)
                {
                    if (xdic.ContainsKey(numericcolumns[i]))
                    {
                        var columnIndex = xdic[numericcolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            numericcolumnsvals[i][j] = base_m.NumericColumns[columnIndex][j];
                        }
                    }
                    if (ydic.ContainsKey(numericcolumns[i]))
                    {
                        var columnIndex = ydic[numericcolumns[i]];
                        for (var j = 0; j < n_other; j++)
                        {
                            numericcolumnsvals[i][j + n_base] = other_m.NumericColumns[columnIndex][j];
                        }
                    }
                    if (zdic.ContainsKey(numericcolumns[i]))
                    {
                        var columnIndex = zdic[numericcolumns[i]];
                        for (var j = 0; j < n_other2; j++)
                        {
                            numericcolumnsvals[i][j + n_base + n_other] = other2_m.NumericColumns[columnIndex][j];
                        }
                    }

                }
                // String columns are stacked with empty strings as the fill value.
                var stringcolumns = SpecialSort3(base_m.StringColumnNames, other_m.StringColumnNames, other2_m.StringColumnNames, out xdic, out ydic, out zdic);
                var stringcolumnsvals = new List<string[]>();
                for (var i = 0; i < stringcolumns.Length; i++)
                {
                    stringcolumnsvals.Add(new string[n_tot]);
                    for (var j = 0; j < n_tot; j++)
                    {
                        stringcolumnsvals[stringcolumnsvals.Count - 1][j] = "";
                    }
                }

                for (var i = 0; i < stringcolumns.Length; i++)
                {
                    if (xdic.ContainsKey(stringcolumns[i]))
                    {
                        var columnIndex = xdic[stringcolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            stringcolumnsvals[i][j] = base_m.StringColumns[columnIndex][j];
                        }
                    }
                    if (ydic.ContainsKey(stringcolumns[i]))
                    {
                        var columnIndex = ydic[stringcolumns[i]];
                        for (var j = 0; j < n_other; j++)
                        {
                            stringcolumnsvals[i][j + n_base] = other_m.StringColumns[columnIndex][j];
                        }
                    }
                    if (zdic.ContainsKey(stringcolumns[i]))
                    {
                        var columnIndex = zdic[stringcolumns[i]];
                        for (var j = 0; j < n_other2; j++)
                        {
                            stringcolumnsvals[i][j + n_base + n_other] = other2_m.StringColumns[columnIndex][j];
                        }
                    }

                }

                // Category columns are stacked with empty arrays as the fill value, and each cell
                // is read through GetCategoryColumnEntryAt.
                var categorycolumns = SpecialSort3(base_m.CategoryColumnNames, other_m.CategoryColumnNames, other2_m.CategoryColumnNames, out xdic, out ydic, out zdic);
                var categorycolumnsvals = new List<string[][]>();
                for (var i = 0; i < categorycolumns.Length; i++)
                {
                    categorycolumnsvals.Add(new string[n_tot][]);
                    for (var j = 0; j < n_tot; j++)
                    {
                        categorycolumnsvals[categorycolumnsvals.Count - 1][j] = new string[0];
                    }
                }

                for (var i = 0; i < categorycolumns.Length; i++)
                {
                    if (xdic.ContainsKey(categorycolumns[i]))
                    {
                        var columnIndex = xdic[categorycolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            categorycolumnsvals[i][j] = base_m.GetCategoryColumnEntryAt(columnIndex, j);
                        }
                    }
                    if (ydic.ContainsKey(categorycolumns[i]))
                    {
                        var columnIndex = ydic[categorycolumns[i]];
                        for (var j = 0; j < n_other; j++)
                        {
                            categorycolumnsvals[i][j + n_base] = other_m.GetCategoryColumnEntryAt(columnIndex, j);
                        }
                    }
                    if (zdic.ContainsKey(categorycolumns[i]))
                    {
                        var columnIndex = zdic[categorycolumns[i]];
                        for (var j = 0; j < n_other2; j++)
                        {
                            categorycolumnsvals[i][j + n_base + n_other] = other2_m.GetCategoryColumnEntryAt(columnIndex, j);
                        }
                    }

                }

                // Multi-numeric columns are stacked with empty double arrays as the fill value.
                var multinumericcolumns = SpecialSort3(base_m.MultiNumericColumnNames, other_m.MultiNumericColumnNames, other2_m.MultiNumericColumnNames, out xdic, out ydic, out zdic);
                var multinumericcolumnsvals = new List<double[][]>();
                for (var i = 0; i < multinumericcolumns.Length; i++)
                {
                    multinumericcolumnsvals.Add(new double[n_tot][]);
                    for (var j = 0; j < n_tot; j++)
                    {
                        multinumericcolumnsvals[multinumericcolumnsvals.Count - 1][j] = new double[0];
                    }
                }

                for (var i = 0; i < multinumericcolumns.Length; i++)
                {
                    if (xdic.ContainsKey(multinumericcolumns[i]))
                    {
                        var columnIndex = xdic[multinumericcolumns[i]];
                        for (var j = 0; j < n_base; j++)
                        {
                            multinumericcolumnsvals[i][j] = base_m.MultiNumericColumns[columnIndex][j];
                        }
                    }
                    if (ydic.ContainsKey(multinumericcolumns[i]))
                    {
                        var columnIndex = ydic[multinumericcolumns[i]];
                        for (var j = 0; j < n_other; j++)
                        {
                            multinumericcolumnsvals[i][j + n_base] = other_m.MultiNumericColumns[columnIndex][j];
                        }
                    }
                    if (zdic.ContainsKey(multinumericcolumns[i]))
                    {
                        var columnIndex = zdic[multinumericcolumns[i]];
                        for (var j = 0; j < n_other2; j++)
                        {
                            multinumericcolumnsvals[i][j + n_base + n_other] = other2_m.MultiNumericColumns[columnIndex][j];
                        }
                    }

                }
                var matrixname = "Matrix Name";
                var matrixdescription = "Description";
                // Concatenating in base, other, other2 order matches the row offsets used above,
                // so each row gets its own source name.
                var rowMatrixNames = retmat.Concat(other_mat).ToArray();
                
                rowMatrixNames = rowMatrixNames.Concat(other2_mat).ToArray();
                // Same construction as in the two-input branch, but over n_tot stacked rows. Each
                // annotation name list is assigned together with its data list.
                var ret_m = PerseusUtils.CreateMatrixData(inputData[0], values, columnNames.ToList());
                ret_m.NumericColumnNames = new List<string>(numericcolumns);
                ret_m.NumericColumnDescriptions = ret_m.NumericColumnNames;
                ret_m.NumericColumns = numericcolumnsvals;
                ret_m.StringColumnNames = new List<string>(stringcolumns);
                ret_m.StringColumns = stringcolumnsvals;
                ret_m.CategoryColumnNames = new List<string>(categorycolumns);
                ret_m.CategoryColumnDescriptions = ret_m.CategoryColumnNames;
                ret_m.CategoryColumns = categorycolumnsvals;
                ret_m.MultiNumericColumnNames = new List<string>(multinumericcolumns);
                ret_m.MultiNumericColumnDescriptions = ret_m.MultiNumericColumnNames;
                ret_m.MultiNumericColumns = multinumericcolumnsvals;
                HashSet<string> stringColumnNames = new HashSet<string>(ret_m.StringColumnNames);

                // This branch adds only the "Matrix Name" column and none of the QC annotation
                // rows.
                ret_m.AddStringColumn(matrixname, matrixname, rowMatrixNames);
                stringColumnNames.Add(matrixname);


                return ret_m; ;
            }
            

            return retMat;
        }

    }
}
