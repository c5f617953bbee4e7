using System;
using System.Windows.Forms;
using BaseLibS.Drawing;
using BaseLibS.Symbol;
using UtilsWf;

namespace PluginBase.Scatter{
	/// <summary>
	/// A scatter plot for a result window: the plot (mainView) below a tool strip that chooses the
	/// column whose entries label the points. The host gives the values of both axes and the styles
	/// of points and polygons through delegates, and calls InitScatterPlotData when the values
	/// changed and InvalidateData when the styles changed.
	/// </summary>
	public class ScatterPlotView2 : UserControl{
		public readonly ScatterPlotView mainView;
		private readonly ToolStripComboBox labelColumnBox;
		private Action<int> labelColumnChanged;

		public ScatterPlotView2(){
			mainView = new ScatterPlotView{Dock = DockStyle.Fill};
			labelColumnBox = new ToolStripComboBox{DropDownStyle = ComboBoxStyle.DropDownList, ToolTipText = "Label column"};
			labelColumnBox.SelectedIndexChanged += (sender, args) => {
				if (labelColumnBox.SelectedIndex >= 0){
					labelColumnChanged?.Invoke(labelColumnBox.SelectedIndex);
				}
			};
			ToolStrip toolStrip = new ToolStrip();
			toolStrip.Items.Add(new ToolStripLabel("Labels:"));
			toolStrip.Items.Add(labelColumnBox);
			Controls.Add(mainView);
			Controls.Add(toolStrip);
		}

		private ScatterPlotPlane Plane => mainView.scatterPlotWf.scatterPlotPlane;

		public ScatterPlotValues XValues{
			get => Plane.XValues;
			set => Plane.XValues = value;
		}

		public ScatterPlotValues YValues{
			get => Plane.YValues;
			set => Plane.YValues = value;
		}

		public string XLabel{
			get => mainView.XLabel;
			set => mainView.XLabel = value;
		}

		public string YLabel{
			get => mainView.YLabel;
			set => mainView.YLabel = value;
		}

		public int[] Selection{
			get => Plane.Selection;
			set{
				Plane.Selection = value;
				mainView.scatterPlotWf.Invalidate(true);
			}
		}

		public Color2 SelectionColor{
			get => Plane.SelectionColor;
			set => Plane.SelectionColor = value;
		}

		public Func<int, SymbolProperties> GetPointProperties{
			get => Plane.GetPointProperties;
			set => Plane.GetPointProperties = value;
		}

		public Func<int, PolygonProperties> GetPolygonProperties{
			get => Plane.GetPolygonProperties;
			set => Plane.GetPolygonProperties = value;
		}

		public Func<int> GetPolygonCount{
			get => Plane.GetPolygonCount;
			set => Plane.GetPolygonCount = value;
		}

		public Func<int, PolygonData> GetPolygon{
			get => Plane.GetPolygon;
			set => Plane.GetPolygon = value;
		}

		public bool IsSelected(int index){
			return Plane.IsSelected(index);
		}

		/// <summary>Fits the axes to the values (or to the fixed ranges) and reads the styles again.</summary>
		public void InitScatterPlotData(){
			mainView.scatterPlotWf.InitData();
		}

		public void InvalidateData(){
			Plane.InvalidateData();
		}

		/// <summary>The label columns to choose from, the chosen one, and what to do when another is chosen.</summary>
		public void SetLabelOptions(string[] columnNames, int selectedIndex, Action<int> onChange){
			labelColumnChanged = null;
			labelColumnBox.Items.Clear();
			labelColumnBox.Items.AddRange(columnNames);
			if (selectedIndex < columnNames.Length){
				labelColumnBox.SelectedIndex = selectedIndex;
			}
			labelColumnChanged = onChange;
		}

		/// <summary>The label of each point, shown for the points whose style asks for it.</summary>
		public void SetLabels(string[] labels){
			Plane.Labels = labels;
			mainView.scatterPlotWf.Invalidate(true);
		}
	}
}
