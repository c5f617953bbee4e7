namespace BaseLibS.Num.Test {
	/// <summary>
	/// Which alternative a test is read against: a difference in either direction, the first
	/// sample lower (Left) or the first sample higher (Right).
	/// </summary>
	public enum TestSide {
		Both,
		Left,
		Right
	}
}
