namespace PluginBase.Ica.Calc.Classifiers {
	/// <summary>
	/// Describes one categorical variable: its name and the names of its categories.
	/// </summary>
	public class CategoricalData {
		public string Name { get; }
		public string[] CategoryNames { get; }

		public CategoricalData(string name, string[] categoryNames) {
			Name = name;
			CategoryNames = categoryNames;
		}

		public int NumCategories => CategoryNames.Length;
	}
}
