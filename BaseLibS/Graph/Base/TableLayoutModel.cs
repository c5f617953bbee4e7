using System;
using System.Collections.Generic;
using BaseLibS.Drawing;

namespace BaseLibS.Graph.Base{
	/// <summary>How a column or row of a layout is sized: in pixels, or as a share of what the fixed
	/// ones leave. Each spelling the files use stands for its kind.</summary>
	public enum BasicSizeType{
		Absolute = 0,
		ABSOLUTE = Absolute,
		Relative = 1,
		RELATIVE = Relative,
		Percent = Relative
	}

	public class BasicColumnStyle{
		public BasicSizeType SizeType{ get; }
		public float Width{ get; }

		public BasicColumnStyle(BasicSizeType sizeType, float width){
			SizeType = sizeType;
			Width = width;
		}
	}

	public class BasicRowStyle{
		public BasicSizeType SizeType{ get; }
		public float Height{ get; }

		public BasicRowStyle(BasicSizeType sizeType, float height){
			SizeType = sizeType;
			Height = height;
		}
	}

	/// <summary>
	/// A grid of models, each in one cell: absolute columns and rows get their pixels, relative ones
	/// share the rest in proportion to their values. Paints every cell and hands the mouse to the
	/// model under it (a drag stays with the model where the button went down).
	/// </summary>
	public class TableLayoutModel : BasicControlModel{
		public List<BasicColumnStyle> ColumnStyles{ get; } = new List<BasicColumnStyle>();
		public List<BasicRowStyle> RowStyles{ get; } = new List<BasicRowStyle>();
		private readonly List<Tuple<BasicControlModel, int, int>> cells = new List<Tuple<BasicControlModel, int, int>>();
		private int width;
		private int height;
		private Tuple<BasicControlModel, int, int> pressed;

		public void Add(BasicControlModel model, int column, int row){
			cells.Add(new Tuple<BasicControlModel, int, int>(model, column, row));
			model.InvalidateHost = b => Invalidate(b);
		}

		/// <summary>The pixel sizes of the parts for a total length.</summary>
		public static int[] GetSizes(IList<float> values, IList<BasicSizeType> types, int total){
			int[] result = new int[values.Count];
			float fixedSum = 0;
			float relSum = 0;
			for (int i = 0; i < values.Count; i++){
				if (types[i] == BasicSizeType.Absolute){
					fixedSum += values[i];
				} else{
					relSum += values[i];
				}
			}
			float rest = Math.Max(0, total - fixedSum);
			for (int i = 0; i < values.Count; i++){
				result[i] = types[i] == BasicSizeType.Absolute
					? (int) Math.Round(values[i])
					: relSum > 0 ? (int) Math.Round(rest * values[i] / relSum) : 0;
			}
			return result;
		}

		private int[] ColumnWidths(int w){
			return GetSizes(ColumnStyles.ConvertAll(s => s.Width), ColumnStyles.ConvertAll(s => s.SizeType), w);
		}

		private int[] RowHeights(int h){
			return GetSizes(RowStyles.ConvertAll(s => s.Height), RowStyles.ConvertAll(s => s.SizeType), h);
		}

		private static int Offset(int[] sizes, int index){
			int s = 0;
			for (int i = 0; i < index && i < sizes.Length; i++){
				s += sizes[i];
			}
			return s;
		}

		public override void OnPaint(IGraphics g, int w, int h){
			width = w;
			height = h;
			int[] cw = ColumnWidths(w);
			int[] rh = RowHeights(h);
			foreach (Tuple<BasicControlModel, int, int> cell in cells){
				if (!cell.Item1.Visible || cell.Item2 >= cw.Length || cell.Item3 >= rh.Length){
					continue;
				}
				int x = Offset(cw, cell.Item2);
				int y = Offset(rh, cell.Item3);
				if (cw[cell.Item2] <= 0 || rh[cell.Item3] <= 0){
					continue;
				}
				g.SetClippingMask(cw[cell.Item2], rh[cell.Item3], x, y);
				g.TranslateTransform(x, y);
				cell.Item1.OnPaint(g, cw[cell.Item2], rh[cell.Item3]);
				g.ResetTransform();
				g.ResetClippingMask();
			}
		}

		private Tuple<BasicControlModel, int, int> CellAt(int x, int y){
			int[] cw = ColumnWidths(width);
			int[] rh = RowHeights(height);
			foreach (Tuple<BasicControlModel, int, int> cell in cells){
				if (cell.Item2 >= cw.Length || cell.Item3 >= rh.Length){
					continue;
				}
				int x0 = Offset(cw, cell.Item2);
				int y0 = Offset(rh, cell.Item3);
				if (x >= x0 && x < x0 + cw[cell.Item2] && y >= y0 && y < y0 + rh[cell.Item3]){
					return cell;
				}
			}
			return null;
		}

		/// <summary>The mouse event in the coordinates and size of the cell.</summary>
		private BasicMouseEventArgs ToCell(Tuple<BasicControlModel, int, int> cell, BasicMouseEventArgs e){
			int[] cw = ColumnWidths(width);
			int[] rh = RowHeights(height);
			return new BasicMouseEventArgs(e.X - Offset(cw, cell.Item2), e.Y - Offset(rh, cell.Item3), e.IsMainButton,
				e.ControlPressed, e.ShiftPressed, cw[cell.Item2], rh[cell.Item3]);
		}

		private void Dispatch(BasicMouseEventArgs e, Action<BasicControlModel, BasicMouseEventArgs> action){
			Tuple<BasicControlModel, int, int> cell = CellAt(e.X, e.Y);
			if (cell != null){
				action(cell.Item1, ToCell(cell, e));
			}
		}

		public override void OnMouseMoved(BasicMouseEventArgs e){
			Dispatch(e, (m, a) => m.OnMouseMoved(a));
		}

		public override void OnMouseClick(BasicMouseEventArgs e){
			Dispatch(e, (m, a) => m.OnMouseClick(a));
		}

		public override void OnMouseDoubleClick(BasicMouseEventArgs e){
			Dispatch(e, (m, a) => m.OnMouseDoubleClick(a));
		}

		public override void OnMouseIsDown(BasicMouseEventArgs e){
			pressed = CellAt(e.X, e.Y);
			if (pressed != null){
				pressed.Item1.OnMouseIsDown(ToCell(pressed, e));
			}
		}

		public override void OnMouseDragged(BasicMouseEventArgs e){
			if (pressed != null){
				pressed.Item1.OnMouseDragged(ToCell(pressed, e));
			}
		}

		public override void OnMouseIsUp(BasicMouseEventArgs e){
			if (pressed != null){
				pressed.Item1.OnMouseIsUp(ToCell(pressed, e));
				pressed = null;
			}
		}
	}
}
