/*
 * Checks the chart windows of the plugin library by opening the Windows Forms controls that their
 * results build. The punchcard tests run the analysis through the workflow model, then open its UI
 * with MainWindowTests.Open and drive row selection, painting, a header drag and PDF export. The
 * histogram and sequence-logo tests build their results directly. Matrix() is the shared input:
 * numeric columns A, B and C, a string ID column and a category column whose cells can hold more
 * than one value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Param;
using PerseusApi.Generic;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using PluginBase.Histo;
using PluginBase.PunchcardChart;
using PluginBase.SeqLogo;
using Xunit;

namespace Tests{
	public class PluginBaseWindowsTests{
		/// <summary>
		/// Four rows by three columns. Row 1 has NaN in column B, and row 2 belongs to both groups
		/// x and y, so the charts meet a missing value and a multi-valued category cell.
		/// </summary>
		private static MatrixData Matrix(){
			MatrixData m = new MatrixData();
			m.Values.Set(new double[,]{{1, 2, 3}, {4, double.NaN, 2}, {0, 5, 1}, {2, 2, 2}});
			m.ColumnNames = new List<string>{"A", "B", "C"};
			m.ColumnDescriptions = new List<string>{"", "", ""};
			m.AddStringColumn("Majority protein IDs", "", new[]{"p0", "p1", "p2", "p3"});
			m.AddCategoryColumn("Group", "", new[]{new[]{"x"}, new[]{"y"}, new[]{"x", "y"}, new[]{"y"}});
			return m;
		}

		/// <summary>
		/// Runs the analysis with its default parameters, with the no-op callbacks ignoring
		/// everything except messages and results. It asserts that no message was reported and that
		/// exactly one result came back, of type PunchcardResult.
		/// </summary>
		private static PunchcardResult RunPunchcard(){
			MatrixData m = Matrix();
			IAnalysis analysis = PerseusConstants.CreateAnalysis("Punchcard Chart", DataType.Matrix);
			string err = null;
			Parameters param = m.GetAnalysisParameters(analysis, ref err);
			PerseusWorkflowModel model = new PerseusWorkflowModel();
			model.AddData(m);
			model.AddAnalysis(m.Id, analysis, param, DataType.Matrix);
			List<IAnalysisResult> results = new List<IAnalysisResult>();
			List<string> messages = new List<string>();
			model.Run(messages.Add, () => { }, d => { }, s => { }, i => { }, (r, id, t) => results.Add(r), true);
			Assert.Empty(messages);
			return Assert.IsType<PunchcardResult>(Assert.Single(results));
		}

		[Fact]
		public void PunchcardChartRunsThroughTheWorkflowAndShowsItsWindow(){
			PunchcardResult result = RunPunchcard();
			Assert.Equal("Punchcard Chart", result.Heading);
			List<Control> all = MainWindowTests.Open(result.CreateUiElement(s => { }, d => { }), out Form form);
			using (form){
				PunchcardView view = all.OfType<PunchcardView>().Single();
				Assert.Single(all.OfType<PunchcardDefinitionView>());
				// Selecting a row in the rows table highlights it in the profiles.
				all.OfType<TableView>().First(t => t.RowCount == 4 && t.TableModel.GetColumnIndex("Line color") >= 0)
					.SetSelectedRows(new[]{2});
				// Selecting row 2 in the table must reach the chart's own Selection.
				Assert.Equal(new[]{2}, view.Selection);
				// The bitmap is sized to the data area without the row and column headers, so
				// PaintMainView draws from origin 0, 0.
				using (Bitmap b = new Bitmap(view.Width - view.RowHeaderWidth, view.Height - view.ColumnHeaderHeight)){
					using (Graphics g = Graphics.FromImage(b)){
						view.PaintMainView(new CGraphics(g), 0, 0, b.Width, b.Height);
					}
					// Scans every pixel for pure red (255, 0, 0), the colour the test expects the
					// highlighted profile to be drawn in.
					Assert.Contains(Enumerable.Range(0, b.Width).SelectMany(x => Enumerable.Range(0, b.Height).Select(y => b.GetPixel(x, y))),
						p => p.R == 255 && p.G == 0 && p.B == 0);
				}
				// A drag across the whole column header keeps every column.
				ScrollableControlColumnViewAux header = new ScrollableControlColumnViewAux(view);
				// Presses at x 0, then drags and releases at x 400. The expected range (0, 3)
				// covers all three columns A, B and C.
				header.OnMouseIsDown(new BasicMouseEventArgs(0, 5, true, false, false, 300, 20));
				header.OnMouseDragged(new BasicMouseEventArgs(400, 5, true, false, false, 300, 20));
				header.OnMouseIsUp(new BasicMouseEventArgs(400, 5, true, false, false, 300, 20));
				Assert.Equal((0, 3), (view.StartCol, view.EndColExclusive));
			}
		}

		[Fact]
		public void BoxValuesAreWhiskersQuartilesAndMedianOfTheFiniteValues(){
			// NaN and +infinity are dropped, which leaves 1, 2, 3, 4 and 100. The expected upper
			// whisker is 4, not 100, so 100 falls beyond the whisker, while the quartiles are 2
			// and 4 and the median is 3.
			Assert.Equal(new[]{1f, 2, 3, 4, 4}, PunchcardPlotAnalysis.CalcBoxValues(new[]{100, 1, float.NaN, 2, 3, 4, float.PositiveInfinity}));
			// A single finite value is not enough for a box, and every entry comes back NaN.
			Assert.All(PunchcardPlotAnalysis.CalcBoxValues(new[]{1f, float.NaN}), v => Assert.True(float.IsNaN(v)));
			// The matrix overload gives one box array per numeric column.
			float[][] box = PunchcardPlotAnalysis.CalcBoxValues(Matrix());
			Assert.Equal(3, box.Length);
			// Column B: 2, NaN, 5, 2.
			Assert.Equal(new[]{2f, 2, 2, 3.5f, 5}, box[1]);
		}

		[Fact]
		public void ReferenceProfileExportsToAnExistingFile(){
			List<Control> all = MainWindowTests.Open(RunPunchcard().CreateUiElement(s => { }, d => { }), out Form form);
			using (form){
				// The file is written first so that the export has to overwrite an existing file.
				// The check then looks only at the PDF header and trailer.
				string file = Path.Combine(Path.GetTempPath(), "punchcardReference.pdf");
				File.WriteAllText(file, "old");
				all.OfType<PunchcardDefinitionView>().Single().ExportPdf(file);
				Assert.StartsWith("%PDF-1.4", File.ReadAllText(file));
				Assert.EndsWith("%%EOF\n", File.ReadAllText(file));
			}
		}

		[Fact]
		public void HistogramBinsTakeTheMaximumIntoTheLastBinAndSkipTheRest(){
			// Range 0 to 1 with two bins. 0 counts in the first bin, and 0.5 and the maximum 1
			// count in the second. NaN, 2 and -1 fall outside and are skipped, which gives {1, 2}.
			Assert.Equal(new[]{1, 2}, HistogramPanel.Count(new[]{0, 0.5, 1, double.NaN, 2, -1}, Enumerable.Range(0, 6), 0, 1, 2));
			// Histograms columns 0 and 2, A and C.
			HistogramResult result = new HistogramResult(Matrix(), new[]{0, 2}, "Histogram");
			List<Control> all = MainWindowTests.Open(result.CreateUiElement(s => { }, d => { }), out Form form);
			using (form){
				Assert.Single(all.OfType<HistogramControl>());
				// A separate panel, initialised straight from the result rather than taken from
				// the open form, so its bin count can be set.
				HistogramPanel panel = new HistogramPanel();
				panel.Init(result);
				// Column A holds 1, 4, 0, 2 over [0, 4]: one value per quarter, 4 in the last bin.
				panel.nbins = 4;
				// Recomputes the range from the data after nbins changes and before GetFillings
				// reads the bins.
				panel.ResetMinMax();
				int[,] f = panel.GetFillings(0);
				Assert.Equal(new[]{1, 1, 1, 1}, Enumerable.Range(0, 4).Select(i => f[0, i]));
				// Over [0, 4] with four bins, each bin is 1 wide, so the first bin's x value is
				// its centre, 0.5.
				Assert.Equal(0.5, panel.GetXValue(0));
			}
		}

		[Fact]
		public void SequenceLogoWindowShowsOneLogoPerProfile(){
			// Three profiles of 21 rows by 5 positions. Profile p puts 0.8 at row (p + pos) % 20,
			// so each profile has a different letter at each position and row 20 stays zero.
			float[][,] profiles = new float[3][,];
			for (int p = 0; p < profiles.Length; p++){
				profiles[p] = new float[21, 5];
				for (int pos = 0; pos < 5; pos++){
					profiles[p][(p + pos) % 20, pos] = 0.8f;
				}
			}
			SequenceLogoResult result = new SequenceLogoResult(new[]{"a", "b", "c"}, profiles, null, null, null, Matrix(), "Logo");
			List<Control> all = MainWindowTests.Open(result.CreateUiElement(s => { }, d => { }), out Form form);
			using (form){
				List<SiteClusterPanel> logos = all.OfType<SiteClusterPanel>().ToList();
				Assert.Equal(3, logos.Count);
				Assert.All(logos, l => Assert.True(l.Visible && l.Width > 0));
				// The logo alphabet holds 20 letters, while each profile has 21 rows.
				Assert.Equal(20, SequenceLogo.aas.Length);
			}
		}
	}
}
