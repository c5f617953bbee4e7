/*
 * Builds a synthetic pull-down matrix with planted interactors and checks the multi-volcano
 * ("Hawaii plot") results against it, both through a workflow window and by calling the
 * calculation directly. PullDown supplies the data. OpenPlot runs the analysis inside a
 * PerseusWorkflowModel, waits for the plot control to report it has finished, then hands the
 * control to a check. Calculated drives MultiVolcanoResult.CalculateAsync with deliberately slow
 * per-bait callbacks. The tests then read the exported matrix, the generated network or the
 * significance flags and compare them with the planted pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLibS.Num.Matrix;
using BaseLibS.Param;
using BaseLibS.Table;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Network;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using PluginMultiVolcano.Models;
using PluginNetwork.Create;
using Xunit;

namespace Tests{
	public class PluginMultiVolcanoTests{
		/// <summary>
		/// Order matters: column j belongs to baits[j / 3], so each bait owns three consecutive
		/// columns (0-2 BaitA, 3-5 BaitB, 6-8 BaitC), and the baits also fill rows 0-2 of the gene
		/// list.
		/// </summary>
		private static readonly string[] baits = {"BaitA", "BaitB", "BaitC"};

		/// <summary>
		/// 40 genes (the three baits among them) over three replicates per bait; G1 and G2 are
		/// enriched 4-fold (log2 +4) with BaitA, G3 with BaitB, and every bait with itself.
		/// </summary>
		private static MatrixData PullDown(){
			// The fixed seed makes the noise, and so every significance call the tests assert on,
			// the same from run to run.
			Random random = new Random(5);
			// Rows 0-2 are the baits and rows 3-39 are G1 to G37, so row 3 is G1, the row later
			// tests rename.
			string[] genes = baits.Concat(Enumerable.Range(1, 37).Select(i => "G" + i)).ToArray();
			Dictionary<string, string[]> interactors = new Dictionary<string, string[]>{
				{"BaitA", new[]{"BaitA", "G1", "G2"}}, {"BaitB", new[]{"BaitB", "G3"}}, {"BaitC", new[]{"BaitC"}}
			};
			float[,] values = new float[genes.Length, 9];
			for (int i = 0; i < genes.Length; i++){
				// Each gene gets one baseline between 24 and 26 that is shared by all nine
				// columns, so only the +4 shift separates a bait's columns from the controls.
				double level = 24 + 2 * random.NextDouble();
				for (int j = 0; j < 9; j++){
					string bait = baits[j / 3];
					// The noise is uniform within ±0.3. For example, G1 gets level + noise + 4 in
					// columns 0-2 (BaitA) and level + noise in columns 3-8.
					values[i, j] = (float) (level + 0.6 * (random.NextDouble() - 0.5) + (interactors[bait].Contains(genes[i]) ? 4 : 0));
				}
			}
			MatrixData mdata = new MatrixData{Name = "pulldown", Values = new FloatMatrixIndexer(values)};
			// j % 3 + 1 numbers the replicates 1 to 3 within each bait, giving BaitA_1 through
			// BaitC_3.
			mdata.ColumnNames = Enumerable.Range(0, 9).Select(j => baits[j / 3] + "_" + (j % 3 + 1)).ToList();
			mdata.ColumnDescriptions = mdata.ColumnNames.Select(n => "").ToList();
			mdata.AddStringColumn("Gene names", "", genes);
			// Gives each column a single category naming its bait, so the nine columns fall into
			// three groups of three.
			mdata.AddCategoryRow("Bait", "", Enumerable.Range(0, 9).Select(j => new[]{baits[j / 3]}).ToArray());
			return mdata;
		}

		/// <summary>
		/// Uses the default parameters for this matrix and turns each grouping into a tuple ending
		/// in -1. The second threshold pair carries the 0.05 that the network later reports as
		/// "Class B: FDR". The method returns only after every volcano has finished, and it also
		/// returns the names of the volcanoes whose callbacks ran.
		/// </summary>
		private static IMultiVolcanoResult Calculated(MatrixData mdata, out string[] genes, out List<string> callbacks){
			Parameters param = AutomaticPullDownNetwork.GetParameters(mdata).param;
			genes = AutomaticPullDownNetwork.GetGeneColumnParameters(mdata, param);
			var groups = AutomaticPullDownNetwork.GetGroupingParameters(mdata, param)
				.Select(g => (g.GroupA, g.GroupB, g.GroupAIdxs, -1)).ToArray();
			MultiVolcanoResult result = new MultiVolcanoResult(mdata, (1, 0.01), (1, 0.05), groups, 100,
				AutomaticPullDownNetwork.GetCorrelationParameter(param));
			List<string> done = new List<string>();
			// Progress reporters are null, and there is one callback per volcano. Wait blocks
			// until the task ends, so callbacks checked afterwards show whether completion waited
			// for them.
			result.CalculateAsync(CancellationToken.None, result.Select(r => (IProgress<int>) null).ToArray(),
				result.Select(r => (Action<IVolcanoResult>) (v => {
					// The sleep keeps each callback running after its volcano is computed, so a
					// task that finished early would leave names missing from done.
					Thread.Sleep(50);
					// Callbacks may run on different threads at once, and List.Add is not
					// thread-safe.
					lock (done){
						done.Add(v.Name);
					}
				})).ToArray()).Wait();
			callbacks = done;
			return result;
		}

		/// <summary>
		/// Runs the Hawaii plot through the workflow, opens its window and hands it on once calculated.
		/// </summary>
		private static void OpenPlot(MatrixData mdata, Action<IData> newData, Action<Control> use){
			// The analysis is found by its display name. Its parameters come from the matrix, and
			// it is then run as the one pending activity of a fresh workflow.
			IMatrixAnalysis analysis = (IMatrixAnalysis) PerseusConstants.CreateAnalysis("Hawaii plot", DataType.matrix);
			string err = null;
			Parameters param = analysis.GetParameters(mdata, ref err);
			// Fewer randomizations keep the run short.
			param.GetParam<int>("Number of randomizations").Value = 100;
			PerseusWorkflowModel model = new PerseusWorkflowModel();
			model.AddData(mdata);
			model.AddAnalysis(mdata.Id, analysis, param, DataType.Matrix);
			List<string> messages = new List<string>();
			model.Run(messages.Add, () => { }, d => { }, s => { }, i => { }, null, true);
			// Any error the run reports lands in messages and fails the test here.
			Assert.Empty(messages);
			IAnalysisResult result = model.GetAnalysisResults(mdata.Id).Single();
			ManualResetEventSlim calculated = new ManualResetEventSlim();
			// An empty status string is taken as the sign that the calculation has finished. The
			// using block disposes the control once the check is done.
			using (Control control = (Control) result.CreateUiElement(s => {
				if (s == ""){
					calculated.Set();
				}
			}, newData)){
				// Fails after a minute instead of hanging if the plot never finishes.
				Assert.True(calculated.Wait(60000));
				use(control);
			}
		}

		private static ITableModel PointsTable(Control control){
			// The control contains several TableViews. Single picks the one whose model has
			// BaitA's profile-correlation column and throws if there is none or more than one.
			return MainWindowTests.All(control).OfType<TableView>().Select(v => v.TableModel)
				.Single(t => t != null && t.GetColumnIndex("BaitA: Profile correlation") >= 0);
		}

		[Fact]
		public void HawaiiPlotThroughTheWorkflowMarksThePlantedInteractorsAndExportsThem(){
			MatrixData mdata = PullDown();
			// As a t-test writes them; the points table leaves them out, the matrix keeps them.
			mdata.AddCategoryColumn("Significant", "", Enumerable.Repeat(new[]{"+"}, mdata.RowCount).ToArray());
			mdata.AddNumericColumn("Test statistic", "", new double[mdata.RowCount]);
			List<IData> newData = new List<IData>();
			OpenPlot(mdata, newData.Add, control => {
				// -1 means the column does not appear in the points table.
				Assert.Equal(-1, PointsTable(control).GetColumnIndex("Test statistic"));
				// The export reaches newData through the newData callback that OpenPlot passes on
				// to the UI element.
				MainWindowTests.ToolButton(control, "exportIndicateButton").PerformClick();
			});
			IMatrixData exported = (IMatrixData) newData.Single();
			string[] genes = exported.StringColumns[0];
			foreach ((string bait, string[] preys) in new[]{("BaitA", new[]{"BaitA", "G1", "G2"}), ("BaitB", new[]{"BaitB", "G3"})}){
				// Each bait has its own category column, for example "BaitA Significant ClassB",
				// with "+" on the significant rows.
				string[][] sig = exported.GetCategoryColumnAt(exported.CategoryColumnNames.IndexOf(bait + " Significant ClassB"));
				string[] found = genes.Where((g, i) => sig[i].Contains("+")).ToArray();
				// Two-sided: a prey of another bait, depleted here against its controls, may count too.
				Assert.Subset(new HashSet<string>(found), new HashSet<string>(preys));
				// G4 and above have no planted enrichment, so none of them may be marked for
				// either bait.
				Assert.DoesNotContain(found, g => g.StartsWith("G") && int.Parse(g.Substring(1)) > 3);
			}
			// The export keeps all 40 rows and adds a "Selection" column, so significance is
			// marked rather than filtered.
			Assert.Equal(40, exported.RowCount);
			Assert.Contains("Selection", exported.CategoryColumnNames);
			// The input matrix keeps its columns; the export works on a copy.
			Assert.Equal(new[]{"Significant"}, mdata.CategoryColumnNames);
			Assert.Equal(new[]{"Test statistic"}, mdata.NumericColumnNames);
		}

		[Fact]
		public void BaitRowIsTheOneNamedAsTheBaitNotASubstring(){
			MatrixData mdata = PullDown();
			// BaitA's own row comes first but is named "BaitA0"; G1's row also carries "baita".
			mdata.StringColumns[0][0] = "BaitA0";
			mdata.StringColumns[0][3] = "G1;baita";
			OpenPlot(mdata, d => { }, control =>
				Assert.Equal(1, (double) PointsTable(control).GetEntry(3, "BaitA: Profile correlation"), 6));
		}

		[Fact]
		public void NetworkFromThePlotFindsTheBaitInARowOfSeveralNames(){
			MatrixData mdata = PullDown();
			// Row 0 gets two names separated by ";". The node then keeps the whole entry, so
			// "BaitA" on its own never appears as a node.
			mdata.StringColumns[0][0] = "BaitA;BaitA1";
			List<IData> newData = new List<IData>();
			// Clicks the network button and answers the dialog it raises with OK. The new network
			// arrives in newData.
			OpenPlot(mdata, newData.Add, control => MainWindowTests.Answering(() => MainWindowTests.ToolButton(control, "networkButton").PerformClick(), null, DialogResult.OK));
			INetworkInfo info = ((INetworkData) newData.Single()).Networks.Single();
			string[] nodes = info.NodeTable.GetStringColumn("Node");
			Assert.DoesNotContain("BaitA", nodes);
			// BaitA's edges, read from the full two-name entry, must reach exactly its planted
			// preys.
			Assert.Equal(new[]{"G1", "G2"}, info.EdgeTable.GetStringColumn("Target")
				.Where((t, i) => info.EdgeTable.GetStringColumn("Source")[i] == "BaitA;BaitA1").OrderBy(t => t));
			// Every edge must carry at least one "Class" category.
			Assert.All(info.EdgeTable.GetCategoryColumnAt(info.EdgeTable.CategoryColumnNames.IndexOf("Class")), Assert.NotEmpty);
		}

		[Fact]
		public void CalculationCompletesOnlyAfterEveryCallbackAndStricterFdrMarksNoMore(){
			IMultiVolcanoResult result = Calculated(PullDown(), out _, out List<string> callbacks);
			// Each bait's callback must have run once before Wait returned. Sorting is needed
			// because the callbacks may finish in any order.
			Assert.Equal(baits, callbacks.OrderBy(c => c));
			foreach (IVolcanoResult r in result){
				// !a || b holds unless a point is significant in class A but not in class B. Class
				// A uses the stricter 0.01 threshold, so it must mark a subset of class B.
				Assert.All(r.AreSignificantClassA.Zip(r.AreSignificantClassB, (a, b) => !a || b), Assert.True);
			}
		}

		[Fact]
		public void NetworkHasOneEdgePerBaitAndPreyWithoutSelfEdges(){
			MatrixData mdata = PullDown();
			IMultiVolcanoResult result = Calculated(mdata, out string[] genes, out _);
			INetworkData network = PluginMultiVolcano.Lib.Utils.CreateNetwork(mdata, result, genes, true, true, 2);
			INetworkInfo info = network.Networks.Single();
			string[] source = info.EdgeTable.GetStringColumn("Source");
			string[] target = info.EdgeTable.GetStringColumn("Target");
			// Each bait is planted as its own interactor, but self edges are dropped. That leaves
			// only the three planted pairs, and BaitC, which has no other prey, gets no edge.
			Assert.Equal(new[]{"BaitA G1", "BaitA G2", "BaitB G3"},
				source.Zip(target, (s, t) => s + " " + t).OrderBy(e => e));
			// The graph must agree with the edge table.
			Assert.Equal(3, info.Graph.EdgeCount);
			string[][] bait = info.NodeTable.GetCategoryColumnAt(info.NodeTable.CategoryColumnNames.IndexOf("Bait"));
			// Nodes with a non-empty "Bait" category are the baits. BaitC, which has no edge, is
			// not among them.
			Assert.Equal(new[]{"BaitA", "BaitB"},
				info.NodeTable.GetStringColumn("Node").Where((n, i) => bait[i].Length > 0).OrderBy(n => n));
			// The network records the class B FDR of 0.05 that was passed in Calculated.
			Assert.Equal(new[]{0.05}, network.NumericRows[network.NumericRowNames.IndexOf("Class B: FDR")]);
		}
	}
}
