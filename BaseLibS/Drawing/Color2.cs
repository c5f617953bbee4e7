/*
 * Stores a colour as one 32-bit ARGB word, with alpha in the top byte and blue in the bottom, and
 * derives the channels, equality and hash from that word alone. The factory methods pack channels
 * or parse hex text into the word, and each named colour builds its fixed word anew on every
 * access.
 */
using System;
using System.Globalization;

namespace BaseLibS.Drawing{
	/// <summary>An ARGB colour that needs no drawing library.</summary>
	[Serializable]
	public struct Color2{
		private readonly uint argb;

		private Color2(uint argb){
			this.argb = argb;
		}

		/// <summary>
		/// Each shift moves a channel to the low byte, and the byte cast drops the higher channels:
		/// R of 0xFF4169E1 is 0x41.
		/// </summary>
		public byte A => (byte) (argb >> 24);
		public byte R => (byte) (argb >> 16);
		public byte G => (byte) (argb >> 8);
		public byte B => (byte) argb;

		/// <summary>The ARGB value as one number, e.g. to key colours in a dictionary.</summary>
		public int Value => ToArgb();

		public int ToArgb(){
			// The unchecked cast keeps the bits, so opaque colours come out negative: Black gives
			// -16777216.
			return (int) argb;
		}

		public static Color2 FromArgb(int argb){
			return new Color2((uint) argb);
		}

		public static Color2 FromArgb(int r, int g, int b){
			return FromArgb(255, r, g, b);
		}

		public static Color2 FromArgb(int a, int r, int g, int b){
			// Each channel is masked to its low 8 bits, so values out of range wrap rather than
			// clamp: 300 becomes 44 and -1 becomes 255.
			return new Color2((uint) ((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)));
		}

		public static Color2 FromArgb(int a, Color2 c){
			return FromArgb(a, c.R, c.G, c.B);
		}

		/// <summary>"#RRGGBB" or "#AARRGGBB", with or without the '#'.</summary>
		public static Color2 FromHexString(string s){
			s = s.TrimStart('#');
			uint v = uint.Parse(s, NumberStyles.HexNumber);
			// Six or fewer hex digits get an opaque alpha added, so "4169E1" becomes 0xFF4169E1;
			// text that is not hex makes uint.Parse throw.
			return new Color2(s.Length <= 6 ? 0xFF000000 | v : v);
		}

		public override bool Equals(object obj){
			return obj is Color2 c && c.argb == argb;
		}

		public override int GetHashCode(){
			return (int) argb;
		}

		public static bool operator ==(Color2 a, Color2 b){
			return a.argb == b.argb;
		}

		public static bool operator !=(Color2 a, Color2 b){
			return a.argb != b.argb;
		}

		public static Color2 Empty => new Color2(0);
		public static Color2 Transparent => new Color2(0x00FFFFFF);
		public static Color2 Black => new Color2(0xFF000000);
		public static Color2 White => new Color2(0xFFFFFFFF);
		public static Color2 Red => new Color2(0xFFFF0000);
		public static Color2 Green => new Color2(0xFF008000);
		public static Color2 Blue => new Color2(0xFF0000FF);
		public static Color2 Yellow => new Color2(0xFFFFFF00);
		public static Color2 Cyan => new Color2(0xFF00FFFF);
		public static Color2 Magenta => new Color2(0xFFFF00FF);
		public static Color2 Orange => new Color2(0xFFFFA500);
		public static Color2 DarkGray => new Color2(0xFFA9A9A9);
		public static Color2 Gray => new Color2(0xFF808080);
		public static Color2 LightGray => new Color2(0xFFD3D3D3);
		public static Color2 LightBlue => new Color2(0xFFADD8E6);
		public static Color2 RoyalBlue => new Color2(0xFF4169E1);
		public static Color2 Chocolate => new Color2(0xFFD2691E);
	}
}
