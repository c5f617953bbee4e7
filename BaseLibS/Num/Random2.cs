using System;

namespace BaseLibS.Num {
	/// <summary>
	/// A seeded random generator with draws that System.Random lacks.
	/// </summary>
	public partial class Random2 : Random {
		private bool hasSpareGaussian;
		private double spareGaussian;

		public Random2(int seed) : base(seed) { }

		public bool NextBoolean() {
			return Next(2) == 1;
		}

		/// <summary>
		/// A standard normal draw (Box-Muller; each pair of uniforms gives two draws).
		/// </summary>
		public double NextGaussian() {
			if (hasSpareGaussian) {
				hasSpareGaussian = false;
				return spareGaussian;
			}
			double u1 = 1.0 - NextDouble();
			double u2 = NextDouble();
			double r = Math.Sqrt(-2.0 * Math.Log(u1));
			spareGaussian = r * Math.Sin(2 * Math.PI * u2);
			hasSpareGaussian = true;
			return r * Math.Cos(2 * Math.PI * u2);
		}
	}
}
