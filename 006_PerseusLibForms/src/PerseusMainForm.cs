/*
 * Main application window: a menu strip sits above a two-row table, with a command toolbar in the
 * auto-sized top row and the main workflow control filling the rest. Menu, keyboard, drag-drop and
 * closing events are routed to that control and to the workflow model. The session name and folder
 * live on the model and are reached through FileName and FolderPath. Opening, saving, importing
 * and exporting each take both values from the chosen path and refresh the title when the name
 * changes. The model is assigned before InitializeComponent2 builds the main control from this
 * form, and the toolbar is initialised only once the main control exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BaseLib.Forms.Base;
using BaseLib.Query;
using BaseLibS.Util;
using PerseusLib.Properties;
using PerseusLibS;
using PerseusLibS.Workflow;

namespace PerseusLib.Forms {
    public class PerseusMainForm : Form {
        /// <summary>
        /// Created in InitializeComponent2 with this form as argument and placed in row 1 of the
        /// table; loading, pasting, messages and full screen are all delegated to it.
        /// </summary>
        internal PerseusMainControl mainControl;
        private TableLayoutPanel tableLayoutPanel1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        private ToolStripMenuItem renameSessionToolStripMenuItem;
        private ToolStripMenuItem fullScreenToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem1;
        /// <summary>
        /// Holds the session file name and folder behind FileName and FolderPath; assigned in the
        /// constructor before the main control is created.
        /// </summary>
        internal PerseusWorkflowModel workflowModel;
        private IContainer components = null;

        public PerseusMainForm(PerseusWorkflowModel workflowModel) {
            // InitializeComponent only sets a default size of 1129x877; InitializeComponent2 then
            // replaces it with 953x558 and builds the real layout.
            InitializeComponent();
            // Assigned before InitializeComponent2 so the model is already set when the main
            // control is constructed with this form.
            this.workflowModel = workflowModel;
            InitializeComponent2();
            // The size given here is replaced by the fill docking; row 0 of the table is
            // auto-sized, so that row takes its height from this control.
            var commandControl = new CommandControl(1f) {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                Margin = new Padding(0),
                Name = "commandControl1",
                Size = new Size(919, 95),
                TabIndex = 2
            };
            tableLayoutPanel1.Controls.Add(commandControl, 0, 0);
            AddMenuItems();
            StartPosition = FormStartPosition.CenterScreen;
            renameSessionToolStripMenuItem.Image = Resources.blue;
            fullScreenToolStripMenuItem.Image = Resources.fullScreen;
            renameSessionToolStripMenuItem.Click += RenameButton_OnClick;
            fullScreenToolStripMenuItem.Click += FullScreenButtonOnClick;
            // Selection changes in the workflow model are forwarded to the main control.
            mainControl.WorkflowModel.SelectionChanged += mainControl.WorkflowSelectionChanged;
            // If the assembly has no version, the null-conditional gives null and the label reads
            // the localized word followed by a space.
            mainControl.VersionLabel.Text = Loc.Version + " " + Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            SetTitle();
            // The drag cursor shows Copy only when the drag carries files and GetValidFiles keeps
            // at least one of them; all other drags are refused.
            DragEnter += (sender, e) => {
                if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                    var files = (string[]) e.Data.GetData(DataFormats.FileDrop, false);
                    files = PerseusConstants.GetValidFiles(files);
                    e.Effect = files.Length == 0 ? DragDropEffects.None : DragDropEffects.Copy;
                } else {
                    e.Effect = DragDropEffects.None;
                }
            };
            // Filtering happens again here because DragEnter only sets the cursor effect; each
            // remaining file is loaded in drop order.
            DragDrop += (sender, e) => {
                var files = (string[]) e.Data.GetData(DataFormats.FileDrop, false);
                files = PerseusConstants.GetValidFiles(files);
                foreach (var file in files) {
                    mainControl.LoadDrop(file);
                }
            };
            // The command control is initialised after it is in the layout, then packed with the
            // same 1f scale it was built with.
            mainControl.Init(commandControl);
            commandControl.Pack(1f);
            Closing += PerseusMainWindow_OnClosing;
            // Since KeyPreview is on, Ctrl+V reaches the form before the focused child, so pasting
            // goes to the main control wherever focus is.
            KeyDown += (sender, e) => {
                if (e.Control && e.KeyCode == Keys.V) {
                    mainControl.Paste();
                }
            };
        }

        /// <summary>
        /// Designer-style layout code. It runs after InitializeComponent and replaces its size and
        /// name, building the table, main control and menus.
        /// </summary>
        private void InitializeComponent2() {
            var resources = new ComponentResourceManager(typeof(PerseusMainForm));
            tableLayoutPanel1 = new TableLayoutPanel();
            mainControl = new PerseusMainControl(this);
            fileToolStripMenuItem = new ToolStripMenuItem();
            toolsToolStripMenuItem = new ToolStripMenuItem();
            windowToolStripMenuItem = new ToolStripMenuItem();
            renameSessionToolStripMenuItem = new ToolStripMenuItem();
            fullScreenToolStripMenuItem = new ToolStripMenuItem();
            menuStrip1 = new MenuStrip();
            helpToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem1 = new ToolStripMenuItem();
            // Layout is suspended while many properties change and resumed in reverse order at the
            // end, so only one layout pass runs.
            tableLayoutPanel1.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(mainControl, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 24);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // Two rows: row 0 uses a default auto-size style for the command control, and row 1
            // takes 100 percent of the remaining height for the main control.
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(953, 534);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // mainControl
            // 
            mainControl.Dock = DockStyle.Fill;
            mainControl.Location = new Point(0, 0);
            mainControl.Margin = new Padding(0);
            mainControl.Name = "mainControl";
            mainControl.Size = new Size(953, 534);
            mainControl.TabIndex = 1;
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(37, 20);
            fileToolStripMenuItem.Text = Loc.File;
            // 
            // toolsToolStripMenuItem
            // 
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            toolsToolStripMenuItem.Size = new Size(47, 20);
            toolsToolStripMenuItem.Text = Loc.Tools;
            // 
            // windowToolStripMenuItem
            // 
            windowToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                renameSessionToolStripMenuItem, fullScreenToolStripMenuItem
            });
            windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            windowToolStripMenuItem.Size = new Size(63, 20);
            windowToolStripMenuItem.Text = Loc.Window;
            // 
            // renameSessionToolStripMenuItem
            // 
            renameSessionToolStripMenuItem.Size = new Size(233, 22);
            renameSessionToolStripMenuItem.Text = Loc.RenameSession;
            // 
            // fullScreenToolStripMenuItem
            // 
            fullScreenToolStripMenuItem.Size = new Size(233, 22);
            fullScreenToolStripMenuItem.Text = Loc.FullScreen;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] {
                fileToolStripMenuItem, toolsToolStripMenuItem, windowToolStripMenuItem, helpToolStripMenuItem
            });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(953, 24);
            menuStrip1.TabIndex = 2;
            menuStrip1.Text = "";
            menuStrip1.Font = new Font(FontFamily.GenericSansSerif, 8.1F);
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {helpToolStripMenuItem1});
            helpToolStripMenuItem.Size = new Size(44, 20);
            helpToolStripMenuItem.Text = Loc.Help;
            // 
            // helpToolStripMenuItem1
            // 
            helpToolStripMenuItem1.Image = Resources.help2;
            helpToolStripMenuItem1.Size = new Size(99, 22);
            helpToolStripMenuItem1.Text = Loc.Help;
            // 
            // PerseusMainForm
            // 
            AllowDrop = true;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(953, 558);
            Controls.Add(tableLayoutPanel1);
            // The menu strip is added after the fill-docked table; WinForms docks from the back of
            // the z-order, so the strip claims the top edge first and the table fills what
            // remains.
            Controls.Add(menuStrip1);
            Icon = (Icon) resources.GetObject("$this.Icon");
            // Lets the form's KeyDown handler see keystrokes before the child controls do.
            KeyPreview = true;
            Name = "PerseusMainForm";
            Text = Loc.Perseus;
            tableLayoutPanel1.ResumeLayout(false);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Reads and writes the model's fileName; the window title and the default name in the save
        /// dialogs are taken from it.
        /// </summary>
        public string FileName {
            get => workflowModel.fileName;
            set => workflowModel.fileName = value;
        }

        public string FolderPath {
            get => workflowModel.folderPath;
            set => workflowModel.folderPath = value;
        }

        /// <summary>Whether the session has a folder that still exists; without one, Save asks where to save.</summary>
        private bool HasSessionFolder => !string.IsNullOrEmpty(FolderPath) && Directory.Exists(FolderPath);

        /// <summary>
        /// File ends up as Save, Save as, Save as image, Export, Open, Import, New window, Exit.
        /// Tools holds annotation download, plugin store and create annotation. Export, Import and
        /// create annotation are added only when the advanced-features build flag is set.
        /// </summary>
        private void AddMenuItems() {
            var saveMenuItem = new ToolStripMenuItem {Text = Loc.Save, Image = Resources.save};
            fileToolStripMenuItem.DropDownItems.Add(saveMenuItem);
            saveMenuItem.Click += SaveMenuItem_OnClick;
            var saveAsMenuItem = new ToolStripMenuItem {Text = Loc.SaveAs, Image = Resources.save_as};
            fileToolStripMenuItem.DropDownItems.Add(saveAsMenuItem);
            saveAsMenuItem.Click += SaveAsMenuItem_OnClick;
            var exportGraphicsMenuItem = new ToolStripMenuItem {Text = Loc.SaveAsImage, Image = Resources.saveAsButton};
            fileToolStripMenuItem.DropDownItems.Add(exportGraphicsMenuItem);
            exportGraphicsMenuItem.Click += ExportGraphicsButton_OnClick;
            if (Utils.BuildType.advancedPerseusFeatures) {
                var workflowExportMenuItem = new ToolStripMenuItem {
                    Text = Resources.PerseusMainForm_AddMenuItems_Export, Image = Resources.blue
                };
                fileToolStripMenuItem.DropDownItems.Add(workflowExportMenuItem);
                workflowExportMenuItem.Click += WorkflowExportMenuItem_OnClick;
            }
            var openMenuItem = new ToolStripMenuItem {Text = Loc.Open, Image = Resources.open};
            fileToolStripMenuItem.DropDownItems.Add(openMenuItem);
            openMenuItem.Click += OpenMenuItem_OnClick;
            if (Utils.BuildType.advancedPerseusFeatures) {
                var workflowImportMenuItem = new ToolStripMenuItem {
                    Text = Resources.PerseusMainForm_AddMenuItems_Import, Image = Resources.blue
                };
                fileToolStripMenuItem.DropDownItems.Add(workflowImportMenuItem);
                workflowImportMenuItem.Click += WorkflowImportMenuItem_OnClick;
            }
            var newWindowMenuItem = new ToolStripMenuItem {Text = Loc.NewWindow, Image = Resources.Perseus};
            fileToolStripMenuItem.DropDownItems.Add(newWindowMenuItem);
            newWindowMenuItem.Click += NewWindowMenuItem_OnClick;
            var annotationMenuItem = new ToolStripMenuItem {
                Text = Resources.PerseusMainForm_AddMenuItems_Annotation_download, Image = Resources.blue
            };
            toolsToolStripMenuItem.DropDownItems.Add(annotationMenuItem);
            annotationMenuItem.Click += AnnotationMenuItem_OnClick;
            var pluginStoreMenuItem = new ToolStripMenuItem {
                Text = Resources.PerseusMainFrom_LinkToPluginStore, Image = Resources.Perseus
            };
            toolsToolStripMenuItem.DropDownItems.Add(pluginStoreMenuItem);
            pluginStoreMenuItem.Click += LinkToPluginStore_OnClick;
            // The Help entry is created in InitializeComponent2, but its click handler is attached
            // here.
            helpToolStripMenuItem1.Click += HelpMenuItem_OnClick;
            if (Utils.BuildType.advancedPerseusFeatures) {
                var createAnnotationMenuItem = new ToolStripMenuItem {
                    Text = Resources.PerseusMainForm_AddMenuItems_Create_annotation, Image = Resources.blue
                };
                toolsToolStripMenuItem.DropDownItems.Add(createAnnotationMenuItem);
                createAnnotationMenuItem.Click += (sender, args) => {
                    Form form = new CreateAnnotationForm();
                    form.ShowDialog();
                };
            }
            // Exit is added after all the Tools items have been built, so it stays last in the
            // File menu.
            var exitMenuItem = new ToolStripMenuItem {Text = Loc.Exit, Image = Resources.exit};
            fileToolStripMenuItem.DropDownItems.Add(exitMenuItem);
            exitMenuItem.Click += ExitMenuItem_OnClick;
        }

        private static void LinkToPluginStore_OnClick(object sender, EventArgs e) {
            Utils.Util.NetworkingUtils.TryOpenUrl("https://plugins.example/perseus_plugins/");
        }

        private void FullScreenButtonOnClick(object sender, EventArgs eventArgs) {
            mainControl.FullScreen();
        }

        /// <summary>
        /// Loads each file through LoadDrop, as a drop does, but without the GetValidFiles filter;
        /// a null list loads nothing.
        /// </summary>
        public void Init2(IEnumerable<string> inFiles) {
            if (inFiles != null) {
                foreach (var file in inFiles) {
                    mainControl.LoadDrop(file);
                }
            }
        }

        /// <summary>
        /// Prints the workflow panel at its Width1 by Height1 size under the name "Workflow".
        /// </summary>
        private void ExportGraphicsButton_OnClick(object sender, EventArgs e) {
            Printing.Print(mainControl.workflowPanelControl, "Workflow", mainControl.workflowPanelControl.Width1,
                mainControl.workflowPanelControl.Height1);
        }

        /// <summary>
        /// For example, FileName "run1" gives "run1  -  " followed by the localized product name,
        /// with two spaces on each side of the dash.
        /// </summary>
        public void SetTitle() {
            Text = FileName + "  -  " + Loc.Perseus;
        }

        /// <summary>
        /// The name and folder change only if LoadSession reports success; on failure the early
        /// return leaves the current session name and folder as they were.
        /// </summary>
        private void OpenMenuItem_OnClick(object sender, EventArgs e) {
            var ofd = new OpenFileDialog {
                Filter = Resources.PerseusMainForm_SaveAsMenuItem_OnClick_Stored_perseus_session____sps____sps
            };
            if (ofd.ShowDialog() == DialogResult.OK) {
                var path = ofd.FileName;
                if (!mainControl.LoadSession(path, mainControl.ShowMessage)) return;
                // For example, the path C:\data\run1.sps gives FileName "run1" and FolderPath
                // C:\data; the title is rebuilt only when the name actually changes.
                var name = Path.GetFileNameWithoutExtension(path);
                if (!name.Equals(FileName)) {
                    FileName = name;
                    SetTitle();
                }
                FolderPath = Path.GetDirectoryName(path);
            }
        }

        public void SaveMenuItem_OnClick(object sender, EventArgs e) {
            SaveSession();
        }

        /// <summary>
        /// Without an existing session folder this falls back to the save-as dialog. Otherwise it
        /// writes to the folder under FileName, appending ".sps" unless the name already ends with
        /// it in any letter case. For example, "run1" becomes "run1.sps", while "Run1.SPS" is kept
        /// unchanged.
        /// </summary>
        internal void SaveSession() {
            if (!HasSessionFolder) {
                SaveAsSession();
            } else {
                var fileName = FileName;
                if (!fileName.ToLower().EndsWith(".sps")) {
                    fileName += ".sps";
                }
                var path = Path.Combine(FolderPath, fileName);
                // Writes straight to the derived path with no dialog, over any file already there.
                mainControl.WorkflowModel.SaveSession(path, mainControl.ShowMessage);
            }
        }

        private void SaveAsMenuItem_OnClick(object sender, EventArgs e) {
            SaveAsSession();
        }

        /// <summary>
        /// The dialog starts with the current session name. If it is cancelled nothing changes, so
        /// FolderPath keeps its old value, which the closing handler relies on.
        /// </summary>
        internal void SaveAsSession() {
            var sfd = new SaveFileDialog {
                Filter = Resources.PerseusMainForm_SaveAsMenuItem_OnClick_Stored_perseus_session____sps____sps,
                FileName = FileName
            };
            if (sfd.ShowDialog() == DialogResult.OK) {
                var path = sfd.FileName;
                // Name and folder are then taken from the chosen path, so the next plain Save
                // writes to the same file.
                mainControl.WorkflowModel.SaveSession(path, mainControl.ShowMessage);
                var name = Path.GetFileNameWithoutExtension(path);
                if (!name.Equals(FileName)) {
                    FileName = name;
                    SetTitle();
                }
                FolderPath = Path.GetDirectoryName(path);
            }
        }

        private static void NewWindowMenuItem_OnClick(object sender, EventArgs e) {
            PerseusConstants.StartNewInstance();
        }

        private void ExitMenuItem_OnClick(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// The dialog opens at the main control's top-left screen corner, moved down 27 pixels.
        /// Only the name changes and the folder is kept, so the next Save writes under the new name
        /// in the same folder.
        /// </summary>
        private void RenameButton_OnClick(object sender, EventArgs e) {
            var form = new StringQueryForm(FileName);
            var p = mainControl.PointToScreen(new Point(0, 0));
            form.Top = p.Y + 27;
            form.Left = p.X;
            if (form.ShowDialog() == DialogResult.OK) {
                FileName = form.Value;
                SetTitle();
            }
        }

        private static void HelpMenuItem_OnClick(object sender, EventArgs e) {
            Help();
        }

        /// <summary>
        /// Cancel keeps the window open. Yes saves first, and No calls Abort on the model and lets
        /// the form close.
        /// </summary>
        private void PerseusMainWindow_OnClosing(object sender, CancelEventArgs e) {
            var result = MessageBox.Show(Loc.DoYouReallyWantToExitPerseus, Loc.PleaseConfirm,
                MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Cancel) {
                e.Cancel = true;
            } else {
                if (result == DialogResult.Yes) {
                    SaveMenuItem_OnClick(sender, e);
                    // If the save left no usable folder, for example because the save-as dialog
                    // was cancelled for a session that was never saved, closing is called off.
                    if (!HasSessionFolder) {
                        e.Cancel = true;
                    }
                }
                if (result == DialogResult.No) {
                    e.Cancel = false;
                    mainControl.WorkflowModel.Abort();
                }
            }
        }

        private static void Help() {
            Utils.Util.NetworkingUtils.TryOpenUrl("http://docs.example/doku.php?id=perseus:start");
        }

        private static void AnnotationMenuItem_OnClick(object sender, EventArgs e) {
            new DownloadAnnotationForm().ShowDialog();
        }

        /// <summary>
        /// Updates name and folder exactly as Open does, so a later plain Save writes a .sps file
        /// beside the imported XML file.
        /// </summary>
        private void WorkflowImportMenuItem_OnClick(object sender, EventArgs e) {
            var ofd = new OpenFileDialog {
                Filter = Resources.PerseusMainForm_WorkflowImportMenuItem_OnClick_Perseus_workflow_xml____xml____xml
            };
            if (ofd.ShowDialog() == DialogResult.OK) {
                var path = ofd.FileName;
                WorkflowImport(path);
                var name = Path.GetFileNameWithoutExtension(path);
                if (!name.Equals(FileName)) {
                    FileName = name;
                    SetTitle();
                }
                FolderPath = Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// Reads a WorkflowData document with DTD processing prohibited and no resolver, so a file
        /// containing a DTD makes XmlReader throw instead of being processed. The data is then
        /// handed to the model, data nodes are reset, and the workflow is relaid out and run.
        /// </summary>
        private void WorkflowImport(string path) {
            var serializer = new XmlSerializer(typeof(WorkflowData));
            WorkflowData data;
            var settings = new XmlReaderSettings {DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null};
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var reader = XmlReader.Create(stream, settings)) {
                data = (WorkflowData) serializer.Deserialize(reader);
            }
            mainControl.WorkflowModel.SetData(data);
            // The match is on the exact type, so instances of subclasses of DataNode keep their
            // status.
            var dataNodes = mainControl.WorkflowModel.nodes
                .Where(node => node.GetType() == typeof(DataNode))
                .Cast<DataNode>();
            foreach (var dataNode in dataNodes) {
                dataNode.status = DataNodeStatus.Initial;
            }
            // Relayout runs after the data nodes are reset; then the workflow runs as after adding an activity.
            mainControl.WorkflowModel.Relayout();
            mainControl.WorkflowModel.Run(mainControl.ShowMessage, mainControl.InvalidateWorkflowDisplay, mainControl.AddNewData, mainControl.SetStatusString, mainControl.SetProgress, mainControl.ProcessResult, false);
        }

        /// <summary>
        /// After exporting, name and folder are taken from the chosen path, the same way Save as
        /// does it.
        /// </summary>
        private void WorkflowExportMenuItem_OnClick(object sender, EventArgs e) {
            var sfd = new SaveFileDialog {
                Filter = Resources.PerseusMainForm_WorkflowExportMenuItem_OnClick_XML_file____xml____xml,
                FileName = FileName
            };
            if (sfd.ShowDialog() == DialogResult.OK) {
                var path = sfd.FileName;
                mainControl.WorkflowModel.WorkflowExport(path);
                var name = Path.GetFileNameWithoutExtension(path);
                if (!name.Equals(FileName)) {
                    FileName = name;
                    SetTitle();
                }
                FolderPath = Path.GetDirectoryName(path);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets an initial size and name; InitializeComponent2, run after this in the constructor,
        /// replaces both.
        /// </summary>
        private void InitializeComponent() {
            SuspendLayout();
            // 
            // PerseusMainForm
            // 
            ClientSize = new Size(1129, 877);
            Name = "PerseusMainForm";
            ResumeLayout(false);
        }
    }
}
