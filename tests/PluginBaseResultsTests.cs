/*
 * Checks the result views built on Windows Forms. The volcano plot and the profile plot are opened
 * in a form through MainWindowTests.Open and driven through their tables and tool strips, with
 * controls found by type or by a column name or tooltip. A standalone scatter plane is fed mouse
 * events in pixel coordinates to test rectangle selection, click selection and axis ranges.
 * RowNameInfo is checked for how it picks row names from annotation columns.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Table;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Num.Test;
using BaseLibS.Num.Test.Univariate.TwoSample;
using PerseusLibS.Data.Matrix;
using PerseusPluginLib.Utils;
using PluginBase.Profile;
using PluginBase.PunchcardChart;
using PluginBase.Scatter;
using PluginBase.Volcano;
using UtilsWf;
using Xunit;

namespace Tests{
	public class PluginBaseResultsTests{
		/// <summary>Rows 0 and 1 are clearly higher in A1..A3 than in B1..B3.</summary>
		private static MatrixData Matrix(){
			MatrixData m = new MatrixData();
			// Row 2 has the same three values in both groups and row 5 has a NaN in A2; row 4
			// carries an empty category entry.
			m.Values.Set(new double[,]{
				{9, 9.5, 10, 1, 1.2, 0.8}, {8, 8.2, 7.9, 2, 2.1, 1.9}, {1, 2, 3, 1, 2, 3}, {4, 5, 4, 5, 4, 5}, {0, 1, 0, 1, 0, 1},
				{3, double.NaN, 2, 2, 3, 2}
			});
			m.ColumnNames = new List<string>{"A1", "A2", "A3", "B1", "B2", "B3"};
			m.ColumnDescriptions = Enumerable.Repeat("", 6).ToList();
			m.AddStringColumn("Gene names", "", new[]{"g0", "g1", "g2", "g3", "g4", "g5"});
			m.AddCategoryColumn("Group", "", new[]{new[]{"x"}, new[]{"x", "y"}, new[]{"y"}, new[]{"y"}, new string[0], new[]{"y"}});
			return m;
		}

		/// <summary>
		/// Compares only red, green and blue, so alpha is ignored, and returns at the first
		/// matching pixel.
		/// </summary>
		private static bool HasColor(Bitmap b, Color2 c){
			for (int x = 0; x < b.Width; x++){
				for (int y = 0; y < b.Height; y++){
					Color p = b.GetPixel(x, y);
					if (p.R == c.R && p.G == c.G && p.B == c.B){
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Groups are columns 0-2 against 3-5. The p-values are turned into -log10 before they
		/// reach the result, and the S0 curve data uses the same test and settings.
		/// </summary>
		private static VolcanoPlotResult Volcano(MatrixData m){
			int[] a = {0, 1, 2};
			int[] b = {3, 4, 5};
			TwoSampleTest test = new TwoSampleTTest();
			VolcanoPlotAnalysis.TestRows(m, a, b, test, TestSide.Both, 0.1, out double[] p, out _, out double[] diffs);
			S0Data s0Data = VolcanoPlotAnalysis.GetS0Data(10, null, null, a, b, m, test, TestSide.Both, 0.1);
			return new VolcanoPlotResult(s0Data, m, p.Select(x => -System.Math.Log10(x)).ToArray(), diffs, 0.05, 0.1, 10, null, null, a, b,
				test, TestSide.Both, 4);
		}

		[Fact]
		public void VolcanoPlotShowsPointsCurveAndSelection(){
			VolcanoPlotResult result = Volcano(Matrix());
			List<Control> all = MainWindowTests.Open(result.CreateUiElement(s => { }, d => { }), out Form form);
			using (form){
				ScatterPlotView2 plot = all.OfType<ScatterPlotView2>().Single();
				Assert.Equal("Difference (group 1 - group 2)", plot.XLabel);
				// The point table is told apart from other tables by having 'Significant' as its
				// first column.
				TableView points = all.OfType<TableView>().Single(t => t.TableModel.GetColumnIndex("Significant") == 0);
				// Selecting a table row must carry over to the plot's selection.
				points.SetSelectedRows(new[]{1});
				Assert.Equal(new[]{1}, plot.Selection);
				ScatterPlotPlane plane = plot.mainView.scatterPlotWf.scatterPlotPlane;
				using (Bitmap bmp = new Bitmap(300, 300)){
					using (Graphics g = Graphics.FromImage(bmp)){
						// The plane is painted into a bitmap with no window, so its colors can be
						// read pixel by pixel.
						plane.OnPaint(new CGraphics(g), bmp.Width, bmp.Height);
					}
					Assert.True(HasColor(bmp, Color2.Red));
				}
				// Refresh at FDR 1 marks every tested row significant; the row without a p-value stays out.
				ToolStripItem[] items = all.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).ToArray();
				items.Single(i => i.ToolTipText == "FDR").Text = "1";
				items.Single(i => i.ToolTipText == "Refresh").PerformClick();
				// Row 2 has identical groups, a difference of 0 and p = 1, yet at FDR 1 it is
				// marked '+'.
				Assert.Equal("+", points.TableModel.GetEntry(2, 0));
			}
		}

		[Fact]
		public void ProfilePlotSharesThePunchcardWindow(){
			MatrixData m = Matrix();
			ProfilePlotResult result = new ProfilePlotResult(m, PunchcardPlotAnalysis.CalcBoxValues(m));
			List<Control> all = MainWindowTests.Open(result.CreateUiElement(s => { }, d => { }), out Form form);
			using (form){
				ProfilePlotView view = all.OfType<ProfilePlotView>().Single();
				Assert.Single(all.OfType<ProfileDefinitionView>());
				// The profiles table is the one with a 'Line color' column.
				TableView profiles = all.OfType<TableView>().Single(t => t.TableModel.GetColumnIndex("Line color") >= 0);
				profiles.SetSelectedRows(new[]{3});
				Assert.Equal(new[]{3}, view.Selection);
				// The distance to a reference profile of 4 in every column (row 3: 4, 5, 4, 5, 4, 5) goes into the profiles table.
				ProfilePlotControl control = all.OfType<ProfilePlotControl>().Single();
				for (int i = 0; i < m.ColumnCount; i++){
					control.SetReferenceProfileAt(i, 4);
				}
				all.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Distance to reference").PerformClick();
				// The differences from 4 are 0, 1, 0, 1, 0, 1, and their squares sum to 3.
				Assert.Equal(System.Math.Sqrt(3), (double) profiles.TableModel.GetEntry(3, profiles.TableModel.GetColumnIndex("Distance")), 6);
			}
		}

		[Fact]
		public void ScatterPlaneSelectsByRectangleAndClickAndKeepsAFixedRange(){
			ScatterPlotViewWf wf = new ScatterPlotViewWf();
			ScatterPlotPlane plane = wf.scatterPlotPlane;
			// The NaN x of the last point keeps it out of the range. x and y span 0 to 2, widened
			// by 5% of the width 2 on each side to -0.1 and 2.1.
			plane.XValues = new ScatterPlotValues(new[]{0, 1, 2, double.NaN});
			plane.YValues = new ScatterPlotValues(new[]{0, 1, 2, 1.0});
			wf.InitData();
			Assert.Equal(-0.1, wf.XMinSession(), 6);
			Assert.Equal(2.1, wf.YMaxSession(), 6);
			// 100 pixels over [-0.1, 2.1]: x = 1 lies at 50, y = 1 at 50 (the y-axis points up).
			plane.OnMouseIsDown(new BasicMouseEventArgs(40, 60, true, false, false, 100, 100));
			plane.OnMouseDragged(new BasicMouseEventArgs(100, 0, true, false, false, 100, 100));
			plane.OnMouseIsUp(new BasicMouseEventArgs(100, 0, true, false, false, 100, 100));
			Assert.Equal(new[]{1, 2}, plane.Selection);
			// A click near the first point with Ctrl adds it; one far from all points without Ctrl clears.
			plane.OnMouseIsDown(new BasicMouseEventArgs(6, 94, true, true, false, 100, 100));
			plane.OnMouseIsUp(new BasicMouseEventArgs(6, 94, true, true, false, 100, 100));
			Assert.Equal(new[]{0, 1, 2}, plane.Selection);
			// (90, 90) maps to about (1.88, 0.12), away from every point.
			plane.OnMouseIsDown(new BasicMouseEventArgs(90, 90, true, false, false, 100, 100));
			plane.OnMouseIsUp(new BasicMouseEventArgs(90, 90, true, false, false, 100, 100));
			Assert.Empty(plane.Selection);
			// A range set by setXAxis survives InitData instead of being recomputed.
			wf.setXAxis(-5, 5);
			wf.InitData();
			Assert.Equal(-5, wf.XMinSession());
			// One value of 1 gets a range of 0.5 to 1.5 around it, NaN is ignored, and no values
			// give 0 to 1.
			Assert.Equal(new[]{0.5, 1.5}, ScatterPlotViewWf.DataRange(wf.leftAxis, new ScatterPlotValues(new[]{1.0, double.NaN})));
			Assert.Equal(new[]{0.0, 1.0}, ScatterPlotViewWf.DataRange(wf.leftAxis, new ScatterPlotValues(new double[0])));
		}

		[Fact]
		public void RowNamesComeFromStringThenCategoryColumns(){
			MatrixData m = Matrix();
			// Index 1 lies past the one string column, so rows are named from the category column,
			// with several categories joined by ';' and '' for none.
			RowNameInfo info = new RowNameInfo(m){NameColumnIndex = 1};
			Assert.Equal(new[]{"x", "x;y", "y", "y", "", "y"}, info.GetRowNames());
			info.NameColumnIndex = 0;
			Assert.Equal("g5", info.GetRowNames()[5]);
			Assert.All(new RowNameInfo(new MatrixData{ColumnNames = new List<string>()}).GetRowNames(), s => Assert.Equal("", s));
		}
	}
}
