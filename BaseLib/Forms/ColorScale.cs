using System;
using BaseLibS.Drawing;

namespace BaseLib.Forms{
	/// <summary>
	/// A colour scale: colours at positions from 0 to 1, mapped onto the value range [Min, Max]
	/// (on a logarithmic scale when IsLogarithmic). Between two stops the colour is interpolated;
	/// two stops of the same colour give a flat band. Locked keeps the range once (see the
	/// callers); OnColorChange is raised when the colours or the range change.
	/// </summary>
	public class ColorScale{
		private Color2[] colors = {Color2.Blue, Color2.Red};
		private double[] positions = {0, 1};
		private double min;
		private double max = 1;
		public bool Locked{ get; set; }
		public bool IsLogarithmic{ get; set; }
		public string Text{ get; set; }
		public event Action OnColorChange;

		public double Min{
			get => min;
			set{
				min = value;
				OnColorChange?.Invoke();
			}
		}

		public double Max{
			get => max;
			set{
				max = value;
				OnColorChange?.Invoke();
			}
		}

		public Color2[] Colors => colors;
		public double[] Positions => positions;

		/// <summary>Sets the colours and their positions (ascending, from 0 to 1), paired by index.</summary>
		public void InitColors(Color2[] newColors, double[] newPositions){
			if (newColors.Length != newPositions.Length || newColors.Length == 0){
				throw new ArgumentException("Each colour needs one position.");
			}
			colors = newColors;
			positions = newPositions;
			OnColorChange?.Invoke();
		}

		/// <summary>The colour of a value; values outside [Min, Max] get the colour of the nearer end.</summary>
		public Color2 GetColor(double value){
			double a = IsLogarithmic ? Math.Log(Math.Max(min, double.Epsilon)) : min;
			double b = IsLogarithmic ? Math.Log(Math.Max(max, double.Epsilon)) : max;
			double v = IsLogarithmic ? Math.Log(Math.Max(value, double.Epsilon)) : value;
			double rel = b > a ? (v - a) / (b - a) : 0;
			return GetColorAt(double.IsNaN(rel) ? 0 : rel);
		}

		/// <summary>The colour at a relative position from 0 to 1.</summary>
		public Color2 GetColorAt(double rel){
			if (rel <= positions[0]){
				return colors[0];
			}
			for (int i = 1; i < positions.Length; i++){
				if (rel <= positions[i]){
					double w = positions[i] > positions[i - 1] ? (rel - positions[i - 1]) / (positions[i] - positions[i - 1]) : 1;
					Color2 c1 = colors[i - 1];
					Color2 c2 = colors[i];
					return Color2.FromArgb((int) Math.Round(c1.A + w * (c2.A - c1.A)), (int) Math.Round(c1.R + w * (c2.R - c1.R)),
						(int) Math.Round(c1.G + w * (c2.G - c1.G)), (int) Math.Round(c1.B + w * (c2.B - c1.B)));
				}
			}
			return colors[colors.Length - 1];
		}
	}
}
