using System;
using BaseLibS.Drawing;

namespace BaseLibS.Symbol{
	/// <summary>How a data point is drawn: colour, size in pixels, index into SymbolType.allSymbols
	/// (negative: none) and whether its label is shown.</summary>
	[Serializable]
	public class SymbolProperties{
		public Color2 Color{ get; set; }
		public int Size{ get; set; }
		public int Type{ get; set; }
		public bool ShowLabel{ get; set; }

		public SymbolProperties(Color2 color, int size, int type, bool showLabel){
			Color = color;
			Size = size;
			Type = type;
			ShowLabel = showLabel;
		}
	}

	/// <summary>How a line is drawn: colour, width in pixels (0: none) and dash style.</summary>
	[Serializable]
	public class LineProperties{
		public Color2 Color{ get; set; }
		public int Width{ get; set; }
		public DashStyle2 DashStyle{ get; set; }

		public LineProperties(Color2 color, int width, DashStyle2 dashStyle){
			Color = color;
			Width = width;
			DashStyle = dashStyle;
		}
	}

	/// <summary>The symbol and the line of one profile or series.</summary>
	[Serializable]
	public class SymbolLineProperties{
		public SymbolProperties SymbolProperties{ get; set; }
		public LineProperties LineProperties{ get; set; }

		public SymbolLineProperties(SymbolProperties symbolProperties, LineProperties lineProperties){
			SymbolProperties = symbolProperties;
			LineProperties = lineProperties;
		}
	}
}
