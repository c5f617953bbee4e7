namespace BaseLibS.Drawing{
	/// <summary>Pens of one pixel width in the common colours.</summary>
	public static class Pens2{
		public static Pen2 Black => new Pen2(Color2.Black);
		public static Pen2 White => new Pen2(Color2.White);
		public static Pen2 Red => new Pen2(Color2.Red);
		public static Pen2 LightGray => new Pen2(Color2.LightGray);
	}
}
