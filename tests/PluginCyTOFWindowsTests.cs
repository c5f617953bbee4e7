/*
 * Checks the manual gating window, the axis value transforms, density estimation and the colour
 * scale. Matrix() provides five events over CD3 and CD4: three near (1, 1), one far away at (8, 9)
 * and one with no x value. All() collects a control and all of its descendants, which the gating
 * test filters by type.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms;
using BaseLib.Forms.Base;
using BaseLibS.Drawing;
using PerseusLibS.Data.Matrix;
using PerseusPluginLib.Basic;
using PluginCyTOF.ManualGating;
using UtilsWf;
using Xunit;

namespace Tests{
	public class PluginCyTOFWindowsTests{
		private static MatrixData Matrix(){
			MatrixData m = new MatrixData();
			m.Values.Set(new double[,]{{1, 1}, {1.25, 1.25}, {1.125, 1}, {8, 9}, {double.NaN, 3}});
			m.ColumnNames = new List<string>{"CD3", "CD4"};
			m.ColumnDescriptions = new List<string>{"", ""};
			m.AddStringColumn("Event", "", new[]{"e0", "e1", "e2", "e3", "e4"});
			return m;
		}

		/// <summary>
		/// An iterative walk with a stack that includes the root itself. The order does not matter,
		/// since callers only filter by type.
		/// </summary>
		private static List<Control> All(Control root){
			List<Control> all = new List<Control>();
			Stack<Control> stack = new Stack<Control>(new[]{root});
			while (stack.Count > 0){
				Control x = stack.Pop();
				all.Add(x);
				foreach (Control child in x.Controls){
					stack.Push(child);
				}
			}
			return all;
		}

		[Fact]
		public void ManualGatingWindowPlotsTheEventsAndKeepsQuadrantGates(){
			ManualGatingResult result = new ManualGatingResult(Matrix(), new[]{0, 1});
			using (Form form = new Form{Size = new Size(1000, 700)}){
				ManualGatingControl control = Assert.IsType<ManualGatingControl>(result.CreateUiElement(s => { }, d => { }));
				control.Dock = DockStyle.Fill;
				form.Controls.Add(control);
				form.Show();
				Application.DoEvents();
				List<Control> all = All(form);
				ManualGatingView view = all.OfType<ManualGatingView>().Single();
				Assert.Equal(new[]{1, 1.25, 1.125, 8, double.NaN}, view.XValues.SingleValues);
				Assert.Equal(new[]{1, 1.25, 1, 9, 3}, view.YValues.SingleValues);
				// Selecting a rectangle around the three events near (1, 1) selects those rows.
				view.Select(0.5, 1.5, 0.5, 1.5, false, false);
				Assert.Equal(new[]{0, 1, 2}, view.Selection);
				// Each event is painted at its place; the one without an x value is not.
				ManualGatingViewWf plot = all.OfType<ManualGatingViewWf>().Single();
				ManualGatingPlane plane = plot.scatterPlotPlane;
				// Renders the plane at 400 × 300 and maps the model point (8, 9) into that same
				// size, so the pixel tested is where event e3 should be drawn.
				using (Bitmap b = Printing.Render(plane, 400, 300)){
					Assert.NotEqual(Color.White.ToArgb(), b.GetPixel(plane.ModelToViewX(8, 400), plane.ModelToViewY(9, 300)).ToArgb());
				}
				// A quadrant gate adds one polygon per quadrant, each named after its quadrant.
				ManualGatingDataView data = all.OfType<ManualGatingDataView>().Single();
				// NaN arrays and empty labels fill the arguments the quadrant calls take besides
				// the corner.
				double[] nan = {double.NaN, double.NaN, double.NaN, double.NaN};
				string[] labels = {"", "", "", ""};
				data.AddPolygonFirstQuad(data.GetFirstQuadX(2, 2), nan, nan, data.GetFirstQuadY(2, 2), nan, nan, labels);
				data.AddPolygonThirdQuad(data.GetThirdQuadX(2, 2), nan, nan, data.GetThirdQuadY(2, 2), nan, nan, labels);
				Assert.Equal(2, result.polygonTables.Count);
				Assert.Equal("Quad 3. Selection1", result.polygonSummaryTable.GetEntry(1, 0));
				// The second gate's x values are 2, 2 and the session's maximum x twice.
				Assert.Equal(new[]{2.0, 2, plot.XMaxSession(), plot.XMaxSession()},
					result.polygonTables[1].GetValuesInColumn(0));
				// Deleting a gate frees its name for the next one.
				result.DeletePolygon(0);
				data.AddPolygonFirstQuad(data.GetFirstQuadX(2, 2), nan, nan, data.GetFirstQuadY(2, 2), nan, nan, labels);
				// After gate 0 is removed, the new first-quadrant gate reuses "Selection1" and
				// lands in row 1, after the remaining third-quadrant gate.
				Assert.Equal("Quad 1. Selection1", result.polygonSummaryTable.GetEntry(1, 0));
			}
		}

		[Fact]
		public void AxisValuesRankWithoutNaNAndRevert(){
			// Ranks among the finite values: -1 → 0, 3 → 1, 5 → 2, with NaN kept as it is.
			ScatterPlotValues ranks = new ScatterPlotValues(new[]{5, double.NaN, -1, 3}).Rank();
			Assert.Equal(new[]{2, double.NaN, 0, 1}, ranks.SingleValues);
			// Reverting maps each rank r to 2 - r, the highest rank minus r.
			ranks.Revert();
			Assert.Equal(new[]{0, double.NaN, 2, 1}, ranks.SingleValues);
			// The log of -1 is undefined, so it becomes NaN, and the log of 1 is 0.
			Assert.Equal(new[]{double.NaN, 0}, new ScatterPlotValues(new[]{-1.0, 1}).Log().SingleValues);
			Assert.Equal(2, ScatterPlotValues.HyperlogValue(100 - 1 + 2), 9);
		}

		[Fact]
		public void DensityCountsNeighbouringCellsAndSkipsMissingValues(){
			double[] neighbors = AutomaticDensity.CalcDensity(Matrix(), 0, 1, 10, false, false, DensityEstimationType.Neighbors);
			// On a 10-cell grid the three events near (1, 1) count each other, giving 3 each. The
			// far event counts only itself, giving 1, and the event without x stays NaN.
			Assert.Equal(new[]{3.0, 3, 3, 1, double.NaN}, neighbors);
			// On a finer grid the first and third events are in neighbouring cells, the second apart.
			Assert.Equal(new[]{2.0, 1, 2, 1, double.NaN},
				AutomaticDensity.CalcDensity(Matrix(), 0, 1, 100, false, false, DensityEstimationType.Neighbors));
			// With the normalising flag set, each density is divided by the largest, 2, giving 1
			// and 0.5.
			Assert.Equal(new[]{1, 0.5, 1, 0.5, double.NaN},
				AutomaticDensity.CalcDensity(Matrix(), 0, 1, 100, true, false, DensityEstimationType.Neighbors));
			// The other estimation type gives 1 to every event that has both coordinates.
			Assert.Equal(new[]{1.0, 1, 1, 1, double.NaN},
				AutomaticDensity.CalcDensity(Matrix(), 0, 1, 100, false, false, DensityEstimationType.Deprecated));
		}

		[Fact]
		public void ColorScaleInterpolatesBetweenStopsOverItsRange(){
			ColorScale scale = new ColorScale();
			// Blue up to the fraction 0.5 and red from 0.50001, over the range 10 to 20. 14.9 lies
			// at the fraction 0.49 and 15.1 at 0.51, and 99, beyond the maximum, stays red.
			scale.InitColors(new[]{Color2.Blue, Color2.Blue, Color2.Red, Color2.Red}, new[]{0, 0.5, 0.50001, 1});
			scale.Min = 10;
			scale.Max = 20;
			Assert.Equal(Color2.Blue, scale.GetColor(14.9));
			Assert.Equal(Color2.Red, scale.GetColor(15.1));
			Assert.Equal(Color2.Red, scale.GetColor(99));
			scale.InitColors(new[]{Color2.FromArgb(0, 0, 0), Color2.FromArgb(200, 100, 0)}, new[]{0.0, 1});
			// Two stops from black to (200, 100, 0). 15 is halfway through the range, which gives
			// (100, 50, 0).
			Assert.Equal(Color2.FromArgb(100, 50, 0), scale.GetColor(15));
		}
	}
}
