using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Graph.Base;
using BaseLibS.Graph.Scroll;

namespace BaseLib.Forms.Base{
	/// <summary>Exports what a control shows into an image file chosen by the user.</summary>
	public static class Printing{
		public const string imageFilter =
			"PNG image (*.png)|*.png|JPEG image (*.jpg)|*.jpg|Bitmap image (*.bmp)|*.bmp|GIF image (*.gif)|*.gif";

		/// <summary>Asks for a file and saves the control, rendered at width x height, into it.</summary>
		public static void Print(Control control, string title, int width, int height){
			string file = AskFileName(title);
			if (file == null){
				return;
			}
			RenderToFile(control, file, width, height);
		}

		/// <summary>Asks for a file and saves the model, painted at width x height, into it.</summary>
		public static void Print(BasicControlModel model, string title, int width, int height){
			string file = AskFileName(title);
			if (file == null){
				return;
			}
			SaveImage(Render(model, width, height), file);
		}

		public static Bitmap Render(BasicControlModel model, int width, int height){
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap)){
				g.Clear(Color.White);
				model.OnPaint(new CGraphics(g), width, height);
			}
			return bitmap;
		}

		/// <summary>Asks for a file and saves the whole scrollable area of the control into it.</summary>
		public static void PrintFullSize(ISimpleScrollableControl control, string title){
			string file = AskFileName(title);
			if (file == null){
				return;
			}
			int width = control.TotalWidth?.Invoke() ?? control.Width1;
			int height = control.TotalHeight?.Invoke() ?? control.Height1;
			SaveImage(RenderScrollable(control, width, height), file);
		}

		private static string AskFileName(string title){
			using (SaveFileDialog dialog = new SaveFileDialog{
				Filter = imageFilter, Title = title, FileName = title, DefaultExt = "png", AddExtension = true
			}){
				return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
			}
		}

		/// <summary>Renders the control at width x height and saves it in the format of the file's extension.</summary>
		public static void RenderToFile(Control control, string file, int width, int height){
			SaveImage(Render(control, width, height), file);
		}

		/// <summary>
		/// A scrollable control's model is painted from its origin at width x height; any other
		/// control is drawn as it appears.
		/// </summary>
		public static Bitmap Render(Control control, int width, int height){
			if (control is ISimpleScrollableControl scrollable){
				return RenderScrollable(scrollable, width, height);
			}
			Bitmap bitmap = new Bitmap(width, height);
			control.DrawToBitmap(bitmap, new Rectangle(0, 0, width, height));
			return bitmap;
		}

		private static Bitmap RenderScrollable(ISimpleScrollableControl control, int width, int height){
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap)){
				g.Clear(Color.White);
				control.OnPaintMainView?.Invoke(new CGraphics(g), 0, 0, width, height, false);
			}
			return bitmap;
		}

		private static void SaveImage(Bitmap bitmap, string file){
			using (bitmap){
				bitmap.Save(file, GetFormat(file));
			}
		}

		private static ImageFormat GetFormat(string file){
			switch (Path.GetExtension(file).ToLowerInvariant()){
				case ".jpg":
				case ".jpeg":
					return ImageFormat.Jpeg;
				case ".bmp":
					return ImageFormat.Bmp;
				case ".gif":
					return ImageFormat.Gif;
				default:
					return ImageFormat.Png;
			}
		}
	}
}
