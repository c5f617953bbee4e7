namespace BaseLibS.Graph.Axis{
	/// <summary>The side of the plot an axis stands on. Each spelling the files use stands for its side.</summary>
	public enum AxisPositioning{
		Top = 0,
		TOP = Top,
		Bottom = 1,
		BOTTOM = Bottom,
		Left = 2,
		LEFT = Left,
		Right = 3,
		RIGHT = Right
	}
}
