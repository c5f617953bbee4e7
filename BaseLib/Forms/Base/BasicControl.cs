/*
 * Hosts a BasicControlModel in a double-buffered control. Activate links the model's
 * InvalidateHost back to this control, so the model can ask for a repaint. OnPaint hands the model
 * a graphics wrapper and the current size, and each mouse override passes position, left button,
 * Ctrl and Shift state to the matching model method. mouseIsDown decides whether a move is
 * reported as a drag or as a plain move.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Graph.Base;

namespace BaseLib.Forms.Base{
	/// <summary>
	/// The window control of a BasicControlModel: paints the model at the control's size and hands
	/// it the mouse; the model's Invalidate repaints the control.
	/// </summary>
	public class BasicControl : UserControl{
		protected BasicControlModel view;
		private bool mouseIsDown;

		public BasicControl(){
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw, true);
			DoubleBuffered = true;
		}

		public static BasicControl CreateControl(BasicControlModel model){
			BasicControl control = new BasicControl{Dock = DockStyle.Fill, Margin = new Padding(0)};
			control.Activate(model);
			return control;
		}

		protected void Activate(BasicControlModel model){
			view = model;
			// From here on the model's own Invalidate repaints this control, with or without its
			// children.
			model.InvalidateHost = children => Invalidate(children);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e){
			base.OnPaint(e);
			// Skips painting with no model, a hidden model or an empty area, so the model is never
			// painted at zero size.
			if (view == null || !view.Visible || Width <= 0 || Height <= 0){
				return;
			}
			view.OnPaint(new CGraphics(e.Graphics), Width, Height);
		}

		private BasicMouseEventArgs ToArgs(MouseEventArgs e){
			return new BasicMouseEventArgs(e.X, e.Y, e.Button == MouseButtons.Left, (ModifierKeys & Keys.Control) != 0,
				(ModifierKeys & Keys.Shift) != 0, Width, Height);
		}

		protected override void OnMouseDown(MouseEventArgs e){
			base.OnMouseDown(e);
			mouseIsDown = true;
			view?.OnMouseIsDown(ToArgs(e));
		}

		protected override void OnMouseUp(MouseEventArgs e){
			base.OnMouseUp(e);
			mouseIsDown = false;
			view?.OnMouseIsUp(ToArgs(e));
		}

		protected override void OnMouseMove(MouseEventArgs e){
			base.OnMouseMove(e);
			// Set on mouse down and cleared on mouse up, so moves between the two count as drags.
			if (mouseIsDown){
				view?.OnMouseDragged(ToArgs(e));
			} else{
				view?.OnMouseMoved(ToArgs(e));
			}
		}

		protected override void OnMouseClick(MouseEventArgs e){
			base.OnMouseClick(e);
			view?.OnMouseClick(ToArgs(e));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e){
			base.OnMouseDoubleClick(e);
			view?.OnMouseDoubleClick(ToArgs(e));
		}

		protected override void OnMouseLeave(EventArgs e){
			base.OnMouseLeave(e);
			view?.OnMouseLeave(e);
		}
	}
}
