/*
 * Checks two plugin steps through the workflow model. The Histo analysis is run and its window's
 * export button is clicked to get the bin matrix, and an empty column choice must give a message.
 * The FCS Parser upload runs an external script interpreter on the script and data under
 * tests/data/cytof. The messages field collects the errors of one test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using Xunit;

namespace Tests{
	public class PluginCyTOFTests{
		/// <summary>
		/// Resolved from the test binary's base directory, one level up.
		/// </summary>
		private static readonly string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "data", "cytof");
		private readonly List<string> messages = new List<string>();

		[Fact]
		public void HistoExportsTheBinsOfTheChosenColumns(){
			MatrixData m = new MatrixData();
			// Column A holds 0, 1, 1, 2 and column B holds 2, 2, 2, 0. Column C, constant 9, is
			// not selected.
			m.Values.Set(new double[,]{{0, 2, 9}, {1, 2, 9}, {1, 2, 9}, {2, 0, 9}});
			m.ColumnNames = new List<string>{"A", "B", "C"};
			m.ColumnDescriptions = new List<string>{"", "", ""};
			IAnalysis histo = PerseusConstants.CreateAnalysis("Histo", DataType.matrix);
			string err = null;
			Parameters param = m.GetAnalysisParameters(histo, ref err);
			param.GetParam<int[]>("Columns").Value = new[]{0, 1};
			PerseusWorkflowModel model = new PerseusWorkflowModel();
			model.AddData(m);
			model.AddAnalysis(m.Id, histo, param, DataType.Matrix);
			List<IAnalysisResult> results = new List<IAnalysisResult>();
			model.Run(messages.Add, () => { }, d => { }, s => { }, i => { }, (r, id, t) => results.Add(r), true);
			List<IMatrixData> exported = new List<IMatrixData>();
			using (Form form = new Form()){
				// The export callback captures the matrix that the button click below produces.
				Control c = (Control) results.Single().CreateUiElement(s => { }, d => exported.Add((IMatrixData) d));
				form.Controls.Add(c);
				form.Show();
				Application.DoEvents();
				MainWindowTests.ToolButton(c, "exportMatrixButton").PerformClick();
			}
			// 50 bins over [0, 2]: 0 in the first, 1 in bin 25, 2 (the maximum) in the last.
			IMatrixData bins = exported.Single();
			Assert.Equal(new[]{"A_0", "B_0"}, bins.ColumnNames.Take(2));
			Assert.Equal(50, bins.RowCount);
			int[] nonEmpty = Enumerable.Range(0, 50).Where(i => bins.Values[i, 0] + bins.Values[i, 1] > 0).ToArray();
			Assert.Equal(new[]{0, 25, 49}, nonEmpty);
			// The non-empty bins hold these (A, B) counts: bin 0 holds (1, 1), bin 25 holds (2, 0)
			// and bin 49 holds (1, 3).
			Assert.Equal(new[]{1.0, 1, 2, 0, 1, 3}, nonEmpty.SelectMany(i => new[]{bins.Values[i, 0], bins.Values[i, 1]}));
			// The same model and result list are reused. An empty column choice must only report a
			// message.
			param.GetParam<int[]>("Columns").Value = new int[0];
			model.AddAnalysis(m.Id, histo, param, DataType.Matrix);
			model.Run(messages.Add, () => { }, d => { }, s => { }, i => { }, (r, id, t) => results.Add(r), true);
			Assert.Equal(new[]{"Please specify some columns to be used for histogramming."}, messages);
		}

		/// <summary>Runs the FCS Parser through the workflow model on the script and the data file
		/// of tests/data/cytof, with the interpreter it finds unless exe is given.</summary>
		private List<MatrixData> RunFcsParser(string exe){
			IUpload upload = PerseusConstants.CreateUpload("FCS Parser", DataType.matrix);
			string err = null;
			Parameters param = upload.GetParameters(ref err);
			Parameter<string> interpreter = param.GetParam<string>("Executable");
			// The default executable ends with Rscript, and a null exe keeps that default.
			Assert.EndsWith("Rscript", interpreter.Value);
			interpreter.Value = exe ?? interpreter.Value;
			param.GetParam<string>("Script file").Value = Path.Combine(dataDir, "asinh.r");
			param.GetParam<string>("Data file").Value = Path.Combine(dataDir, "events.txt");
			PerseusWorkflowModel model = new PerseusWorkflowModel();
			model.AddUpload(DataType.Matrix, upload, param);
			List<MatrixData> added = new List<MatrixData>();
			model.Run(messages.Add, () => { }, d => added.Add((MatrixData) d), s => { }, i => { }, (r, id, t) => { }, true);
			return added;
		}

		[Fact]
		public void FcsParserReadsTheMatrixTheRScriptWrites(){
			MatrixData m = RunFcsParser(null).Single();
			Assert.Empty(messages);
			Assert.Equal("events", m.Name);
			Assert.Equal(new[]{"CD4", "CD8"}, m.ColumnNames);
			Assert.Equal(new[]{"a", "b"}, m.StringColumns[m.StringColumnNames.IndexOf("cell")]);
			// The expected values are asinh 2 and asinh 1, written as ln(x + sqrt(x² + 1)).
			Assert.Equal(Math.Log(2 + Math.Sqrt(5)), m.Values[0, 0], 6);
			Assert.Equal(Math.Log(1 + Math.Sqrt(2)), m.Values[1, 1], 6);
		}

		[Fact]
		public void FcsParserReportsAMissingInterpreter(){
			// A path inside a directory that does not exist, so the interpreter cannot start. No
			// data with rows may be added, and the single message must name the path.
			string exe = Path.Combine(Path.GetTempPath(), "noSuchDir", "Rscript");
			Assert.DoesNotContain(RunFcsParser(exe), d => d.RowCount > 0);
			Assert.Contains(exe, Assert.Single(messages));
		}
	}
}
