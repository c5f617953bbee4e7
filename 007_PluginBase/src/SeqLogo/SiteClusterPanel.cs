using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Drawing;

namespace PluginBase.SeqLogo {
    /// <summary>
    /// One logo of the grid: a header with the name (and the number of sequences when known) above
    /// the SequenceLogoPanel that draws the letters. The header takes the split percentage of the
    /// height, the logo the rest.
    /// </summary>
    public class SiteClusterPanel : UserControl {
        private static readonly Font2 titleFont = new Font2("Arial", 9, FontStyle2.Bold);
        private readonly SequenceLogoPanel logoPanel;
        private string plotName = "";
        private int sum = -1;
        private int splitPercentage = 20;

        public SiteClusterPanel() {
            logoPanel = new SequenceLogoPanel {Dock = DockStyle.Bottom, Margin = new Padding(0)};
            Controls.Add(logoPanel);
            ResizeRedraw = true;
            LayoutLogo();
        }

        public SequenceLogoControl MainControl {
            set => logoPanel.MainControl = value;
        }

        /// <summary>A sum of -1 means the number of sequences is not known.</summary>
        public void SetData(string name, float[,] data, float[] scaleFactors, int sum1) {
            plotName = name ?? "";
            sum = sum1;
            logoPanel.ProfileData = data;
            logoPanel.ScaleFactors = scaleFactors;
            Invalidate(true);
        }

        public int GetSplitPercentage() {
            return splitPercentage;
        }

        public void SetSplitPercentage(int x) {
            splitPercentage = Math.Max(0, Math.Min(100, x));
            LayoutLogo();
            Invalidate(true);
        }

        private int HeaderHeight => (int) Math.Round(Height * splitPercentage / 100.0);

        private void LayoutLogo() {
            logoPanel.Height = Math.Max(0, Height - HeaderHeight);
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            LayoutLogo();
        }

        private string Title => sum >= 0 ? plotName + " (n = " + sum + ")" : plotName;

        private void PaintHeader(IGraphics g) {
            if (HeaderHeight <= 0) {
                return;
            }
            g.DrawString(Title, titleFont, Brushes2.Black, new Rectangle2(0, 0, Width, HeaderHeight),
                new StringFormat2 {Alignment = StringAlignment2.Center, LineAlignment = StringAlignment2.Center});
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            PaintHeader(new CGraphics(e.Graphics));
        }

        /// <summary>Paints header and logo at the panel's place in its parent, as an export of the grid needs.</summary>
        public void DoPaint(IGraphics g) {
            g.TranslateTransform(Location.X, Location.Y);
            g.FillRectangle(new Brush2(BackColor.ToColor2()), 0, 0, Width, Height);
            PaintHeader(g);
            g.TranslateTransform(0, HeaderHeight);
            logoPanel.DoPaint(g);
            g.ResetTransform();
        }
    }
}
