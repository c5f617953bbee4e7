/*
 * Records drawing calls as PDF content-stream operators in a string buffer, and on Dispose writes
 * them out with the fonts and images as a complete PDF file. Every coordinate first passes through
 * the affine transform held in fields a to f, which TranslateTransform and RotateTransform change
 * and ResetTransform clears. The path helpers emit m, l, c and h, and Stroke or Fill then paints
 * each shape. Images are only collected while drawing; Write encodes them as XObjects, and their
 * places in the list give their names /Im1, /Im2 and so on. A second Dispose returns at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using BaseLibS.Drawing;
using BaseLibS.Graph;

namespace BaseLib.Graphic{
	/// <summary>
	/// An IGraphics that writes a one-page PDF file of width x height units (one unit per pixel, the
	/// origin at the top left as on the screen). Lines, shapes and text (Helvetica) are vector
	/// graphics, images are embedded as RGB pictures. The file is written on Dispose.
	/// </summary>
	public class PdfGraphics : IGraphics{
		private readonly string filename;
		private readonly int width;
		private readonly int height;
		private readonly StringBuilder content = new StringBuilder();
		private readonly List<Bitmap2> images = new List<Bitmap2>();
		// The current transformation, kept here and applied to every coordinate: x' = a x + c y + e, y' = b x + d y + f.
		private double a = 1, b, c, d = 1, e, f;
		private bool disposed;

		public PdfGraphics(string filename, int width, int height){
			this.filename = filename;
			this.width = width;
			this.height = height;
			// Flips the page so that y runs downwards; q opens the state that clipping masks replace.
			content.Append("1 0 0 -1 0 ").Append(height).Append(" cm\nq\n");
		}

		public SmoothingMode2 SmoothingMode{ get; set; }

		/// <summary>
		/// Writes at most three decimals with a dot whatever the current culture: 2.0 gives "2" and
		/// 1/3 gives "0.333".
		/// </summary>
		private static string F(double v){
			return v.ToString("0.###", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The PDF matrix set in the constructor only flips the page, so every other piece of
		/// geometry is transformed here before it is written. Because the transform lives in these
		/// fields and not in the PDF graphics state, the Q q pairs of the clipping methods do not
		/// undo it.
		/// </summary>
		private void Point(double x, double y, out double tx, out double ty){
			tx = a * x + c * y + e;
			ty = b * x + d * y + f;
		}

		private void MoveTo(double x, double y){
			Point(x, y, out double tx, out double ty);
			content.Append(F(tx)).Append(' ').Append(F(ty)).Append(" m\n");
		}

		private void LineTo(double x, double y){
			Point(x, y, out double tx, out double ty);
			content.Append(F(tx)).Append(' ').Append(F(ty)).Append(" l\n");
		}

		private void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3){
			Point(x1, y1, out double t1, out double u1);
			Point(x2, y2, out double t2, out double u2);
			Point(x3, y3, out double t3, out double u3);
			content.Append(F(t1)).Append(' ').Append(F(u1)).Append(' ').Append(F(t2)).Append(' ').Append(F(u2)).Append(' ')
				.Append(F(t3)).Append(' ').Append(F(u3)).Append(" c\n");
		}

		private static string Rgb(Color2 col){
			return F(col.R / 255.0) + " " + F(col.G / 255.0) + " " + F(col.B / 255.0);
		}

		/// <summary>
		/// Colour, width and dash pattern are set just before each S, so no stroke depends on an
		/// earlier one or on state dropped at a Q. Dashes scale with the width: a width-2 Dash
		/// gives [6 2], which is on 6 and off 2. A one-element array such as Dot's [2] means equal
		/// on and off lengths, and [] 0 d restores a solid line.
		/// </summary>
		private void Stroke(Pen2 pen){
			content.Append(Rgb(pen.Color)).Append(" RG ").Append(F(pen.Width)).Append(" w ");
			switch (pen.DashStyle){
				case DashStyle2.Dash:
					content.Append("[").Append(F(3 * pen.Width)).Append(' ').Append(F(pen.Width)).Append("] 0 d ");
					break;
				case DashStyle2.Dot:
					content.Append("[").Append(F(pen.Width)).Append("] 0 d ");
					break;
				case DashStyle2.DashDot:
				case DashStyle2.DashDotDot:
					content.Append("[").Append(F(3 * pen.Width)).Append(' ').Append(F(pen.Width)).Append(' ').Append(F(pen.Width))
						.Append(' ').Append(F(pen.Width)).Append("] 0 d ");
					break;
				default:
					content.Append("[] 0 d ");
					break;
			}
			content.Append("S\n");
		}

		/// <summary>
		/// Fills the current path in the brush colour with the nonzero winding rule (f).
		/// </summary>
		private void Fill(Brush2 brush){
			content.Append(Rgb(brush.Color)).Append(" rg f\n");
		}

		/// <summary>
		/// The path is built corner by corner through the transform, so under a rotation it stays a
		/// correctly rotated rectangle.
		/// </summary>
		private void RectPath(float x, float y, float w, float h){
			MoveTo(x, y);
			LineTo(x + w, y);
			LineTo(x + w, y + h);
			LineTo(x, y + h);
			content.Append("h\n");
		}

		/// <summary>
		/// Draws four cubic Béziers, one per quarter, starting at the right-most point. k is the
		/// usual control-point factor 4(√2−1)/3 for a quarter circle, and scaling it by rx and ry
		/// stretches the circle into the ellipse.
		/// </summary>
		private void EllipsePath(float x, float y, float w, float h){
			const double k = 0.5522847498;
			double rx = w / 2.0, ry = h / 2.0, cx = x + rx, cy = y + ry;
			MoveTo(cx + rx, cy);
			CurveTo(cx + rx, cy + k * ry, cx + k * rx, cy + ry, cx, cy + ry);
			CurveTo(cx - k * rx, cy + ry, cx - rx, cy + k * ry, cx - rx, cy);
			CurveTo(cx - rx, cy - k * ry, cx - k * rx, cy - ry, cx, cy - ry);
			CurveTo(cx + k * rx, cy - ry, cx + rx, cy - k * ry, cx + rx, cy);
			content.Append("h\n");
		}

		/// <summary>
		/// An empty array writes no path operators. When close is set, h joins the last point to
		/// the first.
		/// </summary>
		private void PolyPath(Point2[] points, bool close){
			if (points.Length == 0){
				return;
			}
			MoveTo(points[0].X, points[0].Y);
			for (int i = 1; i < points.Length; i++){
				LineTo(points[i].X, points[i].Y);
			}
			if (close){
				content.Append("h\n");
			}
		}

		public void DrawLine(Pen2 pen, float x1, float y1, float x2, float y2){
			MoveTo(x1, y1);
			LineTo(x2, y2);
			Stroke(pen);
		}

		public void DrawLines(Pen2 pen, Point2[] points){
			PolyPath(points, false);
			Stroke(pen);
		}

		public void DrawRectangle(Pen2 pen, float x, float y, float w, float h){
			RectPath(x, y, w, h);
			Stroke(pen);
		}

		public void FillRectangle(Brush2 brush, float x, float y, float w, float h){
			RectPath(x, y, w, h);
			Fill(brush);
		}

		public void DrawEllipse(Pen2 pen, float x, float y, float w, float h){
			EllipsePath(x, y, w, h);
			Stroke(pen);
		}

		public void FillEllipse(Brush2 brush, float x, float y, float w, float h){
			EllipsePath(x, y, w, h);
			Fill(brush);
		}

		public void DrawPolygon(Pen2 pen, Point2[] points){
			PolyPath(points, true);
			Stroke(pen);
		}

		public void FillPolygon(Brush2 brush, Point2[] points){
			PolyPath(points, true);
			Fill(brush);
		}

		/// <summary>The size of a font in page units: points at 96 dpi, as on the screen.</summary>
		private static double FontSize(Font2 font){
			// For example, a 12 pt font gives 16 units.
			return font.Size * 96.0 / 72.0;
		}

		/// <summary>
		/// Backslash-escapes (, ) and \ so that the string literal stays balanced. Characters above
		/// 255 become '?', since the file is written in a single-byte encoding.
		/// </summary>
		private static string Escape(string s){
			StringBuilder sb = new StringBuilder();
			foreach (char ch in s){
				if (ch == '(' || ch == ')' || ch == '\\'){
					sb.Append('\\');
				}
				sb.Append(ch < 256 ? ch : '?');
			}
			return sb.ToString();
		}

		/// <summary>Writes the text with its top left corner at (x, y), turned by angle degrees clockwise.</summary>
		private void Text(string s, Font2 font, Brush2 brush, double x, double y, double angle){
			double size = FontSize(font);
			double rad = angle * Math.PI / 180;
			double cos = Math.Cos(rad), sin = Math.Sin(rad);
			// The baseline lies one ascent (about 0.9 em for Helvetica) below the top of the text.
			double bx = x - sin * 0.9 * size;
			double by = y + cos * 0.9 * size;
			// Text space: x along the reading direction, y up (against the flipped page).
			double ta = a * cos + c * sin, tb = b * cos + d * sin;
			// With no transform and angle 0 this gives the text matrix 1 0 0 -1. Negating the
			// rotated y axis makes glyphs on the flipped page come out upright instead of
			// mirrored.
			double tc = -(a * -sin + c * cos), td = -(b * -sin + d * cos);
			// The baseline origin goes through the same transform as any point. At angle 0 with a
			// 12 pt font it lies 0.9 × 16 = 14.4 units below y.
			Point(bx, by, out double tx, out double ty);
			// Bold picks /F2 (Helvetica-Bold); any other style, italic included, uses /F1.
			string fontName = (font.Style & FontStyle2.Bold) != 0 ? "/F2" : "/F1";
			content.Append("BT ").Append(Rgb(brush.Color)).Append(" rg ").Append(fontName).Append(' ').Append(F(size))
				.Append(" Tf ").Append(F(ta)).Append(' ').Append(F(tb)).Append(' ').Append(F(tc)).Append(' ').Append(F(td))
				.Append(' ').Append(F(tx)).Append(' ').Append(F(ty)).Append(" Tm (").Append(Escape(s)).Append(") Tj ET\n");
		}

		public void DrawString(string s, Font2 font, Brush2 brush, float x, float y){
			Text(s, font, brush, x, y, 0);
		}

		public void DrawString(string s, Font2 font, Brush2 brush, float x, float y, StringFormat2 format){
			if (format.Vertical){
				// Vertical text runs top to bottom; its top left corner is the right edge of the line.
				Text(s, font, brush, x + FontSize(font), y, 90);
			} else{
				Text(s, font, brush, x, y, 0);
			}
		}

		/// <summary>
		/// Alignment uses the size from MeasureString. For a rectangle at X = 10 that is 100 wide,
		/// with text 40 wide, Center gives x = 10 + 30 = 40 and Far gives 70; Near or any other
		/// value keeps 10.
		/// </summary>
		public void DrawString(string s, Font2 font, Brush2 brush, Rectangle2 rectangle, StringFormat2 format){
			Size2 size = MeasureString(s, font);
			float x = format.Alignment == StringAlignment2.Center ? rectangle.X + (rectangle.Width - size.Width) / 2
				: format.Alignment == StringAlignment2.Far ? rectangle.X + rectangle.Width - size.Width : rectangle.X;
			float y = format.LineAlignment == StringAlignment2.Center ? rectangle.Y + (rectangle.Height - size.Height) / 2
				: format.LineAlignment == StringAlignment2.Far ? rectangle.Y + rectangle.Height - size.Height : rectangle.Y;
			Text(s, font, brush, x, y, 0);
		}

		public Size2 MeasureString(string text, Font2 font){
			// Measures through a throwaway 1×1 GDI+ Graphics wrapped in CGraphics, so sizes come
			// from that measurement and not from Helvetica's own widths.
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap)){
				return new CGraphics(g).MeasureString(text, font);
			}
		}

		public void DrawImageUnscaled(Bitmap2 image, float x, float y){
			DrawImage(image, x, y, image.Width, image.Height);
		}

		public void DrawImage(Bitmap2 image, float x, float y, float w, float h){
			// Each call adds its own list entry, so /Im followed by the count after the add
			// matches the object Write makes for this entry. An image drawn twice is embedded
			// twice.
			images.Add(image);
			// The image space is the unit square with y up; map it onto the target rectangle.
			Point(x, y + h, out double ox, out double oy);
			content.Append("q ").Append(F(a * w)).Append(' ').Append(F(b * w)).Append(' ').Append(F(-c * h)).Append(' ')
				.Append(F(-d * h)).Append(' ').Append(F(ox)).Append(' ').Append(F(oy)).Append(" cm /Im")
				.Append(images.Count).Append(" Do Q\n");
		}

		/// <summary>
		/// The parameters come as width and height, then position. Q returns to the state saved by
		/// the last q and drops any earlier clip, since a PDF clip can only shrink. The new q saves
		/// that unclipped state again, and the rectangle path with W n then clips without painting.
		/// </summary>
		public void SetClippingMask(float w, float h, float x, float y){
			content.Append("Q q\n");
			RectPath(x, y, w, h);
			content.Append("W n\n");
		}

		/// <summary>
		/// Does the same restore and save as SetClippingMask, without adding a new clip.
		/// </summary>
		public void ResetClippingMask(){
			content.Append("Q q\n");
		}

		/// <summary>
		/// The offset is taken in the current, possibly rotated axes. After RotateTransform(90),
		/// TranslateTransform(10, 0) adds 10 to f, which moves later drawing 10 units down the
		/// page.
		/// </summary>
		public void TranslateTransform(float dx, float dy){
			e += a * dx + c * dy;
			f += b * dx + d * dy;
		}

		/// <summary>
		/// Composes the rotation with the current transform so that it acts first on later
		/// coordinates. With positive angles and the y axis pointing down, the rotation is
		/// clockwise on the page: 90 degrees maps (1, 0) to (0, 1).
		/// </summary>
		public void RotateTransform(float angle){
			double rad = angle * Math.PI / 180;
			double cos = Math.Cos(rad), sin = Math.Sin(rad);
			double na = a * cos + c * sin, nb = b * cos + d * sin;
			double nc = -a * sin + c * cos, nd = -b * sin + d * cos;
			a = na;
			b = nb;
			c = nc;
			d = nd;
		}

		public void ResetTransform(){
			a = 1;
			b = 0;
			c = 0;
			d = 1;
			e = 0;
			f = 0;
		}

		public void Dispose(){
			if (disposed){
				return;
			}
			disposed = true;
			// Closes the q opened by the constructor or by the last clipping call.
			content.Append("Q\n");
			Write();
		}

		private void Write(){
			// ISO-8859-1 stores one byte per character, so every character kept by Escape becomes
			// a single byte, and byte offsets follow from the content.
			Encoding latin = Encoding.GetEncoding("ISO-8859-1");
			List<byte[]> objects = new List<byte[]>();
			int n = images.Count;
			// 1 catalog, 2 pages, 3 page, 4 contents, 5 and 6 fonts, then one object per image.
			StringBuilder xobjects = new StringBuilder();
			for (int i = 0; i < n; i++){
				// Image i, counting from 0, is named /Im(i+1) and is object 7 + i, matching the
				// order of the objects added below.
				xobjects.Append("/Im").Append(i + 1).Append(' ').Append(7 + i).Append(" 0 R ");
			}
			objects.Add(latin.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
			objects.Add(latin.GetBytes("<< /Type /Pages /Kids [3 0 R] /Count 1 >>"));
			objects.Add(latin.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height +
				"] /Contents 4 0 R /Resources << /Font << /F1 5 0 R /F2 6 0 R >> /XObject << " + xobjects + ">> >> >>"));
			objects.Add(Stream("", latin.GetBytes(content.ToString())));
			objects.Add(latin.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
			objects.Add(latin.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"));
			foreach (Bitmap2 image in images){
				// Samples are written row by row from the top, three bytes per pixel, which is the
				// layout an 8-bit DeviceRGB image expects.
				byte[] rgb = new byte[image.Width * image.Height * 3];
				int k = 0;
				for (int y = 0; y < image.Height; y++){
					for (int x = 0; x < image.Width; x++){
						Color2 col = image.GetPixel(x, y);
						// Transparent pixels are blended onto white paper.
						rgb[k++] = (byte) (255 - (255 - col.R) * col.A / 255);
						// For example, a channel of 0 at A = 128 gives 255 − 255 × 128 / 255 =
						// 127. A = 0 gives white, and A = 255 gives the colour itself.
						rgb[k++] = (byte) (255 - (255 - col.G) * col.A / 255);
						rgb[k++] = (byte) (255 - (255 - col.B) * col.A / 255);
					}
				}
				objects.Add(Stream("/Type /XObject /Subtype /Image /Width " + image.Width + " /Height " + image.Height +
					" /ColorSpace /DeviceRGB /BitsPerComponent 8 ", rgb));
			}
			using (FileStream fs = new FileStream(filename, FileMode.Create)){
				List<long> offsets = new List<long>();
				WriteText(fs, "%PDF-1.4\n");
				for (int i = 0; i < objects.Count; i++){
					// Each object's byte offset is recorded before its "n 0 obj" line, because
					// that line is where the cross-reference table must point.
					offsets.Add(fs.Position);
					WriteText(fs, (i + 1) + " 0 obj\n");
					fs.Write(objects[i], 0, objects[i].Length);
					WriteText(fs, "\nendobj\n");
				}
				long xref = fs.Position;
				StringBuilder sb = new StringBuilder();
				// Entry 0 is the fixed free entry, so the table and /Size count one more than the
				// objects. Every entry is exactly 20 bytes: a ten-digit offset, the generation, n,
				// a space and a newline.
				sb.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
				foreach (long offset in offsets){
					sb.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
				}
				sb.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref)
					.Append("\n%%EOF\n");
				WriteText(fs, sb.ToString());
			}
		}

		/// <summary>
		/// Wraps data in a stream object whose /Length is the byte count of data. dict is either
		/// empty or ends in a space, so it joins /Length cleanly.
		/// </summary>
		private static byte[] Stream(string dict, byte[] data){
			byte[] head = Encoding.ASCII.GetBytes("<< " + dict + "/Length " + data.Length + " >>\nstream\n");
			byte[] tail = Encoding.ASCII.GetBytes("\nendstream");
			byte[] result = new byte[head.Length + data.Length + tail.Length];
			head.CopyTo(result, 0);
			data.CopyTo(result, head.Length);
			tail.CopyTo(result, head.Length + data.Length);
			return result;
		}

		private static void WriteText(Stream s, string text){
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			s.Write(bytes, 0, bytes.Length);
		}
	}
}
