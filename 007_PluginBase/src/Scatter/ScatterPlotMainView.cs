using System;
using System.Windows.Forms;

namespace PluginBase.Scatter{
	/// <summary>
	/// The plot of a ScatterPlotView2: the plane with its axes (scatterPlotWf), the axis titles and
	/// the selection made in it with the mouse.
	/// </summary>
	public class ScatterPlotView : UserControl{
		public readonly ScatterPlotViewWf scatterPlotWf;

		/// <summary>Raised when the user changed the selection in the plane.</summary>
		public event EventHandler SelectionChanged;

		public ScatterPlotView(){
			scatterPlotWf = new ScatterPlotViewWf{Dock = DockStyle.Fill};
			scatterPlotWf.scatterPlotPlane.SelectionChanged += (sender, args) => SelectionChanged?.Invoke(this, args);
			Controls.Add(scatterPlotWf);
		}

		public string XLabel{
			get => scatterPlotWf.bottomAxis.Text;
			set{
				scatterPlotWf.bottomAxis.Text = value;
				scatterPlotWf.Invalidate(true);
			}
		}

		public string YLabel{
			get => scatterPlotWf.leftAxis.Text;
			set{
				scatterPlotWf.leftAxis.Text = value;
				scatterPlotWf.Invalidate(true);
			}
		}
	}
}
