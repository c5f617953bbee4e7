using System.Collections.Generic;

namespace BaseLibS.Mol {
	/// <summary>
	/// One of the twenty standard amino acids with its Kyte-Doolittle hydropathy index.
	/// </summary>
	public class AminoAcid {
		public char Letter { get; }
		public string Name { get; }
		public double Gravy { get; }

		public AminoAcid(char letter, string name, double gravy) {
			Letter = letter;
			Name = name;
			Gravy = gravy;
		}
	}

	public static class AminoAcids {
		/// <summary>
		/// The standard amino acids by their one-letter code (upper case), with the hydropathy
		/// values of Kyte and Doolittle, J Mol Biol 1982;157:105-32.
		/// </summary>
		public static readonly Dictionary<char, AminoAcid> LetterToAa = CreateLetterToAa();

		private static Dictionary<char, AminoAcid> CreateLetterToAa() {
			var aas = new[] {
				new AminoAcid('A', "Alanine", 1.8), new AminoAcid('R', "Arginine", -4.5),
				new AminoAcid('N', "Asparagine", -3.5), new AminoAcid('D', "Aspartic acid", -3.5),
				new AminoAcid('C', "Cysteine", 2.5), new AminoAcid('Q', "Glutamine", -3.5),
				new AminoAcid('E', "Glutamic acid", -3.5), new AminoAcid('G', "Glycine", -0.4),
				new AminoAcid('H', "Histidine", -3.2), new AminoAcid('I', "Isoleucine", 4.5),
				new AminoAcid('L', "Leucine", 3.8), new AminoAcid('K', "Lysine", -3.9),
				new AminoAcid('M', "Methionine", 1.9), new AminoAcid('F', "Phenylalanine", 2.8),
				new AminoAcid('P', "Proline", -1.6), new AminoAcid('S', "Serine", -0.8),
				new AminoAcid('T', "Threonine", -0.7), new AminoAcid('W', "Tryptophan", -0.9),
				new AminoAcid('Y', "Tyrosine", -1.3), new AminoAcid('V', "Valine", 4.2)
			};
			var result = new Dictionary<char, AminoAcid>();
			foreach (AminoAcid aa in aas) {
				result.Add(aa.Letter, aa);
			}
			return result;
		}
	}
}
