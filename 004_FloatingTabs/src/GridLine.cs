/*
 * A thin draggable bar that lets the user move a grid boundary along one axis. Mouse down saves
 * the bar's current coordinate and the cursor's screen position. Each mouse move then shifts the
 * bar by how far the cursor moved on the bar's axis and adds that to a running total. Mouse up
 * raises Moved with the total shift, and UndoMove puts the bar back where the drag started.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FloatingTabs
{
    public class GridLine : Control
    {
        /// <summary>
        /// Holds a value only while a drag is in progress; IsMoving is derived from it.
        /// </summary>
        private Point? _lastMousePos;
        private bool IsMoving => _lastMousePos != null;
        /// <summary>
        /// Total shift since mouse down; only X changes for vertical lines and only Y for
        /// horizontal ones.
        /// </summary>
        private Point _delta;
        public readonly int GridPos;
        public event EventHandler<Point> Moved;

        private int _oldPos;

        /// <summary>
        /// Static, so a change affects every line constructed afterwards.
        /// </summary>
        public static int LineWidth = 4;

        public void UndoMove()
        {
            if (Orientation == Orientations.Vertical)
                Left = _oldPos;
            else
                Top = _oldPos;
        }

        public enum Orientations
        {
            Vertical,
            Horizontal
        }

        public Orientations Orientation = Orientations.Vertical;

        public GridLine(Orientations orientation, int gridPos, int pos, int len)
        {
            Orientation = orientation;
            GridPos = gridPos;

            AutoSize = false;
            Dock = DockStyle.None;
            BackColor = Color.DarkGray;
            Cursor = Orientation == Orientations.Horizontal ? Cursors.SizeNS : Cursors.SizeWE;

            if (Orientation == Orientations.Vertical)
            {
                // The bar ends just before pos: pos 100 with LineWidth 4 gives Left 96, covering
                // 96–99.
                Left = pos - LineWidth;
                Top = 0;
                Width = LineWidth;
                Height = len;
            }
            else
            {
                Left = 0;
                Top = pos - LineWidth;
                Width = len;
                Height = LineWidth;
            }

            MouseDown += (sender, args) =>
            {
                _oldPos = Orientation == Orientations.Vertical ? Left : Top;
                // Screen coordinates, so the bar moving under the cursor does not distort later
                // differences.
                _lastMousePos = Cursor.Position;
                _delta = new Point(0, 0);
                BringToFront();
            };

            MouseUp += (sender, args) =>
            {
                if (IsMoving)
                    Moved?.Invoke(this, _delta);
                // A mouse up without an earlier mouse down raises no Moved.
                _lastMousePos = null;
                SendToBack();
            };

            MouseMove += (sender, args) =>
            {
                if (!IsMoving)
                    return;

                if (Orientation == Orientations.Vertical)
                {
                    var diff = Cursor.Position.X - _lastMousePos.Value.X;
                    Left += diff;
                    _delta.X += diff;
                }
                else
                {
                    var diff = Cursor.Position.Y - _lastMousePos.Value.Y;
                    Top += diff;
                    _delta.Y += diff;
                }

                // Re-basing on every move keeps each diff incremental: a cursor going from 200 to
                // 205 and then to 203 shifts Left by +5 and then −2, which leaves _delta.X at 3.
                _lastMousePos = Cursor.Position;
            };
        }
    }
}
