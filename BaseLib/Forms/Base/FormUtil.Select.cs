using System;

namespace BaseLib.Forms.Base{
	public static partial class FormUtil{
		// The category indices of a MultiListSelectorControl for a matrix: 0 main, 1 numerical, 2
		// categorical, 3 text, 4 multi-numerical.
		private const int mainCategory = 0;
		private const int numericalCategory = 1;
		private const int categoricalCategory = 2;
		private const int textCategory = 3;
		private const int multiNumericalCategory = 4;

		/// <summary>
		/// Puts each column into the category its "Type" entry names: "E" main (expression), "N"
		/// numerical, "C" categorical, "T" text, "M" multi-numerical. Columns without a type entry
		/// or with another code stay unselected.
		/// </summary>
		public static void SelectExact(string[] names, string[] types, MultiListSelectorControl control){
			for (int i = 0; i < names.Length && i < types.Length; i++){
				int category = CategoryOfTypeCode(types[i]);
				if (category >= 0){
					control.SetSelected(category, i, true);
				}
			}
		}

		private static int CategoryOfTypeCode(string type){
			switch (type?.Trim()){
				case "E": return mainCategory;
				case "N": return numericalCategory;
				case "C": return categoricalCategory;
				case "T": return textCategory;
				case "M": return multiNumericalCategory;
				default: return -1;
			}
		}

		private static readonly string[] mainPrefixes = {"Intensity", "LFQ", "Ratio"};
		private static readonly string[] categoricalPrefixes = {"Reverse", "Potential contaminant", "Contaminant", "Only identified by site"};
		private static readonly string[] numericalPrefixes = {
			"Score", "Peptides", "Razor + unique peptides", "Unique peptides", "Sequence coverage", "Mol. weight",
			"Q-value", "Sequence length"
		};

		/// <summary>
		/// Guesses each column's category from its name (case is ignored): names starting with
		/// "Intensity", "LFQ" or "Ratio" are main columns; the flag columns "Reverse", "Potential
		/// contaminant", "Contaminant" and "Only identified by site" are categorical; the count and
		/// score columns ("Score", "Peptides", "Razor + unique peptides", "Unique peptides",
		/// "Sequence coverage", "Mol. weight", "Q-value", "Sequence length") are numerical; every
		/// other column is text.
		/// </summary>
		public static void SelectHeuristic(string[] names, MultiListSelectorControl control){
			for (int i = 0; i < names.Length; i++){
				control.SetSelected(GuessCategory(names[i]), i, true);
			}
		}

		private static int GuessCategory(string name){
			if (StartsWithAny(name, mainPrefixes)){
				return mainCategory;
			}
			if (StartsWithAny(name, categoricalPrefixes)){
				return categoricalCategory;
			}
			if (StartsWithAny(name, numericalPrefixes)){
				return numericalCategory;
			}
			return textCategory;
		}

		private static bool StartsWithAny(string name, string[] prefixes){
			foreach (string prefix in prefixes){
				if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)){
					return true;
				}
			}
			return false;
		}
	}
}
