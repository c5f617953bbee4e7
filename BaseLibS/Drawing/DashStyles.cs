namespace BaseLibS.Drawing{
	/// <summary>The line dash styles in the order in which tables store them as an index.</summary>
	public static class DashStyles{
		public static readonly DashStyle2[] allDashStyles =
			{DashStyle2.Solid, DashStyle2.Dash, DashStyle2.Dot, DashStyle2.DashDot, DashStyle2.DashDotDot};

		public static DashStyle2 DashStyleFromIndex(int index){
			return allDashStyles[index];
		}
	}
}
