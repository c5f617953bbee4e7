using System;
using BaseLibS.Drawing;

namespace BaseLibS.Graph.Base{
	/// <summary>
	/// A drawing surface with mouse input that needs no window library: a host control (or a
	/// layout model) paints it with an IGraphics at its own size and hands it the mouse in its own
	/// coordinates.
	/// </summary>
	public class BasicControlModel{
		public bool Visible{ get; set; } = true;
		public Color2 ForeColor{ get; set; } = Color2.Black;
		public Color2 BackColor{ get; set; } = Color2.White;
		public string Text{ get; set; } = "";

		/// <summary>Set by the host: repaints the model (and, with true, what it contains).</summary>
		public Action<bool> InvalidateHost{ get; set; }

		public void Invalidate(){
			InvalidateHost?.Invoke(false);
		}

		public void Invalidate(bool children){
			InvalidateHost?.Invoke(children);
		}

		/// <summary>Paints the background colour; models drawing more override this.</summary>
		public virtual void OnPaint(IGraphics g, int width, int height){
			g.FillRectangle(new Brush2(BackColor), 0, 0, width, height);
		}

		public virtual void OnMouseMoved(BasicMouseEventArgs e){
		}

		public virtual void OnMouseClick(BasicMouseEventArgs e){
		}

		public virtual void OnMouseDoubleClick(BasicMouseEventArgs e){
		}

		public virtual void OnMouseIsDown(BasicMouseEventArgs e){
		}

		public virtual void OnMouseIsUp(BasicMouseEventArgs e){
		}

		public virtual void OnMouseDragged(BasicMouseEventArgs e){
		}

		public virtual void OnMouseLeave(EventArgs e){
		}
	}
}
