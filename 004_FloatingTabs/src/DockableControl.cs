/*
 * A panel that sits docked in a BaseGrid tile or floats in its own tool window, with a coloured
 * header strip used as the drag handle. Every state change goes through Status, whose setter
 * rebuilds the layout and shows or hides the window. Dragging the header or moving the window
 * enters a moving state that shows a bitmap snapshot and raises MovingOverGrid or LeavingGrid for
 * the grid. A 100 ms timer ends the move once the left button is up, docking if the cursor is over
 * the grid and floating otherwise. ParentGrid must be set before any drag starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FloatingTabs {
    public class DockableControl : Control {
        /// <summary>
        /// X1/Y1 give the top-left tile and W/H the span in tiles; X2/Y2 are inclusive, so X1=2
        /// with W=3 gives X2=4.
        /// </summary>
        public int X1;
        public int W { get; set; } = 1;
        public int Y1;
        public int H { get; set; } = 1;

        public int X2 => X1 + W - 1;
        public int Y2 => Y1 + H - 1;

        //The header
        readonly Control _header = new Control() {Dock = DockStyle.Top, Height = 10, BackColor = Color.Gray, Cursor = Cursors.SizeAll};
        public readonly Control MainControl = new Control() {Dock = DockStyle.Fill};

        /// <summary>
        /// Floating host; WindowVisible moves this control into it.
        /// </summary>
        readonly Form _window = new Form() {FormBorderStyle = FormBorderStyle.SizableToolWindow, ControlBox = false, Text = " ", Visible = false};
        
        readonly PictureBox _pictureBox = new PictureBox() {Dock = DockStyle.Fill};

        public DockableControl(Color? headerColor = null) {
            LayoutHeader();

            _header.BackColor = headerColor??Color.Gray;

            DoubleBuffered = true;
            Dock = DockStyle.Fill;

            _header.MouseDown += StartMovingDocked;
            // Closing is cancelled unless the state is Destroyed.
            _window.Closing += (sender, e) => { if (_status != States.Destroyed) e.Cancel = true; };
            _window.Move += MoveWindowed;   
            _header.MouseMove += MoveDocked;
            // Polls every 100 ms; StopMoving ends a drag on the first tick after the left button
            // is released.
            var t = new Timer {Interval = 100};
            t.Tick += StopMoving;
            t.Start();
            
            // Gives the floating window a blank icon.
            var btr = new Bitmap(78,78);
            Icon=Icon.FromHandle(btr.GetHicon());
        }
        
        #region State Machine

        public enum States {
            Docked,
            DockedMoving,
            Windowed,
            WindowedMoving,
            Destroyed
        }

        States _status = States.Docked;

        public States Status {
            get => _status;
            // Any assignment, even of the current state, reruns SetWindowType and so rebuilds the
            // layout.
            set {
                _status = value;
                SetWindowType();
            }
        }

        #endregion

        #region Window Mode

        public void SetWindowBounds(Rectangle b) {
            _window.SetBounds(b.X,b.Y,b.Width,b.Height);
        }

        public void BringWindowToFront() {
            _window.Activate();
        }

        /// <summary>
        /// DockedMoving uses a borderless window holding a snapshot of the panel. Windowed drops
        /// the header and uses a sizable tool window. Destroyed disposes the window and this
        /// control.
        /// </summary>
        void SetWindowType() {

            switch (Status) {
                case States.Docked:
                    LayoutHeader();
                    WindowHidden();
                    break;
                case States.DockedMoving:
                    _window.FormBorderStyle = FormBorderStyle.None;
                    LayoutSnapshot();
                    WindowVisible();
                    break;
                case States.Windowed:
                    _window.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    LayoutNoHeader();
                    WindowVisible();
                    break;
                case States.WindowedMoving:
                    _window.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    LayoutSnapshot();
                    WindowVisible();
                    break;
                case States.Destroyed:
                    _window.Hide();
                    _window.Dispose();
                    Dispose();
                    break;
            }
        }
        
        /// <summary>
        /// The window follows the cursor by the offset recorded at mouse down: start (100,50) with
        /// the mouse moved by (+30,-10) places it at (130,40).
        /// </summary>
        void MoveDocked(object sender, MouseEventArgs e) {
            if (Status != States.DockedMoving) return;
            var cursor = Cursor.Position;
            
            _window.SetBounds(_moveStartControlPos.X+(cursor.X-_moveStartMousePos.X), _moveStartControlPos.Y+(cursor.Y-_moveStartMousePos.Y), this.Width, this.Height);
            
            if (OverGrid(cursor))
                MovingOverGrid?.Invoke(this, cursor);
            else
                LeavingGrid?.Invoke(this, false);
        }
        
        /// <summary>
        /// On release, docks if the cursor is over the grid and floats otherwise. Docking re-adds
        /// the panel using the grid's current selection. LeavingGrid(false) closes the grid's
        /// overview, which re-arranges it.
        /// </summary>
        void StopMoving(object sender, EventArgs args) {
            if (Status != States.WindowedMoving && Status!=States.DockedMoving) return;
            if (MouseButtons==MouseButtons.Left) return;
            
            Status = OverGrid(Cursor.Position) ? States.Docked : States.Windowed;
            if (Status==States.Docked) ParentGrid.AddGridItem(this);
            LeavingGrid?.Invoke(this, false); 
        }
        
        /// <summary>
        /// The first move of a floating window snapshots the grid and enters WindowedMoving. Moves
        /// are ignored while the control has no size or no grid.
        /// </summary>
        void MoveWindowed(object sender, EventArgs args) {
            if (Width==0 || Height==0) return;
            if (ParentGrid == null) return;
            
            if (Status==States.Windowed) {
                ParentGrid.Refresh();
                ParentGrid.SaveOverview();
                Status=States.WindowedMoving;
            }
            
            if (Status!=States.WindowedMoving) return;

            if (OverGrid(Cursor.Position))
                MovingOverGrid?.Invoke(this, Cursor.Position);
            else
                LeavingGrid?.Invoke(this, false);
        }
        
        #endregion

        #region Docked Mode

        /// <summary>
        /// Emptying the window before hiding it releases this control.
        /// </summary>
        public void WindowHidden() {
            _window.Controls.Clear();
            _window.Visible=false;
        }
        
        /// <summary>
        /// Adding this control to the window takes it out of its previous parent, such as the grid.
        /// </summary>
        public void WindowVisible() {
            _window.SuspendLayout();
            _window.Controls.Clear();
            _window.Controls.Add(this);
            _window.Visible=true;
            _window.ResumeLayout();
            Refresh();
            _window.Refresh();
        }
        
        /// <summary>
        /// MainControl is brought to the front so it docks last and fills the space the top-docked
        /// header leaves.
        /// </summary>
        void LayoutHeader() {
            Controls.Clear();
            Controls.Add(MainControl);
            Controls.Add(_header);
            MainControl.BringToFront();
            SetBounds(0, 0, Width, Height); 
        }

        void LayoutNoHeader() {
            Controls.Clear();
            Controls.Add(MainControl);
            Dock=DockStyle.Fill;
        }
        
        /// <summary>
        /// Draws the current look into a bitmap and swaps all children for a picture box that shows
        /// it.
        /// </summary>
        void LayoutSnapshot() {
            SetBounds(0, 0, Width, Height);
            Bitmap b = new Bitmap(Bounds.Width, Bounds.Height);
            DrawToBitmap(b, Bounds);
            _pictureBox.Image = b;
            Controls.Clear();
            Controls.Add(_pictureBox);
        }
        
        /// <summary>
        /// The positions are recorded before the state change. Once Status is set, WindowVisible
        /// has moved this control into the window, so the grid's saved overview lacks it.
        /// </summary>
        void StartMovingDocked(object sender, MouseEventArgs e) {
            _moveStartMousePos = Cursor.Position;
            _moveStartControlPos = PointToScreen(new Point(0, 0));
            Status=States.DockedMoving;
            ParentGrid.Refresh();
            ParentGrid.SaveOverview();
            _window.SetBounds(_moveStartControlPos.X, _moveStartControlPos.Y, Width, Height);
        }
        
        #endregion
        
        public Color TopBarColor {
            get => _header.BackColor;
            set => _header.BackColor = value;
        }
        
        public Icon Icon {
            get => _window.Icon;
            set => _window.Icon = value;
        }

        public BaseGrid ParentGrid { get; set; }

        public event EventHandler<Point> MovingOverGrid;
        public event EventHandler<bool> LeavingGrid;

        Point _moveStartMousePos, _moveStartControlPos;

        /// <summary>
        /// Inclusive bounds test in screen coordinates.
        /// </summary>
        bool OverGrid(Point p) {
            Point tp = ParentGrid.PointToScreen(new Point(0, 0));
            return p.X >= tp.X && p.X <= tp.X + ParentGrid.Width && p.Y >= tp.Y && p.Y <= tp.Y + ParentGrid.Height;
        }
        
        //externally called
        public void Dispose() {
            // The Closing handler cancels closing unless Status is Destroyed, so in other states
            // the window is only hidden.
            _window.Hide();
            _window.Close();
        }
        
        //Virtual overrides    
        public virtual bool MergeWith(DockableControl g) => this is DockableTabControl && g is DockableTabControl;
    }
}
