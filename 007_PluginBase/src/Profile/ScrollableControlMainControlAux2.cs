/*
 * Adapters that pass painting and mouse input from a control model to a profile view.
 * ScrollableControlMainControlAux2 activates a ScrollableControlMainViewAux2. That model paints
 * the view's main area and forwards clicks and drags. ScrollableControlMainViewAux does the same
 * for a ProfilePlotView but forwards only clicks. Both ignore mouse moves.
 */
using BaseLib.Forms.Base;
using BaseLibS.Drawing;
using BaseLibS.Graph.Base;

namespace PluginBase.Profile {
	public sealed class ScrollableControlMainControlAux2 : BasicControl {
		public ScrollableControlMainControlAux2(ProfileDefinitionView main) {
			view = new ScrollableControlMainViewAux2(main);
			Activate(view);
		}
	}

	public sealed class ScrollableControlMainViewAux : BasicControlModel {
		private readonly ProfilePlotView main;

		public ScrollableControlMainViewAux(ProfilePlotView main) {
			this.main = main;
		}

		public override void OnPaint(IGraphics g, int width, int height) {
			// Always paints from origin (0, 0), so this view has no scroll offset.
			main.PaintMainView(g, 0, 0, width, height);
		}

		public override void OnMouseMoved(BasicMouseEventArgs e) {}

		public override void OnMouseClick(BasicMouseEventArgs e) {
			main.OnMouseClickMainView(e);
		}
	}

	public sealed class ScrollableControlMainViewAux2 : BasicControlModel {
		private readonly ProfileDefinitionView main;

		public ScrollableControlMainViewAux2(ProfileDefinitionView main) {
			this.main = main;
		}

		public override void OnPaint(IGraphics g, int width, int height) {
			// Passes the view's own VisibleX and VisibleY, so the painted area follows the view's
			// scroll offset.
			main.PaintMainView(g, main.VisibleX, main.VisibleY, width, height);
		}

		public override void OnMouseMoved(BasicMouseEventArgs e) {}

		public override void OnMouseClick(BasicMouseEventArgs e) {
			main.OnMouseClickMainView(e);
		}

		public override void OnMouseDragged(BasicMouseEventArgs e) {
			main.OnMouseDraggedMainView(e);
		}
	}
}
