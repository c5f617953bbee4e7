using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLibS.Drawing;
using BaseLibS.Table;

namespace BaseLib.Forms.Table{
	/// <summary>
	/// Shows a table model in a grid that asks the model for each visible cell, so big tables
	/// cost no copies. Whole rows are selected. Colour cells are shown as a filled swatch.
	/// </summary>
	public class TableView : UserControl{
		private readonly DataGridView grid;
		private ITableModel tableModel;

		public event EventHandler SelectionChanged;

		public TableView(){
			grid = new DataGridView{
				Dock = DockStyle.Fill,
				VirtualMode = true,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				AllowUserToResizeRows = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
				RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing
			};
			grid.CellValueNeeded += (sender, e) => {
				if (tableModel != null && e.RowIndex < tableModel.RowCount && e.ColumnIndex < tableModel.ColumnCount){
					object value = tableModel.GetEntry(e.RowIndex, e.ColumnIndex);
					e.Value = value is Color2 ? "" : value;
				}
			};
			grid.CellPainting += PaintColorCell;
			grid.SelectionChanged += (sender, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
			Controls.Add(grid);
		}

		/// <summary>The model shown; null shows an empty grid.</summary>
		public ITableModel TableModel{
			get => tableModel;
			set{
				tableModel = value;
				grid.RowCount = 0;
				grid.Columns.Clear();
				if (tableModel != null){
					for (int i = 0; i < tableModel.ColumnCount; i++){
						grid.Columns.Add(new DataGridViewTextBoxColumn{
							HeaderText = tableModel.GetColumnName(i),
							ToolTipText = tableModel.GetColumnDescription(i),
							Width = Math.Max(tableModel.GetColumnWidth(i), 2),
							SortMode = DataGridViewColumnSortMode.NotSortable
						});
					}
					grid.RowCount = tableModel.RowCount;
				}
				grid.ClearSelection();
				grid.Invalidate();
			}
		}

		public int RowCount => tableModel?.RowCount ?? 0;

		public bool MultiSelect{
			get => grid.MultiSelect;
			set => grid.MultiSelect = value;
		}

		public int RowHeaderWidth{
			get => grid.RowHeadersWidth;
			set => grid.RowHeadersWidth = value;
		}

		public int ColumnHeaderHeight{
			get => grid.ColumnHeadersHeight;
			set => grid.ColumnHeadersHeight = value;
		}

		/// <summary>The indices of the selected rows, ascending.</summary>
		public int[] GetSelectedRows(){
			var rows = new List<int>();
			foreach (DataGridViewRow row in grid.SelectedRows){
				rows.Add(row.Index);
			}
			rows.Sort();
			return rows.ToArray();
		}

		/// <summary>Selects exactly these rows; indices outside the table are ignored.</summary>
		public void SetSelectedRows(IList<int> rows){
			grid.ClearSelection();
			foreach (int row in rows){
				if (row >= 0 && row < grid.RowCount){
					grid.Rows[row].Selected = true;
				}
			}
		}

		/// <summary>Selects these rows and scrolls the first of them into view.</summary>
		public void SetSelectedRowsAndMove(IList<int> rows){
			SetSelectedRows(rows);
			int first = int.MaxValue;
			foreach (int row in rows){
				if (row >= 0 && row < grid.RowCount){
					first = Math.Min(first, row);
				}
			}
			if (first != int.MaxValue){
				grid.FirstDisplayedScrollingRowIndex = first;
			}
		}

		/// <summary>A repaint also takes up rows the model gained or lost since the last one.</summary>
		protected override void OnInvalidated(InvalidateEventArgs e){
			if (tableModel != null && grid.RowCount != tableModel.RowCount){
				grid.RowCount = tableModel.RowCount;
			}
			base.OnInvalidated(e);
		}

		private void PaintColorCell(object sender, DataGridViewCellPaintingEventArgs e){
			if (tableModel == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= tableModel.RowCount ||
				tableModel.GetColumnType(e.ColumnIndex) != ColumnType.Color){
				return;
			}
			if (!(tableModel.GetEntry(e.RowIndex, e.ColumnIndex) is Color2 c)){
				return;
			}
			e.PaintBackground(e.CellBounds, true);
			Rectangle r = e.CellBounds;
			using (var brush = new SolidBrush(Color.FromArgb(c.ToArgb()))){
				e.Graphics.FillRectangle(brush, r.X + 3, r.Y + 3, r.Width - 7, r.Height - 7);
			}
			e.Handled = true;
		}
	}
}
