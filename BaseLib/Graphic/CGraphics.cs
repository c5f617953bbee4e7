/*
 * Carries out the neutral IGraphics drawing calls on a wrapped System.Drawing Graphics. Each
 * drawing call turns its neutral pen, brush, font or string format into a System.Drawing object,
 * uses it once and disposes it. Smoothing, transforms and clipping are passed straight to the
 * wrapped Graphics, so they persist across calls until reset. Dispose disposes the wrapped
 * Graphics itself.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using BaseLibS.Drawing;
using BaseLibS.Graph;

namespace BaseLib.Graphic{
	/// <summary>An IGraphics that draws on a System.Drawing.Graphics (screen or bitmap).</summary>
	public class CGraphics : IGraphics{
		/// <summary>
		/// All state, including smoothing, transform and clip, lives on this object, not in the
		/// wrapper.
		/// </summary>
		private readonly Graphics graphics;

		public CGraphics(Graphics graphics){
			this.graphics = graphics;
		}

		/// <summary>
		/// Maps both ways between the two enums. Any value not listed falls back to Default.
		/// </summary>
		public SmoothingMode2 SmoothingMode{
			get{
				switch (graphics.SmoothingMode){
					case System.Drawing.Drawing2D.SmoothingMode.AntiAlias: return SmoothingMode2.AntiAlias;
					case System.Drawing.Drawing2D.SmoothingMode.HighSpeed: return SmoothingMode2.HighSpeed;
					case System.Drawing.Drawing2D.SmoothingMode.HighQuality: return SmoothingMode2.HighQuality;
					case System.Drawing.Drawing2D.SmoothingMode.None: return SmoothingMode2.None;
					default: return SmoothingMode2.Default;
				}
			}
			set{
				switch (value){
					case SmoothingMode2.AntiAlias:
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
						break;
					case SmoothingMode2.HighSpeed:
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
						break;
					case SmoothingMode2.HighQuality:
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
						break;
					case SmoothingMode2.None:
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
						break;
					default:
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
						break;
				}
			}
		}

		/// <summary>
		/// Returns a new Pen each time, which the caller disposes. A dash style other than the four
		/// mapped ones draws solid.
		/// </summary>
		private static Pen ToPen(Pen2 pen){
			return new Pen(pen.Color.ToColor(), pen.Width){DashStyle = ToDashStyle(pen.DashStyle)};
		}

		private static DashStyle ToDashStyle(DashStyle2 style){
			switch (style){
				case DashStyle2.Dash: return DashStyle.Dash;
				case DashStyle2.Dot: return DashStyle.Dot;
				case DashStyle2.DashDot: return DashStyle.DashDot;
				case DashStyle2.DashDotDot: return DashStyle.DashDotDot;
				default: return DashStyle.Solid;
			}
		}

		private static SolidBrush ToBrush(Brush2 brush){
			return new SolidBrush(brush.Color.ToColor());
		}

		/// <summary>
		/// The style starts at Regular and takes only the Bold, Italic and Underline flags.
		/// </summary>
		private static Font ToFont(Font2 font){
			FontStyle style = FontStyle.Regular;
			if ((font.Style & FontStyle2.Bold) != 0){
				style |= FontStyle.Bold;
			}
			if ((font.Style & FontStyle2.Italic) != 0){
				style |= FontStyle.Italic;
			}
			if ((font.Style & FontStyle2.Underline) != 0){
				style |= FontStyle.Underline;
			}
			return new Font(font.Name, font.Size, style);
		}

		/// <summary>
		/// Any value other than Center or Far maps to Near.
		/// </summary>
		private static StringAlignment ToAlignment(StringAlignment2 a){
			switch (a){
				case StringAlignment2.Center: return StringAlignment.Center;
				case StringAlignment2.Far: return StringAlignment.Far;
				default: return StringAlignment.Near;
			}
		}

		private static StringFormat ToStringFormat(StringFormat2 format){
			return new StringFormat{Alignment = ToAlignment(format.Alignment), LineAlignment = ToAlignment(format.LineAlignment)};
		}

		/// <summary>
		/// Builds a new array on every call.
		/// </summary>
		private static PointF[] ToPoints(Point2[] points){
			return points.Select(p => new PointF(p.X, p.Y)).ToArray();
		}

		public void DrawLine(Pen2 pen, float x1, float y1, float x2, float y2){
			using (Pen p = ToPen(pen)){
				graphics.DrawLine(p, x1, y1, x2, y2);
			}
		}

		public void DrawLines(Pen2 pen, Point2[] points){
			using (Pen p = ToPen(pen)){
				graphics.DrawLines(p, ToPoints(points));
			}
		}

		public void DrawRectangle(Pen2 pen, float x, float y, float width, float height){
			using (Pen p = ToPen(pen)){
				graphics.DrawRectangle(p, x, y, width, height);
			}
		}

		public void FillRectangle(Brush2 brush, float x, float y, float width, float height){
			using (SolidBrush b = ToBrush(brush)){
				graphics.FillRectangle(b, x, y, width, height);
			}
		}

		public void DrawEllipse(Pen2 pen, float x, float y, float width, float height){
			using (Pen p = ToPen(pen)){
				graphics.DrawEllipse(p, x, y, width, height);
			}
		}

		public void FillEllipse(Brush2 brush, float x, float y, float width, float height){
			using (SolidBrush b = ToBrush(brush)){
				graphics.FillEllipse(b, x, y, width, height);
			}
		}

		public void DrawPolygon(Pen2 pen, Point2[] points){
			using (Pen p = ToPen(pen)){
				graphics.DrawPolygon(p, ToPoints(points));
			}
		}

		public void FillPolygon(Brush2 brush, Point2[] points){
			using (SolidBrush b = ToBrush(brush)){
				graphics.FillPolygon(b, ToPoints(points));
			}
		}

		public void DrawString(string s, Font2 font, Brush2 brush, float x, float y){
			using (Font f = ToFont(font))
			using (SolidBrush b = ToBrush(brush)){
				graphics.DrawString(s, f, b, x, y);
			}
		}

		public void DrawString(string s, Font2 font, Brush2 brush, float x, float y, StringFormat2 format){
			using (Font f = ToFont(font))
			using (SolidBrush b = ToBrush(brush))
			using (StringFormat sf = ToStringFormat(format)){
				if (format.Vertical){
					// Vertical text runs top to bottom with its tops to the right. It is turned by hand,
					// since libgdiplus draws nothing for StringFormatFlags.DirectionVertical.
					Matrix transform = graphics.Transform;
					// Rotating by 90 makes the glyph bodies extend to the left of the origin, and
					// shifting right by one line height brings them back: at x = 100 with a
					// 12-pixel line, the text fills x 100 to 112.
					graphics.TranslateTransform(x + f.GetHeight(graphics), y);
					graphics.RotateTransform(90);
					graphics.DrawString(s, f, b, 0, 0, sf);
					graphics.Transform = transform;
				} else{
					graphics.DrawString(s, f, b, x, y, sf);
				}
			}
		}

		public void DrawString(string s, Font2 font, Brush2 brush, Rectangle2 rectangle, StringFormat2 format){
			using (Font f = ToFont(font))
			using (SolidBrush b = ToBrush(brush))
			using (StringFormat sf = ToStringFormat(format)){
				graphics.DrawString(s, f, b, new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height), sf);
			}
		}

		/// <summary>
		/// The size is measured on the wrapped Graphics, so its transform and resolution apply.
		/// </summary>
		public Size2 MeasureString(string text, Font2 font){
			using (Font f = ToFont(font)){
				SizeF size = graphics.MeasureString(text, f);
				return new Size2(size.Width, size.Height);
			}
		}

		/// <summary>
		/// Passing the bitmap's own width and height draws it at one image pixel per unit, whatever
		/// resolution the bitmap reports.
		/// </summary>
		public void DrawImageUnscaled(Bitmap2 image, float x, float y){
			using (Bitmap b = image.ToBitmap()){
				graphics.DrawImage(b, x, y, b.Width, b.Height);
			}
		}

		public void DrawImage(Bitmap2 image, float x, float y, float width, float height){
			using (Bitmap b = image.ToBitmap()){
				graphics.DrawImage(b, x, y, width, height);
			}
		}

		/// <summary>
		/// The argument order is width, height, x, y. The new clip replaces any earlier one instead
		/// of intersecting with it.
		/// </summary>
		public void SetClippingMask(float width, float height, float x, float y){
			graphics.SetClip(new RectangleF(x, y, width, height));
		}

		public void ResetClippingMask(){
			graphics.ResetClip();
		}

		/// <summary>
		/// Transforms accumulate on the wrapped Graphics until ResetTransform.
		/// </summary>
		public void TranslateTransform(float dx, float dy){
			graphics.TranslateTransform(dx, dy);
		}

		public void RotateTransform(float angle){
			graphics.RotateTransform(angle);
		}

		/// <summary>
		/// This resets to identity, which also drops any transform the Graphics already had when it
		/// was wrapped.
		/// </summary>
		public void ResetTransform(){
			graphics.ResetTransform();
		}

		/// <summary>
		/// Afterwards neither this wrapper nor the wrapped Graphics can be used.
		/// </summary>
		public void Dispose(){
			graphics.Dispose();
		}
	}
}
