using System.Collections.Generic;

namespace Utils.Parsing.Sbml {
	/// <summary>
	/// The species and reactions of one SBML model, in file order. Id2SpeciesInd maps a species id
	/// to its index in Species.
	/// </summary>
	public class SbmlModel {
		public List<SbmlSpecies> Species { get; } = new List<SbmlSpecies>();
		public List<SbmlReaction> Reactions { get; } = new List<SbmlReaction>();
		public Dictionary<string, int> Id2SpeciesInd { get; } = new Dictionary<string, int>();
	}
}
