/*
 * Hosts a scatter plot for manual gating inside a user control. Toolbar clicks are forwarded to
 * the embedded ManualGatingViewWf, whose four axes and plot plane do the zooming, configuring and
 * drawing. Point data arrive through XValues, YValues, ColorValues and Labels. GetData hands the
 * data out one entry per call, using the shared cursor field `count`; CalcRanges drains that
 * cursor to derive the axis ranges and then resets it. InitScatterPlotData should run after the
 * data and axis modes are set, because it derives axis scaling and ranges from them. The Select
 * overloads rebuild the sorted selection index array and then raise SelectionChanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Forms.Base;
using BaseLib.Graphic;
using BaseLibS.Drawing;
using BaseLibS.Num;
using BaseLibS.Param;
using BaseLibS.Symbol;
using PluginCyTOF.Properties;
using Color = BaseLibS.Drawing.Color2;
using Convert = System.Convert;
using UtilsWf;

namespace PluginCyTOF.ManualGating
{
	public partial class ManualGatingView : UserControl 
	{
		/// <summary>
		/// Embedded plot control. Every label, range and zoom operation below writes into its
		/// top/bottom axes (X), its left/right axes (Y) or its plot plane.
		/// </summary>
		internal readonly ManualGatingViewWf scatterPlotWf;
		/// <summary>
		/// Backing field of ColorValues. GetData reads it directly to build the z array.
		/// </summary>
		private ScatterPlotValues zvals;
		public ManualGatingControl scatterPlotControl;

		/// <summary>
		/// Cursor for GetData: the index of the next data entry to hand out. Only Reset sets it
		/// back to zero, so a second pass over the data needs Reset first.
		/// </summary>
		private int count;
		public Action<Color> selectionColorChanged;
		readonly ToolStripButton addDataLayerButton;

		public ScatterPlotValues XValues { get; set; }
		public ScatterPlotValues YValues { get; set; }

		public ManualGatingView ScatterPlotDataPanel { get; set; }
		public double ColorMin { get; set; }
		public double ColorMax { get; set; }

		public event EventHandler SelectionChanged;
		

		public IList<string> Labels { get; set; }
		public string ColorLabel { get; set; }
		public CyTOFAxisMode AxisModeX { get; set; }
		public CyTOFAxisMode AxisModeY { get; set; }
		public IManualGatingParent ScatterPlotControl { get; set; }
		
		/// <summary>
		/// Kept in ascending order by the Selection setter, which IsSelected depends on for its
		/// binary search.
		/// </summary>
		internal int[] selection = new int[0];

		public ManualGatingView()
		{
			InitializeComponent();
			
			refreshXAxis.Visible = false;
			refreshYAxis.Visible = false;

			// Set to NaN, as the ColorValues setter and InvalidateData also do whenever the data
			// are replaced.
			ColorMax = double.NaN;
			ColorMin = double.NaN;
			ColorValues = null;
			AxisModeX = CyTOFAxisMode.Linear;
			AxisModeY = CyTOFAxisMode.Linear;

			modeButton.Image = Resources.zoomToolStripMenuItem_Image;
			zoomMenuItem.Image = Resources.zoomToolStripMenuItem_Image;
			configureButton.Image = Resources.propertiesButton_Image;
			zoomInButton.Image = Resources.zoomInButton;
			zoomOutButton.Image = Resources.zoomOutButton;
			zoomOutHorizButton.Image = Resources.zoomOutHorizontalButton;
			zoomOutVertButton.Image = Resources.zoomOutVerticalButton;
			fullRangesButton.Image = Resources.fullRangesButton;
			exportImageButton.Image = Resources.pdf_icon_small;
            refreshXAxis.Image = Resources.refreshX;
            refreshYAxis.Image = Resources.refreshY;

			// The plot control must exist before the XLabel, YLabel, ZLabel and SelectionColor
			// setters below run, since they write into it.
			scatterPlotWf = new ManualGatingViewWf(this);
			mainView.Controls.Add(scatterPlotWf);

			ColorLabel = null;
			Labels = null;
			Selection = new int[0];
			XLabel = "x";
			YLabel = "y";
			// ZLabel writes the right axis text, so this replaces the "y (full)" that the YLabel
			// setter put there a line earlier.
			ZLabel = "y";
			SelectionColor = Color.Red;

			// Both layer buttons are created here but join the toolbar only through
			// AddDataLayerButtons. Their clicks forward to ScatterPlotControl, which must be set
			// by then.
			addDataLayerButton = new ToolStripButton
			{
				Width = 20,
				Height = 20,
				ToolTipText = "Add data layer",
				Image = Resources.plus1,
				Visible = false
			};
			addDataLayerButton.Click += AddDataLayerButton_OnClick;
			removeDataLayerButton = new ToolStripButton
			{
				Width = 20,
				Height = 20,
				ToolTipText = "Remove data layer",
				Enabled = false,
				Image = Resources.minus1,
				Visible = false
			};
			removeDataLayerButton.Click += RemoveDataLayerButton_OnClick;
			modeButton.Click += ButtonClick;
			configureButton.Click += ConfigureButton_OnClick;
			zoomInButton.Click += ZoomInButton_OnClick;
			zoomOutButton.Click += ZoomOutButton_OnClick;
			zoomOutHorizButton.Click += ZoomOutHorizButton_OnClick;
			zoomOutVertButton.Click += ZoomOutVertButton_OnClick;
			fullRangesButton.Click += FullRangesButton_OnClick;
			exportImageButton.Click += ExportImageButton_OnClick;
			zoomMenuItem.Click += ZoomMenuItem_OnClick;
			refreshXAxis.Click += refreshXAxis_OnClick;
			refreshYAxis.Click += refreshYAxis_OnClick;
			// Starts the plot in rectangle-select mouse mode and shows the matching icon on the
			// mode button.
			RectangleSelectMenuItem_OnClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// Appends the two layer buttons at the end of the toolbar. They were created with Visible
		/// false, so adding them does not by itself show them.
		/// </summary>
		internal void AddDataLayerButtons()
		{
			toolStrip1.Items.Add(addDataLayerButton);
			toolStrip1.Items.Add(removeDataLayerButton);
		}

		/// <summary>
		/// Setting the control also points ScatterPlotDataPanel back at this view.
		/// </summary>
		public ManualGatingControl PlotControl
		{
			get => scatterPlotControl;
			set
			{
				scatterPlotControl = value;
				ScatterPlotDataPanel = this;
			}
		}

		/// <summary>
		/// Null while no PlotControl has been set.
		/// </summary>
		public ManualGatingResult Result => PlotControl?.result;

		internal void SetMouseMode(ScatterPlotMouseMode mode)
		{
			scatterPlotWf.scatterPlotPlane.MouseMode = mode;
		}

		/// <summary>
		/// Prints the plot's table layout at the table control's current width and height under the
		/// name "ScatterPlot", then repaints the plane.
		/// </summary>
		internal void SaveAs()
		{
			Printing.Print(scatterPlotWf.tableLayoutView, "ScatterPlot", scatterPlotWf.tableLayoutControl.Width, scatterPlotWf.tableLayoutControl.Height);
			scatterPlotWf.scatterPlotPlane.Invalidate();
		}

		/// <summary>
		/// Write-only pass-through: the callback is stored on the plot plane, and this view never
		/// reads it back; the same holds for the setters down to DrawFunctions.
		/// </summary>
		public Func<int, SymbolProperties> GetPointProperties
		{
			set => scatterPlotWf.scatterPlotPlane.GetPointProperties = value;
		}

		public Func<int, CyTOFPolygonProperties> GetPolygonProperties
		{
			set => scatterPlotWf.scatterPlotPlane.GetPolygonProperties = value;
		}

		public Func<int, CyTOFPolygonData> GetPolygon
		{
			set => scatterPlotWf.scatterPlotPlane.GetPolygon = value;
		}

		public Func<int> GetPolygonCount
		{
			set => scatterPlotWf.scatterPlotPlane.GetPolygonCount = value;
		}

		public Action<IGraphics, int, int, Func<double, int, int>, Func<double, int, int>, Func<int, int, double>, Func<int, int, double>> DrawFunctions
		{
			set => scatterPlotWf.scatterPlotPlane.drawFunctions = value;
		}

		public Color SelectionColor
		{
			get => scatterPlotWf.scatterPlotPlane.SelectionColor;
			set
			{
				scatterPlotWf.scatterPlotPlane.SelectionColor = value;
			}
		}

		public bool HasLabels => Labels != null;
		public bool ShowSelectedLabels => ScatterPlotControl.ShowSelectedLabels;

		public string GetLabelAt(int index)
		{
			return Labels[index];
		}

		/// <summary>
		/// The setter sorts the given array in place rather than copying it, so the caller's array
		/// is reordered. For example, assigning {5, 1, 3} stores and leaves {1, 3, 5}.
		/// </summary>
		public int[] Selection
		{
			get => selection;
			set
			{
				selection = value;
				Array.Sort(selection);
			}
		}

		/// <summary>
		/// Replacing the color values clears ColorMin and ColorMax back to NaN.
		/// </summary>
		public ScatterPlotValues ColorValues
		{
			get => zvals;
			set
			{
				ColorMin = double.NaN;
				ColorMax = double.NaN;
				zvals = value;
			}
		}

		/// <summary>
		/// Also true when XValues is null; YValues is not checked.
		/// </summary>
		public bool IsEmpty => XValues == null || XValues.Length == 0;

		/// <summary>
		/// Opens the configuration popup at the control's top-left screen position, shifted 24
		/// pixels to the right.
		/// </summary>
		void ConfigureButton_OnClick(object sender, EventArgs e)
		{
			Point p = PointToScreen(new Point(0, 0));
			scatterPlotWf.Configure(p.X + 24, p.Y);
		}

		void ZoomInButton_OnClick(object sender, EventArgs e)
		{
			scatterPlotWf.ZoomIn();
		}

		void ZoomOutButton_OnClick(object sender, EventArgs e)
		{
			scatterPlotWf.ZoomOut();
		}

		void ZoomOutHorizButton_OnClick(object sender, EventArgs e)
		{
			scatterPlotWf.ZoomOutHorizontally();
		}

		void ZoomOutVertButton_OnClick(object sender, EventArgs e)
		{
			scatterPlotWf.ZoomOutVertically();
		}

		void FullRangesButton_OnClick(object sender, EventArgs e)
		{
			scatterPlotWf.FullRanges();
		}

		void ExportImageButton_OnClick(object sender, EventArgs e)
		{
			SaveAs();
		}

		/// <summary>
		/// The top axis gets the same text with " (full)" appended, while the bottom axis holds the
		/// plain text that the getter returns.
		/// </summary>
		public string XLabel
		{
			get => scatterPlotWf.bottomAxis.Text;
			set
			{
				scatterPlotWf.topAxis.Text = value + " (full)";
				scatterPlotWf.bottomAxis.Text = value;
			}
		}

		public string YLabel
		{
			get => scatterPlotWf.leftAxis.Text;
			set
			{
				scatterPlotWf.rightAxis.Text = value + " (full)";
				scatterPlotWf.leftAxis.Text = value;
			}
		}

		/// <summary>
		/// The getter drops the last 7 characters whenever the text contains "full", which is the
		/// length of " (full)", so "CD45 (full)" becomes "CD45". The setter writes the value with
		/// no suffix.
		/// </summary>
		public string ZLabel
		{
			get
			{
				var text = scatterPlotWf.rightAxis.Text;
				if (text.Contains("full"))
					return text.Substring(0, text.Length - 7);
				return text;
			}
			set => scatterPlotWf.rightAxis.Text = value;
		}

		void ButtonClick(object sender, EventArgs e)
		{
		}

		void ZoomMenuItem_OnClick(object sender, EventArgs e)
		{
			modeButton.Image = Resources.zoomToolStripMenuItem_Image;

			SetMouseMode(ScatterPlotMouseMode.Zoom);
		}

        /// <summary>
        /// Reapplies the custom X axis configuration for the current mode. Linear matches no
        /// branch, so nothing happens.
        /// </summary>
        void refreshXAxis_OnClick(object sender, EventArgs e)
        {
            if (AxisModeX == CyTOFAxisMode.Logarithmic)
            {
                scatterPlotWf.ConfigureXAxisLogarithmic();
            }

            if (AxisModeX == CyTOFAxisMode.ArcSinh)
            {
                scatterPlotWf.ConfigureXAxisArcSinh();
            }

            if (AxisModeX == CyTOFAxisMode.HyperLog)
            {
                scatterPlotWf.ConfigureXAxisHyperLog();
            }

            if (AxisModeX == CyTOFAxisMode.Biex)
            {
                scatterPlotWf.ConfigureXAxisBiex();
            }
        }

        /// <summary>
        /// Same as the X handler, using AxisModeY and the Y axis configuration methods.
        /// </summary>
        void refreshYAxis_OnClick(object sender, EventArgs e)
        {
            if (AxisModeY == CyTOFAxisMode.Logarithmic)
            {
                scatterPlotWf.ConfigureYAxisLogarithmic();
            }

            if (AxisModeY == CyTOFAxisMode.ArcSinh)
            {
                scatterPlotWf.ConfigureYAxisArcSinh();
            }

            if (AxisModeY == CyTOFAxisMode.HyperLog)
            {
                scatterPlotWf.ConfigureYAxisHyperLog();
            }

            if (AxisModeY == CyTOFAxisMode.Biex)
            {
                scatterPlotWf.ConfigureYAxisBiex();
            }
        }

		/// <summary>
		/// Each of these handlers sets the plane's mouse mode and swaps the mode-button icon;
		/// freehand and polygon share one icon.
		/// </summary>
		void RectangleSelectMenuItem_OnClick(object sender, EventArgs e)
		{
			modeButton.Image = Resources.selectToolStripMenuItem_Image;
			SetMouseMode(ScatterPlotMouseMode.SelectRectangle);
		}

		void FreehandSelectMenuItem_OnClick(object sender, EventArgs e)
		{
			modeButton.Image = Resources.freehand;
			SetMouseMode(ScatterPlotMouseMode.SelectFreehand);
		}

		void PolygonSelectMenuItem_OnClick(object sender, EventArgs e)
		{
			modeButton.Image = Resources.freehand;
			SetMouseMode(ScatterPlotMouseMode.Polygon);
		}

		internal void FireSelectionChanged()
		{
			SelectionChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Polygon selection, where px and py are the polygon vertices in data coordinates. With
		/// toggle, each point inside flips membership, starting from the current selection when add
		/// is set or from empty otherwise. Example: selection {2,5}, points 5 and 7 inside, add set
		/// gives {2,7}; without add it gives {5,7}. Without toggle, the points inside replace the
		/// selection, or are merged into it without duplicates when add is set.
		/// </summary>
		public void Select(double[] px, double[] py, bool add, bool toggle)
		{
			if (XValues == null)
				return;

			// Any exception in the loops is swallowed before Selection is assigned, so the old
			// selection survives, and SelectionChanged still fires below.
			try
			{
				if (toggle)
				{
					HashSet<int> s = add ? new HashSet<int>(Selection) : new HashSet<int>();

					for (int i = 0; i < XValues.Length; i++)
					{
						if (PointInPolygon(px, py, XValues.SingleValues[i], YValues.SingleValues[i]))
						{
							if (s.Contains(i))
								s.Remove(i);
							else
								s.Add(i);
						}
					}

					Selection = s.ToArray();
				}
				else
				{
					List<int> s = new List<int>();
					for (int i = 0; i < XValues.Length; i++)
					{
						if (PointInPolygon(px, py, XValues.SingleValues[i], YValues.SingleValues[i]))
							s.Add(i);
					}

					if (add && Selection.Length > 0)
					{
						// The Selection setter sorts the merged result, whatever order
						// UniqueValues returns.
						Selection = ArrayUtils.UniqueValues(ArrayUtils.Concat(s.ToArray(), Selection));
					}
					else
					{
						Selection = s.ToArray();
					}
				}
			}
			catch (Exception)
			{
			}

			// Raised after every call that gets past the null check, even if nothing changed.
			FireSelectionChanged();
		}

		/// <summary>
		/// Same modes as the polygon overload, but tests an inclusive axis-aligned rectangle. This
		/// needs x1 &lt;= x2 and y1 &lt;= y2; otherwise no point matches.
		/// </summary>
		public void Select(double x1, double x2, double y1, double y2, bool add, bool toggle)
		{
			if (XValues == null)
				return;

			try
			{
				if (toggle)
				{
					HashSet<int> s = add ? new HashSet<int>(Selection) : new HashSet<int>();

					for (int i = 0; i < XValues.Length; i++)
					{
						if (XValues.SingleValues[i] >= x1 && XValues.SingleValues[i] <= x2 && YValues.SingleValues[i] >= y1 && YValues.SingleValues[i] <= y2)
						{
							if (s.Contains(i))
								s.Remove(i);
							else
								s.Add(i);
						}
					}

					Selection = s.ToArray();
				}
				else
				{
					List<int> s = new List<int>();
					for (int i = 0; i < XValues.Length; i++)
					{
						if (XValues.SingleValues[i] >= x1 && XValues.SingleValues[i] <= x2 && YValues.SingleValues[i] >= y1 && YValues.SingleValues[i] <= y2)
							s.Add(i);
					}

					if (add && Selection.Length > 0)
					{
						Selection = ArrayUtils.UniqueValues(ArrayUtils.Concat(s.ToArray(), Selection));
					}
					else
					{
						Selection = s.ToArray();
					}
				}
			}
			catch (Exception)
			{
			}

			FireSelectionChanged();
		}

		/// <summary>
		/// Even-odd ray casting. For each edge (i, j) that straddles the horizontal line at y, it
		/// computes the x of the crossing and flips c when that crossing lies left of the point.
		/// Fewer than 3 vertices never contain anything. Example: square (0,0),(2,0),(2,2),(0,2)
		/// and point (1,1). Only the left edge crossing at x=0 is below 1; the right edge crossing
		/// at x=2 is not. That gives one flip, so the point is inside.
		/// </summary>
		static bool PointInPolygon(IList<double> px, IList<double> py, double x, double y)
		{
			int n = px.Count;

			if (n < 3)
				return false;

			int j, i = n - 1;
			bool c = false;

			for (j = 0; j < n; i = j++)
			{
				// The strict < on one end and >= on the other makes a vertex lying exactly on y
				// count for only one of its two edges.
				if (((py[j] < y) && (py[i] >= y) || ((py[i] < y) && (py[j] >= y))) && (px[j] + (y - py[j]) / (py[i] - py[j]) * (px[i] - px[j]) < x))
					c = !c;
			}

			return c;
		}

		public void SetLabels(IList<string> labels1)
		{
			Labels = labels1;
		}

		/// <summary>
		/// Valid only because the Selection setter keeps the array sorted.
		/// </summary>
		public bool IsSelected(int ind)
		{
			return Array.BinarySearch(selection, ind) >= 0;
		}

		/// <summary>
		/// Returns {x, y} for one single-valued entry. It returns an empty array when either side
		/// is null or the lengths differ, and it also shows a message box when the single-value
		/// lists are null or empty.
		/// </summary>
		public double[] GetDataAt(int index)
		{
			if (XValues == null || YValues == null)
			{
				return new double[0];
			}
			if (XValues.SingleValues == null || XValues.SingleValues.Count == 0 || YValues.SingleValues == null || YValues.SingleValues.Count == 0)
			{
				MessageBox.Show("Some instances are empty");
				return new double[0];
			}

			if (XValues.Length != YValues.Length)
				return new double[0];
			return new[] { XValues.SingleValues[index], YValues.SingleValues[index] };
		}

		public void Reset()
		{
			count = 0;
		}

		/// <summary>
		/// Hands out one data entry per call at index count, then advances count. All outputs stay
		/// null once count reaches XValues.Length, or when X or Y is missing or their lengths
		/// differ, and CalcRanges stops on that null. index reports the entry number before
		/// advancing.
		/// </summary>
		public void GetData(out double[] x, out double[] y, out double[] z, out string[] label, out int index)
		{
			x = null;
			y = null;
			z = null;
			label = null;

			index = count;

			if (!(XValues != null && YValues != null && count < XValues.Length && XValues.Length == YValues.Length))
				return;

			// The four branches test every combination of IsMulti on X and Y, so exactly one runs
			// and count advances once per call. Two single values give one-element arrays. When
			// one side is multi, the single side's value is repeated to the length of the multi
			// array. Labels are repeated the same way.
			if (!XValues.IsMulti && !YValues.IsMulti)
			{
				try
				{
					x = new[] { XValues.SingleValues[count] };
					y = new[] { YValues.SingleValues[count] };

					if ((zvals != null) && (XValues.Length == zvals.Length))
						z = new[] { zvals.SingleValues[count] };

					if ((Labels != null) && (count < Labels.Count))
						label = new[] { Labels[count] };
				}
				catch (Exception)
				{
				}

				// count advances even if an exception was swallowed, so a bad entry is skipped
				// rather than returned forever.
				count++;
			}

			if (!XValues.IsMulti && YValues.IsMulti)
			{
				y = YValues.MultiValues[count];
				x = ArrayUtils.FillArray(i => XValues.SingleValues[count], y.Length);

				// z is filled only when the color values cover as many entries as X does.
				// Multi-valued color is used only when its array for this entry matches the point
				// count; otherwise z stays null.
				if ((zvals != null) && (XValues.Length == zvals.Length))
					if (zvals.IsMulti)
					{
						if (zvals.MultiValues[count].Length == y.Length)
							z = zvals.MultiValues[count];
					}
					else
					{
						z = ArrayUtils.FillArray(i => zvals.SingleValues[count], y.Length);
					}

				if ((Labels != null) && (count < Labels.Count))
					label = ArrayUtils.FillArray(i => Labels[count], y.Length);

				count++;
			}

			if (XValues.IsMulti && !YValues.IsMulti)
			{
				x = XValues.MultiValues[count];
				y = ArrayUtils.FillArray(i => YValues.SingleValues[count], x.Length);

				if ((zvals != null) && (XValues.Length == zvals.Length))
					if (zvals.IsMulti)
					{
						if (zvals.MultiValues[count].Length == x.Length)
							z = zvals.MultiValues[count];
					}
					else
					{
						z = ArrayUtils.FillArray(i => zvals.SingleValues[count], x.Length);
					}

				if ((Labels != null) && (count < Labels.Count))
					label = ArrayUtils.FillArray(i => Labels[count], x.Length);

				count++;
			}

			if (XValues.IsMulti && YValues.IsMulti)
			{
				x = XValues.MultiValues[count];
				y = YValues.MultiValues[count];

				if ((zvals != null) && (XValues.Length == zvals.Length))
					if (zvals.IsMulti)
					{
						if (zvals.MultiValues[count].Length == x.Length)
							z = zvals.MultiValues[count];
					}
					else
					{
						z = ArrayUtils.FillArray(i => zvals.SingleValues[count], x.Length);
					}

				if ((Labels != null) && (count < Labels.Count))
					label = ArrayUtils.FillArray(i => Labels[count], x.Length);

				count++;
			}
		}

		/// <summary>
		/// Clears the cached color range, has the plane rebuild its data, then repaints it.
		/// </summary>
		public void InvalidateData()
		{
			ColorMin = double.NaN;
			ColorMax = double.NaN;

			scatterPlotWf.scatterPlotPlane.InvalidateData();
			scatterPlotWf.scatterPlotPlane.Invalidate();
		}

		/// <summary>
		/// ArcSinh and HyperLog are drawn on axes flagged logarithmic, just like Logarithmic;
		/// Linear and Biex are not. Empty data get a fixed -3..3 range on both axes, and otherwise
		/// the range is computed from the data. The plane is then sized to the main area.
		/// </summary>
		public void InitScatterPlotData()
		{
			scatterPlotWf.leftAxis.IsLogarithmic = AxisModeY == CyTOFAxisMode.Logarithmic || AxisModeY == CyTOFAxisMode.ArcSinh || AxisModeY == CyTOFAxisMode.HyperLog;
			scatterPlotWf.rightAxis.IsLogarithmic = AxisModeY == CyTOFAxisMode.Logarithmic || AxisModeY == CyTOFAxisMode.ArcSinh || AxisModeY == CyTOFAxisMode.HyperLog;
			scatterPlotWf.bottomAxis.IsLogarithmic = AxisModeX == CyTOFAxisMode.Logarithmic || AxisModeX == CyTOFAxisMode.ArcSinh || AxisModeX == CyTOFAxisMode.HyperLog;
			scatterPlotWf.topAxis.IsLogarithmic = AxisModeX == CyTOFAxisMode.Logarithmic || AxisModeX == CyTOFAxisMode.ArcSinh || AxisModeX == CyTOFAxisMode.HyperLog;

			if (IsEmpty)
				SetRange(-3, 3, -3, 3);
			else
				CalcRanges();

			scatterPlotWf.scatterPlotPlane.SetScatterPlotData(scatterPlotWf.MainWidth, scatterPlotWf.MainHeight);
		}

		/// <summary>
		/// Applies dlg.Color whatever the dialog returns. Cancelling leaves dlg.Color at the preset
		/// current color, so the value is rewritten unchanged. It then repaints the child controls
		/// and notifies selectionColorChanged.
		/// </summary>
		void SelectionColorButton_OnClick(object sender, EventArgs e)
		{
			ColorDialog dlg = new ColorDialog
			{
				Color = GraphUtils.ToColor(SelectionColor),
				AllowFullOpen = true
			};

			dlg.ShowDialog();

			SelectionColor = GraphUtils.ToColor2(dlg.Color);

			Invalidate(true);

			dlg.Dispose();

			selectionColorChanged?.Invoke(SelectionColor);
		}
		
		/// <summary>
		/// Drains GetData starting from wherever the cursor is, so it must be at zero on entry. The
		/// Reset afterwards lets the next pass start from the first entry.
		/// </summary>
		void CalcRanges()
		{
			double minx = double.MaxValue;
			double maxx = double.MinValue;
			double miny = double.MaxValue;
			double maxy = double.MinValue;

			int countx = 0;
			int county = 0;
			int countboth = 0;

			// This local shadows the cursor field and totals every point handed out, infinite ones
			// included.
			int count = 0;

			while (true)
			{
				GetData(out double[] x, out double[] y, out double[] z, out string[] label, out int index);
				if (x == null || y == null)
					break;

				count += x.Length;

				for (int i = 0; i < x.Length; i++)
				{
					// Infinite values are skipped entirely. NaN values never win the < or > tests,
					// so they leave the ranges alone, but they are left out of the valid counts.
					if (double.IsInfinity(x[i]) || double.IsInfinity(y[i]))
						continue;

					if (x[i] < minx)
						minx = x[i];
					if (x[i] > maxx)
						maxx = x[i];

					if (y[i] < miny)
						miny = y[i];
					if (y[i] > maxy)
						maxy = y[i];

					bool vx = !double.IsNaN(x[i]) && !double.IsInfinity(x[i]);
					bool vy = !double.IsNaN(y[i]) && !double.IsInfinity(y[i]);

					if (vx)
						countx++;
					if (vy)
						county++;
					if (vx && vy)
						countboth++;
				}
			}

			// Each span is padded by 5% per side: x from 10 to 110 gives dx=100 and a range of
			// -5..115. If all x are equal, dx falls back to 1, so all x = 4 gives 3.95..4.05.
			double dx = maxx - minx;
			if (dx <= 0)
				dx = 1;

			double dy = maxy - miny;
			if (dy <= 0)
				dy = 1;
			
			minx -= 0.05 * dx;
			maxx += 0.05 * dx;

			miny -= 0.05 * dy;
			maxy += 0.05 * dy;

			Reset();

			SetRange(minx, maxx, miny, maxy);
			// Fills the status bar with the counts of valid x, valid y, valid pairs and all
			// points.
			SetLabel(countx, county, countboth, count);
		}

		void SetLabel(int xvalid, int yvalid, int bothvalid, int total)
		{
			xLabel.Text = "X: " + xvalid;
			ylabel.Text = "Y: " + yvalid;
			commonLabel.Text = "Common: " + bothvalid;
			totalLabel.Text = "Total: " + total;
		}

		/// <summary>
		/// Sets both the total and the zoom bounds, which discards any current zoom.
		/// </summary>
		internal void SetRange(double xMin, double xMax, double yMin, double yMax)
		{
			YMin = yMin;
			YMax = yMax;
			XMin = xMin;
			XMax = xMax;
			
			UpdateView();
		}

		internal void UpdateView()
		{
			scatterPlotWf.rightAxis.Invalidate();
			scatterPlotWf.leftAxis.Invalidate();

			scatterPlotWf.topAxis.Invalidate();
			scatterPlotWf.bottomAxis.Invalidate();

			// Tics are taken from the bottom and left axes after the new ranges are in place,
			// sized to the main plot area.
			scatterPlotWf.scatterPlotPlane.XTics = scatterPlotWf.bottomAxis.GetTics(scatterPlotWf.MainWidth);
			scatterPlotWf.scatterPlotPlane.YTics = scatterPlotWf.leftAxis.GetTics(scatterPlotWf.MainHeight);

			scatterPlotWf.scatterPlotPlane.Invalidate();
		}

		/// <summary>
		/// Getters read the right axis (Y) or the top axis (X). Setters write the same value to
		/// both axes of that direction and to the plane, as total and zoom bounds, keeping all
		/// three in step.
		/// </summary>
		internal double YMin
		{
			get => scatterPlotWf.rightAxis.TotalMin;
			set
			{
				scatterPlotWf.rightAxis.TotalMin = value;
				scatterPlotWf.rightAxis.ZoomMin = value;

				scatterPlotWf.leftAxis.TotalMin = value;
				scatterPlotWf.leftAxis.ZoomMin = value;

				scatterPlotWf.scatterPlotPlane.TotalYMin = value;
				scatterPlotWf.scatterPlotPlane.ZoomYMin = value;
			}
		}

		internal double YMax
		{
			get => scatterPlotWf.rightAxis.TotalMax;
			set
			{
				scatterPlotWf.rightAxis.TotalMax = value;
				scatterPlotWf.rightAxis.ZoomMax = value;

				scatterPlotWf.leftAxis.TotalMax = value;
				scatterPlotWf.leftAxis.ZoomMax = value;

				scatterPlotWf.scatterPlotPlane.TotalYMax = value;
				scatterPlotWf.scatterPlotPlane.ZoomYMax = value;
			}
		}

		internal double XMin
		{
			get => scatterPlotWf.topAxis.TotalMin;
			set
			{
				scatterPlotWf.topAxis.TotalMin = value;
				scatterPlotWf.topAxis.ZoomMin = value;

				scatterPlotWf.bottomAxis.TotalMin = value;
				scatterPlotWf.bottomAxis.ZoomMin = value;

				scatterPlotWf.scatterPlotPlane.TotalXMin = value;
				scatterPlotWf.scatterPlotPlane.ZoomXMin = value;
			}
		}

		internal double XMax
		{
			get => scatterPlotWf.topAxis.TotalMax;
			set
			{
				scatterPlotWf.topAxis.TotalMax = value;
				scatterPlotWf.topAxis.ZoomMax = value;

				scatterPlotWf.bottomAxis.TotalMax = value;
				scatterPlotWf.bottomAxis.ZoomMax = value;

				scatterPlotWf.scatterPlotPlane.TotalXMax = value;
				scatterPlotWf.scatterPlotPlane.ZoomXMax = value;
			}
		}

		/// <summary>
		/// When ScatterPlotControl is null, CutLabels falls back to true and FontSize1 to 10.
		/// FontStyle1 and ShowSelectedLabels read it with no fallback.
		/// </summary>
		public bool CutLabels => ScatterPlotControl == null || ScatterPlotControl.CutLabels;
		public float FontSize1 => ScatterPlotControl?.FontSize1 ?? 10;
		public FontStyle2 FontStyle1 => ScatterPlotControl.FontStyle1;

		/// <summary>
		/// Both layer handlers forward straight to ScatterPlotControl.
		/// </summary>
		void AddDataLayerButton_OnClick(object sender, EventArgs e)
		{
			ScatterPlotControl.AddDataLayerButton();
		}

		void RemoveDataLayerButton_OnClick(object sender, EventArgs e)
		{
			ScatterPlotControl.RemoveDataLayerButton();
		}
	}
}
