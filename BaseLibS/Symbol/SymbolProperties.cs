using System;
using BaseLibS.Drawing;

namespace BaseLibS.Symbol{
	/// <summary>How one point is drawn: colour, size in pixels, index into SymbolType.allSymbols and whether its label shows.</summary>
	[Serializable]
	public class SymbolProperties{
		public Color2 Color{ get; }
		public int Size{ get; }
		public int Type{ get; }
		public bool ShowLabel{ get; }

		public SymbolProperties(Color2 color, int size, int type, bool showLabel){
			Color = color;
			Size = size;
			Type = type;
			ShowLabel = showLabel;
		}
	}
}
