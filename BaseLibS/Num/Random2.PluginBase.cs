namespace BaseLibS.Num {
	public partial class Random2 {
		/// <summary>
		/// A uniformly random ordering of 0 ... n - 1 (Fisher-Yates shuffle).
		/// </summary>
		public int[] NextPermutation(int n) {
			var result = new int[n];
			for (int i = 0; i < n; i++) {
				result[i] = i;
			}
			for (int i = n - 1; i > 0; i--) {
				int j = Next(i + 1);
				int tmp = result[i];
				result[i] = result[j];
				result[j] = tmp;
			}
			return result;
		}
	}
}
