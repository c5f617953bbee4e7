/*
 * Adapter models that let basic controls draw and respond through a punchcard definition view or
 * an IMainView. Painting is forwarded with the visible offset: the Aux2 main view passes VisibleX
 * and VisibleY, the column view only VisibleX, and the plain main view draws from 0, 0. Clicks,
 * and drags for the Aux2 main view, go to the owner's handlers, while mouse moves are ignored.
 */
using BaseLib.Forms.Base;
using BaseLibS.Drawing;
using BaseLibS.Graph.Base;

namespace PluginBase.PunchcardChart {

    public sealed class ScrollableControlMainControlAux2 : BasicControl {
        /// <summary>
        /// Builds the model for the given view and activates it, so this control's painting and
        /// mouse input run through that model.
        /// </summary>
        public ScrollableControlMainControlAux2(PunchcardDefinitionView main) {
            view = new ScrollableControlMainViewAux2(main);
            Activate(view);
        }
    }

    public sealed class ScrollableControlMainViewAux2 : BasicControlModel {
        private readonly PunchcardDefinitionView main;

        public ScrollableControlMainViewAux2(PunchcardDefinitionView main) {
            this.main = main;
        }

        public override void OnPaint(IGraphics g, int width, int height) {
            main.PaintMainView(g, main.VisibleX, main.VisibleY, width, height);
        }

        public override void OnMouseMoved(BasicMouseEventArgs e) {
        }

        public override void OnMouseClick(BasicMouseEventArgs e) {
            main.OnMouseClickMainView(e);
        }

        public override void OnMouseDragged(BasicMouseEventArgs e) {
            main.OnMouseDraggedMainView(e);
        }
    }

    public sealed class ScrollableControlMainViewAux : BasicControlModel {
        private readonly IMainView main;

        public ScrollableControlMainViewAux(IMainView main) {
            this.main = main;
        }

        public override void OnPaint(IGraphics g, int width, int height) {
            main.PaintMainView(g, 0, 0, width, height);
        }

        public override void OnMouseMoved(BasicMouseEventArgs e) {
        }

        public override void OnMouseClick(BasicMouseEventArgs e) {
            main.OnMouseClickMainView(e);
        }
    }

    public sealed class ScrollableControlColumnViewAux2 : BasicControlModel {
        private readonly PunchcardDefinitionView main;

        public ScrollableControlColumnViewAux2(PunchcardDefinitionView main) {
            this.main = main;
        }

        /// <summary>
        /// Only the horizontal offset is passed, so the column header follows sideways scrolling of
        /// the main view.
        /// </summary>
        public override void OnPaint(IGraphics g, int width, int height) {
            main.PaintColumnView(g, main.VisibleX, width);
        }
    }
}
