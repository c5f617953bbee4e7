/*
 * Converts colours and bitmaps both ways between the BaseLibS types and System.Drawing. Colours
 * pass through their 32-bit ARGB value. Bitmaps are copied pixel by pixel through a locked
 * Format32bppArgb buffer, one row at a time.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using BaseLibS.Drawing;
using BaseLibS.Graph;

namespace BaseLib.Graphic{
	/// <summary>Conversions between the drawing types of BaseLibS and those of System.Drawing.</summary>
	public static class GraphUtils{
		public static Color ToColor(this Color2 color){
			return Color.FromArgb(color.ToArgb());
		}

		public static Color2 ToColor2(this Color color){
			return Color2.FromArgb(color.ToArgb());
		}

		public static Bitmap ToBitmap(this Bitmap2 bitmap){
			if (bitmap == null){
				return null;
			}
			int w = bitmap.Width;
			int h = bitmap.Height;
			Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			if (w == 0 || h == 0){
				return result;
			}
			// One row buffer is reused for every line. Each line goes to Scan0 + y * Stride,
			// because rows in the locked buffer start Stride bytes apart.
			int[] row = new int[w];
			BitmapData data = result.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < h; y++){
				for (int x = 0; x < w; x++){
					row[x] = bitmap.GetPixel(x, y).ToArgb();
				}
				Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, w);
			}
			result.UnlockBits(data);
			return result;
		}

		public static Bitmap2 ToBitmap2(this Bitmap bitmap){
			if (bitmap == null){
				return null;
			}
			int w = bitmap.Width;
			int h = bitmap.Height;
			Bitmap2 result = new Bitmap2(w, h);
			if (w == 0 || h == 0){
				return result;
			}
			int[] row = new int[w];
			// Locking with Format32bppArgb gives 32-bit ARGB pixels whatever the source format, so
			// each int in a row is a value that Color2.FromArgb takes.
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < h; y++){
				Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, w);
				for (int x = 0; x < w; x++){
					result.SetPixel(x, y, Color2.FromArgb(row[x]));
				}
			}
			bitmap.UnlockBits(data);
			return result;
		}
	}
}
