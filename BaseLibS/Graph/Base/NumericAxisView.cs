using System;
using BaseLibS.Drawing;
using BaseLibS.Graph.Axis;

namespace BaseLibS.Graph.Base{
	public delegate void ZoomChangeHandler(object source, double min, double max);

	/// <summary>What the user may change on an axis with the mouse. Each spelling the files use stands
	/// for its kind.</summary>
	public enum ConfigurableType{
		/// <summary>Nothing.</summary>
		No = 0,
		NO = No,
		/// <summary>Zoom by dragging a range; a double click shows the whole range again.</summary>
		Both = 1,
		BOTH = Both,
		/// <summary>Zoom by dragging only.</summary>
		NotConfigurableViaDoubleClickAndContextMenu = 2
	}

	/// <summary>
	/// A numeric axis: ticks and labels for the zoomed range [ZoomMin, ZoomMax] within
	/// [TotalMin, TotalMax]. A left or right axis runs vertically, from the top, a top or bottom
	/// axis from the left; Reverse runs it from the other end (a vertical axis then has its minimum
	/// at the bottom). The axis line stands on the side facing the plot. Dragging a range
	/// zooms into it and a double click shows the total range (as Configurable allows); both raise
	/// OnZoomChange.
	/// </summary>
	public class NumericAxisView : BasicControlModel{
		public double TotalMin{ get; set; } = double.NaN;
		public double TotalMax{ get; set; } = double.NaN;
		public double ZoomMin{ get; set; } = double.NaN;
		public double ZoomMax{ get; set; } = double.NaN;
		public AxisPositioning Positioning{ get; set; } = AxisPositioning.Left;
		public bool Reverse{ get; set; }
		public ConfigurableType Configurable{ get; set; } = ConfigurableType.Both;
		public event ZoomChangeHandler OnZoomChange;
		private static readonly Font2 labelFont = new Font2("Arial", 7);
		private int dragStart = -1;
		private int dragEnd = -1;

		private bool IsVertical => Positioning == AxisPositioning.Left || Positioning == AxisPositioning.Right;

		/// <summary>The pixel of a value along the axis, for an axis of the given length.</summary>
		public double ModelToView(double value, int length){
			double rel = (value - ZoomMin) / (ZoomMax - ZoomMin) * length;
			return Reverse ? length - rel : rel;
		}

		public double ViewToModel(double pixel, int length){
			double rel = Reverse ? length - pixel : pixel;
			return ZoomMin + rel / length * (ZoomMax - ZoomMin);
		}

		/// <summary>A step of 1, 2 or 5 times a power of ten that gives about count ticks over the range.</summary>
		public static double GetTickStep(double range, int count){
			if (range <= 0 || double.IsNaN(range) || double.IsInfinity(range) || count < 1){
				return double.NaN;
			}
			double raw = range / count;
			double pow = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double m = raw / pow;
			return (m < 1.5 ? 1 : m < 3.5 ? 2 : m < 7.5 ? 5 : 10) * pow;
		}

		public override void OnPaint(IGraphics g, int width, int height){
			g.FillRectangle(new Brush2(BackColor), 0, 0, width, height);
			if (double.IsNaN(ZoomMin) || double.IsNaN(ZoomMax) || ZoomMax <= ZoomMin){
				return;
			}
			Pen2 pen = new Pen2(ForeColor);
			Brush2 brush = new Brush2(ForeColor);
			int length = IsVertical ? height : width;
			double step = GetTickStep(ZoomMax - ZoomMin, Math.Max(1, length / 50));
			if (double.IsNaN(step)){
				return;
			}
			int lineAt = Positioning == AxisPositioning.Left ? width - 1 : Positioning == AxisPositioning.Top ? height - 1 : 0;
			int dir = Positioning == AxisPositioning.Left || Positioning == AxisPositioning.Top ? -1 : 1;
			if (IsVertical){
				g.DrawLine(pen, lineAt, 0, lineAt, height);
			} else{
				g.DrawLine(pen, 0, lineAt, width, lineAt);
			}
			for (double v = Math.Ceiling(ZoomMin / step) * step; v <= ZoomMax; v += step){
				float p = (float) ModelToView(v, length);
				string label = Math.Abs(v) < step * 1e-6 ? "0" : v.ToString("G4");
				Size2 size = g.MeasureString(label, labelFont);
				if (IsVertical){
					g.DrawLine(pen, lineAt, p, lineAt + dir * 5, p);
					float x = dir < 0 ? lineAt - 6 - size.Width : lineAt + 6;
					g.DrawString(label, labelFont, brush, x, p - size.Height / 2);
				} else{
					g.DrawLine(pen, p, lineAt, p, lineAt + dir * 5);
					float y = dir < 0 ? lineAt - 6 - size.Height : lineAt + 6;
					g.DrawString(label, labelFont, brush, p - size.Width / 2, y);
				}
			}
			if (!string.IsNullOrEmpty(Text)){
				g.DrawString(Text, labelFont, brush, 2, 2);
			}
			if (dragStart >= 0 && dragEnd >= 0){
				int a = Math.Min(dragStart, dragEnd);
				int b = Math.Abs(dragEnd - dragStart);
				Brush2 sel = new Brush2(Color2.FromArgb(80, 65, 105, 225));
				if (IsVertical){
					g.FillRectangle(sel, 0, a, width, b);
				} else{
					g.FillRectangle(sel, a, 0, b, height);
				}
			}
		}

		public override void OnMouseIsDown(BasicMouseEventArgs e){
			if (Configurable == ConfigurableType.No || !e.IsMainButton){
				return;
			}
			dragStart = IsVertical ? e.Y : e.X;
			dragEnd = dragStart;
		}

		public override void OnMouseDragged(BasicMouseEventArgs e){
			if (dragStart < 0){
				return;
			}
			dragEnd = IsVertical ? e.Y : e.X;
			Invalidate();
		}

		/// <summary>A drag of more than 2 pixels zooms into the dragged range.</summary>
		public override void OnMouseIsUp(BasicMouseEventArgs e){
			if (dragStart < 0){
				return;
			}
			int length = IsVertical ? e.Height : e.Width;
			if (Math.Abs(dragEnd - dragStart) > 2 && length > 0){
				double v1 = ViewToModel(dragStart, length);
				double v2 = ViewToModel(dragEnd, length);
				ZoomMin = Math.Max(TotalMin, Math.Min(v1, v2));
				ZoomMax = Math.Min(TotalMax, Math.Max(v1, v2));
				OnZoomChange?.Invoke(this, ZoomMin, ZoomMax);
			}
			dragStart = -1;
			dragEnd = -1;
			Invalidate();
		}

		public override void OnMouseDoubleClick(BasicMouseEventArgs e){
			if (Configurable != ConfigurableType.Both){
				return;
			}
			ZoomMin = TotalMin;
			ZoomMax = TotalMax;
			OnZoomChange?.Invoke(this, ZoomMin, ZoomMax);
			Invalidate();
		}
	}
}
