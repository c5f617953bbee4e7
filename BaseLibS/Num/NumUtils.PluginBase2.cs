using System.Collections.Generic;

namespace BaseLibS.Num {
	public static partial class NumUtils {
		/// <summary>
		/// Groups the row indices by identifier: one group per distinct identifier, in the order of
		/// first appearance, each group holding its rows in ascending order.
		/// </summary>
		public static int[][] CalcCollapse(IList<string> ids) {
			var groups = new Dictionary<string, List<int>>();
			var order = new List<List<int>>();
			for (int i = 0; i < ids.Count; i++) {
				if (!groups.TryGetValue(ids[i], out List<int> g)) {
					g = new List<int>();
					groups.Add(ids[i], g);
					order.Add(g);
				}
				g.Add(i);
			}
			var result = new int[order.Count][];
			for (int i = 0; i < result.Length; i++) {
				result[i] = order[i].ToArray();
			}
			return result;
		}
	}
}
