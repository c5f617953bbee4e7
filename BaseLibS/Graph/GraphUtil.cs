using BaseLibS.Drawing;

namespace BaseLibS.Graph{
	public static partial class GraphUtil{
		/// <summary>Colours that are told apart easily, used in turn for groups.</summary>
		private static readonly Color2[] predefinedColors = {
			Color2.FromArgb(31, 119, 180), Color2.FromArgb(255, 127, 14), Color2.FromArgb(44, 160, 44),
			Color2.FromArgb(214, 39, 40), Color2.FromArgb(148, 103, 189), Color2.FromArgb(140, 86, 75),
			Color2.FromArgb(227, 119, 194), Color2.FromArgb(127, 127, 127), Color2.FromArgb(188, 189, 34),
			Color2.FromArgb(23, 190, 207)
		};

		/// <summary>The index-th predefined colour; the colours repeat after the last one.</summary>
		public static Color2 GetPredefinedColor(int index){
			return predefinedColors[(index % predefinedColors.Length + predefinedColors.Length) % predefinedColors.Length];
		}
	}
}
