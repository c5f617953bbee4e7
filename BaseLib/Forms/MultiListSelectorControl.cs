using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseLibS.Param;

namespace BaseLib.Forms{
	/// <summary>
	/// Sorts a list of items (e.g. column names) into categories. The left list holds the items
	/// not in any category; each category has its own list with a button that moves the items
	/// selected on the left into it and one that moves its selected items back. An item is in at
	/// most one category.
	/// </summary>
	public class MultiListSelectorControl : UserControl{
		private string[] itemNames = new string[0];
		private string[] categoryNames = new string[0];
		private Func<string[], Parameters>[] subParamInits = new Func<string[], Parameters>[0];
		/// <summary>Per item its category, or -1 while it is available.</summary>
		private int[] itemCategory = new int[0];
		private readonly ListBox availableList;
		private readonly TableLayoutPanel categoryPanel;
		private ListBox[] categoryLists = new ListBox[0];

		public MultiListSelectorControl(){
			availableList = new ListBox{
				Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false
			};
			categoryPanel = new TableLayoutPanel{Dock = DockStyle.Fill, ColumnCount = 3, Margin = new Padding(0)};
			var split = new TableLayoutPanel{Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1, Margin = new Padding(0)};
			split.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));
			split.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60));
			split.Controls.Add(availableList, 0, 0);
			split.Controls.Add(categoryPanel, 1, 0);
			Controls.Add(split);
		}

		/// <summary>The item names. Setting them starts with every item available.</summary>
		public string[] items{
			get => itemNames;
			set{
				itemNames = value ?? new string[0];
				itemCategory = new int[itemNames.Length];
				for (int i = 0; i < itemCategory.Length; i++){
					itemCategory[i] = -1;
				}
				RefreshLists();
			}
		}

		/// <summary>
		/// Sets items and categories. subParamInits has one entry per category (null for none): it
		/// builds the category's sub-parameters from the names of its items.
		/// </summary>
		public void Init(IList<string> items1, string[] categoryNames1, Func<string[], Parameters>[] subParamInits1){
			categoryNames = categoryNames1;
			subParamInits = subParamInits1 ?? new Func<string[], Parameters>[categoryNames1.Length];
			BuildCategoryLists();
			Init(items1);
		}

		/// <summary>New items with the same categories; every item starts available.</summary>
		public void Init(IList<string> items1){
			var names = new string[items1.Count];
			items1.CopyTo(names, 0);
			items = names;
		}

		/// <summary>The indices of the items in the category, ascending.</summary>
		public int[] GetSelectedIndices(int category){
			var result = new List<int>();
			for (int i = 0; i < itemCategory.Length; i++){
				if (itemCategory[i] == category){
					result.Add(i);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Puts the item into the category (taking it out of any other), or, with selected false,
		/// makes it available again if it is in that category.
		/// </summary>
		public void SetSelected(int category, int itemIndex, bool selected){
			if (selected){
				itemCategory[itemIndex] = category;
			} else if (itemCategory[itemIndex] == category){
				itemCategory[itemIndex] = -1;
			}
			RefreshLists();
		}

		/// <summary>
		/// Per category a one-element array with the sub-parameters its init builds from the names
		/// of its items, or null for a category without init.
		/// </summary>
		public IList<Parameters[]> GetSubParameterValues(){
			var result = new Parameters[categoryNames.Length][];
			for (int c = 0; c < categoryNames.Length; c++){
				if (c < subParamInits.Length && subParamInits[c] != null){
					int[] inds = GetSelectedIndices(c);
					var names = new string[inds.Length];
					for (int i = 0; i < inds.Length; i++){
						names[i] = itemNames[inds[i]];
					}
					result[c] = new[]{subParamInits[c](names)};
				}
			}
			return result;
		}

		private void BuildCategoryLists(){
			categoryPanel.SuspendLayout();
			categoryPanel.Controls.Clear();
			categoryPanel.RowStyles.Clear();
			categoryPanel.ColumnStyles.Clear();
			categoryPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));
			categoryPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32));
			categoryPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			categoryPanel.RowCount = categoryNames.Length;
			categoryLists = new ListBox[categoryNames.Length];
			for (int c = 0; c < categoryNames.Length; c++){
				int category = c;
				categoryPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / categoryNames.Length));
				var add = new Button{Text = ">", Dock = DockStyle.Fill, Margin = new Padding(1)};
				add.Click += (sender, e) => MoveSelectedAvailable(category);
				var remove = new Button{Text = "<", Dock = DockStyle.Fill, Margin = new Padding(1)};
				remove.Click += (sender, e) => MoveSelectedBack(category);
				var list = new ListBox{
					Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false
				};
				var box = new GroupBox{Text = categoryNames[c], Dock = DockStyle.Fill, Margin = new Padding(1)};
				box.Controls.Add(list);
				categoryLists[c] = list;
				categoryPanel.Controls.Add(add, 0, c);
				categoryPanel.Controls.Add(remove, 1, c);
				categoryPanel.Controls.Add(box, 2, c);
			}
			categoryPanel.ResumeLayout();
		}

		private void MoveSelectedAvailable(int category){
			int[] available = GetSelectedIndices(-1);
			foreach (int pos in availableList.SelectedIndices){
				itemCategory[available[pos]] = category;
			}
			RefreshLists();
		}

		private void MoveSelectedBack(int category){
			int[] inCategory = GetSelectedIndices(category);
			foreach (int pos in categoryLists[category].SelectedIndices){
				itemCategory[inCategory[pos]] = -1;
			}
			RefreshLists();
		}

		/// <summary>Fills every list from itemCategory, in item order.</summary>
		private void RefreshLists(){
			Fill(availableList, -1);
			for (int c = 0; c < categoryLists.Length; c++){
				Fill(categoryLists[c], c);
			}
		}

		private void Fill(ListBox list, int category){
			list.BeginUpdate();
			list.Items.Clear();
			foreach (int i in GetSelectedIndices(category)){
				list.Items.Add(itemNames[i]);
			}
			list.EndUpdate();
		}
	}
}
