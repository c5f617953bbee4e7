/*
 * The constructor keeps the matrix and the dimension, and SetAxis chooses which column and name
 * feed each axis. Then OnPaint checks that there is room and dispatches on the dimension: 1 goes
 * to the strip plot, 2 to the scatter plot, and any other value to the rotating 3D view. Each
 * painter rescales its columns to [-1, 1] through Scaled and maps them to pixels inside the
 * margin. DrawAxis labels the axis ends with the raw column minimum and maximum. In 3D, the mouse
 * handlers change yaw and pitch, which Project reads on the next paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PluginBase2.Pca {
    /// <summary>
    /// Draws the rows of a matrix as points on one, two or three of its columns. One dimension: the
    /// values along a horizontal axis, each row at its own height inside a band (a strip plot). Two
    /// dimensions: a scatter plot. Three dimensions: the points in a cube, projected after a
    /// rotation that dragging with the mouse changes.
    /// </summary>
    public class ComponentPlot : Control {
        /// <summary>
        /// Pixels kept free on every side for axes and labels. The plot area is the client size
        /// minus twice this value.
        /// </summary>
        private const int margin = 50;
        /// <summary>
        /// Rows are the points and columns the variables. The reference is kept, so later changes
        /// by the caller show on the next paint.
        /// </summary>
        private readonly double[,] data;
        private readonly int dimension;
        /// <summary>
        /// Column index for x, y and, in 3D, the third axis. All are 0 until SetAxis changes them.
        /// </summary>
        private readonly int[] columns = new int[3];
        private readonly string[] names = { "", "", "" };
        /// <summary>
        /// Rotation angles in radians. Yaw is unbounded, while OnMouseMove keeps pitch within
        /// [-π/2, π/2].
        /// </summary>
        private double yaw = 0.6;
        private double pitch = 0.4;
        private Point dragStart;
        private bool dragging;

        public ComponentPlot(double[,] data, int dimension) {
            this.data = data;
            this.dimension = dimension;
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        /// <summary>
        /// The axis must be 0, 1 or 2, or the array access throws. The column is not checked here,
        /// so a bad index fails during painting.
        /// </summary>
        public void SetAxis(int axis, int column, string name) {
            columns[axis] = column;
            names[axis] = name;
            Invalidate();
        }

        /// <summary>
        /// The values of the column scaled to [-1, 1] (0 when all are equal).
        /// </summary>
        private double[] Scaled(int column) {
            // With an empty matrix the loops never run and the result is an empty array.
            int n = data.GetLength(0);
            double min = double.MaxValue;
            double max = double.MinValue;
            for (int i = 0; i < n; i++) {
                min = Math.Min(min, data[i, column]);
                max = Math.Max(max, data[i, column]);
            }
            double[] result = new double[n];
            for (int i = 0; i < n; i++) {
                // For example, the values 2, 4 and 6 give min 2 and max 6, which scale to -1, 0
                // and 1.
                result[i] = max > min ? 2 * (data[i, column] - min) / (max - min) - 1 : 0;
            }
            return result;
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // Only the 3D view rotates, so in the other views a press never starts a drag.
            dragging = dimension == 3;
            dragStart = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (!dragging) {
                return;
            }
            // Rotation moves 0.01 radian per pixel, so a 100-pixel move to the right turns yaw by
            // 1 radian. The start point is reset on each move, so the turn follows each step of
            // the drag.
            yaw += (e.X - dragStart.X) * 0.01;
            pitch = Math.Max(-Math.PI / 2, Math.Min(Math.PI / 2, pitch + (e.Y - dragStart.Y) * 0.01));
            dragStart = e.Location;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            dragging = false;
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int width = ClientSize.Width - 2 * margin;
            int height = ClientSize.Height - 2 * margin;
            // Nothing is drawn when the control is no larger than the margins or when the matrix
            // has no columns.
            if (width <= 0 || height <= 0 || data.GetLength(1) == 0) {
                return;
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            switch (dimension) {
                case 1:
                    Paint1(g, width, height);
                    break;
                case 2:
                    Paint2(g, width, height);
                    break;
                default:
                    Paint3(g, width, height);
                    break;
            }
        }

        private void Paint1(Graphics g, int width, int height) {
            double[] x = Scaled(columns[0]);
            // The band is at most 200 pixels high and is centred vertically in the plot area.
            int band = Math.Min(height, 200);
            int top = margin + (height - band) / 2;
            DrawAxis(g, columns[0], margin, top + band, margin + width, top + band, names[0]);
            for (int i = 0; i < x.Length; i++) {
                // The height in the band comes from the row index, so that equal values stay apart.
                double jitter = (i * 0.618034) % 1;
                // The jitter values are the fractional parts of i times 0.618034: rows 0 to 3 give
                // 0, 0.618, 0.236 and 0.854. These spread evenly, and the result is the same on
                // every paint. The 10-pixel reduction and the 5-pixel offset keep the points 5
                // pixels inside the band.
                DrawPoint(g, margin + (x[i] + 1) / 2 * width, top + jitter * (band - 10) + 5, Brushes.DarkSlateGray);
            }
        }

        private void Paint2(Graphics g, int width, int height) {
            double[] x = Scaled(columns[0]);
            double[] y = Scaled(columns[1]);
            DrawAxis(g, columns[0], margin, margin + height, margin + width, margin + height, names[0]);
            DrawAxis(g, columns[1], margin, margin + height, margin, margin, names[1]);
            for (int i = 0; i < x.Length; i++) {
                // Scaled y equal to 1 lands at the top margin and -1 at the bottom, because pixel
                // y grows downward.
                DrawPoint(g, margin + (x[i] + 1) / 2 * width, margin + (1 - y[i]) / 2 * height, Brushes.DarkSlateGray);
            }
        }

        private void Paint3(Graphics g, int width, int height) {
            double[][] p = { Scaled(columns[0]), Scaled(columns[1]), Scaled(columns[2]) };
            // After rotation no point lies farther than √3 from the centre, so its offset is at
            // most about 1.73 / 3.6 ≈ 0.48 of the smaller side, which is inside the half-size. The
            // 1.2-long axes reach a third of that side.
            double scale = Math.Min(width, height) / 3.6;
            double cx = margin + width / 2.0;
            double cy = margin + height / 2.0;
            using (Pen pen = new Pen(Color.Gray)) {
                for (int a = 0; a < 3; a++) {
                    double[] end = new double[3];
                    // Each axis runs from the origin to 1.2 along one unit direction, just past
                    // the data range of ±1, with its name drawn at the tip.
                    end[a] = 1.2;
                    Project(new double[3], scale, cx, cy, out double x0, out double y0, out _);
                    Project(end, scale, cx, cy, out double x1, out double y1, out _);
                    g.DrawLine(pen, (float) x0, (float) y0, (float) x1, (float) y1);
                    g.DrawString(names[a], Font, Brushes.Black, (float) x1, (float) y1);
                }
            }
            int n = p[0].Length;
            double[] sx = new double[n];
            double[] sy = new double[n];
            double[] depth = new double[n];
            int[] order = new int[n];
            for (int i = 0; i < n; i++) {
                Project(new[] { p[0][i], p[1][i], p[2][i] }, scale, cx, cy, out sx[i], out sy[i], out depth[i]);
                order[i] = i;
            }
            // Far points first, so that near ones are drawn over them.
            Array.Sort(order, (i, j) => depth[j].CompareTo(depth[i]));
            foreach (int i in order) {
                // Points with positive depth lie behind the centre and are drawn lighter.
                DrawPoint(g, sx[i], sy[i], depth[i] > 0 ? Brushes.LightSlateGray : Brushes.DarkSlateGray);
            }
        }

        /// <summary>
        /// Rotates the point by yaw about the vertical axis and by pitch about the horizontal one,
        /// then drops the depth (positive is away from the viewer).
        /// </summary>
        private void Project(double[] v, double scale, double cx, double cy, out double x, out double y, out double depth) {
            // Yaw mixes x with the third coordinate. Pitch then mixes y with the resulting depth.
            // Both are rotations, so lengths are kept.
            double x1 = v[0] * Math.Cos(yaw) + v[2] * Math.Sin(yaw);
            double z1 = -v[0] * Math.Sin(yaw) + v[2] * Math.Cos(yaw);
            double y1 = v[1] * Math.Cos(pitch) - z1 * Math.Sin(pitch);
            depth = v[1] * Math.Sin(pitch) + z1 * Math.Cos(pitch);
            x = cx + x1 * scale;
            // The result is subtracted because screen y grows downward.
            y = cy - y1 * scale;
        }

        /// <summary>
        /// An axis line labelled with its name and with the smallest and largest value of its
        /// column at the ends.
        /// </summary>
        private void DrawAxis(Graphics g, int column, float x0, float y0, float x1, float y1, string name) {
            // These are the same raw bounds that Scaled uses, so the end labels match the points
            // drawn at -1 and 1.
            double min = double.MaxValue;
            double max = double.MinValue;
            for (int i = 0; i < data.GetLength(0); i++) {
                min = Math.Min(min, data[i, column]);
                max = Math.Max(max, data[i, column]);
            }
            g.DrawLine(Pens.Black, x0, y0, x1, y1);
            // The direction comes from the end points. Horizontal axes pass equal y values, and
            // the vertical axis in Paint2 passes equal x values.
            bool horizontal = y0 == y1;
            if (horizontal) {
                // The G3 format gives three significant digits, so 12345 prints as 1.23E+04.
                g.DrawString(min.ToString("G3"), Font, Brushes.Black, x0, y0 + 4);
                g.DrawString(max.ToString("G3"), Font, Brushes.Black, x1 - 30, y0 + 4);
                g.DrawString(name, Font, Brushes.Black, (x0 + x1) / 2 - 30, y0 + 18);
            } else {
                // Paint2 passes the bottom end as y0, so the minimum goes at the bottom and the
                // maximum at the top end, y1.
                g.DrawString(min.ToString("G3"), Font, Brushes.Black, x0 - 45, y0 - 14);
                g.DrawString(max.ToString("G3"), Font, Brushes.Black, x0 - 45, y1);
                g.DrawString(name, Font, Brushes.Black, x0 - 45, (y0 + y1) / 2);
            }
        }

        private static void DrawPoint(Graphics g, double x, double y, Brush brush) {
            // A 6-pixel disc centred on (x, y).
            g.FillEllipse(brush, (float) x - 3, (float) y - 3, 6, 6);
        }
    }
}
