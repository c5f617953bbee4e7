/*
 * Draws a sequence logo as one vertical strip per position, with twenty letter images stacked from
 * the bottom at heights proportional to the profile weights. Painting goes through DoPaint, which
 * reads the entropy-scaling and ordering toggles and the colors from MainControl. Even positions
 * get a grey background, and PaintPosition then draws each strip's letters.
 */
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Graph;
using BaseLibS.Num;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


namespace PluginBase.SeqLogo {
    public class SequenceLogoPanel : Control {

        private static readonly Color2 bgCol = Color2.FromArgb(255, 240, 240, 240);
        public SequenceLogoControl MainControl { private get; set; }
        public float[,] ProfileData { private get; set; }
        public float[] ScaleFactors { private get; set; }
        private System.ComponentModel.IContainer components = null;


        public SequenceLogoPanel() {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe) {
            DoPaint(new CGraphics(pe.Graphics));
        }


        /// <summary>
        /// Uses the colors from MainControl when available; otherwise all 20 letters are RoyalBlue.
        /// </summary>
        private Color2[] GetColors()
        {
            Color2[] c = MainControl?.GetColors();
            if (c != null)
                return c;
            Color2[] colors = new Color2[20];
            for (int i = 0; i < 20; i++)
                colors[i] = Color2.RoyalBlue;
            return colors;
        }


        /// <summary>
        /// Stacks the letters upward from the bottom edge in the given order, each taking weight ×
        /// Height pixels, so weights that sum to 1 fill the strip. A letter with no image is
        /// skipped without moving yStart.
        /// </summary>
        private void PaintPosition(int ix1, int ix2, IList<float> w, int[] order, IGraphics graphics, IList<Color2> colors, Color2 bgColor)
        {
            float yStart = Height;
            string chars = SequenceLogo.aas;
            for (int i = 0; i < 20; i++)
            {
                float charHeight = w[order[i]] * Height;
                char c = chars[order[i]];
                Bitmap2 ch = Chars.GetImage(c, ix2 - ix1, (int)Math.Round(charHeight), colors[order[i]], bgColor);
                if (ch == null)
                    continue;
                
                yStart -= charHeight;
                graphics.DrawImageUnscaled(ch, ix1, (int)Math.Round(yStart));
            }
        }


        /// <summary>
        /// MainControl must be set whenever ProfileData is set. ProfileData rows are letters and
        /// columns are positions, and only the first 20 rows are read.
        /// </summary>
        public void DoPaint(IGraphics g)
        {
            if (ProfileData == null) return;
            bool doScale = MainControl.ScaleByEntropy;
            bool doOrder = MainControl.OrderByFrequency;
            int length = ProfileData.GetLength(1);
            Color2[] colors = GetColors();
            g.SmoothingMode = SmoothingMode2.AntiAlias;
            for (int position = 0; position < length; position++) {
                // Strip edges are rounded from equal fractions of Width - 1; with a width of 101
                // and 10 positions, each strip is 10 pixels wide.
                int ix1 = (int)Math.Round(position * (Width - 1) / (float)length);
                int ix2 = (int)Math.Round((position + 1) * (Width - 1) / (float)length);
                if (position % 2 == 0) {
                    Brush2 brush = new Brush2(bgCol);
                    g.FillRectangle(brush, ix1, 0, ix2 - ix1, Height);
                }
                float[] weights = new float[20];
                for (int i = 0; i < weights.Length; i++)
                    weights[i] = ProfileData[i, position];

                // Without ordering, the letters stack in the order of SequenceLogo.aas.
                int[] order = doOrder ? ArrayUtils.Order(weights) : ArrayUtils.ConsecutiveInts(0, weights.Length);
                float scaleFactor = 1;
                // Scaling applies only when the toggle is on and factors were supplied; otherwise
                // every weight keeps a factor of 1.
                if (ScaleFactors != null & doScale)
                    scaleFactor = ScaleFactors[position];
                for (int i = 0; i < weights.Length; i++)
                    weights[i] *= scaleFactor;

                // The strip's own background is passed on so the letter images match it.
                PaintPosition(ix1, ix2, weights, order, g, colors, position % 2 == 0 ? bgCol : Color2.White);
            }
            g.SmoothingMode = SmoothingMode2.Default;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
