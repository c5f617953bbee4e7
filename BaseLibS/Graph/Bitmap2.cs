/*
 * Stores ARGB pixels as ints in a plain two-dimensional array, with no drawing library needed.
 */
using System;
using BaseLibS.Drawing;

namespace BaseLibS.Graph{
	/// <summary>A bitmap of ARGB pixels that needs no drawing library.</summary>
	[Serializable]
	public class Bitmap2{
		private readonly int[,] pixels;

		public Bitmap2(int width, int height){
			// The array is indexed [y, x], so dimension 0 is the height and dimension 1 the width.
			pixels = new int[height, width];
		}

		public int Width => pixels.GetLength(1);
		public int Height => pixels.GetLength(0);

		public Color2 GetPixel(int x, int y){
			return Color2.FromArgb(pixels[y, x]);
		}

		public void SetPixel(int x, int y, Color2 c){
			pixels[y, x] = c.ToArgb();
		}
	}
}
