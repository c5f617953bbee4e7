namespace BaseLibS.Drawing{
	/// <summary>Drawing calls in the forms the windows use, made of the members of IGraphics.</summary>
	public static class DrawingExtensions{
		/// <summary>Draws the text with its top left corner at the point.</summary>
		public static void DrawString(this IGraphics g, string s, Font2 font, Brush2 brush, Point2 point,
			StringFormat2 format){
			g.DrawString(s, font, brush, point.X, point.Y, format);
		}
	}
}
