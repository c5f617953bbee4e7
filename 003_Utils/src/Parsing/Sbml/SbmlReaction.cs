namespace Utils.Parsing.Sbml {
	/// <summary>
	/// A reaction of an SBML model: the species ids of its reactants, products and modifiers. A list
	/// the reaction does not have is null.
	/// </summary>
	public class SbmlReaction {
		public string Id { get; set; }
		public string Name { get; set; }
		public string[] Reactants { get; set; }
		public string[] Products { get; set; }
		public string[] Modifiers { get; set; }
	}
}
