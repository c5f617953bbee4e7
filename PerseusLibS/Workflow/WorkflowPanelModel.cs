/*
 * Paints the main window's current workflow model on a scrollable control and turns mouse clicks
 * into selection changes. Register must run first: it hooks the paint, click and double-click
 * callbacks and makes the scrollable size follow the farthest node edge plus the model margin.
 * Every handler fetches the model anew through MainWindow, so without a window or model the canvas
 * is plain white and clicks do nothing. Hit testing picks the last matching node in the list,
 * which is also the one painted on top where boxes overlap.
 */
using System;
using System.Linq;
using BaseLibS.Drawing;
using BaseLibS.Graph.Scroll;

namespace PerseusLibS.Workflow{
	/// <summary>
	/// Draws the workflow of the main window's current model on the canvas and selects nodes by
	/// mouse: a click selects a node (with Ctrl it is added to or taken from the selection), a
	/// double click edits the properties of a data node or the parameters of an activity.
	/// </summary>
	public class WorkflowPanelModel : ISimpleScrollableControlModel{
		public IMainWindow MainWindow{ get; set; }
		private ISimpleScrollableControl control;
		private static readonly Font2 font = new Font2("Arial", 8);
		private static readonly StringFormat2 centered =
			new StringFormat2{Alignment = StringAlignment2.Center, LineAlignment = StringAlignment2.Center};
		/// <summary>
		/// Length cut off each corner of a data node box, which turns the eight-point polygon from
		/// RoundedBox into a rectangle with bevelled corners.
		/// </summary>
		private const float corner = 6;

		private PerseusWorkflowModel Model => MainWindow?.WorkflowModel;

		public void Register(ISimpleScrollableControl control1){
			control = control1;
			control.OnPaintMainView = Paint;
			control.OnMouseClickMainView = e => Click(e);
			control.OnMouseDoubleClickMainView = DoubleClick;
			// The scroll size is the largest node right or bottom edge plus the margin, rounded
			// up; for nodes ending at 240 and 370.5 the width is the ceiling of 370.5 plus margin.
			control.TotalWidth = () => (int) Math.Ceiling(Extent(n => n.X + n.Width));
			control.TotalHeight = () => (int) Math.Ceiling(Extent(n => n.Y + n.Height));
		}

		private float Extent(Func<WorkflowNode, float> end){
			PerseusWorkflowModel m = Model;
			// An empty or missing model gives 0, so the scroll area collapses instead of calling
			// Max on an empty sequence.
			return m == null || m.nodes.Count == 0 ? 0 : m.nodes.Max(end) + PerseusWorkflowModel.margin;
		}

		/// <summary>Ctrl+A selects every node; Delete is left to the tool bar.</summary>
		public void ProcessCmdKey(Keys2 keyData, int keyboardId){
			PerseusWorkflowModel m = Model;
			// The keys are compared for equality, so only Ctrl+A itself matches; Ctrl+Shift+A is
			// ignored.
			if (m == null || keyData != (Keys2.Control | Keys2.A)){
				return;
			}
			m.selectedNodes.Clear();
			m.selectedNodes.AddRange(m.nodes);
			m.FireSelectionChange();
			control?.Invalidate(true);
		}

		/// <summary>Nothing is cached: every paint draws the nodes anew.</summary>
		public void InvalidateBackgroundImages(){
		}

		public void OnSizeChanged(){
			control?.Invalidate(true);
		}

		private WorkflowNode NodeAt(int x, int y){
			PerseusWorkflowModel m = Model;
			// Mouse coordinates are relative to the visible view; adding the scroll offset moves
			// them into canvas space, so a click at x 10 with the view scrolled by 200 tests x
			// 210.
			int x1 = x + (control?.VisibleX ?? 0);
			int y1 = y + (control?.VisibleY ?? 0);
			return m?.nodes.LastOrDefault(n => n.Contains(x1, y1));
		}

		public WorkflowNode Click(BasicMouseEventArgs e){
			PerseusWorkflowModel m = Model;
			if (m == null){
				return null;
			}
			WorkflowNode node = NodeAt(e.X, e.Y);
			// A click on empty space passes a null node to Select, together with the Ctrl state.
			m.Select(node, e.ControlPressed);
			control?.Invalidate(true);
			return node;
		}

		private void DoubleClick(BasicMouseEventArgs e){
			WorkflowNode node = NodeAt(e.X, e.Y);
			if (node == null || MainWindow == null){
				return;
			}
			// The editors take top before left, so Y is passed first.
			Model.Select(node, false);
			if (node is ActivityNode){
				MainWindow.EditParameters(e.Y, e.X);
			} else{
				MainWindow.EditProperties(e.Y, e.X);
			}
			control?.Invalidate(true);
		}

		public void Paint(IGraphics g, int offsetX, int offsetY, int width, int height, bool isOverview){
			PerseusWorkflowModel m = Model;
			g.FillRectangle(Brushes2.White, 0, 0, width, height);
			if (m == null){
				return;
			}
			g.SmoothingMode = SmoothingMode2.AntiAlias;
			g.TranslateTransform(-offsetX, -offsetY);
			Pen2 edgePen = new Pen2(Color2.Gray);
			// Edges are drawn before nodes so the boxes cover the line ends; each runs from the
			// bottom centre of its source to the top centre of its target. Both loops walk array
			// copies of the lists.
			foreach (Edge e in m.edges.ToArray()){
				g.DrawLine(edgePen, e.source.X + e.source.Width / 2, e.source.Y + e.source.Height,
					e.target.X + e.target.Width / 2, e.target.Y);
			}
			bool useAltNames = MainWindow.UseAlternativeNames;
			foreach (WorkflowNode n in m.nodes.ToArray()){
				bool selected = m.selectedNodes.Contains(n);
				if (n is DataNode dn){
					PaintDataNode(g, dn, selected, useAltNames);
				} else{
					PaintActivityNode(g, (ActivityNode) n, selected);
				}
			}
			g.ResetTransform();
		}

		private static Point2[] RoundedBox(WorkflowNode n){
			float x = n.X, y = n.Y, w = n.Width, h = n.Height;
			return new[]{
				new Point2(x + corner, y), new Point2(x + w - corner, y), new Point2(x + w, y + corner),
				new Point2(x + w, y + h - corner), new Point2(x + w - corner, y + h), new Point2(x + corner, y + h),
				new Point2(x, y + h - corner), new Point2(x, y + corner)
			};
		}

		private static void PaintDataNode(IGraphics g, DataNode dn, bool selected, bool useAltNames){
			Point2[] box = RoundedBox(dn);
			// Nodes not yet calculated or whose data was dropped are drawn with alpha 96 of 255,
			// so they look faded.
			Color2 fill = dn.status == DataNodeStatus.hidden || dn.status == DataNodeStatus.Initial
				? Color2.FromArgb(96, dn.FillColor)
				: dn.FillColor;
			g.FillPolygon(new Brush2(fill), box);
			g.DrawPolygon(OutlinePen(dn.LineColor, selected, dn.status == DataNodeStatus.Failed,
				dn.status == DataNodeStatus.Calculating), box);
			g.DrawString(dn.GetDisplayName(useAltNames), font, Brushes2.Black,
				new Rectangle2(dn.X, dn.Y, dn.Width, dn.Height), centered);
		}

		private static void PaintActivityNode(IGraphics g, ActivityNode an, bool selected){
			Color2 fill = an.status == ActivityStatus.Done ? Color2.LightGray : Color2.White;
			g.FillRectangle(new Brush2(fill), an.X, an.Y, an.Width, an.Height);
			Pen2 pen = OutlinePen(Color2.DarkGray, selected, an.status == ActivityStatus.Failed,
				an.status == ActivityStatus.Running);
			g.DrawRectangle(pen, an.X, an.Y, an.Width, an.Height);
			g.DrawString(an.Name, font, Brushes2.Black, new Rectangle2(an.X, an.Y, an.Width, an.Height), centered);
		}

		/// <summary>Selected nodes get a thick blue line, failed ones red, running ones dashed orange.</summary>
		private static Pen2 OutlinePen(Color2 color, bool selected, bool failed, bool running){
			// Colour priority is failed, then running, then selected; width 3 wins for any
			// selected node, so a selected failed node is red and 3 wide.
			Pen2 pen = new Pen2(failed ? Color2.Red : running ? Color2.Orange : selected ? Color2.RoyalBlue : color,
				selected ? 3 : failed || running ? 2 : 1);
			if (running){
				pen.DashStyle = DashStyle2.Dash;
			}
			return pen;
		}
	}
}
