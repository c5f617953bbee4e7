namespace BaseLibS.Num.Test {
	/// <summary>
	/// What a test's significance is cut on: the p-value, the Benjamini-Hochberg FDR, or a
	/// permutation-based FDR. Each choice is known under two spellings of the same value.
	/// </summary>
	public enum TestTruncation {
		P = 0,
		BenjaminiHochberg = 1,
		PermutationBased = 2,
		Pvalue = P,
		Fdr_BenjaminiHochberg = BenjaminiHochberg,
		Fdr_BenjaminiHochberg_PermutationBased = PermutationBased
	}
}
