using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Forms.Base;
using BaseLibS.Graph.Axis;
using BaseLibS.Graph.Base;
using PluginBase.Scatter;

namespace PluginCyTOF.ManualGating{
	/// <summary>
	/// The manual gating plot: the plane with an axis on each side. The bottom and left axes show
	/// the zoomed range and zoom by dragging along them (a double-click shows the whole range); the
	/// top and right axes show the whole range. The "session" range of an axis is the range shown.
	/// </summary>
	public class ManualGatingViewWf : UserControl{
		private readonly ManualGatingView view;
		public readonly ManualGatingAxisView bottomAxis;
		public readonly ManualGatingAxisView leftAxis;
		public readonly ManualGatingAxisView topAxis;
		public readonly ManualGatingAxisView rightAxis;
		public readonly ManualGatingPlane scatterPlotPlane;
		internal readonly TableLayoutModel tableLayoutView;
		internal readonly BasicControl tableLayoutControl;
		private const int axisSize = 50;

		public ManualGatingViewWf(ManualGatingView view){
			this.view = view;
			Dock = DockStyle.Fill;
			bottomAxis = new ManualGatingAxisView{Positioning = AxisPositioning.Bottom, GetMode = () => view.AxisModeX};
			topAxis = new ManualGatingAxisView{Positioning = AxisPositioning.Top, GetMode = () => view.AxisModeX, Configurable = ConfigurableType.No};
			leftAxis = new ManualGatingAxisView{Positioning = AxisPositioning.Left, Reverse = true, GetMode = () => view.AxisModeY};
			rightAxis = new ManualGatingAxisView{
				Positioning = AxisPositioning.Right, Reverse = true, GetMode = () => view.AxisModeY, Configurable = ConfigurableType.No
			};
			scatterPlotPlane = new ManualGatingPlane(view, this);
			tableLayoutView = new TableLayoutModel();
			tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.Absolute, axisSize));
			tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.Percent, 100));
			tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.Absolute, axisSize));
			tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.Absolute, axisSize));
			tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.Percent, 100));
			tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.Absolute, axisSize));
			tableLayoutView.Add(topAxis, 1, 0);
			tableLayoutView.Add(leftAxis, 0, 1);
			tableLayoutView.Add(scatterPlotPlane, 1, 1);
			tableLayoutView.Add(rightAxis, 2, 1);
			tableLayoutView.Add(bottomAxis, 1, 2);
			bottomAxis.OnZoomChange += (source, min, max) => SetXZoom(min, max);
			leftAxis.OnZoomChange += (source, min, max) => SetYZoom(min, max);
			tableLayoutControl = BasicControl.CreateControl(tableLayoutView);
			Controls.Add(tableLayoutControl);
		}

		/// <summary>The size of the plane in pixels.</summary>
		public int MainWidth => Math.Max(1, tableLayoutControl.Width - 2 * axisSize);
		public int MainHeight => Math.Max(1, tableLayoutControl.Height - 2 * axisSize);

		public double XMinSession() => bottomAxis.ZoomMin;
		public double XMaxSession() => bottomAxis.ZoomMax;
		public double YMinSession() => leftAxis.ZoomMin;
		public double YMaxSession() => leftAxis.ZoomMax;
		public double getXminSession() => XMinSession();
		public double getXmaxSession() => XMaxSession();
		public double getYminSession() => YMinSession();
		public double getYmaxSession() => YMaxSession();

		/// <summary>Shows [min, max] on the x-axis (clipped to the whole range) and repaints.</summary>
		public void SetXZoom(double min, double max){
			if (!double.IsNaN(bottomAxis.TotalMin)){
				min = Math.Max(min, bottomAxis.TotalMin);
				max = Math.Min(max, bottomAxis.TotalMax);
			}
			if (!(max > min)){
				return;
			}
			bottomAxis.ZoomMin = scatterPlotPlane.ZoomXMin = min;
			bottomAxis.ZoomMax = scatterPlotPlane.ZoomXMax = max;
			scatterPlotPlane.XTics = bottomAxis.GetTics(MainWidth);
			tableLayoutControl.Invalidate();
		}

		public void SetYZoom(double min, double max){
			if (!double.IsNaN(leftAxis.TotalMin)){
				min = Math.Max(min, leftAxis.TotalMin);
				max = Math.Min(max, leftAxis.TotalMax);
			}
			if (!(max > min)){
				return;
			}
			leftAxis.ZoomMin = scatterPlotPlane.ZoomYMin = min;
			leftAxis.ZoomMax = scatterPlotPlane.ZoomYMax = max;
			scatterPlotPlane.YTics = leftAxis.GetTics(MainHeight);
			tableLayoutControl.Invalidate();
		}

		/// <summary>Makes [min, max] the whole and the shown range of the x-axis.</summary>
		public void ConfigureXAxisfromSession(double min, double max){
			if (!(max > min)){
				return;
			}
			topAxis.TotalMin = topAxis.ZoomMin = bottomAxis.TotalMin = scatterPlotPlane.TotalXMin = min;
			topAxis.TotalMax = topAxis.ZoomMax = bottomAxis.TotalMax = scatterPlotPlane.TotalXMax = max;
			SetXZoom(min, max);
		}

		public void ConfigureYAxisfromSession(double min, double max){
			if (!(max > min)){
				return;
			}
			rightAxis.TotalMin = rightAxis.ZoomMin = leftAxis.TotalMin = scatterPlotPlane.TotalYMin = min;
			rightAxis.TotalMax = rightAxis.ZoomMax = leftAxis.TotalMax = scatterPlotPlane.TotalYMax = max;
			SetYZoom(min, max);
		}

		/// <summary>Asks for the range of the x-axis (titled label) and makes it the axis range.</summary>
		public void ConfigureXAxisLinear(string label){
			Transform form = new Transform(label, XMinSession(), XMaxSession());
			if (form.ShowDialog() == DialogResult.OK){
				ConfigureXAxisfromSession(form.MinValue, form.MaxValue);
			}
		}

		public void ConfigureYAxisLinear(string label){
			Transform form = new Transform(label, YMinSession(), YMaxSession());
			if (form.ShowDialog() == DialogResult.OK){
				ConfigureYAxisfromSession(form.MinValue, form.MaxValue);
			}
		}

		/// <summary>
		/// The values of a transformed axis mode are plotted as transformed; its axis labels show
		/// the original values (ManualGatingAxisView). These fit both axes again to the whole range
		/// of the plotted values.
		/// </summary>
		public void ConfigureXAxisLogarithmic() => view.InitScatterPlotData();
		public void ConfigureXAxisArcSinh() => view.InitScatterPlotData();
		public void ConfigureXAxisHyperLog() => view.InitScatterPlotData();
		public void ConfigureXAxisBiex() => view.InitScatterPlotData();
		public void ConfigureYAxisLogarithmic() => view.InitScatterPlotData();
		public void ConfigureYAxisArcSinh() => view.InitScatterPlotData();
		public void ConfigureYAxisHyperLog() => view.InitScatterPlotData();
		public void ConfigureYAxisBiex() => view.InitScatterPlotData();

		/// <summary>A menu at the given screen point to edit the ranges of the axes.</summary>
		public void Configure(int x, int y){
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add("X axis range...", null, (sender, e) => ConfigureXAxisLinear(view.XLabel));
			menu.Items.Add("Y axis range...", null, (sender, e) => ConfigureYAxisLinear(view.YLabel));
			menu.Show(new Point(x, y));
		}

		/// <summary>Halves the shown ranges around their centres.</summary>
		public void ZoomIn(){
			Zoom(0.5, 0.5);
		}

		/// <summary>Doubles the shown ranges around their centres, up to the whole ranges.</summary>
		public void ZoomOut(){
			Zoom(2, 2);
		}

		public void ZoomOutHorizontally(){
			Zoom(2, 1);
		}

		public void ZoomOutVertically(){
			Zoom(1, 2);
		}

		private void Zoom(double fx, double fy){
			double cx = (XMinSession() + XMaxSession()) / 2;
			double hx = (XMaxSession() - XMinSession()) / 2 * fx;
			double cy = (YMinSession() + YMaxSession()) / 2;
			double hy = (YMaxSession() - YMinSession()) / 2 * fy;
			SetXZoom(cx - hx, cx + hx);
			SetYZoom(cy - hy, cy + hy);
		}

		public void FullRanges(){
			SetXZoom(bottomAxis.TotalMin, bottomAxis.TotalMax);
			SetYZoom(leftAxis.TotalMin, leftAxis.TotalMax);
		}
	}
}
