/*
 * Tests the parameter panel and the scrollable-control printing through real WinForms controls.
 * Each parameter test builds parameter objects, lets ParameterPanel.Init create a control for each
 * one, and sets those controls as a user would. It then calls SetParameters and checks which
 * values reached the parameter objects. The last test paints a small model into a PNG file and
 * checks single pixels of the image.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Base;
using BaseLib.Param;
using BaseLibS.Drawing;
using BaseLibS.Graph.Scroll;
using BaseLibS.Param;
using Xunit;

namespace Tests{
	public class BaseLibTests{
		/// <summary>
		/// Single throws unless exactly one control in the whole tree has the name. If the named
		/// control is not a T, it must hold exactly one direct child of type T, so a named
		/// container around the real editor still works.
		/// </summary>
		private static T Find<T>(Control parent, string name) where T : Control{
			Control c = parent.Controls.Find(name, true).Single();
			return c as T ?? c.Controls.OfType<T>().Single();
		}

		[Fact]
		public void ParameterPanelWritesEveryControlKindBack(){
			StringParam s = new StringParam("s");
			IntParam i = new IntParam("i");
			DoubleParam d = new DoubleParam("d");
			BoolParam b = new BoolParam("b");
			SingleChoiceParam sc = new SingleChoiceParam("sc"){Values = new[]{"x", "y"}};
			MultiChoiceParam mc = new MultiChoiceParam("mc"){Values = new[]{"x", "y", "z"}};
			FileParam f = new FileParam("f");
			MultiFileParam mf = new MultiFileParam("mf");
			ParameterPanel panel = new ParameterPanel();
			panel.Init(new Parameters(s, i, d, b, sc, mc, f, mf));
			Find<TextBox>(panel, "s").Text = "text";
			Find<TextBox>(panel, "i").Text = "-7";
			Find<TextBox>(panel, "d").Text = "2.5";
			Find<CheckBox>(panel, "b").Checked = true;
			Find<ComboBox>(panel, "sc").SelectedIndex = 1;
			CheckedListBox list = Find<CheckedListBox>(panel, "mc");
			// The items are checked as 2 then 0, yet the test expects {0, 2}, so the value lists
			// the chosen indices in item order, not click order.
			list.SetItemChecked(2, true);
			list.SetItemChecked(0, true);
			Find<TextBox>(panel, "f").Text = "a.txt";
			Find<ListBox>(panel, "mf").Items.AddRange(new object[]{"1.txt", "2.txt"});
			// A null result means no error was found.
			Assert.Null(panel.SetParameters());
			Assert.Equal("text", s.Value);
			Assert.Equal(-7, i.Value);
			Assert.Equal(2.5, d.Value);
			Assert.True(b.Value);
			Assert.Equal(1, sc.Value);
			Assert.Equal(new[]{0, 2}, mc.Value);
			Assert.Equal("a.txt", f.Value);
			Assert.Equal(new[]{"1.txt", "2.txt"}, mf.Value);
		}

		[Fact]
		public void BadNumberIsReportedAndNothingIsWritten(){
			StringParam s = new StringParam("s", "old");
			DoubleParam d = new DoubleParam("threshold", 1);
			ParameterPanel panel = new ParameterPanel();
			panel.Init(new Parameters(s, d));
			Find<TextBox>(panel, "s").Text = "new";
			// "1,5x" does not parse as a number. The test expects the error text to name the
			// parameter and neither parameter to change. That includes s, whose text was edited
			// before the bad field, so nothing is written when any field fails.
			Find<TextBox>(panel, "threshold").Text = "1,5x";
			string err = panel.SetParameters();
			Assert.Contains("threshold", err);
			Assert.Equal(1, d.Value);
			Assert.Equal("old", s.Value);
		}

		[Fact]
		public void ChosenSubParametersAreWrittenBack(){
			IntParam a0 = new IntParam("a0", 1);
			IntParam a1 = new IntParam("a1", 1);
			SingleChoiceWithSubParams choice = new SingleChoiceWithSubParams("choice"){
				Values = new[]{"first", "second"}, SubParams = new[]{new Parameters(a0), new Parameters(a1)}
			};
			BoolParam inner = new BoolParam("inner");
			BoolWithSubParams flag = new BoolWithSubParams("flag"){SubParamsTrue = new Parameters(inner)};
			ParameterPanel panel = new ParameterPanel();
			panel.Init(new Parameters(choice, flag));
			Find<TextBox>(panel, "a0").Text = "5";
			Find<TextBox>(panel, "a1").Text = "9";
			// Both sub-parameter boxes were edited, but the second choice is selected, so only a1
			// is expected to change and a0 keeps its 1.
			Find<ComboBox>(panel, "choice").SelectedIndex = 1;
			Find<CheckBox>(panel, "flag").Checked = true;
			Find<CheckBox>(panel, "inner").Checked = true;
			Assert.Null(panel.SetParameters());
			Assert.Equal(1, choice.Value);
			Assert.Equal(9, a1.Value);
			Assert.Equal(1, a0.Value);
			Assert.True(flag.Value);
			Assert.True(inner.Value);
		}

		/// <summary>
		/// The model draws a 20 by 20 red square at content position (10, 10) on a 400 by 300
		/// canvas, shifted by the visible offset passed to the paint callback.
		/// </summary>
		private class SquareModel : ISimpleScrollableControlModel{
			public void Register(ISimpleScrollableControl control){
				control.TotalWidth = () => 400;
				control.TotalHeight = () => 300;
				control.OnPaintMainView = (g, x, y, width, height, isOverview) =>
					g.FillRectangle(Brushes2.Red, 10 - x, 10 - y, 20, 20);
			}

			public void ProcessCmdKey(Keys2 keyData, int keyboardId){
			}

			public void InvalidateBackgroundImages(){
			}

			public void OnSizeChanged(){
			}
		}

		[Fact]
		public void ScrollableControlIsRenderedIntoAnImageFile(){
			SimpleScrollableControl control = FormUtil.CreateSimpleScrollableControl();
			control.Parent.Size = new Size(100, 100);
			control.Client = new SquareModel();
			// With VisibleX at 50, the square would lie left of a scrolled view. The asserts
			// expect red at (15, 15), so the image is drawn from the content's origin, and at the
			// requested 60 by 40 size rather than the 100 by 100 parent.
			control.VisibleX = 50;
			string file = Path.Combine(Path.GetTempPath(), "baselib-render-test.png");
			Printing.RenderToFile(control, file, 60, 40);
			using (Bitmap b = new Bitmap(file)){
				Assert.Equal(new Size(60, 40), b.Size);
				Assert.Equal(Color.Red.ToArgb(), b.GetPixel(15, 15).ToArgb());
				Assert.Equal(Color.White.ToArgb(), b.GetPixel(45, 35).ToArgb());
			}
			File.Delete(file);
		}
	}
}
