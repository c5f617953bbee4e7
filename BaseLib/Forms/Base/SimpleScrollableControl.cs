/*
 * Shows a drawing surface with scroll bars. Painting, mouse handling and the total size all come
 * from delegates that others assign; setting Client lets a model register itself and refreshes the
 * bars. Every paint recomputes the scroll bars from TotalWidth and TotalHeight, clips to the area
 * left free of the bars, and passes the scroll offsets and visible size to OnPaintMainView. Mouse
 * positions are passed as they are, together with the visible size, without adding the scroll
 * offsets. Keys go to the client only while this control has focus, and a mouse press takes focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Graph.Scroll;

namespace BaseLib.Forms.Base{
	/// <summary>
	/// A drawing surface with scroll bars. The client model paints the visible part and receives the
	/// mouse in coordinates of the visible part; the scroll bars span TotalWidth() x TotalHeight().
	/// </summary>
	public class SimpleScrollableControl : UserControl, ISimpleScrollableControl{
		private readonly HScrollBar hScrollBar;
		private readonly VScrollBar vScrollBar;
		private bool showH;
		private bool showV;
		private bool mouseIsDown;
		private ISimpleScrollableControlModel client;
		/// <summary>
		/// Arguments are the graphics, the scroll offsets x and y, the visible width and height,
		/// and a flag that is false here.
		/// </summary>
		public Action<IGraphics, int, int, int, int, bool> OnPaintMainView{ get; set; }
		public Action<BasicMouseEventArgs> OnMouseClickMainView{ get; set; }
		public Action<BasicMouseEventArgs> OnMouseDoubleClickMainView{ get; set; }
		public Action<BasicMouseEventArgs> OnMouseIsDownMainView{ get; set; }
		public Action<BasicMouseEventArgs> OnMouseIsUpMainView{ get; set; }
		public Action<BasicMouseEventArgs> OnMouseDraggedMainView{ get; set; }
		public Action<BasicMouseEventArgs> OnMouseMoveMainView{ get; set; }
		public Func<int> TotalWidth{ get; set; }
		public Func<int> TotalHeight{ get; set; }

		public SimpleScrollableControl(){
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			DoubleBuffered = true;
			BackColor = Color.White;
			hScrollBar = new HScrollBar{Dock = DockStyle.Bottom, Visible = false};
			vScrollBar = new VScrollBar{Dock = DockStyle.Right, Visible = false};
			hScrollBar.ValueChanged += (sender, args) => Invalidate();
			vScrollBar.ValueChanged += (sender, args) => Invalidate();
			Controls.Add(vScrollBar);
			Controls.Add(hScrollBar);
		}

		public ISimpleScrollableControlModel Client{
			get => client;
			set{
				client = value;
				value?.Register(this);
				// The new client may have set TotalWidth and TotalHeight in Register, so the bars
				// are recomputed right after it.
				UpdateScrollBars();
				Invalidate();
			}
		}

		public int Width1 => Math.Max(0, ClientSize.Width - (showV ? vScrollBar.Width : 0));
		public int Height1 => Math.Max(0, ClientSize.Height - (showH ? hScrollBar.Height : 0));

		public int VisibleX{
			get => showH ? hScrollBar.Value : 0;
			set{
				UpdateScrollBars();
				if (showH){
					// Bars are refreshed first so the range matches the current total; the value
					// is then clamped to the highest offset the bar can reach.
					hScrollBar.Value = Math.Max(0, Math.Min(value, hScrollBar.Maximum - hScrollBar.LargeChange + 1));
				}
				Invalidate();
			}
		}

		public int VisibleY{
			get => showV ? vScrollBar.Value : 0;
			set{
				UpdateScrollBars();
				if (showV){
					vScrollBar.Value = Math.Max(0, Math.Min(value, vScrollBar.Maximum - vScrollBar.LargeChange + 1));
				}
				Invalidate();
			}
		}

		public void InvalidateOverview(){
			Invalidate();
		}

		/// <summary>
		/// Shows a scroll bar where the whole is larger than the visible part and sets its range so
		/// that the largest offset is the whole minus the visible size.
		/// </summary>
		private void UpdateScrollBars(){
			int totalW = TotalWidth?.Invoke() ?? 0;
			int totalH = TotalHeight?.Invoke() ?? 0;
			// Showing one bar takes space from the other direction, so the test is repeated with
			// that space removed. Example: client area 400x300, total 390x500, bar thickness 17:
			// the first pass gives v true and h false, then h becomes true because 390 exceeds
			// 400-17, and v stays true.
			bool h = totalW > ClientSize.Width;
			bool v = totalH > ClientSize.Height;
			h = totalW > ClientSize.Width - (v ? vScrollBar.Width : 0);
			v = totalH > ClientSize.Height - (h ? hScrollBar.Height : 0);
			if (h != showH || v != showV){
				showH = h;
				showV = v;
				hScrollBar.Visible = h;
				vScrollBar.Visible = v;
			}
			SetRange(hScrollBar, showH, totalW, Width1);
			SetRange(vScrollBar, showV, totalH, Height1);
		}

		private static void SetRange(ScrollBar bar, bool show, int total, int visible){
			if (!show){
				bar.Value = 0;
				return;
			}
			// With Maximum at total-1 and LargeChange at the visible size, the highest reachable
			// value is total minus visible: total 1000 and visible 300 give Maximum 999,
			// LargeChange 300, highest offset 700 and SmallChange 30.
			int largeChange = Math.Max(1, visible);
			int maxValue = Math.Max(0, total - largeChange);
			// Pulls the offset back before the range changes, so the view never stays scrolled
			// past the new end.
			if (bar.Value > maxValue){
				bar.Value = maxValue;
			}
			bar.Maximum = total - 1;
			bar.LargeChange = largeChange;
			bar.SmallChange = Math.Max(1, largeChange / 10);
		}

		protected override void OnPaint(PaintEventArgs e){
			base.OnPaint(e);
			// Recomputed on every paint, so a changed total size shows up in the bars at the next
			// repaint.
			UpdateScrollBars();
			int w = Width1;
			int h = Height1;
			if (OnPaintMainView == null || w <= 0 || h <= 0){
				return;
			}
			// Clipping keeps the model's drawing out of the strips used by the scroll bars.
			e.Graphics.SetClip(new Rectangle(0, 0, w, h));
			// The wrapper must not be disposed: the graphics belongs to the paint event.
			OnPaintMainView(new CGraphics(e.Graphics), VisibleX, VisibleY, w, h, false);
		}

		protected override void OnSizeChanged(EventArgs e){
			base.OnSizeChanged(e);
			UpdateScrollBars();
			// Background images are invalidated before the client hears about the new size.
			client?.InvalidateBackgroundImages();
			client?.OnSizeChanged();
			Invalidate();
		}

		private BasicMouseEventArgs ToArgs(MouseEventArgs e){
			return new BasicMouseEventArgs(e.X, e.Y, e.Button == MouseButtons.Left, (ModifierKeys & Keys.Control) != 0,
				(ModifierKeys & Keys.Shift) != 0, Width1, Height1);
		}

		protected override void OnMouseDown(MouseEventArgs e){
			base.OnMouseDown(e);
			// Taking focus lets ProcessCmdKey pass keys on, since it only forwards them while
			// Focused.
			Focus();
			mouseIsDown = true;
			OnMouseIsDownMainView?.Invoke(ToArgs(e));
		}

		protected override void OnMouseUp(MouseEventArgs e){
			base.OnMouseUp(e);
			mouseIsDown = false;
			OnMouseIsUpMainView?.Invoke(ToArgs(e));
		}

		protected override void OnMouseMove(MouseEventArgs e){
			base.OnMouseMove(e);
			if (mouseIsDown){
				OnMouseDraggedMainView?.Invoke(ToArgs(e));
			} else{
				OnMouseMoveMainView?.Invoke(ToArgs(e));
			}
		}

		protected override void OnMouseClick(MouseEventArgs e){
			base.OnMouseClick(e);
			OnMouseClickMainView?.Invoke(ToArgs(e));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e){
			base.OnMouseDoubleClick(e);
			OnMouseDoubleClickMainView?.Invoke(ToArgs(e));
		}

		protected override void OnMouseWheel(MouseEventArgs e){
			base.OnMouseWheel(e);
			if (showV){
				// Wheel notches come in steps of 120; one notch up gives Delta 120 and scrolls
				// SmallChange pixels up. Integer division makes a Delta below 120 scroll nothing.
				VisibleY -= e.Delta / 120 * vScrollBar.SmallChange;
			}
		}

		/// <summary>Keys go to the model; the message's virtual key code is passed as keyboard id.</summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData){
			if (client != null && Focused){
				client.ProcessCmdKey((Keys2) (int) keyData, msg.WParam.ToInt32());
			}
			// The key is still handed to the base handling after the client has seen it.
			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
