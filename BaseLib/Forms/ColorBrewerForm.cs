/*
 * Draws a fixed list of named colour sets in a fixed-size dialog, one row per set with its name
 * followed by a strip of colour boxes. Nothing is stored per instance; each repaint rebuilds every
 * box from the hex strings.
 */
using System.Drawing;
using System.Windows.Forms;
using BaseLibS.Drawing;
using BaseLib.Graphic;

namespace BaseLib.Forms{
	/// <summary>
	/// Shows the ColorBrewer palettes (sequential, diverging and qualitative colour sets for
	/// maps and plots) as colour strips with their names, for the user to look up.
	/// </summary>
	public class ColorBrewerForm : Form{
		/// <summary>
		/// Paired with palettes by index, so palettes needs at least as many entries as names has.
		/// </summary>
		private static readonly string[] names = {"Blues", "Greys", "YlOrRd", "RdBu", "Spectral", "Set1"};
		private static readonly string[][] palettes = {
			new[]{"#eff3ff", "#bdd7e7", "#6baed6", "#3182bd", "#08519c"},
			new[]{"#f7f7f7", "#cccccc", "#969696", "#636363", "#252525"},
			new[]{"#ffffb2", "#fecc5c", "#fd8d3c", "#f03b20", "#bd0026"},
			new[]{"#ca0020", "#f4a582", "#f7f7f7", "#92c5de", "#0571b0"},
			new[]{"#d7191c", "#fdae61", "#ffffbf", "#abdda4", "#2b83ba"},
			new[]{"#e41a1c", "#377eb8", "#4daf4a", "#984ea3", "#ff7f00"}
		};

		public ColorBrewerForm(){
			Text = "Color patterns";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			// The height follows the row count: six rows give 30 + 26 * 6 = 186 pixels.
			ClientSize = new Size(260, 30 + 26 * names.Length);
			Paint += (sender, e) => {
				for (int i = 0; i < names.Length; i++){
					// Rows are 26 pixels apart and boxes are 20 high, which leaves a 6-pixel gap
					// between rows.
					int y = 10 + 26 * i;
					e.Graphics.DrawString(names[i], Font, Brushes.Black, 10, y + 3);
					for (int j = 0; j < palettes[i].Length; j++){
						using (SolidBrush brush = new SolidBrush(Color2.FromHexString(palettes[i][j]).ToColor())){
							// Boxes start at x = 90 and are 30 wide, so five boxes end at x = 240,
							// inside the 260-pixel width.
							e.Graphics.FillRectangle(brush, 90 + 30 * j, y, 30, 20);
						}
					}
				}
			};
		}
	}
}
