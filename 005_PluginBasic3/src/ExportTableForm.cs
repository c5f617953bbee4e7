using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLibS.Util;
using PerseusApi.Matrix;

namespace PluginBasic3 {
	/// <summary>
	/// The form of the array-export uploads: it lists the chosen tab-separated export files and the
	/// columns of the first one, and on OK fills the matrix from the files. A column whose filled
	/// cells are all numbers is numeric: the ticked ones become main columns, the others numeric
	/// columns; every other column becomes a text column, taken from the first file. The files hold
	/// the same rows in the same order; with several files each numeric column is taken from every
	/// file and named after it ("file: column"), a column a file lacks being missing values.
	/// </summary>
	public abstract class ExportTableForm : Form {
		private readonly string[] fileNames;
		private readonly IMatrixData mdata;
		private readonly CheckedListBox mainColumnsBox;
		private readonly Label messageLabel;
		private string[] header;
		private bool[] isNumeric;

		protected ExportTableForm(string[] fileNames, IMatrixData mdata, string title) {
			this.fileNames = fileNames;
			this.mdata = mdata;
			Text = title;
			ClientSize = new Size(520, 420);
			StartPosition = FormStartPosition.CenterParent;
			ListBox filesBox = new ListBox {Dock = DockStyle.Top, Height = 80};
			filesBox.Items.AddRange(fileNames.Select(Path.GetFileName).Cast<object>().ToArray());
			mainColumnsBox = new CheckedListBox {Dock = DockStyle.Fill, CheckOnClick = true};
			messageLabel = new Label {Dock = DockStyle.Bottom, Height = 36};
			Button okButton = new Button {Text = "OK", Width = 80, Left = 330, Top = 6};
			Button cancelButton = new Button {Text = "Cancel", Width = 80, Left = 420, Top = 6, DialogResult = DialogResult.Cancel};
			Panel buttons = new Panel {Dock = DockStyle.Bottom, Height = 36};
			buttons.Controls.Add(okButton);
			buttons.Controls.Add(cancelButton);
			okButton.Click += OkButtonClick;
			Controls.Add(mainColumnsBox);
			Controls.Add(new Label {Dock = DockStyle.Top, Height = 20, Text = "Main columns (numeric columns not ticked stay numeric columns):"});
			Controls.Add(filesBox);
			Controls.Add(new Label {Dock = DockStyle.Top, Height = 20, Text = "Files:"});
			Controls.Add(messageLabel);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			try {
				ReadHeader();
				for (int i = 0; i < header.Length; i++) {
					if (isNumeric[i]) {
						mainColumnsBox.Items.Add(header[i], true);
					}
				}
			} catch (Exception e) {
				messageLabel.Text = e.Message;
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// The column names and the rows of cells of one export file.
		/// </summary>
		protected abstract void ReadTable(string fileName, out string[] columnNames, out List<string[]> rows);

		/// <summary>
		/// Fills the matrix from the files with the ticked numeric columns as main columns.
		/// </summary>
		public void FillMatrix() {
			HashSet<string> main = new HashSet<string>(mainColumnsBox.CheckedItems.Cast<string>());
			List<string> mainNames = new List<string>();
			List<double[]> mainValues = new List<double[]>();
			List<string> numNames = new List<string>();
			List<double[]> numValues = new List<double[]>();
			List<string[]> textValues = new List<string[]>();
			int rowCount = -1;
			foreach (string file in fileNames) {
				ReadTable(file, out string[] names, out List<string[]> rows);
				if (rowCount < 0) {
					rowCount = rows.Count;
					for (int j = 0; j < header.Length; j++) {
						if (!isNumeric[j]) {
							textValues.Add(Column(names, rows, header[j]));
						}
					}
				} else if (rows.Count != rowCount) {
					throw new Exception(Path.GetFileName(file) + " has " + rows.Count + " rows, " +
						Path.GetFileName(fileNames[0]) + " has " + rowCount + ".");
				}
				for (int j = 0; j < header.Length; j++) {
					if (!isNumeric[j]) {
						continue;
					}
					string name = fileNames.Length > 1 ? Path.GetFileNameWithoutExtension(file) + ": " + header[j] : header[j];
					double[] values = Column(names, rows, header[j]).Select(Parser.Double).ToArray();
					(main.Contains(header[j]) ? mainNames : numNames).Add(name);
					(main.Contains(header[j]) ? mainValues : numValues).Add(values);
				}
			}
			double[,] m = new double[rowCount, mainValues.Count];
			for (int i = 0; i < rowCount; i++) {
				for (int j = 0; j < mainValues.Count; j++) {
					m[i, j] = mainValues[j][i];
				}
			}
			mdata.Clear();
			mdata.Values.Set(m);
			mdata.Quality.Set(new double[rowCount, mainValues.Count]);
			mdata.IsImputed.Set(new bool[rowCount, mainValues.Count]);
			mdata.ColumnNames = mainNames;
			mdata.ColumnDescriptions = mainNames.Select(n => "").ToList();
			for (int j = 0; j < numNames.Count; j++) {
				mdata.AddNumericColumn(numNames[j], "", numValues[j]);
			}
			int t = 0;
			for (int j = 0; j < header.Length; j++) {
				if (!isNumeric[j]) {
					mdata.AddStringColumn(header[j], "", textValues[t++]);
				}
			}
			mdata.Name = Path.GetFileNameWithoutExtension(fileNames[0]);
			mdata.Origin = string.Join(";", fileNames);
		}

		private void OkButtonClick(object sender, EventArgs e) {
			try {
				FillMatrix();
			} catch (Exception ex) {
				messageLabel.Text = ex.Message;
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void ReadHeader() {
			ReadTable(fileNames[0], out header, out List<string[]> rows);
			isNumeric = new bool[header.Length];
			for (int j = 0; j < header.Length; j++) {
				string[] col = Column(header, rows, header[j]);
				isNumeric[j] = col.Any(s => s.Trim().Length > 0) && col.All(s => s.Trim().Length == 0 || Parser.TryDouble(s, out _));
			}
		}

		/// <summary>
		/// The cells of the named column ("" where a row is short); all "" when the file lacks it.
		/// </summary>
		private static string[] Column(string[] names, List<string[]> rows, string name) {
			int ind = Array.IndexOf(names, name);
			return rows.Select(r => ind >= 0 && ind < r.Length ? r[ind] : "").ToArray();
		}

		/// <summary>
		/// The lines of the file split at tabs, with lines starting with '#' and empty lines left
		/// out.
		/// </summary>
		protected static List<string[]> ReadLines(string fileName) {
			List<string[]> lines = new List<string[]>();
			using (StreamReader reader = FileUtils.GetReader(fileName)) {
				string line;
				while ((line = reader.ReadLine()) != null) {
					if (line.Trim().Length == 0 || line.StartsWith("#")) {
						continue;
					}
					lines.Add(line.Split('\t'));
				}
			}
			return lines;
		}
	}
}
