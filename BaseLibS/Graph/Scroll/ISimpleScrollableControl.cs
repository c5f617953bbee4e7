using System;
using BaseLibS.Drawing;

namespace BaseLibS.Graph.Scroll{
	/// <summary>
	/// A scrollable drawing surface: the model paints the visible part through OnPaintMainView
	/// (graphics, scroll offset x and y, visible width and height, whether it is the overview)
	/// and gets the mouse through the other delegates. Coordinates of the mouse are those of the
	/// visible part; add the offset for the whole.
	/// </summary>
	public interface ISimpleScrollableControl{
		Action<IGraphics, int, int, int, int, bool> OnPaintMainView{ get; set; }
		Action<BasicMouseEventArgs> OnMouseClickMainView{ get; set; }
		Action<BasicMouseEventArgs> OnMouseDoubleClickMainView{ get; set; }
		Action<BasicMouseEventArgs> OnMouseIsDownMainView{ get; set; }
		Action<BasicMouseEventArgs> OnMouseIsUpMainView{ get; set; }
		Action<BasicMouseEventArgs> OnMouseDraggedMainView{ get; set; }
		Action<BasicMouseEventArgs> OnMouseMoveMainView{ get; set; }
		/// <summary>The whole size to be scrolled over, in pixels.</summary>
		Func<int> TotalWidth{ get; set; }
		Func<int> TotalHeight{ get; set; }
		int Width1{ get; }
		int Height1{ get; }
		int VisibleX{ get; set; }
		int VisibleY{ get; set; }
		void Invalidate(bool children);
		void InvalidateOverview();
	}

	/// <summary>What draws into a simple scrollable control.</summary>
	public interface ISimpleScrollableControlModel{
		void Register(ISimpleScrollableControl control);
		void ProcessCmdKey(Keys2 keyData, int keyboardId);
		void InvalidateBackgroundImages();
		void OnSizeChanged();
	}
}
