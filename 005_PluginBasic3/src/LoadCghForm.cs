using System.Collections.Generic;
using PerseusApi.Matrix;

namespace PluginBasic3 {
	/// <summary>
	/// Loads Affymetrix CGH exports: tab-separated tables whose '#' lines (the export's settings)
	/// are left out and whose first other line names the columns.
	/// </summary>
	public class LoadCghForm : ExportTableForm {
		public LoadCghForm(string[] fileNames, IMatrixData mdata) : base(fileNames, mdata, "Load Affymetrix CGH data") {
		}

		protected override void ReadTable(string fileName, out string[] columnNames, out List<string[]> rows) {
			rows = ReadLines(fileName);
			columnNames = rows.Count > 0 ? rows[0] : new string[0];
			if (rows.Count > 0) {
				rows.RemoveAt(0);
			}
		}
	}
}
