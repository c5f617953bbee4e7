namespace BaseLibS.Drawing{
	/// <summary>Pens of width 1 in common colours; each call gives a new pen.</summary>
	public static class Pens2{
		public static Pen2 Black => new Pen2(Color2.Black);
		public static Pen2 White => new Pen2(Color2.White);
	}
}
