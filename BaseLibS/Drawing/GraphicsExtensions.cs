namespace BaseLibS.Drawing{
	public static class GraphicsExtensions{
		/// <summary>Draws the string with its top left corner at the point.</summary>
		public static void DrawString(this IGraphics g, string s, Font2 font, Brush2 brush, Point2 point){
			g.DrawString(s, font, brush, point.X, point.Y);
		}
	}
}
