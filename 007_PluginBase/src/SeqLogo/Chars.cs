using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Graph;

namespace PluginBase.SeqLogo {
    /// <summary>
    /// Letters stretched to fill a box, as a sequence logo stacks them. The images are kept, since
    /// a logo asks for the same letter at the same size again at every repaint.
    /// </summary>
    public static class Chars {
        private static readonly Dictionary<Tuple<char, int, int, int, int>, Bitmap2> cache =
            new Dictionary<Tuple<char, int, int, int, int>, Bitmap2>();

        /// <summary>
        /// The letter in the colour on the background, its ink stretched over the whole width x
        /// height; null when the box is empty.
        /// </summary>
        public static Bitmap2 GetImage(char c, int width, int height, Color2 color, Color2 bgColor) {
            if (width <= 0 || height <= 0) {
                return null;
            }
            Tuple<char, int, int, int, int> key = new Tuple<char, int, int, int, int>(c, width, height, color.ToArgb(), bgColor.ToArgb());
            lock (cache) {
                if (!cache.TryGetValue(key, out Bitmap2 image)) {
                    image = Render(c, width, height, color, bgColor);
                    cache[key] = image;
                }
                return image;
            }
        }

        private static Bitmap2 Render(char c, int width, int height, Color2 color, Color2 bgColor) {
            using (GraphicsPath path = new GraphicsPath()) {
                path.AddString(c.ToString(), FontFamily.GenericSansSerif, (int) FontStyle.Bold, 100, new PointF(0, 0), StringFormat.GenericTypographic);
                RectangleF bounds = path.GetBounds();
                using (Bitmap bitmap = new Bitmap(width, height))
                using (Graphics g = Graphics.FromImage(bitmap))
                using (SolidBrush brush = new SolidBrush(color.ToColor())) {
                    g.Clear(bgColor.ToColor());
                    if (bounds.Width > 0 && bounds.Height > 0) {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.ScaleTransform(width / bounds.Width, height / bounds.Height);
                        g.TranslateTransform(-bounds.X, -bounds.Y);
                        g.FillPath(brush, path);
                    }
                    return bitmap.ToBitmap2();
                }
            }
        }
    }
}
