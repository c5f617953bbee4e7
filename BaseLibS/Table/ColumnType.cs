namespace BaseLibS.Table{
	/// <summary>
	/// The kind of value a table column holds. The program's files use several spellings for the
	/// same kind, so each spelling stands here with the value of its kind.
	/// </summary>
	public enum ColumnType{
		Text = 0,
		String = Text,
		Integer = 1,
		Int = Integer,
		Int32 = Integer,
		Numeric = 2,
		Double = Numeric,
		Color = 3,
		Bool = 4,
		Boolean = Bool,
		DashStyle = 5
	}
}
