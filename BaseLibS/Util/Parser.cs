using System;
using System.Globalization;

namespace BaseLibS.Util{
	/// <summary>
	/// Numbers and dates as the program writes and reads them: always in the invariant culture, so
	/// files travel between machines with other regional settings.
	/// </summary>
	public static class Parser{
		/// <summary>
		/// True when s is a number in the invariant culture ("NaN" and "Infinity" included).
		/// Otherwise false, and value is NaN.
		/// </summary>
		public static bool TryDouble(string s, out double value){
			if (s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)){
				return true;
			}
			value = double.NaN;
			return false;
		}

		/// <summary>The number in s; an empty or unreadable cell is a missing value, NaN.</summary>
		public static double Double(string s){
			TryDouble(s, out double value);
			return value;
		}

		public static string ToString(double value){
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public static string ToString(DateTime value){
			return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
