namespace Utils.Parsing.Sbml {
	/// <summary>
	/// A species of an SBML model with the UniProt and ChEBI ids named in its annotation.
	/// </summary>
	public class SbmlSpecies {
		public string Id { get; set; }
		public string Name { get; set; }
		public string[] Uniprot { get; set; }
		public string[] Chebi { get; set; }
	}
}
