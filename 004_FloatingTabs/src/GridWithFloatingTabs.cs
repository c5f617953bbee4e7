/*
 * Places FloatingTabControls in the grid by wrapping each one in a DockableTabControl. It
 * subscribes to each control's request to spawn a new floating control and to its destroy request.
 * Every spawned control gets the same handlers, so controls split off later are handled the same
 * way. A spawned control starts as a separate window at the requested bounds. A destroy request
 * removes the control's wrapper and rearranges the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FloatingTabs
{
    public class GridWithFloatingTabs : BaseGrid
    {
        public GridWithFloatingTabs(Color? headerColor = null) : base(headerColor)
        {
        }
        public void AddNewFloatingTabControl(FloatingTabControl f, (int col, int row, int colN, int rowN) pos)
        {
            f.NewFloatingTabControl += OnNewFloatingTabControl;
            f.DoDestroy += OnDestroy;
            var d = new DockableTabControl(f, HeaderColor);
            AddGridItem(d, pos);
        }

        public void AddNewFloatingTabControl(FloatingTabControl f)
        {
            AddNewFloatingTabControl(f, (-1, -1, -1, -1));
        }

        private void OnDestroy(object sender, EventArgs args)
        {
            // Finds the wrapper whose TabControl is the same object that raised the event.
            var tabToDestroy = DockableControls
                .FindAll(d => d is DockableTabControl)
                .Find(d =>
                {
                    var tab = d as DockableTabControl;
                    return tab.TabControl == sender;
                });
            // A sender with no wrapper in the grid is ignored, so destroying it twice does
            // nothing.
            if (tabToDestroy == null) return;
            DockableControls.Remove(tabToDestroy);
            // The wrapper is marked Destroyed only after it has been taken out of
            // DockableControls, so ArrangeControls no longer sees it.
            tabToDestroy.Status = DockableControl.States.Destroyed;
            ArrangeControls();
        }

        private void OnNewFloatingTabControl(object sender, (FloatingTabControl f, Rectangle r) tuple)
        {
            var newFloatingTabControl = tuple.f;

            // make a new floating control
            var newDockableTabControl = new DockableTabControl(newFloatingTabControl, null)
            {
                Status = DockableControl.States.Windowed
            };

            // The window bounds are set before the item is added and arranged, so the control
            // opens at the rectangle carried by the event.
            newDockableTabControl.SetWindowBounds(tuple.r);
            AddGridItem(newDockableTabControl);
            ArrangeControls();
            newDockableTabControl.BringWindowToFront();

            // The same handlers are attached to the new control passed in the event.
            newFloatingTabControl.NewFloatingTabControl += OnNewFloatingTabControl;
            newFloatingTabControl.DoDestroy += OnDestroy;
        }
    }
}
