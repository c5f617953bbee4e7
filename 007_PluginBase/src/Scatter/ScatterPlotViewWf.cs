using System;
using System.Collections.Generic;
using BaseLib.Forms.Base;
using BaseLibS.Drawing;
using BaseLibS.Graph.Axis;
using BaseLibS.Graph.Base;
using UtilsWf;

namespace PluginBase.Scatter{
	/// <summary>
	/// The scatter plane with its left and bottom axes. Dragging along an axis zooms it and a
	/// double-click on it shows its whole range again. The "session" range of an axis is the range
	/// shown; one fixed with setXAxis/setYAxis is kept when the data are set again.
	/// </summary>
	public class ScatterPlotViewWf : BasicControl{
		public readonly ScatterPlotAxisView bottomAxis;
		public readonly ScatterPlotAxisView leftAxis;
		public readonly ScatterPlotPlane scatterPlotPlane;
		internal readonly TableLayoutModel tableLayoutView;
		private double[] xSession;
		private double[] ySession;

		public ScatterPlotViewWf(){
			bottomAxis = new ScatterPlotAxisView{Positioning = AxisPositioning.Bottom};
			leftAxis = new ScatterPlotAxisView{Positioning = AxisPositioning.Left, Reverse = true};
			scatterPlotPlane = new ScatterPlotPlane(bottomAxis, leftAxis);
			tableLayoutView = new TableLayoutModel();
			tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.Absolute, 60));
			tableLayoutView.ColumnStyles.Add(new BasicColumnStyle(BasicSizeType.Percent, 100));
			tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.Percent, 100));
			tableLayoutView.RowStyles.Add(new BasicRowStyle(BasicSizeType.Absolute, 40));
			tableLayoutView.Add(leftAxis, 0, 0);
			tableLayoutView.Add(scatterPlotPlane, 1, 0);
			tableLayoutView.Add(bottomAxis, 1, 1);
			tableLayoutView.Add(new BasicControlModel(), 0, 1);
			bottomAxis.OnZoomChange += (source, min, max) => Invalidate(true);
			leftAxis.OnZoomChange += (source, min, max) => Invalidate(true);
			Activate(tableLayoutView);
		}

		public double XMinSession() => bottomAxis.ZoomMin;
		public double XMaxSession() => bottomAxis.ZoomMax;
		public double YMinSession() => leftAxis.ZoomMin;
		public double YMaxSession() => leftAxis.ZoomMax;

		/// <summary>Makes [min, max] the whole range of the x-axis, the range a double-click returns to.</summary>
		public void ConfigureXAxisfromSession(double min, double max){
			bottomAxis.TotalMin = min;
			bottomAxis.TotalMax = max;
		}

		public void ConfigureYAxisfromSession(double min, double max){
			leftAxis.TotalMin = min;
			leftAxis.TotalMax = max;
		}

		/// <summary>Shows [min, max] on the x-axis.</summary>
		public void UpdateXAxis(double min, double max){
			bottomAxis.ZoomMin = min;
			bottomAxis.ZoomMax = max;
			Invalidate(true);
		}

		public void UpdateYAxis(double min, double max){
			leftAxis.ZoomMin = min;
			leftAxis.ZoomMax = max;
			Invalidate(true);
		}

		/// <summary>Fixes the x range to [min, max]: InitData keeps it instead of fitting the data.</summary>
		public void setXAxis(double min, double max){
			xSession = new[]{min, max};
		}

		public void setYAxis(double min, double max){
			ySession = new[]{min, max};
		}

		/// <summary>
		/// Sets both axes to the fixed ranges or, where none is fixed, to the range of the plotted
		/// values with 5% room at each side.
		/// </summary>
		public void InitData(){
			InitAxis(bottomAxis, xSession, scatterPlotPlane.XValues);
			InitAxis(leftAxis, ySession, scatterPlotPlane.YValues);
			scatterPlotPlane.InvalidateData();
			Invalidate(true);
		}

		private static void InitAxis(ScatterPlotAxisView axis, IList<double> session, ScatterPlotValues values){
			double[] range = session != null ? new[]{session[0], session[1]} : DataRange(axis, values);
			axis.TotalMin = axis.ZoomMin = range[0];
			axis.TotalMax = axis.ZoomMax = range[1];
		}

		/// <summary>The padded range of the finite plotted values; [0, 1] without any, width 1 around a single value.</summary>
		public static double[] DataRange(ScatterPlotAxisView axis, ScatterPlotValues values){
			double min = double.MaxValue;
			double max = double.MinValue;
			for (int i = 0; values != null && i < values.Length; i++){
				double v = axis.Transform(values[i]);
				if (double.IsNaN(v) || double.IsInfinity(v)){
					continue;
				}
				min = Math.Min(min, v);
				max = Math.Max(max, v);
			}
			if (min > max){
				return new[]{0.0, 1.0};
			}
			if (min == max){
				return new[]{min - 0.5, max + 0.5};
			}
			double pad = 0.05 * (max - min);
			return new[]{min - pad, max + pad};
		}
	}
}
