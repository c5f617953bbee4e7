/*
 * Lays out DockableControl panels on a grid whose row and column sizes are fractions of the
 * control's height and width. AddGridItem registers a panel with a requested tile box and
 * subscribes to its drag events. ArrangeControls then rebuilds the children, adds draggable grid
 * lines and places the docked panels. While a panel is dragged over the grid, a saved bitmap
 * snapshot is shown with the tiles shaded, and the tiles under the cursor become the selection
 * that the next AddGridItem without a position uses. SetRowsCols must run before any tile is
 * computed, because it fills the size arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FloatingTabs {
    public partial class BaseGrid : Control {
        /// <summary>
        /// A null color falls back to gray; the color is stored before InitializeComponent runs.
        /// </summary>
        public BaseGrid(Color? headerColor = null) {
            HeaderColor = headerColor??Color.Gray;
            InitializeComponent();
        }
        
        /// <summary>
        /// Recomputed on every access, so each loop over it sees the current Status values.
        /// </summary>
        internal List<DockableControl> DockableControlsWindowed => DockableControls.FindAll(d => d.Status == DockableControl.States.Windowed);

        /// <summary>
        /// A size array is used only when its length matches the count; otherwise every entry gets
        /// an equal fraction, so rows=3 with a two-element array gives thirds.
        /// </summary>
        public void SetRowsCols(int rows, int cols, double[] rowSizes=null, double[] colSizes=null) {
            Controls.Clear();
            DockableControls.Clear();
            _rowSizes = rowSizes!=null && rowSizes.Length==rows?rowSizes:IniSizes(rows);
            _colSizes = colSizes!=null && colSizes.Length==cols?colSizes:IniSizes(cols);
        }
               
        public Rectangle GetTile(int Y, int X)
            => GetTile(Y, X, 1, 1);

        /// <summary>
        /// Adds up the fractions before X (or Y) for the edge and the fractions of the spanned
        /// cells for the extent, then truncates. For example, with colSizes {0.25, 0.75}, Width
        /// 400, X=1 and W=1, the result is x=100 and width=300. An index past the arrays throws.
        /// </summary>
        public Rectangle GetTile(int Y, int X, int W, int H) {
            double x1 = 0, y1 = 0, spanWidth = 0, spanHeight = 0;
            for (int n = 0; n < X; n++) x1 += _colSizes[n]*Width;
            for (int n = X; n < X+W; n++) spanWidth += _colSizes[n]*Width;
            for (int n = 0; n < Y; n++) y1 += _rowSizes[n]*Height;
            for (int n = Y; n < Y+H; n++) spanHeight += _rowSizes[n]*Height;
            
            return new Rectangle((int)x1, (int)y1, (int)spanWidth, (int)spanHeight);
        }

        double[] IniSizes(int n) {
            double[] res = new double[n];
            for (int i = 0; i < n; i++) res[i] = 1.0/n;
            return res;
        }

        /// <summary>
        /// Truncates each fraction to whole pixels, so 0.333 of 100 gives 33.
        /// </summary>
        int[] TileSizes(double[] sizes, int totalSize) {
            int[] sizesPix = new int[sizes.Length];
            for (int i = 0; i < sizesPix.Length; i++) sizesPix[i] = (int)(sizes[i] * totalSize);
            return sizesPix;
        }

        public void SetRowSize(int rowNumber, double size) {
            if (rowNumber < NRows) {
                
            }
        }

        /// <summary>
        /// Only x1 == -1 is checked, so this default makes the panel take the current cursor
        /// selection.
        /// </summary>
        public virtual void AddGridItem(DockableControl dockableControl)
            => AddGridItem(dockableControl, (-1, 1, -1, -1));

        /// <summary>
        /// Removing and then inserting at index 0 keeps the list free of duplicates. It also puts
        /// this panel first, so it wins the first placement pass in ArrangeControls.
        /// </summary>
        public void AddGridItem(DockableControl dockableControl, (int x1, int y1, int w, int h) pos) {
            DockableControls.Remove(dockableControl);
            DockableControls.Insert(0, dockableControl);
            dockableControl.ParentGrid = this;

            // Unsubscribing first keeps each handler attached once when the same panel is added
            // again.
            dockableControl.MovingOverGrid -= OnDockableControlOnMovingOverGrid;
            dockableControl.MovingOverGrid += OnDockableControlOnMovingOverGrid;
            
            dockableControl.LeavingGrid -= OnDockableControlOnLeavingGrid;
            dockableControl.LeavingGrid += OnDockableControlOnLeavingGrid;

            int x1, y1, w, h;
            // Without the selection (-1), the box starts at tile 0 with a span of 1. With
            // selectedX1=1 and selectedX2=3, x1=1 and w=3.
            if (pos.x1 == -1) {
                x1 =_selectedX1>=0?_selectedX1:0;
                w = _selectedX2>=x1 ? _selectedX2 - x1 + 1 : 1;
                
                y1 =_selectedY1>=0?_selectedY1:0;
                h = _selectedY2>=y1 ? _selectedY2 - y1 + 1 : 1;
            }
            else {
                x1 = pos.x1;
                y1 = pos.y1;
                w = pos.w;
                h = pos.h;
            }
            
            dockableControl.X1 = x1; dockableControl.W = w;
            dockableControl.Y1 = y1; dockableControl.H = h;
        }

        /// <summary>
        /// True shows the bare snapshot without tile shading; false brings back the live panels and
        /// rearranges them.
        /// </summary>
        void OnDockableControlOnLeavingGrid(object sender, bool args) {
            _onlyImage = args;
            if (_onlyImage) SwitchToOverview();
            else CloseOverview();
        }

        /// <summary>
        /// Shows the shaded snapshot and turns the screen point into the tile selection.
        /// </summary>
        void OnDockableControlOnMovingOverGrid(object sender, Point args) {
            _onlyImage = false;
            SwitchToOverview();
            LocateCursorOnGrid(args);
            Refresh();
        }

        /// <summary>
        /// Does not rearrange; the freed tiles are taken only on the next ArrangeControls.
        /// </summary>
        internal void RemoveGridItem(DockableControl dockableControl) {
            DockableControls.Remove(dockableControl);
            Controls.Remove(dockableControl);
        }
        
        /// <summary>
        /// Adds one line for each inner boundary, NCols-1 vertical and NRows-1 horizontal. Each
        /// line carries its index and its cumulative pixel offset.
        /// </summary>
        void DrawGrid() {
            double p = 0;
            for (int nx = 0; nx < NCols-1; nx++) {
                p += _colSizes[nx] * Width;
                var gl = new GridLine(GridLine.Orientations.Vertical, nx, (int)p, Height);
                gl.Moved += GridLineMoved;
                Controls.Add(gl);
            }
            p = 0;
            for (int ny = 0; ny < NRows-1; ny++) {
                p += _rowSizes[ny] * Height;
                var gl = new GridLine(GridLine.Orientations.Horizontal, ny, (int)p, Width);
                gl.Moved += GridLineMoved;
                Controls.Add(gl);
            }
        }
        
        /// <summary>
        /// GridPos indexes the cell before the line. The new fraction is the line's pixel offset
        /// over the total length, minus the position function's value at GridPos. If that value is
        /// 0 and a line in {0.5, 0.5} is dragged to 300 of 400 pixels, newPos is 0.75 and dPos is
        /// 0.25, giving {0.75, 0.25}.
        /// </summary>
        void GridLineMoved(object sender, Point e) {
            GridLine gl = sender as GridLine;
            if (gl == null) return;

            double[] gSizes = _colSizes;
            int gLength = Width;
            int gPos = gl.Left;
            Func<int, double> gPosition=_colPosition;
            if (gl.Orientation==GridLine.Orientations.Horizontal) {
                gPosition=_rowPosition;
                gSizes=_rowSizes;
                gLength=Height;
                gPos=gl.Top;
            }

            double oldPos = gSizes[gl.GridPos];
            double prevPos=gPosition(gl.GridPos-1);
            double thisPos=gPosition(gl.GridPos);
            double nextPos=gPosition(gl.GridPos+2);

            double newPos = (gPos / (double) gLength)-thisPos;

            // A move past the position at GridPos+2, or before the cell start, is undone.
            if (newPos + thisPos > nextPos || newPos < 0)
                gl.UndoMove();
            else {
                var dPos = newPos-oldPos;
                gSizes[gl.GridPos] = newPos;
                // The change is taken from the next cell, so the fractions keep their sum.
                gSizes[gl.GridPos+1] = gSizes[gl.GridPos+1]-dPos;
                ArrangeControls();
            }
                
        }

        public void HideAllWindows() {
            foreach (DockableControl g in DockableControlsWindowed)
                g.WindowHidden();
        }

        public void ShowAllWindows() {
            foreach (DockableControl g in DockableControlsWindowed)
                g.WindowVisible();
        }

        /// <summary>
        /// Docked panels stay registered; only windowed ones are hidden and dropped.
        /// </summary>
        public void Clear() {
            foreach (DockableControl g in DockableControlsWindowed)
                g.WindowHidden();
            DockableControls.RemoveAll(d => d.Status == DockableControl.States.Windowed);
            Controls.Clear();
        }
        
        #region TileSetup

        /// <summary>
        /// Everything is rebuilt each time: the child controls are cleared, the grid lines are
        /// created again, and the occupancy map starts empty. Placement runs in passes of falling
        /// preference. The request is kept if its tiles are free. Next, the largest free part of
        /// the requested box is tried, then any free box on the whole grid. Panels still left over
        /// are merged into the first docked panel.
        /// </summary>
        public void ArrangeControls() {
            Controls.Clear();
            // Indexed [column, row]; null marks a free tile.
            DockableControl[,] o = new DockableControl[NCols, NRows];
            List<DockableControl> placed = new List<DockableControl>();
            DrawGrid();

            //Setup all Docked Controls
            foreach (var g in DockableControlsDocked) {
                // The panels are added after the grid lines, and BringToFront raises them above
                // those lines.
                if (!Controls.Contains(g)) Controls.Add(g);
                g.Dock = DockStyle.None;
                g.AutoSize=false;
                g.BringToFront();
            }

            //Place all non-overlapping first
            foreach (var g in DockableControlsDocked)
                if (IsOcc(o, g)) continue;
                else PlaceItem(g, placed, o);

            //Cluster and Expand going to the requested places
            foreach (var g in DockableControlsDocked)
                if (placed.Contains(g)) continue;
                else TryPlace(g, placed, o, g.X1, g.X2, g.Y1, g.Y2);

            //Expand freely
            foreach (var g in DockableControlsDocked)
                if (placed.Contains(g)) continue;
                else TryPlace(g, placed, o, 0, NCols-1, 0, NRows-1);

            //Merge the rest
            List<DockableControl> removeList= new List<DockableControl>();
            foreach (var g in DockableControlsDocked) {
                if (placed.Contains(g)) continue;
                // A failed merge sets the first docked panel to Windowed and restarts the whole
                // arrangement from scratch.
                if (!DockableControlsDocked.First().MergeWith(g)) {
                    DockableControlsDocked.First().Status=DockableControl.States.Windowed;
                    ArrangeControls();
                    return;
                }

                removeList.Add(g);
            }
            
            // Removal runs after the loop because the loop enumerates the panel set being changed.
            foreach (DockableControl g in removeList) {
                DockableControls.Remove(g);
                g.Visible=false;
                g.Dispose();
            }
        }

        /// <summary>
        /// Tries start tiles column by column. For each start it tries the largest box first and
        /// shrinks toward it, placing the first free box. With columns 0..1 of row 0 and tile (1,0)
        /// taken, the 2x1 box fails and the 1x1 box at column 0 is placed. On failure the panel
        /// keeps the last box tried, 1x1 at (x2, y2).
        /// </summary>
        void TryPlace(DockableControl g, List<DockableControl> placed, DockableControl[,] o, int x1, int x2, int y1, int y2) {
            bool lDone=false;
            for (int nx = x1; nx <= x2; nx++) {
                for (int ny = y1; ny <= y2; ny++) {
                    for (int nx2 = x2; nx2 >= nx; nx2--) {
                        for (int ny2 = y2; ny2 >= ny; ny2--) {
                            g.X1 = nx;
                            g.W = nx2 - nx + 1;
                            g.Y1 = ny;
                            g.H = ny2 - ny + 1;
                            if (IsOcc(o, g)) continue;
                            PlaceItem(g, placed, o);
                            lDone=true;
                            break;
                        }
                        if (lDone) break;
                    }
                    if (lDone) break;
                }
                if (lDone) return;
            }
        }

        /// <summary>
        /// Unless the box reaches the right or bottom edge, LineWidth is taken off so the panel
        /// leaves the next grid line visible. The tiles from X1 to X2 and Y1 to Y2 are then marked
        /// as taken.
        /// </summary>
        void PlaceItem(DockableControl g, List<DockableControl> placed, DockableControl[,] o) {
            var r = GetTile(g.Y1, g.X1, g.W, g.H);
            
            int wadjust = g.X1 + g.W == NCols ? r.Width : r.Width - GridLine.LineWidth;
            int hadjust = g.Y1 + g.H == NRows ? r.Height : r.Height - GridLine.LineWidth;
            g.SetBounds(r.X,r.Y,wadjust,hadjust);

            placed.Add(g);
            for (int x = g.X1; x <= g.X2; x++) for (int y = g.Y1; y <= g.Y2; y++) o[x, y] = g;
        }
        
        /// <summary>
        /// True if any tile in the panel's box already has an owner.
        /// </summary>
        bool IsOcc(DockableControl[,] o, DockableControl g) => Enumerable.Range(g.X1, g.W).Any(x => Enumerable.Range(g.Y1, g.H).Any(y => o[x, y] != null));
        #endregion
        #region Overview

        /// <summary>
        /// Renders the current look of the grid into a new bitmap, which the overview then shows.
        /// </summary>
        public void SaveOverview() {
            _overview=new Bitmap(Width, Height);
            DrawToBitmap(_overview, new Rectangle(0, 0, Width, Height));

        }
        /// <summary>
        /// When true, the overview paints only the snapshot, with no tile shading.
        /// </summary>
        bool _onlyImage = false;
        
        /// <summary>
        /// Every existing child is hidden before the picture box is added, so only the snapshot
        /// shows.
        /// </summary>
        public void SwitchToOverview() {
            _pictureBox.Image=_overview;
            foreach (Control c in Controls) c.Visible = false;
            Controls.Add(_pictureBox);
            _pictureBox.Visible=true;
        }
        
        /// <summary>
        /// ArrangeControls rebuilds all children after the picture box is removed.
        /// </summary>
        public void CloseOverview() {

            Controls.Remove(_pictureBox);
            foreach (Control c in Controls) c.Visible = true;

            ArrangeControls();
        }

        Bitmap _overview;
        PictureBox _pictureBox;

        void LoadPictureBox() {
            _pictureBox=new PictureBox();
            _pictureBox.BringToFront();
            _pictureBox.Dock=DockStyle.Fill;
            
            // Scales the snapshot to the box, then shades each tile: darker inside the selection,
            // lighter elsewhere, each with a black outline. Math.Max collapses a second corner
            // that lies before the first onto the first.
            _pictureBox.Paint+=(sender, e) => {
                Brush graybrush=new SolidBrush(Color.FromArgb(100,0,0,0));
                Brush blackbrush=new SolidBrush(Color.FromArgb(200,0,0,0));
                Pen blackpen=new Pen(Color.Black, 1);

                if (_pictureBox.Image==null) return;
                
                using (var scaled = new Bitmap(_pictureBox.Image, _pictureBox.Width, _pictureBox.Height))
                    e.Graphics.DrawImage(scaled, new Point(0,0));
                
                if (_onlyImage) return;
                
                for (int nx=0;nx<NCols;nx++)for (int ny=0;ny<NRows;ny++) {
                    var r = GetTile(ny, nx);
                    if (nx>=_selectedX1 && nx<=Math.Max(_selectedX1, _selectedX2) && ny>=_selectedY1 && ny<=Math.Max(_selectedY1, _selectedY2))
                        e.Graphics.FillRectangle(blackbrush, r);
                    else
                        e.Graphics.FillRectangle(graybrush, r);
                    e.Graphics.DrawRectangle(blackpen, r);
                }
            };
        }

        /// <summary>
        /// The tile that strictly contains the point sets the first corner. A tile whose left or
        /// top edge lies within a fifth of the average cell size sets the second corner, and the
        /// last such tile in loop order wins. With Width 400 and NCols 4 the threshold is 20
        /// pixels, so x=190 inside column 1 next to an edge at 200 selects columns 1–2.
        /// </summary>
        void LocateCursorOnGrid(Point pt) {
            int x = pt.X-_pictureBox.PointToScreen(new Point(0, 0)).X;
            int y = pt.Y-_pictureBox.PointToScreen(new Point(0, 0)).Y;
            _selectedX1=_selectedX2=_selectedY1=_selectedY2=-1;
            for (int nx=0;nx<NCols;nx++)for (int ny=0;ny<NRows;ny++) {
                var r = GetTile(ny, nx);
                if (x > r.X && x < r.Right && y > r.Y && y < r.Bottom) {
                    _selectedX1 = nx;
                    _selectedY1 = ny;
                }
                else {
                    if (Math.Abs(x - r.X)<(Width/NCols)/5) _selectedX2=nx;
                    if (Math.Abs(y - r.Y)<(Height/NRows)/5) _selectedY2=ny;
                }
            }

            // If no tile contains the point, everything resets to -1; a missing second corner
            // falls back to the first.
            if (_selectedX1==-1 || _selectedY1==-1) _selectedY2=_selectedY1=_selectedX2=_selectedX1=-1;
            if (_selectedX2==-1) _selectedX2=_selectedX1;
            if (_selectedY2==-1) _selectedY2=_selectedY1;
            
            _pictureBox.Invalidate();
        }

        #endregion
        protected Color HeaderColor;
    }
}
