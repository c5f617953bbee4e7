/*
 * Runs plugins found by name through PerseusWorkflowModel on small matrices built in each test,
 * then checks the data the run adds and the messages it reports. Matrix and Strings build inputs;
 * Process and MultiProcess set parameters through a callback, add the data and the activity to a
 * new model, run it and return the first added data. The messages and added lists collect every
 * run's output; xUnit builds a new instance per test, so they start empty in each test but grow
 * across runs within one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLibS.Calc;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusLibS;
using PerseusLibS.Data;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using PluginBasic3;
using Xunit;

namespace Tests{
	public class PluginBasic3Tests{
		private readonly List<string> messages = new List<string>();
		private readonly List<IData2> added = new List<IData2>();

		/// <summary>
		/// Values are set before names, with one empty description per column; the name m is what
		/// Matching QC Filtering reports in its Matrix Name column.
		/// </summary>
		private static MatrixData Matrix(string[] names, double[,] values){
			MatrixData m = new MatrixData{Name = "m"};
			m.Values.Set(values);
			m.ColumnNames = names.ToList();
			m.ColumnDescriptions = names.Select(n => "").ToList();
			return m;
		}

		/// <summary>
		/// The numeric part has one row per value and no columns, so the matrix carries only the
		/// string column.
		/// </summary>
		private static MatrixData Strings(string name, params string[] values){
			MatrixData m = Matrix(new string[0], new double[values.Length, 0]);
			m.AddStringColumn(name, "", values);
			return m;
		}

		/// <summary>
		/// Errors go to messages and new data to added; the other callbacks are ignored.
		/// </summary>
		private void Run(PerseusWorkflowModel m){
			m.Run(messages.Add, () => { }, added.Add, s => { }, i => { }, (r, id, t) => { }, true);
		}

		/// <summary>The processing found by the loader, run through the workflow model on the matrix.</summary>
		private MatrixData Process(string name, MatrixData input, Action<Parameters> set){
			IMatrixProcessing p = (IMatrixProcessing) PerseusConstants.CreateProcessing(name, DataType.matrix);
			string err = null;
			Parameters param = p.GetParameters(input, ref err);
			set(param);
			PerseusWorkflowModel m = new PerseusWorkflowModel();
			m.AddData(input);
			m.AddProcessing(input, p, param, DataType.matrix);
			Run(m);
			// FirstOrDefault gives the earliest data added in this instance, so after an earlier
			// run it is that run's result, and null if nothing was added.
			return (MatrixData) added.FirstOrDefault();
		}

		private MatrixData MultiProcess(string name, MatrixData[] inputs, Action<Parameters> set) => MultiProcess(name, inputs, set, out _);

		private MatrixData MultiProcess(string name, MatrixData[] inputs, Action<Parameters> set, out PerseusWorkflowModel m){
			IMatrixMultiProcessing p = (IMatrixMultiProcessing) PerseusConstants.CreateMultiProcessing(name, DataType.matrix);
			string err = null;
			Parameters param = p.GetParameters(inputs, ref err);
			set(param);
			m = new PerseusWorkflowModel();
			foreach (MatrixData d in inputs){
				m.AddData(d);
			}
			// Every input is added as data before the multi-processing that reads them; a
			// supplementary result follows the main one in added, as the ladder test reads
			// added[1].
			m.AddMultiProcessing(inputs, p, param);
			Run(m);
			return (MatrixData) added.FirstOrDefault();
		}

		/// <summary>
		/// Writes under a fixed name in the temporary folder, overwriting any earlier file.
		/// </summary>
		private static string TempFile(string name, string text){
			string file = Path.Combine(Path.GetTempPath(), name);
			File.WriteAllText(file, text);
			return file;
		}

		[Fact]
		public void OrthologsMapIdsThroughTheTablesInConf(){
			MatrixData m = Strings("ENSP", "ENSP00000269305;ENSP00000275493", "ENSP00000344456", "", "unknown");
			MatrixData r = Process("Orthologs", m, p => {
				SingleChoiceParam baseOrg = (SingleChoiceParam) p.GetParam("Base organism");
				Assert.Equal(new[]{"D.melanogaster", "H.sapiens", "M.musculus"}, baseOrg.Values);
				// The base organism defaults to index 1, H.sapiens; targets 0 and 2 are
				// D.melanogaster and M.musculus.
				Assert.Equal(1, baseOrg.Value);
				p.GetParam<int[]>("Target organisms").Value = new[]{0, 2};
				p.GetParam<bool>("As category columns").Value = true;
				p.GetParam<bool>("As expression columns").Value = true;
			});
			Assert.Empty(messages);
			// Both groups' targets merge into one sorted cell; a row without orthologs stays empty.
			Assert.Equal(new[]{"ENSMUSP00000020329;ENSMUSP00000099914;ENSMUSP00000104298", "ENSMUSP00000054466", "", ""},
				r.StringColumns[r.StringColumnNames.IndexOf("M.musculus ENSP")]);
			Assert.Equal(new[]{"FBpp0083753", "FBpp0070830", "", ""}, r.StringColumns[r.StringColumnNames.IndexOf("D.melanogaster ENSP")]);
			// Row 1 found orthologs in both target organisms; the empty id finds none.
			Assert.Equal(new[]{"D.melanogaster", "M.musculus"}, r.GetCategoryColumnAt(0)[1]);
			Assert.Empty(r.GetCategoryColumnAt(0)[2]);
			// One expression column per target organism, holding 1 where the row has orthologs
			// there and 0 elsewhere, as M.musculus in column 1 shows.
			Assert.Equal(new[]{"D.melanogaster", "M.musculus"}, r.ColumnNames);
			Assert.Equal(new double[]{1, 1, 0, 0}, r.Values.GetColumn(1));
		}

		[Fact]
		public void MousePhenotypeAddsThePhenotypesOfTheGenes(){
			MatrixData r = Process("Mouse phenotype", Strings("ENSG", "ENSMUSG00000059552;ENSMUSG00000031163", "x"), p => { });
			Assert.Empty(messages);
			// The two genes together give three phenotype ids, sorted; the second category column
			// holds phenotype names, and row x gets none.
			Assert.Equal(new[]{"MP:0001577", "MP:0001923", "MP:0002020"}, r.GetCategoryColumnAt(0)[0]);
			Assert.Contains("anemia", r.GetCategoryColumnAt(1)[0]);
			Assert.Empty(r.GetCategoryColumnAt(0)[1]);
		}

		[Fact]
		public void CghAndAgilentStandInTheLoadSectionAndTheirFormsFillTheMatrix(){
			PerseusLib.Forms.PerseusMainForm main = new PerseusLib.Forms.PerseusMainForm(new PerseusWorkflowModel());
			main.Init2(new string[0]);
			IEnumerable<System.Windows.Forms.Control> ribbon = MainWindowTests.All(main);
			// Only the Load section is searched, comparing the first line of each button's
			// tooltip.
			Assert.Equal(new[]{"Affymetrix CGH", "Agilent"}, ribbon.OfType<PerseusLib.Forms.CommandSectionControl>().Where(s => s.Text == "Load")
				.SelectMany(s => s.Buttons).Select(b => b.ToolTipText.Split('\r')[0]).Where(n => n == "Affymetrix CGH" || n == "Agilent").OrderBy(n => n));
			main.Dispose();
			// cgh1 opens with a line starting #%, and its B row has no ratio.
			string cgh1 = TempFile("cgh1.txt", "#%chip=x\nProbeSet\tChromosome\tLog2Ratio\nA\t1\t0.5\nB\tX\t\n");
			string cgh2 = TempFile("cgh2.txt", "ProbeSet\tChromosome\tLog2Ratio\nA\t1\t-1\nB\tX\t2\n");
			MatrixData m = new MatrixData();
			new LoadCghForm(new[]{cgh1, cgh2}, m).FillMatrix();
			// Each ratio column is named after its file; the missing ratio becomes NaN, and
			// ProbeSet and Chromosome become text columns.
			Assert.Equal(new[]{"cgh1: Log2Ratio", "cgh2: Log2Ratio"}, m.ColumnNames);
			Assert.Equal(new[]{0.5, double.NaN}, m.Values.GetColumn(0));
			Assert.Equal(new[]{"ProbeSet", "Chromosome"}, m.StringColumnNames);
			// Two blocks, parameters then features, separated by a line holding *; each block
			// gives its types on a TYPE line and its field names on the next.
			string fe = TempFile("fe.txt", "TYPE\ttext\tfloat\nFEPARAMS\tProtocol\tScan\nDATA\tp\t3\n*\n" +
				"TYPE\tinteger\ttext\tfloat\nFEATURES\tFeatureNum\tProbeName\tgProcessedSignal\nDATA\t1\tP1\t120.5\nDATA\t2\tP2\t80\n");
			MatrixData a = new MatrixData();
			new LoadAgilentForm(new[]{fe}, a).FillMatrix();
			// Integer and float feature fields become numeric columns, the text field ProbeName a
			// string column.
			Assert.Equal(new[]{"FeatureNum", "gProcessedSignal"}, a.ColumnNames);
			Assert.Equal(new[]{120.5, 80}, a.Values.GetColumn(1));
			Assert.Equal(new[]{"P1", "P2"}, a.StringColumns[0]);
			// An Agilent file given as the second CGH file is expected to throw.
			Assert.Throws<Exception>(() => new LoadCghForm(new[]{cgh1, fe}, new MatrixData()).FillMatrix());
		}

		[Fact]
		public void AverageTmtSplitsEachTotalByReporterShares(){
			MatrixData m = Matrix(new[]{"T1", "T2", "R1", "R2"}, new double[,]{{200, 100, 30, 10}, {50, 10, 0, 0}});
			MatrixData r = Process("Perseus Ruler", m, p => {
				p.GetParam<int[]>("Intensity").Value = new[]{0, 1};
				p.GetParam<int[]>("Reporter Intensities n-plex").Value = new[]{2, 3};
			});
			Assert.Empty(messages);
			// Each total names its own outputs, appended in order.
			Assert.Equal(new[]{"Adj_T1_R1", "Adj_T1_R2", "Adj_T2_R1", "Adj_T2_R2"}, r.NumericColumnNames);
			double[] t1R1 = r.NumericColumns[r.NumericColumnNames.IndexOf("Adj_T1_R1")];
			// Row 0 for T1: R1 holds 30 of the reporters' 40, so 200 times 0.75 gives 150; for T2,
			// R2's 10 of 40 of 100 gives 25. Row 1's reporters are both 0, so the share and the
			// result are NaN.
			Assert.Equal(150, t1R1[0], 3);
			Assert.True(double.IsNaN(t1R1[1]));
			Assert.Equal(25, r.NumericColumns[r.NumericColumnNames.IndexOf("Adj_T2_R2")][0], 3);
			Process("Perseus Ruler", m, p => p.GetParam<int[]>("Reporter Intensities n-plex").Value = new int[0]);
			Assert.Equal(new[]{"Please select some columns."}, messages);
		}

		/// <summary>
		/// The atlas has gaps and an all-NaN last row; the reference matches it by Uniprot ids, one
		/// cell holding two, and marks its last row + as reversed.
		/// </summary>
		private static MatrixData[] LadderInputs(){
			MatrixData atlas = Matrix(new[]{"A1", "A2"},
				new[,]{{5, double.NaN}, {6, 7}, {double.NaN, 8}, {9, 10}, {double.NaN, double.NaN}});
			atlas.AddStringColumn("Uniprot", "", new[]{"P1", "P2", "P3", "P4", "P5"});
			MatrixData reference = Matrix(new[]{"R1", "R2"}, new double[,]{{10, 10}, {11, 12}, {12, 12}, {13, 15}, {20, 20}});
			reference.AddStringColumn("Uniprot ids", "", new[]{"P1", "P2", "P3", "P4;X", "P5"});
			reference.AddCategoryColumn("Reverse", "", new[]{new string[0], new string[0], new string[0], new string[0], new[]{"+"}});
			return new[]{atlas, reference};
		}

		[Fact]
		public void ConcentrationLadderRatesTheAtlasOnTheReferenceLadder(){
			MatrixData r = MultiProcess("Concentration ladder", LadderInputs(), p => {
				p.GetParam<int>("Number of quantiles").Value = 2;
				p.GetParam<int>("Number of steps per quantile").Value = 2;
				p.GetParam<double>("Min. valid percentage").Value = 100;
			});
			Assert.Empty(messages);
			// The reversed reference row is left out of the ladder, so the upper quantile is rows
			// P3 and P4.
			Assert.Equal(new[]{"qsum", "Correlation"}, r.NumericRowNames);
			// qsum adds the quantile values, q2's 0.5 and q1's 1, as the supplementary table
			// lists; both atlas columns get 1.5.
			Assert.Equal(new[]{1.5, 1.5}, r.NumericRows[0]);
			Assert.Equal(0.9905, r.NumericRows[1][0], 4);
			MatrixData suppl = (MatrixData) added[1];
			Assert.Equal(new[]{"qsum", "q2", "q1", "Correlation", "Lower edge"}, suppl.StringColumns[0]);
			Assert.Equal(new[]{1.5, 0.5, 1, 0.9905, 10.12}, suppl.Values.GetColumn(0).Select(v => Math.Round(v, 4)));
		}

		[Fact]
		public void MatchingQcFilteringTakesTheQcRowsOfTheMatchingColumns(){
			MatrixData baseM = Matrix(new[]{"A", "B", "C"}, new double[,]{{1, 2, 3}});
			MatrixData qc = Matrix(new[]{"C", "A", "D"}, new double[,]{{0, 0, 0}, {0, 0, 0}});
			qc.Name = "qc";
			qc.AddNumericRow("Other", "", new double[]{7, 7, 7});
			qc.AddNumericRow("qsum", "", new double[]{1, 2, 3});
			qc.AddNumericRow("Correlation", "", new[]{0.1, 0.2, 0.3});
			MatrixData r = MultiProcess("Matching QC Filtering", new[]{baseM, qc}, p => { }, out PerseusWorkflowModel model);
			Assert.Empty(messages);
			// A and C, found in both, come first in base order, then B from the base only, then D
			// from the QC matrix only.
			Assert.Equal(new[]{"A", "C", "B", "D"}, r.ColumnNames);
			// Values come from the QC column of the same name, so A takes qsum 2 and correlation
			// 0.2 from QC column 1; B, absent from QC, takes 0.
			Assert.Equal(new double[]{2, 1, 0, 3}, r.NumericRows[r.NumericRowNames.IndexOf("qsum")]);
			Assert.Equal(new[]{0.2, 0.1, 0, 0.3}, r.NumericRows[r.NumericRowNames.IndexOf("corr")]);
			Assert.Equal(new[]{"Keep"}, r.GetCategoryRowAt(r.CategoryRowNames.IndexOf("Filter Applied"))[0]);
			Assert.Equal(new[]{"Discard"}, r.GetCategoryRowAt(r.CategoryRowNames.IndexOf("Filter Applied"))[2]);
			Assert.Equal(new[]{"m"}, r.StringColumns[r.StringColumnNames.IndexOf("Matrix Name")]);
			// B, missing from the QC matrix, gets an empty entry, so its categories can be listed.
			Assert.Equal(new[]{"A", "C", "D"}, r.GetCategoryRowValuesAt(r.CategoryRowNames.IndexOf("Filter Columns")));
			// A keeps its base value 1, while D, which the base matrix lacks, is NaN.
			Assert.Equal(new[]{1, double.NaN}, new[]{r.Values[0, 0], r.Values[0, 3]});
			// Calculated again in a session read from its file, on a new instance of the activity.
			string path = Path.GetTempFileName();
			model.SaveSession(path, messages.Add);
			PerseusWorkflowModel read = PerseusWorkflowModel.ReadSession(path, messages.Add);
			// The single multi-processing node is selected and its results invalidated, so the run
			// calculates it again rather than reusing stored output.
			read.Select(read.nodes.OfType<ActivityNode>().Single(a => a.kind == ActivityKind.MultiProcessing), false);
			read.InvalidateResults(messages.Add, null);
			added.Clear();
			Run(read);
			Assert.Equal(r.ColumnNames, ((MatrixData) added.Single()).ColumnNames);
			File.Delete(path);
		}

		[Fact]
		public void FilterQualityTakesTheNumericRowAsQuality(){
			MatrixData m = Matrix(new[]{"A", "B"}, new double[,]{{1, 2}, {3, 4}});
			m.AddNumericRow("q", "", new[]{0.1, 0.5});
			MatrixData r = Process("Create quality by numerical annotation row", m, p => { });
			// Each column's quality is filled with that column's value in row q: 0.1 in column A,
			// 0.5 in B.
			Assert.Equal(new[]{0.1, 0.1}, r.Quality.GetColumn(0).Select(v => Math.Round(v, 4)));
			Assert.Equal(0.5, r.Quality[1, 1], 4);
			Assert.False(r.QualityBiggerIsBetter);
			// Cleared so only the second run's data could appear; that run's single expected
			// message also shows the first run reported none.
			added.Clear();
			Process("Create quality by numerical annotation row", Matrix(new[]{"A"}, new double[,]{{1}}), p => { });
			Assert.Equal(new[]{"Data contains no numerical columns"}, messages);
		}

		[Fact]
		public void SbmlUploadGivesOneRowPerReactionWithProteinAndChebiIds(){
			// One reaction with a reactant, a product and a modifying enzyme, one with only a
			// reactant; ChEBI ids come in two link forms, one with the colon encoded as %3A.
			string file = TempFile("model.xml", "<?xml version=\"1.0\"?>\n" +
				"<sbml xmlns=\"http://www.sbml.org/sbml/level2/version4\" xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\" level=\"2\" version=\"4\"><model id=\"m\">" +
				"<listOfSpecies><species id=\"s1\" name=\"glucose\"><annotation><rdf:RDF><rdf:Description><rdf:li rdf:resource=\"urn:miriam:obo.chebi:CHEBI%3A17234\"/></rdf:Description></rdf:RDF></annotation></species>" +
				"<species id=\"s2\" name=\"G6P\"><annotation><rdf:li rdf:resource=\"http://identifiers.org/chebi/CHEBI:4170\"/></annotation></species>" +
				"<species id=\"e\" name=\"hexokinase\"><annotation><rdf:li rdf:resource=\"http://identifiers.org/uniprot/P19367\"/></annotation></species></listOfSpecies>" +
				"<listOfReactions><reaction id=\"r1\"><listOfReactants><speciesReference species=\"s1\"/></listOfReactants><listOfProducts><speciesReference species=\"s2\"/></listOfProducts>" +
				"<listOfModifiers><modifierSpeciesReference species=\"e\"/></listOfModifiers></reaction>" +
				"<reaction id=\"r2\"><listOfReactants><speciesReference species=\"s1\"/></listOfReactants></reaction></listOfReactions></model></sbml>");
			IUpload u = PerseusConstants.CreateUpload("SBML to matrix", DataType.matrix);
			string err = null;
			Parameters param = u.GetParameters(ref err);
			// The second file stops after its first tag, yet the run is expected to report nothing
			// and add one matrix.
			param.GetParam<string[]>("SBML File").Value = new[]{file, TempFile("broken.xml", "<sbml")};
			PerseusWorkflowModel m = new PerseusWorkflowModel();
			m.AddUpload(DataType.matrix, u, param);
			Run(m);
			Assert.Empty(messages);
			MatrixData r = (MatrixData) added.Single();
			Assert.Equal(new[]{"Uniprot", "Protein names", "Educts chebi", "Educts", "Products chebi", "Products"}, r.StringColumnNames);
			// Every column holds exactly one value, so only r1, the reaction with a modifier,
			// becomes a row, and both ChEBI forms end as CHEBI:number.
			Assert.Equal(new[]{"P19367", "hexokinase", "CHEBI:17234", "glucose", "CHEBI:4170", "G6P"}, r.StringColumns.Select(c => c.Single()));
		}

		[Fact]
		public void SequenceWindowsBecomeWeightedPositionColumns(){
			MatrixData r = Process("Sequence window conversion", Strings("Sequence window", "ARNDCEQGHILKM", "______STY____"), p => { });
			Assert.Empty(messages);
			// 13 window positions times 21 symbols give 273 columns, named from position -6.
			Assert.Equal(273, r.ColumnCount);
			Assert.Equal("-6_A", r.ColumnNames[0]);
			Assert.Equal(0.7, r.Values[0, 0], 5);
			// Column 6*21+15 lies in the block of the seventh, middle position; the second row is
			// expected to weigh 1 there.
			Assert.Equal(1, r.Values[1, 6 * 21 + 15], 5);
			// The first window has one residue per position, so exactly 13 of its columns are
			// positive.
			Assert.Equal(13, Enumerable.Range(0, 273).Count(j => r.Values[0, j] > 0));
			// B is not an accepted letter, so the conversion reports it instead of adding data.
			Process("Sequence window conversion", Strings("Sequence window", "ARNDCEQGHILKB"), p => { });
			Assert.Equal(new[]{"Illegal character B"}, messages);
		}

		[Fact]
		public void SimulationResultsBecomeOneRowPerProteinAndStopAtARowOfNoKnownProtein(){
			MatrixData m = Matrix(new[]{"t1", "t2"}, new double[,]{{1, 2}, {3, 4}, {5, 6}});
			m.AddStringColumn("Name", "", new[]{"Ste5", "Fus3_p", "Fus3"});
			MatrixData r = Process("Simulation results to MQ output", m, p => { });
			Assert.Empty(messages);
			// Fus3_p and Fus3 fold into one row with summed values, 3+5 = 8 and 4+6 = 10, listed
			// before Ste5.
			Assert.Equal(new[]{"Fus3_p;Fus3", "Ste5"}, r.StringColumns[0]);
			Assert.Equal(new double[]{8, 10, 1, 2}, new[]{r.Values[0, 0], r.Values[0, 1], r.Values[1, 0], r.Values[1, 1]});
			// Xyz1 matches no known protein, so the run stops with a message naming that row.
			Process("Simulation results to MQ output", Strings("Name", "Fus3", "Xyz1"), p => { });
			Assert.Equal(new[]{"Cannot handle row Xyz1"}, messages);
		}

		[Fact]
		public void SmallMolMassesGivesTheLargeClustersLargestFirst(){
			// Eight m/z values 0.0002 apart from 100 and nine 0.0001 apart from 200, then 300, a
			// NaN and 100.0018; each Intensity equals its row index.
			double[] mz = Enumerable.Range(0, 8).Select(i => 100 + i * 0.0002)
				.Concat(Enumerable.Range(0, 9).Select(i => 200 + i * 0.0001)).Concat(new[]{300.0, double.NaN, 100.0018}).ToArray();
			MatrixData m = Matrix(new string[0], new double[mz.Length, 0]);
			m.AddNumericColumn("m/z", "", mz);
			m.AddNumericColumn("Intensity", "", mz.Select((v, i) => (double) i).ToArray());
			MatrixData r = Process("Small mol masses", m, p => p.GetParam<int>("Intensity values").Value = 1);
			Assert.Empty(messages);
			Assert.Equal(new[]{"Av", "Stddev", "Intensity", "Count"}, r.NumericColumnNames);
			// 100.0018 is 0.0004 from the first cluster's top and joins none; 300 stands alone.
			Assert.Equal(new double[]{9, 8}, r.NumericColumns[3]);
			// The 200 cluster averages to its midpoint 200.0004; its intensities, rows 8 to 16,
			// average 12, those of rows 0 to 7 average 3.5.
			Assert.Equal(200.0004, r.NumericColumns[0][0], 6);
			Assert.Equal(12, r.NumericColumns[2][0], 6);
			Assert.Equal(3.5, r.NumericColumns[2][1], 6);
		}

		[Fact]
		public void RelationsOfTheQcFiltersHoldOrFailPerRow(){
			string[] vars = {"x", "y"};
			// A relation with no variable fails to parse, giving null and an error.
			Relation r1 = Relation.CreateFromString(">0.5", vars, new string[0], out string err);
			Assert.Null(r1);
			Assert.NotNull(err);
			r1 = Relation.CreateFromString("x>0.5", vars, new string[0], out err);
			Relation r2 = Relation.CreateFromString("2*(y-1) <= x", vars, new string[0], out err);
			// True requires every relation to hold: for (0.6, 1.2), 2*(1.2-1) = 0.4 <= 0.6 holds,
			// but with y = 2, 2*(2-1) = 2 exceeds 0.6.
			Assert.True(QCUtils.IsValidRowNumFilter(new[]{0.6, 1.2}, new[]{r1, r2}, true));
			Assert.False(QCUtils.IsValidRowNumFilter(new[]{0.6, 2.0}, new[]{r1, r2}, true));
			// With false one holding relation is enough; a NaN x fails x > 0.5, leaving none.
			Assert.True(QCUtils.IsValidRowNumFilter(new[]{0.6, 2.0}, new[]{r1, r2}, false));
			Assert.False(QCUtils.IsValidRowNumFilter(new[]{double.NaN, 0}, new[]{r1}, false));
			// z is not among the variables, so parsing gives null.
			Assert.Null(Relation.CreateFromString("z>1", vars, new string[0], out err));
		}

		[Fact]
		public void SequenceCorrelationMarksTheResidueThatGoesWithHighValues(){
			// The middle residue is K in the rows of high values and E in the others.
			MatrixData m = Matrix(new[]{"A"}, new double[16, 1]);
			for (int i = 0; i < 16; i++){
				m.Values[i, 0] = i;
			}
			m.AddStringColumn("Sequence window", "", Enumerable.Range(0, 16).Select(i => i < 8 ? "GEG" : "GKG").ToArray());
			// The last row's cell holds two windows joined by a semicolon.
			m.StringColumns[0][15] = "GKG;GEG";
			IMatrixAnalysis a = (IMatrixAnalysis) PerseusConstants.CreateAnalysis("Sequence correlation", DataType.matrix);
			string err = null;
			Parameters param = a.GetParameters(m, ref err);
			param.GetParam<int[]>("Columns").Value = new[]{0};
			PerseusWorkflowModel model = new PerseusWorkflowModel();
			model.AddData(m);
			model.AddAnalysis(m.Id, a, param, DataType.matrix);
			List<IAnalysisResult> results = new List<IAnalysisResult>();
			model.Run(messages.Add, () => { }, added.Add, s => { }, i => { }, (r, id, t) => results.Add(r), true);
			Assert.Empty(messages);
			// Read by reflection from the result's private plotDatas field, indexed by letter and
			// position, position 1 being the middle residue.
			float[][,] profiles = (float[][,]) typeof(PluginBase.SeqLogo.SequenceLogoResult)
				.GetField("plotDatas", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(results.Single());
			int k = PluginBase.SeqLogo.SequenceLogo.aas.IndexOf('K');
			int e = PluginBase.SeqLogo.SequenceLogo.aas.IndexOf('E');
			// "A up" holds K at the middle position, "A down" E; the user's cell is left whole.
			Assert.Equal(new[]{true, false, false, true}, new[]{profiles[0][k, 1] > 0, profiles[0][e, 1] > 0, profiles[1][k, 1] > 0, profiles[1][e, 1] > 0});
			Assert.Equal("GKG;GEG", m.StringColumns[0][15]);
		}
	}
}
