using System;
using System.Collections.Generic;
using System.Linq;

namespace PluginBasic3
{
    /// <summary>
    /// Static helpers over category vectors, in which entry i lists the sample groups that column i
    /// belongs to.
    /// </summary>
    public class CategoryVectorUtils
    {
        // returns the row indices for which the category vectors are valid
        public static IEnumerable<int> ValidRows(string[][] categoryRow, Func<int, double[]> getRow, int rowCount, double fractionWithin, double fractionGroups)
        {
            //this maps a grouping to the array of column indices:
            var groupColumns = categoryRow.SelectMany((entries, col) => entries.Select(entry => new { entry, col })).GroupBy(entry => entry.entry).Select(groupedEntries => groupedEntries.Select(entry => entry.col).ToArray()).ToArray();
            // Lazy: getRow is called again each time the result is enumerated. A row is kept when
            // enough groups pass fractionWithin; with 3 groups and fractionGroups 0.5, 2 passing
            // groups (0.67) suffice and 1 (0.33) does not. With no groups the ratio is 0/0 = NaN,
            // so no row is kept.
            var validRows = Enumerable.Range(0, rowCount).Where(row =>    // iterate over all rows
            {
                var values = getRow(row);               // this way values can be generalized to any source
                var rowCounts = groupColumns.Count(columns =>   //Count over groups
                {
                    var colCount = columns.Count(col => !double.IsNaN(values[col]));        // Count valid values per group
                    return (double)colCount / columns.Length >= fractionWithin;           // fraction within group needs to be above threshold
                });
                return (double)rowCounts / groupColumns.Length >= fractionGroups; // fraction within categories need to exceed threshold
            });
            // apply conditions on the fractions of valid values
            return validRows;
        }

        // creates a category vector from categories
        public static string[][] CreateCategoryVector(int length, IEnumerable<Tuple<string, int[]>> categories)
        {
            // One set per column, so a category listed twice for the same index is stored once.
            var list = Enumerable.Range(0, length).Select(i => new HashSet<string>()).ToArray();
            foreach (Tuple<string, int[]> category in categories)
            {
                foreach (int index in category.Item2)
                {
                    // Every index must be below length, or the array access throws.
                    list[index].Add(category.Item1);
                }
            }
            return list.Select(set => set.ToArray()).ToArray();
        }
        // maps sample groups to categories
        public static string[][] MapGroupCategories(string[][] catVec, Dictionary<string, string[]> mapping)
        {
            // Every category in catVec must be a key of mapping, or the lookup throws.
            return catVec.Select(cats => (from cat in cats
                                          from mapped in mapping[cat]
                                          select mapped).Distinct().ToArray()).ToArray();    // the mapped values might be duplicated, thus the application of distinct
        }
        // returns the column indices per sample group
        public static Dictionary<string, int[]> GetColumnIndices(string[][] catVec)
        {
            // A column in several groups appears in each group's array; groups with no column get
            // no key.
            return (from col in catVec.Select((grps, i) => new { grps, i })
                    from grp in col.grps
                    select new { grp, col.i }).GroupBy(col => col.grp).ToDictionary(cols => cols.Key, cols => cols.Select(col => col.i).ToArray());
        }
    }
}
