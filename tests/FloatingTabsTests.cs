/*
 * Checks how GridWithFloatingTabs turns (column, row, column span, row span) placements into
 * bounds on a 600 by 400 grid, and which items Clear keeps. Each test sets rows and columns, adds
 * items, then calls ArrangeControls before reading any bounds.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FloatingTabs;
using Xunit;

namespace Tests{
	public class FloatingTabsTests{
		[Fact]
		public void GridLaysOutItsTilesAsAsked(){
			GridWithFloatingTabs grid = new GridWithFloatingTabs{Size = new Size(600, 400)};
			// Two rows and three columns of widths half, quarter and quarter, so column 1 starts
			// at x 300 and the tabs spanning columns 1 and 2 are 300 wide.
			grid.SetRowsCols(2, 3, null, new[]{0.5, 0.25, 0.25});
			FloatingTabControl tabs = new FloatingTabControl(new List<FloatingTabControl>());
			DockableControl left = new DockableControl();
			DockableControl bottom = new DockableControl();
			grid.AddNewFloatingTabControl(tabs, (1, 0, 2, 1));
			grid.AddGridItem(left, (0, 0, 1, 2));
			grid.AddGridItem(bottom, (1, 1, 2, 1));
			grid.ArrangeControls();
			Assert.Equal(new Rectangle(300, 0, 300, 200), grid.GetTile(0, 1, 2, 1));
			// An item with a grid line to its right or below loses LineWidth on that side, while
			// the bottom-right item keeps its full 300 by 200.
			Assert.Equal(new Rectangle(0, 0, 300 - GridLine.LineWidth, 400), left.Bounds);
			Assert.Equal(new Rectangle(300, 200, 300, 200), bottom.Bounds);
			Assert.Equal(new Rectangle(300, 0, 300, 200 - GridLine.LineWidth), tabs.Parent.Parent.Bounds);
			Assert.Equal(3, grid.Controls.Count - grid.Controls.OfType<GridLine>().Count());
			DockableControl floating = new DockableControl{Status = DockableControl.States.Windowed};
			grid.AddGridItem(floating, (2, 1, 1, 1));
			// Clear drops the windowed control but keeps the docked bottom one.
			grid.Clear();
			Assert.DoesNotContain(floating, grid.DockableControls);
			Assert.Contains(bottom, grid.DockableControls);
		}

		[Fact]
		public void PanelAcrossTheBottomRowPushesTheMiddlePanelsUp(){
			GridWithFloatingTabs grid = new GridWithFloatingTabs{Size = new Size(600, 400)};
			grid.SetRowsCols(2, 3);
			DockableControl workflow = new DockableControl();
			DockableControl bottom = new DockableControl();
			grid.AddNewFloatingTabControl(new FloatingTabControl(new List<FloatingTabControl>()), (0, 0, 1, 2));
			grid.AddGridItem(workflow, (1, 0, 1, 2));
			grid.AddGridItem(new DockableControl(), (2, 0, 1, 1));
			grid.AddGridItem(bottom, (0, 1, 3, 1));
			grid.ArrangeControls();
			Assert.Equal(new Rectangle(0, 200, 600, 200), bottom.Bounds);
			// With no proportions each tile is 200 by 200; the workflow panel asked for both rows
			// of column 1 but is expected only in the top row, above the bottom-spanning panel.
			Assert.Equal(new Rectangle(200, 0, 200 - GridLine.LineWidth, 200 - GridLine.LineWidth), workflow.Bounds);
		}
	}
}
