/*
 * Builds a Perseus network from multi-volcano results, where each result's bait row links to the
 * rows it finds significant in class A or B, or whose correlation to the bait exceeds a threshold.
 * CreateNetwork drives the steps in order. GetEdges turns the results into (bait row, target row)
 * pairs, and CreateGraph makes the nodes and numbered edges. CreateNodeIndexAndTable and
 * AddBaitAnnotation fill the node table from the matrix annotations, and CreateEdgeTable adds
 * per-result values and class flags. Every step shares one gene-name list, which GetEdges may
 * extend with bait names, so edges are materialized before any table reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLibS.Num;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Network;
using PluginMultiVolcano.Models;

namespace PluginMultiVolcano.Lib
{
    public static class Utils
    {
        public static INetworkData CreateNetwork(IMatrixData mdata, IMultiVolcanoResult results, string[] geneNameColumn, bool useRightSideOnly, bool removeSelfEdges, double correlationTreshold)
        {
            // A new List, so GetEdges can append names of baits absent from the column without
            // touching the caller's array; later steps take node names from this grown list.
            var geneNameList = geneNameColumn.ToList();

            // ToArray runs the lazy query now, so appended bait names are in geneNameList before
            // the node and edge tables read it.
            var edges = results.GetEdges(geneNameList, useRightSideOnly, correlationTreshold).ToArray();

            // Self edges arise when a bait's own row is significant in class A or B; class C
            // already skips it.
            if (removeSelfEdges)
                edges = edges.Where(e => e.from != e.to).ToArray();

            var (graph, nodeIndex, edgeIndex) = CreateGraph(edges);

            // nodeIndex maps each node to its row index in the name list, while lookup maps it to
            // its row in the node table, which is what AddBaitAnnotation needs.
            var (nodeTable, lookup) = CreateNodeIndexAndTable(mdata, nodeIndex, geneNameList);
            AddBaitAnnotation(nodeTable, graph, lookup);
            var edgeTable = CreateEdgeTable(edgeIndex, results, nodeIndex, geneNameList, correlationTreshold);

            var networkdata = PerseusFactoryRunTimeVolcano.CreateNetworkData();
            var network = mdata.CreateNetworkInfo(graph, nodeTable, lookup, edgeTable, edgeIndex, "Hawaii");

            networkdata.AddNetworks(network);
            // These rows record the settings used; the category row holds "+" when only enriched
            // hits were kept and is empty otherwise.
            networkdata.AddCategoryRow("Enriched only", "Only the right side (enriched) of the significant hits in the volcano plot were used", useRightSideOnly ? new[] { new[] { "+" } } : new[] { new string[0] });
            networkdata.AddNumericRow("Class A: FDR", "FDR parameter value used for class A interactors", new[] { results.ClassA.fdr });
            networkdata.AddNumericRow("Class B: FDR", "FDR parameter value used for class B interactors", new[] { results.ClassB.fdr });
            networkdata.AddNumericRow("Class A: S0", "S0 parameter value used for class A interactors", new[] { results.ClassA.s0 });
            networkdata.AddNumericRow("Class B: S0", "S0 parameter value used for class B interactors", new[] { results.ClassB.s0 });
            networkdata.AddNumericRow("Class C: Correlation threshold", "Correlation threshold applied to bait correlations used for class C interactors", new[] { correlationTreshold });

            return networkdata;
        }

        /// <summary>
        /// Marks as bait every node with an outgoing edge, since GetEdges starts edges only at bait
        /// rows. The third argument must map nodes to node-table rows, not to matrix rows.
        /// </summary>
        private static void AddBaitAnnotation(IDataWithAnnotationColumns nodeTable, IGraph graph, Dictionary<INode, int> nodeIndex)
        {
            var baitColumn = Enumerable.Repeat(new string[0], nodeTable.RowCount).ToArray();
            var baitIndices = graph.Where(node => node.OutDegree > 0).Select(bait => nodeIndex[bait]);
            foreach (var i in baitIndices)
                baitColumn[i] = new[] { "+" };
            nodeTable.AddCategoryColumn("Bait", "Indicates if molecule was used as bait", baitColumn);
        }

        /// <summary>
        /// Builds one row per edge in edge-index order, so row i matches edge i of the network. Per
        /// result it adds masked value and class columns, then Class and Condition columns merged
        /// across all results.
        /// </summary>
        public static IDataWithAnnotationColumns CreateEdgeTable(Dictionary<IEdge, int> index, IMultiVolcanoResult results, Dictionary<INode, int> nodeMap, IList<string> nodeNames, double correlationThreshold)
        {
            var edgeTable = PerseusFactoryRunTimeVolcano.CreateDataWithAnnotationColumns();

            var edges = index.OrderBy(kv => kv.Value).Select(kv => kv.Key).ToArray();
            // nodeMap gives each endpoint's row index, which picks its name from the possibly
            // extended name list.
            edgeTable.AddStringColumn("Source", "", edges.Select(edge => nodeNames[nodeMap[edge.Source]]).ToArray());
            edgeTable.AddStringColumn("Target", "", edges.Select(edge => nodeNames[nodeMap[edge.Target]]).ToArray());

            var sig = new[] { "+" };
            var noSig = new string[] { };
            // Target row of each edge; every per-result array is read at these rows.
            var indices = edges.Select(edge => nodeMap[edge.Target]).ToArray();

            // Sets, so a class or condition found by several results appears once per edge.
            var classes =
                Enumerable.Range(0, edgeTable.RowCount)
                    .Select(_ => new HashSet<string>())
                    .ToArray();
            var conditions =
                Enumerable.Range(0, edgeTable.RowCount)
                    .Select(_ => new HashSet<string>())
                    .ToArray();

            foreach (var result in results)
            {
                // A result's columns are filled only for edges whose source names that result's bait,
                // by the rule of GetEdges; all other rows get NaN or an empty category.
                var indexer = edgeTable.GetStringColumn("Source").Select(s => NamesBait(s, result.Name)).ToArray();

                var unique = result.UniqueName();

                // Example: for an edge whose target is row 7 and whose source names this result's
                // bait, the cell holds the result's value at row 7; for every other edge it is
                // NaN.
                edgeTable.AddNumericColumn($"{unique} -log10 p-value", "", Mask(result.MinusLog10Pvalues.SubArray(indices), indexer, double.NaN));
                edgeTable.AddNumericColumn($"{unique} Difference", "", Mask(result.Differences.SubArray(indices), indexer, double.NaN));
                edgeTable.AddNumericColumn($"{unique} Correlations", "", Mask(result.CorrelationToBait.SubArray(indices), indexer, double.NaN));

                var classA = Mask(result.AreSignificantClassA.Select(b => b ? sig : noSig).ToArray().SubArray(indices), indexer, noSig);
                var classB = Mask(result.AreSignificantClassB.Select(b => b ? sig : noSig).ToArray().SubArray(indices), indexer, noSig);
                var classC = Mask(result.CorrelationToBait.Select(corr => corr > correlationThreshold ? sig : noSig).ToArray().SubArray(indices), indexer, noSig);
                // An edge gets each class name it passes under some result, and that result's
                // condition once it passes any class.
                for (var i = 0; i < classA.Length; i++)
                {
                    var c1 = classes[i];
                    var add = false;
                    if (classA[i].Length != 0)
                    {
                        // nameof yields "ClassA", the same form as the "ClassC" literal below.
                        c1.Add(nameof(result.ClassA));
                        add = true;
                    }
                    if (classB[i].Length != 0)
                    {
                        c1.Add(nameof(result.ClassB));
                        add = true;
                    }
                    if (classC[i].Length != 0)
                    {
                        c1.Add("ClassC");
                        add = true;
                    }
                    if (add) conditions[i].Add(result.Condition);
                }

                edgeTable.AddCategoryColumn($"{unique} Significant ClassA", "", Mask(classA, indexer, noSig));
                edgeTable.AddCategoryColumn($"{unique} Significant ClassB", "", Mask(classB, indexer, noSig));
                edgeTable.AddCategoryColumn($"{unique} ClassC above threshold", "", Mask(classC, indexer, noSig));
            }

            edgeTable.AddCategoryColumn("Class", "Interaction classes of the edge across all experiments.", classes.Select(classes1 => classes1.ToArray()).ToArray());
            edgeTable.AddCategoryColumn("Condition", "All conditions in which this edge was detected.", conditions.Select(conditions1 => conditions1.ToArray()).ToArray());

            return edgeTable;
        }

        /// <summary>
        /// Returns a new array with array[i] where mask[i] is true and value elsewhere; e.g.
        /// [1,2,3] with [true,false,true] and NaN gives [1,NaN,3]. Unequal lengths throw
        /// ArgumentException.
        /// </summary>
        private static T[] Mask<T>(T[] array, bool[] mask, T value)
        {
            if(array.Length != mask.Length)
                throw new ArgumentException($"Length of {nameof(array)} and {nameof(mask)} have to be identical, were {array.Length} and {mask.Length}.");

            var newArray = new T[array.Length];

            for (var i = 0; i < array.Length; i++)
                newArray[i] = mask[i] ? array[i] : value;

            return newArray;
        }

        /// <summary>
        /// Whether one of the ";"-separated names in the cell is the bait's, ignoring case: the rule
        /// by which the plot and the network find a bait's row.
        /// </summary>
        public static bool NamesBait(string names, string bait)
        {
            // Whole names only: "abc;XYZ" names bait "xyz", but "XYZ-1" does not name "XYZ".
            return names.Split(';').Any(name => name.Equals(bait, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Lazily yields one pair per bait and target; Distinct drops pairs found by more than one
        /// class or result. Enumeration appends to geneColumn, so callers read that list only
        /// afterwards.
        /// </summary>
        public static IEnumerable<(int from, int to)> GetEdges(this IMultiVolcanoResult results, List<string> geneColumn, bool useRightSideOnly, double correlationThreshold)
        {
            return results.SelectMany(result =>
            {
                // As in the plot, the first row one of whose ";"-separated names is the bait's, ignoring case, wins.
                var from = geneColumn.ToList().FindIndex(names => NamesBait(names, result.Name));
                
                // A bait missing from the column gets an index past the existing rows; the search
                // copies the current list each time, so a later result with the same bait finds
                // and reuses that index.
                if (from < 0)
                {
                    geneColumn.Add(result.Name);
                    from = geneColumn.Count - 1;
                }

                var indicesA = GetSignificantIndices(result.AreSignificantClassA, result.Differences, useRightSideOnly);
                var indicesB = GetSignificantIndices(result.AreSignificantClassB, result.Differences, useRightSideOnly);
                
                // Class C never links the bait row to itself; classes A and B can.
                var indicesC = result.CorrelationToBait
                    .Select((corr, i) => (corr, i))
                    .Where(tup => tup.corr > correlationThreshold && tup.i != from)
                    .Select(tup => tup.i);
                
                // Example: bait at row 3 with class A rows {5}, class B rows {5, 8} and class C
                // rows {8} yields (3,5),(3,5),(3,8),(3,8), which Distinct reduces to (3,5),(3,8).
                return indicesA.Concat(indicesB).Concat(indicesC).Select(to => (from, to));
            }).Distinct();
        }

        /// <summary>
        /// Creates one node per distinct row index on first sight and numbers edges 0, 1, … in
        /// input order; e.g. (3,5),(3,8) gives nodes for 3, 5 and 8 and edges 0 and 1. The returned
        /// node map is inverted to node → row index.
        /// </summary>
        public static (IGraph, Dictionary<INode, int>, Dictionary<IEdge, int>) CreateGraph(IEnumerable<(int from, int to)> edges)
        {
            var graph = new Graph();
            var nodeIndices = new Dictionary<int, INode>();

            var edgeIndex = new Dictionary<IEdge, int>();
            var index = 0;

            foreach (var (from, to) in edges)
            {
                if (!nodeIndices.TryGetValue(from, out var source))
                {
                    source = graph.AddNode();
                    nodeIndices[from] = source;
                }
                if (!nodeIndices.TryGetValue(to, out var target))
                {
                    target = graph.AddNode();
                    nodeIndices[to] = target;
                }

                var edge = graph.AddEdge(source, target);
                edgeIndex[edge] = index++;
            }

            return (graph, nodeIndices.ToDictionary(kv => kv.Value, kv => kv.Key), edgeIndex);
        }

        /// <summary>
        /// Keeps flagged rows; with useRightSideOnly a row also needs a positive difference, so
        /// zero or NaN differences are dropped.
        /// </summary>
        private static IEnumerable<int> GetSignificantIndices(bool[] significant, double[] differences, bool useRightSideOnly)
        {
            return significant
                .Select((sig, i) => (sig, dif: differences[i], i))
                .Where(tup => tup.sig && (!useRightSideOnly || tup.dif > 0))
                .Select(tup => tup.i);
        }

        /// <summary>
        /// Node-table row i is the i-th node in map's enumeration order, and lookup records that
        /// row per node. Each annotation column is read at the node's row index; indices past its
        /// end, such as appended baits, get an empty category, NaN, an empty array or an empty
        /// string.
        /// </summary>
        public static (IDataWithAnnotationColumns nodeTable, Dictionary<INode, int> lookup) CreateNodeIndexAndTable(IMatrixData mdata, Dictionary<INode, int> map, List<string> geneList)
        {
            var keys = map.Keys.ToList();
            var keyIndices = keys.Select(node => map[node]).ToArray();
            var lookup = keys.Select((node, i) => (node, i)).ToDictionary(tup => tup.node, tup => tup.i);

            var nodeTable = PerseusFactoryRunTimeVolcano.CreateDataWithAnnotationColumns();

            // Names come from the extended list, so appended baits are named too.
            nodeTable.AddStringColumn("Node", "", keyIndices.Select(i => geneList[i]).ToArray());


            for (var i = 0; i < mdata.CategoryColumnCount; i++)
            {
                var catCol = mdata.GetCategoryColumnAt(i);
                nodeTable.AddCategoryColumn(mdata.CategoryColumnNames[i], mdata.CategoryColumnDescriptions[i], keyIndices.Select(j => j < catCol.Length ? catCol[j] : new string[0]).ToArray());
            }
            for (var i = 0; i < mdata.NumericColumnCount; i++)
            {
                var numCol = mdata.NumericColumns[i];
                nodeTable.AddNumericColumn(mdata.NumericColumnNames[i], mdata.NumericColumnDescriptions[i], keyIndices.Select(j => j < numCol.Length ? numCol[j] : double.NaN).ToArray());
            }
            for (var i = 0; i < mdata.MultiNumericColumnCount; i++)
            {
                var numCol = mdata.MultiNumericColumns[i];
                nodeTable.AddMultiNumericColumn(mdata.MultiNumericColumnNames[i], mdata.MultiNumericColumnDescriptions[i], keyIndices.Select(j => j < numCol.Length ? numCol[j] : new double[0]).ToArray());
            }
            for (var i = 0; i < mdata.StringColumnCount; i++)
            {
                var stringCol = mdata.StringColumns[i];
                nodeTable.AddStringColumn(mdata.StringColumnNames[i], mdata.StringColumnDescriptions[i], keyIndices.Select(j => j < stringCol.Length ? stringCol[j] : string.Empty).ToArray());
            }

            return (nodeTable, lookup);
        }
    }
}
