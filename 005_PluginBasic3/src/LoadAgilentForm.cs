using System.Collections.Generic;
using System.Linq;
using PerseusApi.Matrix;

namespace PluginBasic3 {
	/// <summary>
	/// Loads Agilent exports. A Feature Extraction file is read from its feature section: the line
	/// starting with "FEATURES" names the columns, and the "DATA" lines after it are the rows (the
	/// first field of each, the line's kind, is dropped). A file without such a section is read as
	/// a plain table whose first line names the columns.
	/// </summary>
	public class LoadAgilentForm : ExportTableForm {
		public LoadAgilentForm(string[] fileNames, IMatrixData mdata) : base(fileNames, mdata, "Load Agilent data") {
		}

		protected override void ReadTable(string fileName, out string[] columnNames, out List<string[]> rows) {
			List<string[]> lines = ReadLines(fileName);
			int features = lines.FindIndex(l => l[0] == "FEATURES");
			if (features < 0) {
				columnNames = lines.Count > 0 ? lines[0] : new string[0];
				rows = lines.Skip(1).ToList();
				return;
			}
			columnNames = lines[features].Skip(1).ToArray();
			rows = new List<string[]>();
			for (int i = features + 1; i < lines.Count && lines[i][0] == "DATA"; i++) {
				rows.Add(lines[i].Skip(1).ToArray());
			}
		}
	}
}
