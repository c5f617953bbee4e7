/*
 * Defines the drawing contract and the small value types passed through it, so that plotting code
 * can draw without referencing a platform drawing library. Callers describe strokes with Pen2,
 * fills with Brush2 and text with Font2 and StringFormat2. Positions travel as Point2, Size2 and
 * Rectangle2, and input arrives as Keys2 values and BasicMouseEventArgs.
 */
using System;
using BaseLibS.Graph;

namespace BaseLibS.Drawing{
	/// <summary>
	/// A drawing surface that needs no drawing library: the screen, a bitmap or a vector file
	/// stand behind it.
	/// </summary>
	public interface IGraphics : IDisposable{
		SmoothingMode2 SmoothingMode{ get; set; }
		void DrawLine(Pen2 pen, float x1, float y1, float x2, float y2);
		void DrawLines(Pen2 pen, Point2[] points);
		void DrawRectangle(Pen2 pen, float x, float y, float width, float height);
		void FillRectangle(Brush2 brush, float x, float y, float width, float height);
		void DrawEllipse(Pen2 pen, float x, float y, float width, float height);
		void FillEllipse(Brush2 brush, float x, float y, float width, float height);
		void DrawPolygon(Pen2 pen, Point2[] points);
		void FillPolygon(Brush2 brush, Point2[] points);
		void DrawString(string s, Font2 font, Brush2 brush, float x, float y);
		void DrawString(string s, Font2 font, Brush2 brush, float x, float y, StringFormat2 format);
		void DrawString(string s, Font2 font, Brush2 brush, Rectangle2 rectangle, StringFormat2 format);
		Size2 MeasureString(string text, Font2 font);
		void DrawImageUnscaled(Bitmap2 image, float x, float y);
		void DrawImage(Bitmap2 image, float x, float y, float width, float height);
		/// <summary>
		/// Unlike the other members, this signature takes the size before the position.
		/// </summary>
		void SetClippingMask(float width, float height, float x, float y);
		void ResetClippingMask();
		void TranslateTransform(float dx, float dy);
		void RotateTransform(float angle);
		void ResetTransform();
	}

	public enum SmoothingMode2{
		Default,
		AntiAlias,
		HighSpeed,
		HighQuality,
		None
	}

	/// <summary>
	/// The member order matches DashStyles.allDashStyles, which maps stored indices to styles, so
	/// reordering one requires reordering the other.
	/// </summary>
	public enum DashStyle2{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	[Serializable]
	public class Pen2{
		public Color2 Color{ get; set; }
		public float Width{ get; set; }
		public DashStyle2 DashStyle{ get; set; }

		/// <summary>
		/// DashStyle is left at its default, Solid, the first member of the enum.
		/// </summary>
		public Pen2(Color2 color, float width = 1){
			Color = color;
			Width = width;
		}
	}

	[Serializable]
	public class Brush2{
		public Color2 Color{ get; set; }

		public Brush2(Color2 color){
			Color = color;
		}
	}

	public static class Brushes2{
		/// <summary>
		/// Each access builds a new brush, so a caller that changes its Color does not alter the
		/// brush other callers get.
		/// </summary>
		public static Brush2 White => new Brush2(Color2.White);
		public static Brush2 Black => new Brush2(Color2.Black);
		public static Brush2 Red => new Brush2(Color2.Red);
		public static Brush2 Blue => new Brush2(Color2.Blue);
		public static Brush2 LightGray => new Brush2(Color2.LightGray);
		public static Brush2 Chocolate => new Brush2(Color2.Chocolate);
	}

	[Flags]
	public enum FontStyle2{
		Regular = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4
	}

	[Serializable]
	public class Font2{
		public string Name{ get; }
		public float Size{ get; }
		public FontStyle2 Style{ get; }

		public Font2(string name, float size, FontStyle2 style = FontStyle2.Regular){
			Name = name;
			Size = size;
			Style = style;
		}

		/// <summary>
		/// The line spacing in pixels: the size in points at 96 dpi times the 1.15 line spacing of
		/// the common sans-serif faces.
		/// </summary>
		public int Height => (int) System.Math.Ceiling(Size * 96f / 72f * 1.15f);
	}

	public enum StringAlignment2{
		Near,
		Center,
		Far
	}

	public class StringFormat2{
		/// <summary>
		/// Leaves Vertical false and both alignments at Near, the first member of the enum.
		/// </summary>
		public StringFormat2(){
		}

		/// <summary>A format whose text runs vertically, top to bottom, when vertical is set.</summary>
		public StringFormat2(bool vertical){
			Vertical = vertical;
		}

		public bool Vertical{ get; set; }
		public StringAlignment2 Alignment{ get; set; }
		public StringAlignment2 LineAlignment{ get; set; }
	}

	[Serializable]
	public struct Point2{
		public float X{ get; set; }
		public float Y{ get; set; }

		public Point2(float x, float y){
			X = x;
			Y = y;
		}
	}

	[Serializable]
	public struct Size2{
		public float Width{ get; set; }
		public float Height{ get; set; }

		public Size2(float width, float height){
			Width = width;
			Height = height;
		}
	}

	[Serializable]
	public struct Rectangle2{
		public float X{ get; set; }
		public float Y{ get; set; }
		public float Width{ get; set; }
		public float Height{ get; set; }

		public Rectangle2(float x, float y, float width, float height){
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Left and top edges count as inside, and right and bottom edges as outside, so two
		/// rectangles sharing an edge never both contain a point: with X 0 and Width 10, x 9.9 is
		/// in and x 10 is not.
		/// </summary>
		public bool Contains(float x, float y){
			return x >= X && x < X + Width && y >= Y && y < Y + Height;
		}
	}

	/// <summary>Keys of the keyboard, as the drawing models see them.</summary>
	[Flags]
	public enum Keys2{
		/// <summary>
		/// The modifier values are separate bits above every key code, so a key and its modifiers
		/// combine by OR: Control | C is 131072 + 67 = 131139.
		/// </summary>
		None = 0,
		Delete = 46,
		Left = 37,
		Up = 38,
		Right = 39,
		Down = 40,
		A = 65,
		C = 67,
		V = 86,
		Shift = 65536,
		Control = 131072,
		Alt = 262144
	}

	public class BasicMouseEventArgs : EventArgs{
		public int X{ get; }
		public int Y{ get; }
		public bool IsMainButton{ get; }
		public bool ControlPressed{ get; }
		public bool ShiftPressed{ get; }
		/// <summary>
		/// Width and Height give the size of the area the event happened in; NumericAxisView uses
		/// them as the axis length when it turns a drag into values.
		/// </summary>
		public int Width{ get; }
		public int Height{ get; }

		public BasicMouseEventArgs(int x, int y, bool isMainButton, bool controlPressed, bool shiftPressed, int width,
			int height){
			X = x;
			Y = y;
			IsMainButton = isMainButton;
			ControlPressed = controlPressed;
			ShiftPressed = shiftPressed;
			Width = width;
			Height = height;
		}
	}
}
