/*
 * A TabControl whose tabs can be dragged with a floating preview form. Dropping a tab on another
 * tab of any control in the shared list inserts it before that tab. Dropping it elsewhere makes a
 * new FloatingTabControl, announced through NewFloatingTabControl. A control left with no pages
 * destroys itself. Mouse down starts the drag, mouse move picks the mode shown by MovingTabForm,
 * and mouse up acts on that mode. Hosting, showing and hiding windows is left to the handlers of
 * the events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FloatingTabs {
    public class FloatingTabControl : TabControl {
        readonly MovingTabForm _movingTabForm = new MovingTabForm();
        readonly List<FloatingTabControl> _floatingTabControls;
        int _xOff;
        int _xStart;
        int _yOff;
        int _yStart;

        public FloatingTabControl(List<FloatingTabControl> floatingTabControls) {
            _floatingTabControls = floatingTabControls;
            // Every instance shares this list, and GetTabPageByTab searches all of them.
            lock (_floatingTabControls) {
                _floatingTabControls.Add(this);
            }
        }

        /// <summary>
        /// Only a press on a tab starts a drag. The preview is placed over the tab's screen
        /// rectangle, and the next two steps just set the offsets to the form's actual desktop
        /// location.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            var location = PointToScreen(new Point(e.X, e.Y));
            var (tabPageWithSize, fTc) = GetTabPageByTab(location);
            if (tabPageWithSize == null) return;

            if (fTc.TabPages.Count == 1) SelectedIndex = 1;

            _xStart = e.X;
            _yStart = e.Y;
            _xOff = tabPageWithSize.X;
            _yOff = tabPageWithSize.Y;
            _movingTabForm.TabPage = tabPageWithSize.TabPage;
            _movingTabForm.Name = tabPageWithSize.TabPage.Text;
            _movingTabForm.MovingFormMode = MovingTabForm.MovingFormModes.On;
            _movingTabForm.StartPosition = FormStartPosition.Manual;
            _movingTabForm.SetBounds(_xOff, _yOff, tabPageWithSize.Width, tabPageWithSize.Height);
            _xOff += _movingTabForm.DesktopLocation.X - _xOff;
            _yOff += _movingTabForm.DesktopLocation.Y - _yOff;
            _movingTabForm.TopMost = true;
            _movingTabForm.ModeOn();
            _movingTabForm.SetBounds(_xOff, _yOff, tabPageWithSize.Width, tabPageWithSize.Height);
            OnMouseMove(e);
        }

        /// <summary>
        /// Over the dragged tab the mode is On; over another tab it is Dock with that tab as
        /// target. Elsewhere it is New when this control has more than one page, otherwise
        /// OnHiddenForm, which raises DoHide once the cursor leaves this control.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (_movingTabForm.MovingFormMode == MovingTabForm.MovingFormModes.Off) return;

            var location = PointToScreen(new Point(e.X, e.Y));
            var (tabPageWithSize, _) = GetTabPageByTab(location);
            if (tabPageWithSize != null) {
                if (tabPageWithSize.TabPage == _movingTabForm.TabPage) {
                    _movingTabForm.MovingFormMode = MovingTabForm.MovingFormModes.On;
                }
                else {
                    _movingTabForm.MovingFormMode = MovingTabForm.MovingFormModes.Dock;
                    _movingTabForm.HoverTab = tabPageWithSize.TabPage;
                }
            }
            else if (TabPages.Count > 1) {
                _movingTabForm.MovingFormMode = MovingTabForm.MovingFormModes.New;
            }
            else {
                _movingTabForm.MovingFormMode = MovingTabForm.MovingFormModes.OnHiddenForm;
                Point pointToScreen = PointToScreen(new Point(0,0));
                int xOff=location.X-  pointToScreen.X;
                int yOff=location.Y-pointToScreen.Y;
                if (!(xOff>=0 && xOff<=Width && yOff>=0 && yOff<=Height))
                    DoHide?.Invoke(this, null);
            }

            // The preview moves by the cursor's movement since mouse down: offset (200,100) and
            // movement (+15,+5) gives (215,105).
            _movingTabForm.SetDesktopLocation(_xOff + (e.X - _xStart), _yOff + (e.Y - _yStart));
        }

        public event EventHandler DoHide;
        public event EventHandler<Point?> DoShow;
        public event EventHandler DoDestroy;
        public event EventHandler<(FloatingTabControl, Rectangle)> NewFloatingTabControl;

        /// <summary>
        /// Acts on the mode set by the last move, then turns the drag off.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            if (_movingTabForm.MovingFormMode == MovingTabForm.MovingFormModes.Off) return;

            if (_movingTabForm.MovingFormMode == MovingTabForm.MovingFormModes.OnHiddenForm) {
                DoShow?.Invoke(this, null);
            }
            
            if (_movingTabForm.MovingFormMode == MovingTabForm.MovingFormModes.New) {
                var floatingTabControl = new FloatingTabControl(_floatingTabControls) {Dock = DockStyle.Fill};
                TabPages.Remove(_movingTabForm.TabPage);
                floatingTabControl.TabPages.Add(_movingTabForm.TabPage);
                // The new control's rectangle starts at the cursor with this control's size.
                var rectangle = new Rectangle(Cursor.Position.X, Cursor.Position.Y, Width, Height);
                NewFloatingTabControl?.Invoke(this, (floatingTabControl, rectangle));
            }

            if (_movingTabForm.MovingFormMode == MovingTabForm.MovingFormModes.Dock && _movingTabForm.TabPage != _movingTabForm.HoverTab) {
                // The page is removed from every control, then inserted before the target tab in
                // the first control containing it and selected there.
                foreach (FloatingTabControl floatingTabControl in _floatingTabControls) floatingTabControl.TabPages.Remove(_movingTabForm.TabPage);

                foreach (FloatingTabControl floatingTabControl in _floatingTabControls) {
                    int tabToInsert = floatingTabControl.TabPages.IndexOf(_movingTabForm.HoverTab);
                    if (tabToInsert >= 0) {
                        floatingTabControl.TabPages.Insert(tabToInsert, _movingTabForm.TabPage);
                        floatingTabControl.SelectedIndex = tabToInsert;
                        break;
                    }
                }

                if (TabPages.Count == 0) {
                    Destroy();
                }
            }

            _movingTabForm.MovingFormMode = MovingTabForm.MovingFormModes.Off;
        }

        /// <summary>
        /// Leaves the shared list so later drags no longer search this control.
        /// </summary>
        public void Destroy() {
            _floatingTabControls.Remove(this);
            DoDestroy?.Invoke(this, null);
        }

        (TabPageWithSize tabPageWithSize, FloatingTabControl fTc) GetTabPageByTab(Point pt) {
            // Checks each control whose screen bounds contain the point, then its tab headers. The
            // first hit returns the page with its header rectangle grown by one pixel on each
            // side. No hit gives (null, null).
            foreach (FloatingTabControl floatingTabControl in _floatingTabControls) {
                var pointToScreen = floatingTabControl.PointToScreen(new Point(0, 0));
                if (pt.X < pointToScreen.X || pt.X > pointToScreen.X+floatingTabControl.Width) continue;
                if (pt.Y < pointToScreen.Y || pt.Y > pointToScreen.Y+floatingTabControl.Height) continue;

                for (int i = 0; i < floatingTabControl.TabPages.Count; ++i) {
                    Rectangle r = floatingTabControl.GetTabRect(i);
                    var pointToScreen2 = floatingTabControl.PointToScreen(new Point(r.Left, r.Top));
                    int x = pointToScreen2.X;
                    int y = pointToScreen2.Y;
                    int width = r.Width;
                    int height = r.Height;

                    if (pt.X < x || pt.X > x + width) continue;
                    if (pt.Y < y || pt.Y > y + height) continue;

                    var tabPageWithSize = new TabPageWithSize() {TabPage = floatingTabControl.TabPages[i], X = x - 1, Y = y - 1, Width = width + 2, Height = height + 2};
                    return (tabPageWithSize, floatingTabControl);
                }
            }

            return (null, null);
        }

        public void ShowAllWindows(bool show) {
            if (show) DoShow?.Invoke(this, null);
            else DoHide?.Invoke(this, null);
        }

        #region Nested type: TabPageWithSize

        /// <summary>
        /// A tab page with its header's screen rectangle.
        /// </summary>
        internal class TabPageWithSize {
            public TabPage TabPage;
            public int Height;
            public int Width;
            public int X;
            public int Y;
        }

        #endregion
    }
}
