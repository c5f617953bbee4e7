namespace PerseusApi.Generic{
	/// <summary>
	/// The kinds of data a workflow node holds. The program's files use both spellings of each
	/// name, so both stand here with the same value.
	/// </summary>
	public enum DataType{
		Matrix = 0,
		matrix = Matrix,
		Network = 1,
		network = Network,
		Image = 2,
		image = Image,
		Sequence = 3,
		sequence = Sequence,
		Document = 4,
		document = Document,
		Annotation = 5,
		annotation = Annotation
	}
}
