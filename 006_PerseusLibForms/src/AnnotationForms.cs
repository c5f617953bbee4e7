/*
 * Two dialogs that fill the shared annotation folder that AnnotationFolder names.
 * DownloadAnnotationForm reads a web source's index.txt into a checked list and downloads the
 * checked names. CreateAnnotationForm reads a local tab-separated table's header, lets the user
 * pick an identifier column and annotation columns, and has Create write just those columns. The
 * static ListFiles, Download and Create hold the work, and the forms' click handlers only gather
 * input for them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using BaseLibS.Util;

namespace PerseusLib.Forms {
    /// <summary>
    /// Downloads annotation files into the program's annotation folder (conf/annotations). The
    /// source is a web folder that the setting "AnnotationSource" of the program's configuration
    /// names; its file "index.txt" lists the files on offer, one name a line.
    /// </summary>
    public class DownloadAnnotationForm : Form {
        private readonly TextBox sourceBox = new TextBox {Dock = DockStyle.Top};
        private readonly CheckedListBox filesBox = new CheckedListBox {Dock = DockStyle.Fill, CheckOnClick = true};
        private readonly Label statusLabel = new Label {Dock = DockStyle.Bottom, Height = 20};

        public DownloadAnnotationForm() {
            Text = "Annotation download";
            Width = 500;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            // Without the setting the box starts empty, and whatever the user types there is the
            // source for both buttons.
            sourceBox.Text = ConfigurationManager.AppSettings["AnnotationSource"] ?? "";
            var list = new Button {Text = "List files", Dock = DockStyle.Top};
            var download = new Button {Text = "Download", Dock = DockStyle.Bottom};
            Controls.Add(filesBox);
            Controls.Add(list);
            Controls.Add(sourceBox);
            Controls.Add(download);
            Controls.Add(statusLabel);
            // Listing clears the items first, so checks from an earlier listing are lost.
            list.Click += (sender, args) => Try(() => {
                filesBox.Items.Clear();
                filesBox.Items.AddRange(ListFiles(sourceBox.Text).Cast<object>().ToArray());
                statusLabel.Text = filesBox.Items.Count + " files";
            });
            download.Click += (sender, args) => Try(() => {
                // Files are fetched one after another. An exception leaves the loop through Try,
                // so files written before it stay in the folder and the rest are not fetched.
                foreach (string name in filesBox.CheckedItems) {
                    Download(sourceBox.Text, name, AnnotationFolder);
                }
                statusLabel.Text = filesBox.CheckedItems.Count + " files written to " + AnnotationFolder;
            });
        }

        /// <summary>
        /// Turns any exception of a handler into a message box and blanks the status, so an older
        /// count is not left showing.
        /// </summary>
        private void Try(Action action) {
            try {
                action();
            } catch (Exception e) {
                statusLabel.Text = "";
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Recomputed on every read from the configuration path; CreateAnnotationForm writes into
        /// the same folder.
        /// </summary>
        public static string AnnotationFolder => Path.Combine(FileUtils.GetConfigPath(), "annotations");

        /// <summary>The names in the source's index.txt; blank lines are skipped.</summary>
        public static string[] ListFiles(string source) {
            using (var client = new WebClient()) {
                return client.DownloadString(new Uri(new Uri(source), "index.txt"))
                    .Split(new[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim())
                    .Where(s => s.Length > 0).ToArray();
            }
        }

        /// <summary>Writes the named file of the source into the folder, which is made if missing.</summary>
        public static void Download(string source, string name, string folder) {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            using (var client = new WebClient()) {
                // The URL is resolved against the source like index.txt, but the local file keeps
                // only the last segment, so "sub/x.txt" is saved as x.txt in the folder.
                client.DownloadFile(new Uri(new Uri(source), name), Path.Combine(folder, Path.GetFileName(name)));
            }
        }
    }

    /// <summary>
    /// Makes an annotation file from a tab-separated table: the chosen identifier column, then
    /// the chosen annotation columns, written under the given name into the annotation folder.
    /// </summary>
    public class CreateAnnotationForm : Form {
        private readonly TextBox fileBox = new TextBox {Dock = DockStyle.Fill};
        private readonly ComboBox idBox = new ComboBox {Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList};
        private readonly CheckedListBox columnsBox = new CheckedListBox {Dock = DockStyle.Fill, CheckOnClick = true};
        private readonly TextBox nameBox = new TextBox {Dock = DockStyle.Fill};

        public CreateAnnotationForm() {
            Text = "Create annotation";
            Width = 500;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;
            var table = new TableLayoutPanel {Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 5};
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 34));
            var browse = new Button {Text = "Browse", Dock = DockStyle.Fill};
            var create = new Button {Text = "Create", Dock = DockStyle.Fill};
            table.Controls.Add(new Label {Text = "Table file", Dock = DockStyle.Fill}, 0, 0);
            table.Controls.Add(fileBox, 1, 0);
            table.Controls.Add(browse, 2, 0);
            table.Controls.Add(new Label {Text = "Identifier column", Dock = DockStyle.Fill}, 0, 1);
            table.Controls.Add(idBox, 1, 1);
            table.Controls.Add(new Label {Text = "Annotations", Dock = DockStyle.Fill}, 0, 2);
            table.Controls.Add(columnsBox, 1, 2);
            table.Controls.Add(new Label {Text = "Name", Dock = DockStyle.Fill}, 0, 3);
            table.Controls.Add(nameBox, 1, 3);
            table.Controls.Add(create, 2, 4);
            Controls.Add(table);
            browse.Click += (sender, args) => {
                var ofd = new OpenFileDialog {Filter = "Tab-separated table (*.txt;*.tsv)|*.txt;*.tsv|All files (*.*)|*.*"};
                if (ofd.ShowDialog() != DialogResult.OK) {
                    return;
                }
                fileBox.Text = ofd.FileName;
                // Only the first line is read, and its fields fill both boxes in file order, so a
                // box index equals the column index that Create uses.
                var header = File.ReadLines(ofd.FileName).First().Split('\t');
                idBox.Items.Clear();
                idBox.Items.AddRange(header.Cast<object>().ToArray());
                // Preselects the first column as the identifier.
                idBox.SelectedIndex = 0;
                columnsBox.Items.Clear();
                columnsBox.Items.AddRange(header.Cast<object>().ToArray());
                nameBox.Text = Path.GetFileNameWithoutExtension(ofd.FileName);
            };
            create.Click += (sender, args) => {
                var columns = columnsBox.CheckedIndices.Cast<int>().ToArray();
                // idBox has no selection until a table has been browsed, so this also stops a
                // click before any file is chosen.
                if (idBox.SelectedIndex < 0 || columns.Length == 0 || nameBox.Text.Trim().Length == 0) {
                    MessageBox.Show("Please choose a table, its identifier column, annotation columns and a name.");
                    return;
                }
                // The trimmed name gets ".txt" added: " genes " becomes genes.txt in the
                // annotation folder.
                var path = Path.Combine(DownloadAnnotationForm.AnnotationFolder, nameBox.Text.Trim() + ".txt");
                Create(fileBox.Text, idBox.SelectedIndex, columns, path);
                MessageBox.Show("Written to " + path);
            };
        }

        /// <summary>
        /// Writes the identifier column and the annotation columns of the table, header included,
        /// as a tab-separated file; rows with an empty identifier are left out.
        /// </summary>
        public static void Create(string tableFile, int idColumn, int[] columns, string outFile) {
            // The folder of outFile is made first, so the path is expected to include one, as the
            // Create button's path does.
            Directory.CreateDirectory(Path.GetDirectoryName(outFile));
            var lines = new List<string>();
            // The header line takes the same path as the data, so the output's first line carries
            // the chosen column names, unless the identifier column's header is empty.
            foreach (var line in File.ReadLines(tableFile)) {
                var w = line.Split('\t');
                // Short rows read missing fields as empty. With identifier 0 and columns {1, 5},
                // the line "a\tb\tc" becomes "a\tb\t".
                var id = idColumn < w.Length ? w[idColumn] : "";
                if (id.Length == 0) {
                    continue;
                }
                lines.Add(StringUtils.Concat("\t", new[] {id}.Concat(columns.Select(c => c < w.Length ? w[c] : ""))));
            }
            // All lines are gathered in memory and written in one step, replacing any file of that
            // name.
            File.WriteAllLines(outFile, lines);
        }
    }
}
