/*
 * Draws many volcano plots in a square grid on a scrollable control and turns mouse clicks into
 * plot indices. Per-plot setters store points, pens, threshold curves, label colors and labels in
 * arrays sized by the constructor, and Register connects painting and clicks to the control. Each
 * paint rebuilds a grid of ceil(sqrt(n)) by ceil(sqrt(n)) axes, sets each axis's limits either
 * from its own points or from the shared global limits, and draws axes, points, curves and a
 * label. The paint handler records the scroll offset that MouseClicked later adds to click
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using BaseLib.Forms.Base;
using BaseLibS.Drawing;
using BaseLibS.Graph.Scroll;
using BaseLibS.Symbol;

namespace PluginMultiVolcano.Views {
    public class MultiVolcanoPanelControlModel: ISimpleScrollableControlModel {
        private bool _useGlobalLimits;
        /// <summary>
        /// Starts at x in [-10, 10] and y in [0, 10] and only widens as SetPoints adds data; used
        /// for every plot while _useGlobalLimits is on.
        /// </summary>
        private (Limits xLimits, Limits yLimits) _globalLimit;
        private (int X, int Y) _currentOffset;
        public event EventHandler Close;
        public EventHandler<int> PlotClicked;

        private readonly PointF[][] _classACurves;
        private readonly PointF[][] _classBCurves;
        private readonly PointF[][] _points;
        /// <summary>
        /// For each plot, one pen per data point, indexed by the point's original index.
        /// </summary>
        private readonly Pen2[][] _colors;
        private readonly Brush2[] _labelColors;
        /// <summary>
        /// Keyed by the color's integer value so points with equal colors share one Pen2.
        /// </summary>
        private readonly Dictionary<int, Pen2> _penCache = new Dictionary<int, Pen2>();
        
        private readonly int _numberOfPlots;

        private ISimpleScrollableControl _control;

        public MultiVolcanoPanelControlModel(int numberOfPlots) {
            _numberOfPlots = numberOfPlots;
            _classACurves = new PointF[numberOfPlots][];
            _classBCurves = new PointF[numberOfPlots][];
            _points = new PointF[numberOfPlots][];
            _colors = new Pen2[numberOfPlots][];
            _labelColors = new Brush2[numberOfPlots];
            _globalLimit = (new Limits(-10, 10), new Limits(0, 10));
            _useGlobalLimits = false;
            _currentOffset = (0, 0);
        }

        public void Register(ISimpleScrollableControl control) {
            _control = control;
            // The offset is stored after drawing, so a click before the first paint is read with
            // offset (0, 0).
            control.OnPaintMainView = (g, x, y, width, height, isOverview) => {
                Paint(g, x, y, width, height);
                _currentOffset = (x, y);
            };
            control.OnMouseClickMainView += args => { MouseClicked(control, args); };
        }

        private void MouseClicked(ISimpleScrollableControl control, BasicMouseEventArgs args) {
            var cols = (int) Math.Ceiling(Math.Sqrt(_numberOfPlots));
            var rows = cols;
            var figure = new Figure(cols, rows);

            var screen = new Screen(control.Width1, control.Height1, figure);
            // Example: screen width 900 with 3 columns, a click at x 100 with scroll offset 500
            // gives relX 0.667 and column 2.
            var relX = 1.0 * (args.X + _currentOffset.X) / screen.Width;
            int colHit = (int) Math.Floor(relX * rows);
            var relY = 1.0 * (args.Y + _currentOffset.Y) / screen.Height;
            int rowHit = (int) Math.Floor(relY * cols);
            Debug.WriteLine($"mouse: ({args.X}, {args.Y}), screen: ({screen.Width}, {screen.Height}), hit: {rowHit}, {colHit}");

            // Cells are numbered row by row, matching plot k at row k / cols and column k % cols
            // in DrawResults; cells past the last plot fail the range check and raise nothing.
            var hitIndex = rowHit * rows + colHit;

            if (0 <= hitIndex && hitIndex < _numberOfPlots) {
                PlotClicked?.Invoke(this, hitIndex);
            }
        }

        private void Paint(IGraphics g, int x, int y, int width, int height) {
            Debug.WriteLine("drawing...");
            g.FillRectangle(Brushes2.White, x, y, width, height);

            var cols = (int) Math.Ceiling(Math.Sqrt(_numberOfPlots));
            var rows = cols;
            var figure = new Figure(cols, rows);

            var screen = new Screen(width, height, figure);

            var matrix = new System.Drawing.Drawing2D.Matrix();
            matrix.Translate(-x, -y);
            screen.SetTransform(matrix);

            DrawResults(screen, g);
        }

        /// <summary>
        /// Bounds start at 0, so the range always includes 0: points with X from 2 to 5 give x
        /// limits [0, 5]. NaN coordinates fail every comparison and leave the bounds unchanged.
        /// </summary>
        private (Limits xLimits, Limits yLimits) Limits(PointF[] points) {
            double xMin = 0, xMax = 0, yMin = 0, yMax = 0;
            foreach (var point in points) {
                if (point.X < xMin) {
                    xMin = point.X;
                } else if (point.X > xMax) {
                    xMax = point.X;
                }

                if (point.Y < yMin) {
                    yMin = point.Y;
                } else if (point.Y > yMax) {
                    yMax = point.Y;
                }
            }

            return (new Limits(xMin, xMax), new Limits(yMin, yMax));
        }

        private void DrawResults(Screen screen, IGraphics g) {
            var isOfInterest =
                new bool[_points.FirstOrDefault(p => p != null)?.Length ?? 0]; // assume that all points are equally long
            var figure = screen.Figure;
            var numColumns = figure.Cols;

            for (int k = 0; k < _numberOfPlots; k++) {
                var points = _points[k];
                var pens = _colors[k];
                if (points == null || pens == null) {
                    continue;
                }

                // With 3 columns, plot 4 sits at row 1, column 1.
                var col = k % numColumns;
                var row = k / numColumns;

                var axis = figure.Axes[row, col];

                if (_useGlobalLimits) {
                    (axis.Xlim, axis.Ylim) = _globalLimit;
                } else {
                    (axis.Xlim, axis.Ylim) = Limits(points);
                }

                var font = new Font2("Courier New", 8);
                DrawXAxis(screen, g, axis, row, col, font);

                DrawYAxis(screen, g, axis, row, col, font);

                // Keeps only points with both coordinates defined and Y above 0, and records each
                // kept point's original index so pens still line up after filtering; points 0 to 3
                // with point 1 NaN give positions [p0, p2, p3] and indices [0, 2, 3].
                var transformedPoints = points
                    .Select((p, i) => (p, i))
                    .Where(tup => !float.IsNaN(tup.Item1.X) && !float.IsNaN(tup.Item1.Y) && tup.Item1.Y > 0)
                    .ToArray()
                    .Aggregate(
                        (new List<PointF>(), new List<int>()),
                        (result1, tup) => {
                            result1.Item1.Add(tup.Item1);
                            result1.Item2.Add(tup.Item2);
                            return result1;
                        },
                        result1 => (result1.Item1.ToArray(), result1.Item2.ToArray())
                    );

                // Converts the kept points from data to pixel coordinates in place; the index
                // array stays as it is.
                screen.TransformPoints(transformedPoints.Item1, row, col);

                // Highlighted points are filled after the loop so they are painted over the
                // outlines of the other points.
                var tobedrawnLater = new List<(PointF point, Pen2 pen)>();

                foreach (var tup in transformedPoints.Item2.Zip(transformedPoints.Item1, (i, f) => (i, f))) {
                    if (isOfInterest[tup.Item1]) {
                        tobedrawnLater.Add((tup.Item2, pens[tup.Item1]));
                    }

                    g.DrawRectangle(pens[tup.Item1], tup.Item2.X, tup.Item2.Y, 3, 3);
                }

                foreach (var tup in tobedrawnLater) {
                    var point = tup.Item1;
                    var pen = tup.Item2;
                    g.FillRectangle(new Brush2(pen.Color), point.X, point.Y, 4, 4);
                }

                DrawS0Curve(k, screen, row, col, g);


                // The label is anchored at the plot's corner of lowest x and highest y.
                var labelPosition = new PointF(axis.Xlim.Low, axis.Ylim.High);
                screen.TransformPoint(ref labelPosition, row, col);
                g.DrawString(Labels[k], font, _labelColors[k], labelPosition.X, labelPosition.Y);
            }
        }

        private static void DrawYAxis(Screen screen, IGraphics g, Axes axis, int row, int col, Font2 font) {
            // draw Y axis
            var yAxisXPosition =
                axis.Xlim.Low;
            // The Y axis is placed at the low end of the x range, not at x = 0.
            var vertical1 = new PointF(yAxisXPosition, axis.Ylim.Low);
            screen.TransformPoint(ref vertical1, row, col);
            var vertical2 = new PointF(yAxisXPosition, axis.Ylim.High);
            screen.TransformPoint(ref vertical2, row, col);
            g.DrawLine(Pens2.Black, vertical1.X, vertical1.Y, vertical2.X, vertical2.Y);
            var pointsOnY = axis.YTicks.Select(tick => new PointF(yAxisXPosition, (float) tick)).ToArray();
            screen.TransformPoints(pointsOnY, row, col);

            // Zip stops at the shorter of ticks and labels; each label ends 3 px left of its tick
            // and is centered on it vertically.
            foreach (var (point, label) in pointsOnY.Zip(axis.YTickLabels, (point, label) => (point, label))) {
                g.DrawLine(Pens2.Black, point.X, point.Y, point.X - 3, point.Y);
                var size = g.MeasureString(label, font);
                g.DrawString(label, font, Brushes2.Black,
                    new Point2(point.X - size.Width - 3, point.Y - size.Height / 2));
            }
        }

        private static void DrawXAxis(Screen screen, IGraphics g, Axes axis, int row, int col, Font2 font) {
            // draw X axis
            var horizontal1 = new PointF(axis.Xlim.Low, 0);
            screen.TransformPoint(ref horizontal1, row, col);
            var horizontal2 = new PointF(axis.Xlim.High, 0);
            screen.TransformPoint(ref horizontal2, row, col);
            g.DrawLine(Pens2.Black, horizontal1.X, horizontal1.Y, horizontal2.X, horizontal2.Y);
            var pointsOnX = axis.XTicks.Select(tick => new PointF((float) tick, 0)).ToArray();
            screen.TransformPoints(pointsOnX, row, col);
            const int tickSize = 3;

            foreach (var (point, label) in pointsOnX.Zip(axis.XTickLabels, (point, label) => (point, label))) {
                g.DrawLine(Pens2.Black, point.X, point.Y, point.X, point.Y + tickSize);

                // The digits and the minus sign are measured separately and the label is shifted
                // left by half of each; digits 20 px wide and a minus 6 px wide start the label 13
                // px left of the tick.
                if (label.StartsWith("-")) {
                    var labelSize = g.MeasureString(label.TrimStart('-'), font);
                    var minusSize = g.MeasureString("-", font);
                    g.DrawString(label, font, Brushes2.Black,
                        new Point2(point.X - labelSize.Width / 2 - minusSize.Width / 2, point.Y + tickSize));
                } else {
                    var labelSize = g.MeasureString(label, font);
                    g.DrawString(label, font, Brushes2.Black,
                        new Point2(point.X - labelSize.Width / 2, point.Y + tickSize));
                }
            }
        }

        /// <summary>
        /// The curves are clipped to the current axis limits; class B uses a dotted copy of class
        /// A's black pen.
        /// </summary>
        private void DrawS0Curve(int k, Screen screen, int row, int col, IGraphics g) {
            var axis = screen.Figure.Axes[row, col];
            (float xMin, float xMax) = axis.Xlim;
            var yMax = axis.Ylim.High;

            {
                var pen = Pens2.Black;
                var classACurve = _classACurves[k];
                if (classACurve != null) {
                    DrawS0Curve(classACurve, screen, row, col, g, xMin, xMax, yMax, pen);
                }

                var classBCurve = _classBCurves[k];
                if (classBCurve != null) {
                    var penClassB = new Pen2(pen.Color, pen.Width) {DashStyle = DashStyle2.Dot};
                    DrawS0Curve(classBCurve, screen, row, col, g, xMin, xMax, yMax, penClassB);
                }
            }
        }

        /// <summary>
        /// Splits the curve at x = 0 and draws each side as its own polyline, so no segment joins
        /// the two branches. Points at exactly x = 0, outside the x range or at or above yMax are
        /// dropped, and a side with fewer than two points is skipped.
        /// </summary>
        private static void DrawS0Curve(PointF[] curve, Screen screen, int row, int col, IGraphics g,
            float xMin, float xMax, float yMax, Pen2 pen) {
            {
                // positive side of curve
                var positiveSideOfCurve = curve
                    .Where(p => p.X > 0 && p.X < xMax && p.Y < yMax)
                    .ToArray();
                if (positiveSideOfCurve.Length > 1) {
                    screen.TransformPoints(positiveSideOfCurve, row, col);
                    g.DrawLines(pen,
                        positiveSideOfCurve.Select(p => new Point2(p.X, p.Y)).ToArray());
                }
            }
            {
                // negative side of curve
                var negativeSideOfCurve = curve
                    .Where(p => p.X < 0 && p.X > xMin && p.Y < yMax)
                    .ToArray();
                if (negativeSideOfCurve.Length > 1) {
                    screen.TransformPoints(negativeSideOfCurve, row, col);
                    g.DrawLines(pen,
                        negativeSideOfCurve.Select(p => new Point2(p.X, p.Y)).ToArray());
                }
            }
        }

        /// <summary>
        /// These interface members do nothing in this model.
        /// </summary>
        public void ProcessCmdKey(Keys2 keyData, int keyboardId) { }
        public void InvalidateBackgroundImages() { }
        public void OnSizeChanged() { }

        /// <summary>
        /// Indexes are plot indices; plots never given a color keep a null brush.
        /// </summary>
        public void SetLabelColors((int, Color2)[] colors) {
            foreach (var (index, color) in colors) {
                _labelColors[index] = new Brush2(color);
            }
        }

        /// <summary>
        /// DrawResults reads Labels[k] for every plot it draws, so this needs an entry for each
        /// such plot.
        /// </summary>
        public string[] Labels { get; set; }

        public void SetClassACurve(int index, PointF[] points) {
            _classACurves[index] = points;
        }

        public void SetClassBCurve(int index, PointF[] points) {
            _classBCurves[index] = points;
        }

        /// <summary>
        /// The limits only widen, so replacing a plot's points keeps bounds set by earlier data.
        /// </summary>
        private void UpdateGlobalLimit(PointF[] points) {
            foreach (var p in points) {
                if (p.X < _globalLimit.xLimits.Low) {
                    _globalLimit.xLimits.Low = p.X;
                } else if (p.X > _globalLimit.xLimits.High) {
                    _globalLimit.xLimits.High = p.X;
                }

                if (p.Y < _globalLimit.yLimits.Low) {
                    _globalLimit.yLimits.Low = p.Y;
                } else if (p.Y > _globalLimit.yLimits.High) {
                    _globalLimit.yLimits.High = p.Y;
                }
            }
        }

        public void SetPoints(int index, PointF[] points) {
            _points[index] = points;
            UpdateGlobalLimit(points);
        }

        /// <summary>
        /// Every plot receives the same pens. A plot without pens gets a new array sized by the
        /// largest given index plus one, and Max throws if the argument is empty. Each stored array
        /// is a copy of the one just filled.
        /// </summary>
        public void SetProperties((int index, SymbolProperties symbol)[] colors) {
            for (var i = 0; i < _colors.Length; i++) {
                var penArray = _colors[i] ?? new Pen2[colors.Max(p => p.index) + 1];
                foreach (var (ri, symbol) in colors) {
                    if (!_penCache.TryGetValue(symbol.Color.Value, out var pen)) {
                        pen = new Pen2(symbol.Color);
                        _penCache[symbol.Color.Value] = pen;
                    }

                    penArray[ri] = pen;
                }

                _colors[i] = penArray.ToArray(); // prevent ref modify
            }
        }

        /// <summary>
        /// Only flips the flag; the change shows on the next paint.
        /// </summary>
        public void ToggleUseGlobalLimits() {
            _useGlobalLimits = !_useGlobalLimits;
        }

        /// <summary>
        /// Does nothing until Register has supplied a control.
        /// </summary>
        public void Print() {
            if (_control != null) {
                Printing.PrintFullSize(_control, "Hawaii");
            }
        }
    }
}
