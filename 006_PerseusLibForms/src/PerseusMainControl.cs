/*
 * Hosts the main analysis screen: a workflow diagram, a properties panel and one result tab per
 * data object, laid out on a floating-tab grid above a status strip. Init builds ribbon tabs from
 * the loaded plugins, and each ribbon click follows one chain: recover the activity name from the
 * sender, check the active data, ask for parameters in a dialog, add a step to the workflow model,
 * then run the workflow. The model lives on the main form and is read through the WorkflowModel
 * property on every use, so replacing it during a session load redirects every handler to the new
 * model. Workflow runs report back through callbacks for messages, redraws, status, progress, new
 * data and analysis results, and these move their UI work onto the UI thread with Invoke or
 * BeginInvoke. Init must be called after construction, because it wires result-tab selection back
 * to the workflow and builds the ribbon.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms.Base;
using BaseLib.Graphic;
using BaseLib.Param;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using FloatingTabs;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Image;
using PerseusApi.Matrix;
using PerseusApi.Network;
using PerseusApi.Sequence;
using PerseusLib.Forms.MainFormComponents;
using PerseusLib.Properties;
using PerseusLibS;
using PerseusLibS.Data;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using Utils;

namespace PerseusLib.Forms
{
    public class PerseusMainControl : UserControl, IMainWindow
    {
        public static readonly bool reExecutable = false;

        /// <summary>
        /// Reads and writes the model stored on the main form rather than a field of this control.
        /// The lambdas below call this property when an event fires instead of capturing a model,
        /// so after FillSessionInfo assigns a loaded model, or the main form swaps its own, every
        /// handler talks to the new one.
        /// </summary>
        public PerseusWorkflowModel WorkflowModel
        {
            get
            {
                return mainForm.workflowModel;
            }
            set
            {
                mainForm.workflowModel = value;
            }
        }

        /// <summary>
        /// Holds the workflow canvas and raises the command events wired in the constructor.
        /// InitFloatingGrid wraps it in a DockableControl and places it on the grid.
        /// </summary>
        private readonly WorkFlowGrid workFlowGrid;
        /// <summary>
        /// Ribbon sizes in pixels. AddActivity makes each button a 20 by 20 square, and
        /// AddToSubMenu1 makes each drop-down 100 by 20; sections are 100 wide.
        /// </summary>
        internal const int ribbonItemHeight = 20;
        internal const int ribbonMenuWidth = 100;
        private readonly MainWindowStatusStrip statusStrip;
        private readonly MainWindowControlTabs mainWindowControlTabs;
        /// <summary>
        /// Shows at most one properties control at a time. WorkflowSelectionChanged clears it
        /// before adding the control for the single selected node.
        /// </summary>
        private readonly Panel propertiesGrid;
        /// <summary>
        /// Scrollable canvas that draws the workflow. Its Client is a WorkflowPanelModel that
        /// points back at this control, and its Parent container is the control hosted inside
        /// workFlowGrid.
        /// </summary>
        internal readonly SimpleScrollableControl workflowPanelControl;
        /// <summary>
        /// Holds one DataMainControl tab per data object. Lookups in this class match both Id and
        /// DataType.
        /// </summary>
        internal readonly MultiTabControl resultsControl;
        /// <summary>
        /// A single reused instance. Init refills it with whichever data node is shown, so no new
        /// control is created per selection.
        /// </summary>
        private readonly DataPropertiesControl dataPropertiesControl;
        /// <summary>
        /// Created on first use and then reused. While it is visible, ActivateDataForm passes it
        /// each newly activated data node.
        /// </summary>
        private MultiProcessingInputForm multiProcessingWindow;
        private VisualizationInputForm visualizationWindow;
        internal PerseusMainForm mainForm;
        private readonly GridWithFloatingTabs gridWithFloatingTabs;

        /// <summary>
        /// Builds the child controls, wires the workflow grid's command events to the model, and
        /// lays out the grid. Most command handlers end with InvalidateWorkflowDisplay so the
        /// diagram shows the model change. Each confirm callback handed to the model shows an
        /// OK/Cancel box and answers true only on OK.
        /// </summary>
        public PerseusMainControl(PerseusMainForm mainForm)
        {
            this.mainForm = mainForm;
            workFlowGrid = new WorkFlowGrid { Dock = DockStyle.Fill };
            workFlowGrid.reLayout += (sender, args) =>
            {
                WorkflowModel.Relayout();
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.stop += (sender, args) =>
            {
                WorkflowModel.CancelSelectedActivity(ShowMessage, x => MessageBox.Show(x, Loc.PleaseConfirm, MessageBoxButtons.OKCancel) == DialogResult.OK);
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.removeNodes += (sender, args) =>
            {
                WorkflowModel.RemoveSelectedNodes(ShowMessage, x => MessageBox.Show(x, Loc.PleaseConfirm, MessageBoxButtons.OKCancel) == DialogResult.OK);
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.completeDownstream += (sender, args) =>
            {
                // Extends the selection to every node downstream of the current one.
                // FireSelectionChange then lets listeners such as the properties panel see the
                // larger selection.
                WorkflowModel.CompleteSetectionDownstream();
                WorkflowModel.FireSelectionChange();
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.completeUpstream += (sender, args) =>
            {
                WorkflowModel.CompleteSelectionUpstream();
                WorkflowModel.FireSelectionChange();
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.exportGraphics += (sender, args) =>
            {
                // Prints the workflow canvas, passing its Width1 and Height1 as the size, and then
                // repaints the canvas and its children.
                Printing.Print(workflowPanelControl, "Workflow", workflowPanelControl.Width1, workflowPanelControl.Height1);
                workflowPanelControl.Invalidate(true);
            };
            workFlowGrid.editProperties += (sender, args) =>
            {
                // The dialog opens at this control's top-left corner in screen coordinates.
                // EditProperties and EditParameters take top before left, so Y is passed first.
                var p = PointToScreen(new Point(0, 0));
                EditProperties(p.Y, p.X);
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.useAlternativeNames += (sender, args) => InvalidateWorkflowDisplay();
            workFlowGrid.invalidateResults += (sender, args) =>
            {
                WorkflowModel.InvalidateResults(ShowMessage, x => MessageBox.Show(x, Loc.PleaseConfirm, MessageBoxButtons.OKCancel) == DialogResult.OK);
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.editParameters += (sender, args) =>
            {
                var p = PointToScreen(new Point(0, 0));
                EditParameters(p.Y, p.X);
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.calculate += (sender, args) =>
            {
                // Run receives every callback this control offers: messages, redraws, new result
                // tabs, status text, progress and analysis results. The final argument is false at
                // each Run call in this class.
                WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
                InvalidateWorkflowDisplay();
            };
            workFlowGrid.dropResults += (sender, args) =>
            {
                // Only copies the grid's DropResults setting into the model; nothing runs and
                // nothing is redrawn.
                WorkflowModel.DropResults = workFlowGrid.DropResults;
            };

            statusStrip = new MainWindowStatusStrip {Dock = DockStyle.Bottom};
            mainWindowControlTabs = new MainWindowControlTabs {Dock = DockStyle.Fill};
            propertiesGrid = new Panel { Dock = DockStyle.Fill };
            gridWithFloatingTabs = new GridWithFloatingTabs();
            // Layout grid for the floating tabs. InitFloatingGrid places each item with a
            // four-number tuple on this grid.
            gridWithFloatingTabs.SetRowsCols(2, 3);
            gridWithFloatingTabs.Dock = DockStyle.Fill;
            resultsControl = new MultiTabControl();
            Controls.Add(statusStrip);
            Controls.Add(gridWithFloatingTabs);
            // WinForms docks controls in reverse z-order. Bringing the Fill-docked grid to the
            // front makes it dock last, so it takes only the space the Bottom-docked status strip
            // leaves.
            gridWithFloatingTabs.BringToFront();
            gridWithFloatingTabs.ArrangeControls();

            // Must run after resultsControl, propertiesGrid, mainWindowControlTabs and
            // workFlowGrid exist, because it places all of them on the grid.
            InitFloatingGrid();
            workflowPanelControl = FormUtil.CreateSimpleScrollableControl();
            // The canvas is hosted through its Parent container, which
            // FormUtil.CreateSimpleScrollableControl sets up around it.
            workFlowGrid.workflowGrid.Controls.Add(workflowPanelControl.Parent as Control);
            var c = new WorkflowPanelModel { MainWindow = this };
            workflowPanelControl.Client = c;
            dataPropertiesControl = new DataPropertiesControl { Dock = DockStyle.Fill, Margin = new Padding(0) };
            // Pressing the progress bar forces a full garbage collection.
            statusStrip.progressBar.MouseDown += (sender, args) => GC.Collect();

            // These subscriptions belong to the model present at construction. FillSessionInfo
            // attaches the same handlers to any model it installs. The tuple carries the data
            // type, the id and, for analyses, the analysis index.
            WorkflowModel.AnalysisRemoved += (sender, analysis) => RemoveAnalysisTabFromDataMainControl(analysis.Item1, analysis.Item2, analysis.Item3);
            WorkflowModel.DataRemoved += (sender, data) => RemoveDataMainControl(data.Item1, data.Item2);
        }

        public ToolStripStatusLabel VersionLabel => statusStrip.versionLabel;

        /// <summary>
        /// Wraps the workflow grid and the properties panel in DockableControls, and adds the
        /// results tab strip as a floating tab control. The main window control tabs are wrapped in
        /// every build, but are added to the grid only when advanced features are on.
        /// </summary>
        private void InitFloatingGrid()
        {
            var leftGrid = new DockableControl();
            var rightUpperGrid = new DockableControl();
            leftGrid.MainControl.Controls.Add(workFlowGrid);
            rightUpperGrid.MainControl.Controls.Add(propertiesGrid);
            gridWithFloatingTabs?.AddNewFloatingTabControl(resultsControl.SelectedTabContol, (0, 0, 1, 2));
            gridWithFloatingTabs.AddGridItem(leftGrid, (1, 0, 1, 2));
            gridWithFloatingTabs.AddGridItem(rightUpperGrid, (2, 0, 1, 1));
            var mainWindowGridItem = new DockableControl();
            mainWindowGridItem.MainControl.Controls.Add(mainWindowControlTabs);
            if (BuildType.advancedPerseusFeatures)
            {
                gridWithFloatingTabs.AddGridItem(mainWindowGridItem, (2, 1, 1, 1));
            }
        }

        /// <summary>
        /// Maps data ids to the loaded data objects. The map belongs to the current workflow model,
        /// so after a session load it refers to the new model's map.
        /// </summary>
        private Dictionary<int, IData2> DataRepository => WorkflowModel.dataRepository;


        /// <summary>
        /// Rebuilds the properties panel for the single selected node. When updateTable is true, it
        /// also brings that node's result tab forward. selectedIndex is the sub-tab picked in a
        /// data control: 0 is the data itself, and a value n greater than 0 is analysisInfos[n -
        /// 1]. With zero nodes or several nodes selected, the panel is cleared and nothing else
        /// happens.
        /// </summary>
        internal void WorkflowSelectionChanged(bool updateTable, int selectedIndex)
        {
            var selectedNodes = WorkflowModel.selectedNodes;
            if (selectedNodes.Count == 0 || selectedNodes.Count > 1)
            {
                propertiesGrid.Controls.Clear();
                return;
            }
            // The count is exactly one at this point, so element 0 is the only node.
            var node = selectedNodes.ToArray()[0];
            if (node is ActivityNode)
            {
                propertiesGrid.Controls.Clear();
                var an = (ActivityNode)node;
                // Activity nodes show their parameters, type name, name and time span; no result
                // tab is touched.
                propertiesGrid.Controls.Add(new ActivityPropertiesControl(an.parameters, an.TypeName, an.Name, an.timeSpan));
            }
            else if (node is VisualizationDataNode)
            {
                var vn = (VisualizationDataNode)node;
                propertiesGrid.Controls.Clear();
                propertiesGrid.Controls.Add(new ActivityPropertiesControl(vn.parameters, "visualization", vn.Name, vn.timeSpan));
                if (updateTable)
                {
                    ActivateDataForm(vn);
                }
            }
            else
            {
                // Any node that is neither an activity node nor a visualization node is cast to
                // DataNode.
                var dataNode = (DataNode)node;
                // Hidden nodes return without touching the panel, so it keeps showing whatever it
                // showed before.
                if (dataNode.status == DataNodeStatus.hidden)
                {
                    return;
                }
                // When the tab is activated, an index already stored on the node wins, and only an
                // unset negative index is replaced. Without updateTable, the incoming index always
                // overwrites the stored one.
                if (updateTable)
                {
                    ActivateDataForm(dataNode);
                    if (dataNode.selectedComponent < 0)
                    {
                        dataNode.selectedComponent = selectedIndex;
                    }
                }
                else
                {
                    dataNode.selectedComponent = selectedIndex;
                }
                // Example: a selectedComponent of 0 or -1 shows the data's own properties, while 2
                // shows the properties of analysisInfos[1].
                if (dataNode.selectedComponent <= 0)
                {
                    propertiesGrid.Controls.Clear();
                    // If the id is missing from the repository, the panel stays empty.
                    if (DataRepository.TryGetValue(dataNode.id, out IData2 d))
                    {
                        dataPropertiesControl.Init(d, dataNode);
                        propertiesGrid.Controls.Add(dataPropertiesControl);
                    }
                }
                else
                {
                    propertiesGrid.Controls.Clear();
                    var ac = new ActivityPropertiesControl(dataNode.analysisInfos[dataNode.selectedComponent - 1].parameters, "Analysis",
                        dataNode.analysisInfos[dataNode.selectedComponent - 1].name, dataNode.analysisInfos[dataNode.selectedComponent - 1].timeSpan);
                    propertiesGrid.Controls.Add(ac);
                }
            }
        }

        /// <summary>
        /// Visualization nodes only get their tab activated. Unlike data nodes, no sub-tab is
        /// chosen and the input windows are not updated.
        /// </summary>
        private void ActivateDataForm(VisualizationDataNode dataNode)
        {
            var dataMainControl = GetDataNodeControl(dataNode.id, dataNode.DataType);
            if (dataMainControl == null)
            {
                return;
            }
            resultsControl.ActivateChild(dataMainControl);
        }

        /// <summary>
        /// Activates the node's result tab and switches it to the sub-tab stored on the node. While
        /// the multi-processing or visualization window is open, it also receives the node, so the
        /// window's input follows the selection.
        /// </summary>
        private void ActivateDataForm(DataNode dataNode)
        {
            var dataMainControl = resultsControl.AllDataMainControls.Find(c => c.Id == dataNode.id && c.DataType == dataNode.DataType);
            if (dataMainControl == null)
            {
                return;
            }
            resultsControl.ActivateChild(dataMainControl);
            dataMainControl.ShowTab(dataNode.selectedComponent);
            if (multiProcessingWindow != null && multiProcessingWindow.Visible)
            {
                multiProcessingWindow.SetInput(dataNode);
            }
            if (visualizationWindow != null && visualizationWindow.Visible)
            {
                visualizationWindow.SetInput(dataNode);
            }
        }

        /// <summary>
        /// Returns the first result control with this id and data type, or null when none is open.
        /// </summary>
        private DataMainControl GetDataNodeControl(int id, DataType type)
        {
            return resultsControl.AllDataMainControls.Find(c => c.Id == id && c.DataType == type);
        }

        /// <summary>
        /// Redraws the workflow canvas and its overview on the UI thread. Invoke blocks until the
        /// redraw is done. Any exception is swallowed, for example when the window handle does not
        /// exist yet or the control has been disposed, so workflow callbacks carry on.
        /// </summary>
        internal void InvalidateWorkflowDisplay()
        {
            try
            {
                Invoke(new Action(() =>
                {
                    workflowPanelControl.InvalidateOverview();
                    workflowPanelControl.Invalidate(true);
                }));
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Queued with BeginInvoke, so the removal happens later on the UI thread and the caller
        /// does not wait. The tab is looked up only when the queued action runs, so a tab that is
        /// already gone is skipped. The control is taken out of the tab strip before it is
        /// disposed.
        /// </summary>
        private void RemoveDataMainControl(DataType dataType, int id)
        {
            BeginInvoke(new Action(() =>
            {
                var dataMainControl = GetDataNodeControl(id, dataType);
                if (dataMainControl == null)
                {
                    return;
                }
                resultsControl.RemoveControl(dataMainControl);
                dataMainControl.Dispose();
            }));
        }

        /// <summary>
        /// Tab 0 of a data control holds the data itself and analyses start at tab 1, so analysis
        /// index 0 maps to tab 1 and index 2 maps to tab 3. Unlike RemoveDataMainControl, this runs
        /// on the calling thread.
        /// </summary>
        private void RemoveAnalysisTabFromDataMainControl(DataType dataType, int id, int analysisIndex)
        {
            var dataMainControl = GetDataNodeControl(id, dataType);
            dataMainControl?.RemoveTab(1 + analysisIndex);
        }

        /// <summary>
        /// Read from the grid's checkbox on each call, so tab titles follow the current setting.
        /// </summary>
        public bool UseAlternativeNames => workFlowGrid.UseAlternativeNamesChecked;

        /// <summary>
        /// Acts only when exactly one node is selected across data and activity nodes. For example,
        /// one activity node plus one data node gives a count of 2 and nothing happens.
        /// </summary>
        public void EditParameters(float top, float left)
        {
            var dn = WorkflowModel.GetSelectedDataNodes();
            var an = WorkflowModel.GetSelectedActivityNodes();
            if (dn.Length + an.Length != 1)
            {
                return;
            }
            if (an.Length == 1)
            {
                EditParameters(top, left, an[0]);
            }
            else
            {
                EditParameters(top, left, dn[0]);
            }
        }

        /// <summary>
        /// The dialog edits a clone, so Cancel leaves the node's parameters untouched. On OK, the
        /// selection is widened downstream before InvalidateResults runs with no confirm callback.
        /// The selection is then reset to just the edited node, and the change is announced.
        /// </summary>
        private void EditParameters(float top, float left, ActivityNode an)
        {
            var w = new EditParametersForm
            {
                Top = (int) top,
                Left = (int) left,
                Text = an.Name + " - Change parameters",
                Parameters = (Parameters)an.parameters.Clone()
            };
            if (w.ShowDialog() == DialogResult.OK)
            {
                an.parameters = w.Parameters;
                WorkflowModel.CompleteSetectionDownstream();
                WorkflowModel.InvalidateResults(ShowMessage, null);
                WorkflowModel.selectedNodes.Clear();
                WorkflowModel.selectedNodes.Add(an);
                WorkflowModel.FireSelectionChange();
            }
        }

        private void EditParameters(float top, float left, DataNode an)
        {
        }

        /// <summary>
        /// Edits the display name, description and colors of every selected data node at once. The
        /// alternative name and description start from the values all nodes share, while both
        /// colors start from the first node. Only a single node gets its name in the dialog title.
        /// </summary>
        public void EditProperties(float top, float left)
        {
            var dataNodes = WorkflowModel.GetSelectedDataNodes();
            if (dataNodes.Length == 0)
            {
                return;
            }
            var w = new PropertiesForm
            {
                Top = (int) top,
                Left = (int) left
            };
            if (dataNodes.Length == 1)
            {
                w.Text = dataNodes[0].Name + " - " + Resources.PerseusMainControl_EditProperties_Properties;
            }
            w.AltName = WorkflowModel.GetCommonAltName(dataNodes);
            w.Description = WorkflowModel.GetCommonDescription(dataNodes);
            w.FillColor = dataNodes[0].FillColor.ToColor();
            w.LineColor = dataNodes[0].LineColor.ToColor();
            // Tabs are retitled right after OK and again after each applied change, because
            // SetTabTitle reads the node's current name, color and description.
            if (w.ShowDialog() == DialogResult.OK)
            {
                foreach (var dataNode in dataNodes)
                {
                    SetTabTitle(dataNode, w);
                }
                WorkflowModel.FireSelectionChange();
                // The alternative name and description are written together, so a change to either
                // copies both fields from the dialog. They go to the node and also, when the
                // repository holds InternalData under the node's id, to that data object.
                if (w.AltNameHasChanged || w.DescriptionHasChanged)
                {
                    foreach (var dataNode in dataNodes)
                    {
                        if (DataRepository.TryGetValue(dataNode.id, out IData2 d) && d is InternalData data)
                        {
                            data.AltName = w.AltName;
                            data.Description = w.Description;
                        }
                        dataNode.altName = w.AltName;
                        dataNode.description = w.Description;
                        SetTabTitle(dataNode, w);
                    }
                    WorkflowModel.FireSelectionChange();
                }
                if (w.FillColorHasChanged)
                {
                    foreach (var dataNode in dataNodes)
                    {
                        dataNode.FillColor = w.FillColor.ToColor2();
                        SetTabTitle(dataNode, w);
                    }
                }
                // The line color is stored on the node only. The tab shows the fill color, so no
                // retitle is needed.
                if (w.LineColorHasChanged)
                {
                    foreach (var dataNode in dataNodes)
                    {
                        dataNode.LineColor = w.LineColor.ToColor2();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the tab of one data node from the node's current state. The tooltip is the
        /// description wrapped by StringUtils.Wrap at 75 and joined with newlines.
        /// </summary>
        private void SetTabTitle(DataNode dataNode, PropertiesForm w)
        {
            var dmc = GetDataNodeControl(dataNode.id, dataNode.DataType);
            // The tab is found by its first child control; a node with no open tab has none to set.
            var tab = resultsControl.AllTabPages.Find(t => t.Controls.Count > 0 && t.Controls[0] == dmc);
            if (tab == null)
            {
                return;
            }
            // The title uses the alternative name when the grid's option is checked, and the back
            // color is the node's fill color.
            var color = dataNode.FillColor.ToColor();
            tab.Text = dataNode.GetDisplayName(UseAlternativeNames);
            tab.BackColor = color;
            tab.ToolTipText = StringUtils.Concat("\n", StringUtils.Wrap(dataNode.description, 75));
        }

        /// <summary>
        /// Sets the status label on the UI thread. In advanced builds, each status is also appended
        /// to status.log, relative to the working directory, as one tab-separated line of process
        /// id, local time and text. Any failure is swallowed, and a failure to set the label also
        /// skips the log line.
        /// </summary>
        internal void SetStatusString(string text)
        {
            try
            {
                Invoke(new Action(() => statusStrip.statusLabel.Text = text));
                if (BuildType.advancedPerseusFeatures)
                {
                    //write status to file for debugging purpose
                    using (var stat = File.AppendText("status.log"))
                    {
                        var pid = Process.GetCurrentProcess().Id;
                        var time = DateTime.Now;
                        stat.WriteLine($"{pid}\t{time}\t{text}");
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Invoke runs the assignment on the UI thread. A value outside the bar's Minimum to
        /// Maximum range makes ProgressBar throw; the exception is swallowed and the bar keeps its
        /// last value.
        /// </summary>
        internal void SetProgress(int value)
        {
            try
            {
                Invoke(new Action(() => statusStrip.progressBar.Value = value));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Invoke waits for the message box, so the calling thread blocks until the user closes it.
        /// </summary>
        public void ShowMessage(string x)
        {
            try
            {
                Invoke(new Action(() => MessageBox.Show(x)));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows the parameter dialog and returns true on OK. An empty parameter set returns true
        /// without showing any dialog. When a file is given, it is dropped onto the first drop
        /// target before the dialog opens, so a dragged file arrives already filled in. The help
        /// action opens the activity's Url, or a fixed fallback when the Url is empty.
        /// </summary>
        private static bool QueryParameters(Parameters parameters, string name, string description, string helpOutput, string[] helpSupplTables, string url, string file)
        {
            if (parameters.Count > 0)
            {
                var w = new ParameterForm(parameters, name, description, helpOutput, helpSupplTables, () => Utils.Util.NetworkingUtils.TryOpenUrl(string.IsNullOrEmpty(url) ? "http://google.com" : url))
                {Icon = Resources.Perseus1, Width = 1100, StartPosition = FormStartPosition.CenterParent};
                w.FocusOkButton();
                if (!string.IsNullOrEmpty(file))
                {
                    var dd = parameters.GetDropTargets();
                    if (dd.Length > 0)
                    {
                        dd[0].Drop(file);
                    }
                }
                if (w.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every GetParameters overload keeps the same contract. A data object or plugin builds the
        /// parameters and may report an error through errorString. A non-empty error is shown and
        /// yields null, and so does Cancel in the dialog. Callers treat null as a stop and add
        /// nothing to the workflow.
        /// </summary>
        private static Parameters GetParameters(IExport export, InternalData mdata)
        {
            string errorString = null;
            var parameters = mdata.GetExportParameters(export,  ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, export.Name, export.Description, null, null, export.Url, null) ? parameters : null;
        }

        /// <summary>
        /// Upload parameters come from the upload itself, since no data exists yet. The file is
        /// passed on to fill the drop target.
        /// </summary>
        private static Parameters GetParameters(IUpload upload, string file)
        {
            string errorString = null;
            var parameters = upload.GetParameters(ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, upload.Name, upload.Description, null, null, upload.Url, file) ? parameters : null;
        }

        private static Parameters GetParameters(IProcessing processing, InternalData mdata)
        {
            string errorString = null;
            var parameters = mdata.GetProcessingParameters(processing, ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, processing.Name, processing.Description, processing.HelpOutput, processing.HelpSupplTables, processing.Url, null) ? parameters : null;
        }

        private static Parameters GetParameters(IToMatrix processing, InternalData mdata)
        {
            string errorString = null;
            var parameters = mdata.GetToMatrixParameters(processing, ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, processing.Name, processing.Description, processing.HelpOutput, processing.HelpSupplTables, processing.Url, null) ? parameters : null;
        }

        /// <summary>
        /// data is the active object and mdata is the selected matrix; data builds the parameters
        /// from both.
        /// </summary>
        private static Parameters GetParameters(IMergeWithMatrix processing, InternalData data, IMatrixData mdata)
        {
            string errorString = null;
            var parameters = data.GetMergeWithMatrixParameters(mdata, processing, ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, processing.Name, processing.Description, processing.HelpOutput, processing.HelpSupplTables, processing.Url, null) ? parameters : null;
        }

        /// <summary>
        /// dataOut is a fresh object of the output type, which FromMatrix creates only so it can
        /// build these parameters from the matrix.
        /// </summary>
        private static Parameters GetParameters(IFromMatrix fromMatrix, IMatrixData mdata, InternalData dataOut)
        {
            string errorString = null;
            var parameters = dataOut.GetFromMatrixParameters(mdata, fromMatrix, ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, fromMatrix.Name, fromMatrix.Description, fromMatrix.HelpOutput, fromMatrix.HelpSupplTables, fromMatrix.Url, null) ? parameters : null;
        }

        /// <summary>
        /// Needs at least one input. The first object builds the parameters for the whole array.
        /// </summary>
        private static Parameters GetParameters(IMultiProcessing processing, InternalData[] mdata)
        {
            if (mdata.Length == 0)
            {
                MessageBox.Show(Resources.PerseusMainControl_GetParameters_No_input_data_);
                return null;
            }
            string errorString = null;
            var parameters = mdata[0].GetMultiProcessingParameters(mdata, processing, ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, processing.Name, processing.Description, processing.HelpOutput, processing.HelpSupplTables, processing.Url, null) ? parameters : null;
        }

        /// <summary>
        /// Works like the multi-processing overload, except that the visualization itself builds
        /// the parameters and no output help is passed to the dialog.
        /// </summary>
        private static Parameters GetParameters(IVisualization processing, InternalData[] mdata)
        {
            if (mdata.Length == 0)
            {
                MessageBox.Show(Resources.PerseusMainControl_GetParameters_No_input_data_);
                return null;
            }
            string errorString = null;
            var parameters = GetVisualizationParameters(mdata, processing, ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, processing.Name, processing.Description, null, null, processing.Url, null) ? parameters : null;
        }

        /// <summary>
        /// Lets the visualization build its parameters from all of its inputs at once.
        /// </summary>
        public static Parameters GetVisualizationParameters(InternalData[] inputData, IVisualization processing, ref string errorString)
        {
            return processing.GetParameters(inputData, ref errorString);
        }

        private static Parameters GetParameters(IAnalysis analysis, InternalData mdata)
        {
            string errorString = null;
            var parameters = mdata.GetAnalysisParameters(analysis, ref errorString);
            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString);
                return null;
            }
            return QueryParameters(parameters, analysis.Name, analysis.Description, null, null, analysis.Url, null) ? parameters : null;
        }

        /// <summary>
        /// Runs only when the active tab holds a matrix; type here is the output type. The active
        /// data is cast to MatrixData, so matrix-typed InternalData must be of that class.
        /// </summary>
        private void FromMatrix(string name, DataType type)
        {
            var fromMatrix = PerseusConstants.CreateFromMatrix(name, type);
            var mdata = ActiveData;
            if (mdata == null || mdata.DataType != DataType.matrix)
            {
                return;
            }
            var dataOut = PerseusConstants.Create(type);
            var parameters = GetParameters(fromMatrix, (MatrixData)mdata, dataOut);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddFromMatrix((MatrixData)mdata, fromMatrix, parameters, type);
        }

        /// <summary>
        /// type here is the input type: the active data must already be of it, and the step
        /// produces a matrix.
        /// </summary>
        private void ToMatrix(string name, DataType type)
        {
            var toMatrix = PerseusConstants.CreateToMatrix(name, type);
            var mdata = ActiveData;
            if (mdata == null || mdata.DataType != type)
            {
                return;
            }
            var parameters = GetParameters(toMatrix, mdata);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddToMatrix(mdata, toMatrix, parameters, type);
        }

        /// <summary>
        /// The result control the user is looking at, or null when there is none.
        /// </summary>
        private DataMainControl ActiveMainControl => resultsControl.ActiveChild;

        /// <summary>
        /// Null when no tab is active. The active control's Id must be a key of the repository,
        /// because the dictionary indexer throws KeyNotFoundException otherwise. The stored value
        /// must be InternalData for the cast.
        /// </summary>
        private InternalData ActiveData
        {
            get
            {
                var n = ActiveMainControl;
                if (n == null)
                {
                    return null;
                }
                return (InternalData) DataRepository[n.Id];
            }
        }

        /// <summary>
        /// Needs active data of the given type plus a selected matrix node. The matrix is fetched
        /// by that node's Name, and the active data builds the parameters for the merge.
        /// </summary>
        private void MergeWithMatrix(string name, DataType type)
        {
            var mergeWithMatrix = PerseusConstants.CreateMergeWithMatrix(name, type);
            var mData = ActiveData;
            if (mData == null || mData.DataType != type)
            {
                ShowMessage($"Can only be run on {type}");
                return;
            }
            var dataNodes = WorkflowModel.GetSelectedDataNodes(DataType.matrix);
            // Passes only when exactly one matrix node is selected; no selection and two
            // selections both show the same message.
            if (dataNodes == null || dataNodes.Length < 1 || dataNodes.Length > 1)
            {
                ShowMessage("Please select two elements");
                return;
            }
            var dataNode = dataNodes[0];
            var dataMatrix = WorkflowModel.GetMatrixData(dataNode.Name);
            var parameters = GetParameters(mergeWithMatrix, mData, dataMatrix);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddMergeWithMatrix(mData, dataMatrix, mergeWithMatrix, parameters, type);
        }

        /// <summary>
        /// Adds an export step for the active data when its type matches. The ribbon click handler
        /// then starts the workflow run that executes it.
        /// </summary>
        private void Export(string name, DataType type)
        {
            var export = PerseusConstants.CreateExport(name, type);
            var mdata = ActiveData;
            if (mdata == null || mdata.DataType != type)
            {
                return;
            }
            var parameters = GetParameters(export, mdata);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddExport(mdata, export, parameters);
        }

        /// <summary>
        /// Needs no active data, because the upload adds a new starting point to the workflow. A
        /// file, when given, fills the dialog in advance.
        /// </summary>
        private void Upload(string name, DataType type, string file = null)
        {
            var upload = PerseusConstants.CreateUpload(name, type);
            var parameters = GetParameters(upload, file);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddUpload(type, upload, parameters);
        }

        /// <summary>
        /// Adds a processing step on the active data when its type matches the plugin's data type.
        /// </summary>
        private void Processing(string name, DataType type)
        {
            var processing = PerseusConstants.CreateProcessing(name, type);
            var mdata = ActiveData;
            if (mdata == null || mdata.DataType != type)
            {
                return;
            }
            var parameters = GetParameters(processing, mdata);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddProcessing(mdata, processing, parameters, type);
        }

        /// <summary>
        /// Requires at least one selected data node of the type. However, the analysis is attached
        /// to the active tab's data by its Id, not to a selected node.
        /// </summary>
        private void Analysis(string name, DataType type)
        {
            var analysis = PerseusConstants.CreateAnalysis(name, type);
            var nodes = WorkflowModel.GetSelectedDataNodes(type);
            if (nodes.Length == 0)
            {
                return;
            }
            var mdata = ActiveData;
            if (mdata == null || mdata.DataType != type)
            {
                return;
            }
            var parameters = GetParameters(analysis, mdata);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddAnalysis(mdata.Id, analysis, parameters, type);
        }

        /// <summary>
        /// Runs on the UI thread because analysis results arrive from the workflow run; the data
        /// control for the node is expected to exist, otherwise SetResultControl throws.
        /// </summary>
        internal void ProcessResult(IAnalysisResult result, int id, DataType type)
        {
            Invoke(new Action(() =>
            {
                workflowPanelControl.Invalidate(true);
                var dataMainControl = GetDataNodeControl(id, type);
                // The result's index is looked up when its window hands on data, so it stays right
                // after an earlier analysis of the node is removed.
                dataMainControl.SetResultControl(result, data => SetResultControl(data, WorkflowModel.GetDataNode(id, type), WorkflowModel.GetAnalysisResults(id).IndexOf(result)));
            }));
        }

        /// <summary>
        /// Only checks that some result tab exists; the input form then lets the user choose among
        /// the selected nodes.
        /// </summary>
        private void Visualization(IVisualization visualization)
        {
            if (!resultsControl.HasChildControls)
            {
                ShowMessage("There is no suitable data.");
                return;
            }
            StartVisualizationInputForm(visualization, WorkflowModel.GetSelectedDataNodes());
        }

        /// <summary>
        /// Stops early when the model holds no data of the type. The selected nodes of that type
        /// fill the input form in advance.
        /// </summary>
        private void MultiProcessing(string name, DataType type)
        {
            var multiProc = PerseusConstants.CreateMultiProcessing(name, type);
            if (!WorkflowModel.HasDataOfType(type))
            {
                ShowMessage("There is no suitable data.");
                return;
            }
            StartMultiProcessingInputForm(multiProc, type, WorkflowModel.GetSelectedDataNodes(type));
        }

        /// <summary>
        /// One window per control, created on first use and re-initialized for each new processing.
        /// A minimized window is restored, and TopMost keeps it above other windows while the user
        /// picks inputs.
        /// </summary>
        private void StartMultiProcessingInputForm(IMultiProcessing processing, DataType type, DataNode[] dataNodes)
        {
            if (multiProcessingWindow == null)
            {
                multiProcessingWindow = new MultiProcessingInputForm();
            }
            multiProcessingWindow.Init(processing, type, dataNodes, this);
            if (multiProcessingWindow.WindowState == FormWindowState.Minimized)
            {
                multiProcessingWindow.WindowState = FormWindowState.Normal;
            }
            multiProcessingWindow.Show();
            multiProcessingWindow.TopMost = true;
            multiProcessingWindow.Focus();
        }

        private void StartVisualizationInputForm(IVisualization visualization, DataNode[] dataNodes)
        {
            if (visualizationWindow == null)
            {
                visualizationWindow = new VisualizationInputForm();
            }
            visualizationWindow.Init(visualization, dataNodes, this);
            if (visualizationWindow.WindowState == FormWindowState.Minimized)
            {
                visualizationWindow.WindowState = FormWindowState.Normal;
            }
            visualizationWindow.Show();
            visualizationWindow.TopMost = true;
            visualizationWindow.Focus();
        }

        /// <summary>
        /// Called back by the input form with the chosen data names. On OK, the step is added and
        /// the workflow run starts here, because the ribbon click's own Run happened before the
        /// user had confirmed anything.
        /// </summary>
        internal void ContinueMultiProcessing(IMultiProcessing multiProcessing, string[] names, DataType type)
        {
            var mData = WorkflowModel.GetMultiProcessingData(names, type);
            var parameters = GetParameters(multiProcessing, mData);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddMultiProcessing(mData, multiProcessing, parameters);
            WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
        }

        /// <summary>
        /// The visualization counterpart of ContinueMultiProcessing: it gathers data by the chosen
        /// names, asks for parameters, adds the step and runs the workflow.
        /// </summary>
        internal void ContinueVisualization(IVisualization visualization, string[] names)
        {
            var mData = WorkflowModel.GetVisualizationData(names);
            var parameters = GetParameters(visualization, mData);
            if (parameters == null)
            {
                return;
            }
            WorkflowModel.AddVisualization(mData, visualization, parameters);
            WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
        }

        /// <summary>
        /// Receives data handed on from an analysis result window. If that result already owns a
        /// data node with the same id, only that node's data is replaced. Otherwise a new node, a
        /// result tab and a repository entry are created, in that order. SingleOrDefault throws if
        /// two result nodes share the id.
        /// </summary>
        private void SetResultControl(IData2 data, DataNode inNode, int resultIndex)
        {
            var dataNode = inNode.AnalysisResults(resultIndex).SingleOrDefault(target => target.id == data.Id);
            if (dataNode != null)
            {
                dataNode.SetData(data);
            }
            else
            {
                WorkflowModel.AddDataFromAnalysis(data, inNode, resultIndex);
                AddNewData(data);
                DataRepository[data.Id] = data;
            }
        }

        /// <summary>
        /// A new tab takes the default fill color of the data type rather than a node color, and
        /// the data's Name as its title. The control reports its status through SetStatusString.
        /// </summary>
        internal void AddNewData(IData2 data)
        {
            Invoke(new Action(() =>
            {
                var dataMainControl = new DataMainControl(data) { Margin = new Padding(0), Padding = new Padding(0), Dock = DockStyle.Fill };
                dataMainControl.SetStatusLabel(SetStatusString);
                resultsControl.AddControl(dataMainControl, data.Name, PerseusConstants.GetFillColor(data.DataType).ToColor());
            }));
        }

        /// <summary>
        /// Picks an action from the text after the last dot, lowercased. For example, table.TXT
        /// gives .txt, which starts a generic matrix upload and then a run. A name with no dot is
        /// ignored, and a path such as my.dir\file yields .dir\file, which matches no case.
        /// </summary>
        internal void LoadDrop(string file)
        {
            if (!file.Contains("."))
            {
                return;
            }

            switch (file.Substring(file.LastIndexOf('.')).ToLower())
            {
                case ".txt":
                case ".tsv":
                case ".csv":
                    Upload("Generic matrix upload", DataType.matrix, file);
                    WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
                    break;
                case ".dontKnow":
                    Upload("Generic network upload", DataType.network, file);
                    WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
                    break;
                case ".dontKnow3":
                    Upload("Generic sequence upload", DataType.sequence, file);
                    WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
                    break;
                case ".dontKnow4":
                    Upload("Generic document upload", DataType.document, file);
                    WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
                    break;
                // A session file replaces the workflow. On success, the main form's file name,
                // title and folder follow the file; a cancelled or failed load leaves them as they
                // were.
                case ".sps":
                    if (!LoadSession(file, ShowMessage)) break;
                    var fileName = Path.GetFileNameWithoutExtension(file);
                    if (!fileName.Equals(mainForm.FileName))
                    {
                        mainForm.FileName = fileName;
                        mainForm.SetTitle();
                    }
                    mainForm.FolderPath = Path.GetDirectoryName(file);
                    break;
            }
        }

        /// <summary>
        /// Reads the session and applies it. Returns false when reading gives null or when the user
        /// cancels in FillSessionInfo.
        /// </summary>
        public bool LoadSession(string fileName1, Action<string> showMessage)
        {
            var si = PerseusWorkflowModel.ReadSession(fileName1, showMessage);
            if (si != null && FillSessionInfo(si))
            {
                // The static serial is taken from the loaded session once the load goes ahead, so
                // later new nodes continue numbering from the saved session.
                PerseusWorkflowModel.serial = si.Serial;
                return true;
            }
            return false;
        }

        internal bool FillSessionInfo(PerseusWorkflowModel si)
        {
            // Yes saves the current session first, No discards it; both clear the open result
            // tabs before the new ones are added. Cancel aborts the load.
            if (resultsControl.HasChildControls)
            {
                DialogResult d = MessageBox.Show(Loc.DoYouReallyWantToDiscardPerseusSessionLoadSession, Loc.PleaseConfirm, MessageBoxButtons.YesNoCancel);
                if (d == DialogResult.Cancel)
                {
                    return false;
                }
                if (d == DialogResult.Yes)
                {
                    mainForm.SaveSession();
                }
                resultsControl.Clear();
            }
            WorkflowModel = si;
            // Each repository entry gets a tab only when the model has a node with the same id and
            // type. Analysis results are attached to that tab in list order.
            foreach (var p in WorkflowModel.dataRepository)
            {
                if (WorkflowModel.TryGetDataNode(p.Value.Id, p.Value.DataType, out DataNode dnode))
                {
                    var dataMainControl = new DataMainControl(p.Value) { Dock = DockStyle.Fill, Margin = new Padding(0), Padding = new Padding(0) };
                    dataMainControl.SetStatusLabel(SetStatusString);
                    if (WorkflowModel.ContainsAnalysisResult(p.Value.Id))
                    {
                        var resultList = WorkflowModel.GetAnalysisResults(p.Value.Id);
                        for (int j = 0; j < resultList.Count; j++)
                        {
                            // The loop variable is copied so each callback keeps its own index. A
                            // lambda that captured j itself would see its final value, which is
                            // Count.
                            var resultId = j;
                            dataMainControl.SetResultControl(resultList[resultId], data => SetResultControl(data, dnode, resultId));
                        }
                    }
                    resultsControl.AddControl(dataMainControl, dnode.GetDisplayName(UseAlternativeNames), dnode.FillColor.ToColor());
                }
                else
                {
                    if (BuildType.advancedPerseusFeatures) ShowMessage($"Could not find data node for {p.Value.Name}:{p.Value.DataType}:{p.Value.Id}.");
                }
            }
            // Handlers are attached to the new model because subscriptions belong to the model
            // object, and SelectionChanged is attached here as well. FireSelectionChange then
            // fills the properties panel for the loaded selection.
            WorkflowModel.AnalysisRemoved += (sender, analysis) => RemoveAnalysisTabFromDataMainControl(analysis.Item1, analysis.Item2, analysis.Item3);
            WorkflowModel.DataRemoved += (sender, data) => RemoveDataMainControl(data.Item1, data.Item2);
            WorkflowModel.SelectionChanged += WorkflowSelectionChanged;
            WorkflowModel.FireSelectionChange();
            workflowPanelControl.Invalidate(true);
            return true;
        }

        /// <summary>
        /// Does nothing when no tab is active.
        /// </summary>
        public void FullScreen()
        {
            ActiveMainControl?.FullScreen();
        }

        /// <summary>
        /// Puts the clipboard text into a paste parameter and shows it in a dialog. On OK, the
        /// model builds a matrix from that parameter and text, and the matrix is shown directly as
        /// a tab without a workflow run.
        /// </summary>
        internal void Paste()
        {
            var s = Clipboard.GetText();
            var parameters = new Parameters((Parameter)new PerseusPasteMatrixParamWf("Load", s));
            var w = new ParameterForm(parameters, "Load", "", "", new List<string>(), null) { Icon = Resources.Perseus1, Width = 1100 };
            w.FocusOkButton();
            if (w.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            MatrixData d = WorkflowModel.Paste(SetStatusString, SetProgress, (PerseusPasteMatrixParam)parameters.GetParam("Load"), s);
            AddNewData(d);
        }

        /// <summary>
        /// Builds one ribbon tab for one data type, with sections in a fixed order: Load,
        /// Processing, From matrix, To matrix, Merge with matrix, Analysis, Multi-proc. and Export.
        /// An empty plugin list adds no tab, and each section appears only when it has plugins.
        /// Heading order files are relative paths, for example
        /// perseus\headingOrderMatrixProcessing.txt on Windows.
        /// </summary>
        private void AddStandardActivities(IActivity[] activities, CommandControl commander, string dataTypeName, Action<object> clickUpload, Action<object> clickProcessing, Action<object> clickFromMatrix, Action<object> clickToMatrix, Action<object> clickMergeWithMatrix, Action<object> clickAnalysis, Action<object> clickMultiProcessing, Action<object> clickExport)
        {
            if (!activities.Any())
            {
                return;
            }
            var tab1 = new CommandTabControl { Text = dataTypeName };
            commander.AddTab(tab1);
            var ua = activities.GetPluginsOfType<IUpload>();
            AddActivities(ua, tab1, clickUpload, "Load", new Bitmap(Resources.import, 30, 30));
            AddActivitiesWithHeading(activities.GetPluginsOfType<IProcessing>(), tab1, clickProcessing, "Processing", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrder{dataTypeName}Processing.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IFromMatrix>(), tab1, clickFromMatrix, "From matrix", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrder{dataTypeName}FromMatrix.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IToMatrix>(), tab1, clickToMatrix, "To matrix", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrder{dataTypeName}ToMatrix.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IMergeWithMatrix>(), tab1, clickMergeWithMatrix, "Merge with matrix", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrder{dataTypeName}MergeWithMatrix.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IAnalysis>(), tab1, clickAnalysis, "Analysis", new Bitmap(Resources.multProc, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrder{dataTypeName}Analysis.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IMultiProcessing>(), tab1, clickMultiProcessing, "Multi-proc.", new Bitmap(Resources.multProc, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrder{dataTypeName}MultiProcessing.txt");
            var ea = activities.GetPluginsOfType<IExport>();
            AddActivities(ea, tab1, clickExport, "Export", new Bitmap(Resources.export, 30, 30));
        }

        /// <summary>
        /// Uses the same layout for image plugins, under a tab titled MRI and with heading files
        /// named for MRI.
        /// </summary>
        private void AddStandardActivitiesImage(IImageActivity[] activities, CommandControl commander, Action<object> clickUpload, Action<object> clickProcessing, Action<object> clickFromMatrix, Action<object> clickToMatrix, Action<object> clickMergeWithMatrix, Action<object> clickAnalysis, Action<object> clickMultiProcessing, Action<object> clickExport)
        {
            if (!activities.Any())
            {
                return;
            }
            var tab1 = new CommandTabControl { Text = "MRI" };
            commander.AddTab(tab1);
            IActivity[] ua = activities.GetPluginsOfType<IUpload>();
            AddActivities(ua, tab1, clickUpload, "Load", new Bitmap(Resources.import, 30, 30));
            AddActivitiesWithHeading(activities.GetPluginsOfType<IProcessing>(), tab1, clickProcessing, "Processing", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrderMRIProcessing.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IFromMatrix>(), tab1, clickFromMatrix, "From matrix", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrderMRIFromMatrix.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IToMatrix>(), tab1, clickToMatrix, "To matrix", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrderMRIToMatrix.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IMergeWithMatrix>(), tab1, clickMergeWithMatrix, "Merge with matrix", new Bitmap(Resources.processing, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrderMRIMergeWithMatrix.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IAnalysis>(), tab1, clickAnalysis, "Analysis", new Bitmap(Resources.multProc, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrderMRIAnalysis.txt");
            AddActivitiesWithHeading(activities.GetPluginsOfType<IMultiProcessing>(), tab1, clickMultiProcessing, "Multi-proc.", new Bitmap(Resources.multProc, 30, 30), $"perseus{Path.DirectorySeparatorChar}headingOrderMRIMultiProcessing.txt");
            IActivity[] ea = activities.GetPluginsOfType<IExport>();
            AddActivities(ea, tab1, clickExport, "Export", new Bitmap(Resources.export, 30, 30));
        }

        /// <summary>
        /// Builds a flat section: one button for each active plugin that has HasButton, in plugin
        /// order, with no drop-down menus.
        /// </summary>
        private void AddActivities(IActivity[] activities, CommandTabControl tab1, Action<object> click, string header, Image image)
        {
            if (!activities.Any())
            {
                return;
            }
            var section1 = new CommandSectionControl {Text = header, Image = image, Width = ribbonMenuWidth, Dock = DockStyle.Fill, Margin = new Padding(0)};
            tab1.Panels.Add(section1);
            var buttons = new List<ToolStripButton>();
            foreach (var a in activities)
            {
                var b = AddActivity(a, click, null);
                if (b != null)
                {
                    buttons.Add(b);
                }
            }
            AddButtons(buttons, section1);
        }

        /// <summary>
        /// Groups plugins into one drop-down menu per heading, in the order GetAllHeadings returns,
        /// and puts plugins without a heading under Misc. The buttons from all menus are added to
        /// the section afterwards.
        /// </summary>
        private void AddActivitiesWithHeading(IList<IActivityWithHeading> activities, CommandTabControl tab1, Action<object> click, string header, Image image, string headingFile)
        {
            if (!activities.Any())
            {
                return;
            }
            var section1 = new CommandSectionControl {Text = header, Image = image, Width = ribbonMenuWidth, Dock = DockStyle.Fill, Margin = new Padding(0)};
            tab1.Panels.Add(section1);
            var buttons = new List<ToolStripButton>();
            var headings = PerseusConstants.GetAllHeadings(activities, headingFile);
            foreach (var heading in headings)
            {
                buttons.AddRange(AddToSubMenu1(heading, section1, PerseusConstants.GetActivitiesByHeading(heading, activities), click));
            }
            buttons.AddRange(AddSubMenuRemaining(PerseusConstants.GetActivitiesWithoutHeading(activities), click, section1));
            AddButtons(buttons, section1);
        }

        /// <summary>
        /// Returns a ribbon button, or null when the plugin is inactive or has no button. Both the
        /// menu item and the button invoke click and then start a workflow run straight away. The
        /// run starts even when click added nothing, for example after Cancel.
        /// </summary>
        private ToolStripButton AddActivity(IActivity activity, Action<object> click, ToolStripDropDownItem rmb)
        {
            if (!activity.IsActive)
            {
                return null;
            }
            // A DisplayImage that throws is treated as no image. Any image is scaled to 14 by 14,
            // and a missing one becomes a blank bitmap of that size.
            Bitmap2 bitmap;
            try
            {
                bitmap = activity.DisplayImage;
            }
            catch (Exception)
            {
                bitmap = null;
            }
            Bitmap image = bitmap.ToBitmap();
            image = image != null ? new Bitmap(image, new Size(14, 14)) : new Bitmap(14, 14);
            var item = new ToolStripMenuItem {Text = activity.Name, ToolTipText = activity.Description.ReturnAtWhitespace(), Image = image};
            item.Click += (sender, args) =>
            {
                click.Invoke(sender);
                WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
                InvalidateWorkflowDisplay();
            };
            // The menu item is attached only when a drop-down is given. AddActivities passes null,
            // so there only the button can appear.
            rmb?.DropDownItems.Add(item);
            if (activity.HasButton)
            {
                // The tooltip starts with the activity name followed by a carriage return. GetName
                // cuts the text there to recover the name, so the name must not contain that
                // character.
                var b = new ToolStripButton
                {
                    ToolTipText = activity.Name + "\r" + activity.Description.ReturnAtWhitespace(),
                    Size = new Size(ribbonItemHeight, ribbonItemHeight),
                    Image = image
                };
                b.Click += (sender, args) =>
                {
                    click.Invoke(sender);
                    WorkflowModel.Run(ShowMessage, InvalidateWorkflowDisplay, AddNewData, SetStatusString, SetProgress, ProcessResult, false);
                    InvalidateWorkflowDisplay();
                };
                return b;
            }
            return null;
        }

        private static void AddButtons(IList<ToolStripButton> buttons, CommandSectionControl rg)
        {
            foreach (var b in buttons)
            {
                rg.Buttons.Add(b);
            }
        }

        /// <summary>
        /// Adds a drop-down titled header to the section's menus and puts a menu item in it for
        /// each active plugin. It returns the ribbon buttons of the plugins that have HasButton.
        /// </summary>
        private List<ToolStripButton> AddToSubMenu1(string header, CommandSectionControl rg, IEnumerable<IActivity> activities, Action<object> click)
        {
            var ddb = new ToolStripDropDownButton
            {
                Text = header,
                AutoToolTip = false,
                Size = new Size(ribbonMenuWidth, ribbonItemHeight),
                BackColor = Color.AliceBlue,
                Margin = new Padding(1),
                Font = new Font(FontFamily.GenericSansSerif, 8.1F)
            };
            rg.Menues.Add(ddb);
            var buttons = new List<ToolStripButton>();
            foreach (var activity in activities)
            {
                var b = AddActivity(activity, click, ddb);
                if (b != null)
                {
                    buttons.Add(b);
                }
            }
            return buttons;
        }

        /// <summary>
        /// Adds no Misc. menu when every plugin has a heading.
        /// </summary>
        private IEnumerable<ToolStripButton> AddSubMenuRemaining(IEnumerable<IActivity> activities, Action<object> click, CommandSectionControl rg)
        {
            return !activities.Any() ? new List<ToolStripButton>() : AddToSubMenu1("Misc.", rg, activities, click);
        }

        /// <summary>
        /// Builds the Visualization tab; Init calls this only in advanced builds. Each click
        /// creates the visualization by its name and opens its input form, and no data type is
        /// involved.
        /// </summary>
        private void AddVisualization(IVisualization[] activities, CommandControl commander)
        {
            if (!activities.Any())
            {
                return;
            }
            var tab1 = new CommandTabControl { Text = Resources.PerseusMainControl_AddVisualization_Visualization };
            commander.AddTab(tab1);
            var section1 = new CommandSectionControl { Text = Resources.PerseusMainControl_AddVisualization_Visualization, Image = Resources.processing, Width = ribbonMenuWidth, Dock = DockStyle.Fill, Margin = new Padding(0) };
            tab1.Panels.Add(section1);
            var buttons = new List<ToolStripButton>();
            var headings = PerseusConstants.GetAllHeadings(activities, $"{Path.DirectorySeparatorChar}perseus{Path.DirectorySeparatorChar}headingOrderVisualization.txt");
            foreach (var heading in headings)
            {
                buttons.AddRange(AddToSubMenu1(heading, section1, PerseusConstants.GetActivitiesByHeading(heading, activities), o => Visualization(PerseusConstants.CreateVisualization(GetName(o)))));
            }
            buttons.AddRange(AddSubMenuRemaining(PerseusConstants.GetActivitiesWithoutHeading(activities), o => Visualization(PerseusConstants.CreateVisualization(GetName(o))), section1));
            AddButtons(buttons, section1);
        }

        /// <summary>
        /// Recovers the activity name from a click sender. For a button, it is the tooltip text
        /// before the first carriage return, so "Filter rows\rRemoves rows" gives "Filter rows";
        /// AddActivity always includes that character. For any other sender, the ToString() result
        /// is used as the name.
        /// </summary>
        private static string GetName(object sender)
        {
            if (sender is ToolStripButton)
            {
                var s = ((ToolStripButton)sender).ToolTipText;
                return s.Substring(0, s.IndexOf('\r'));
            }
            return sender.ToString();
        }

        /// <summary>
        /// Links result-tab selection back to the workflow, loads all plugins, and adds tabs for
        /// matrix, network, image, sequence and document data, plus visualization in advanced
        /// builds. Each click handler recovers the activity name from the sender and calls the
        /// action for its data type.
        /// </summary>
        internal void Init(CommandControl commandControl1)
        {
            resultsControl.selectionChanged += (sender, mc) =>
            {
                SelectFromData(mc, mc.SelectedIndex);
            };
            var allActivities = FileUtils.GetPlugins<IActivity>(PerseusConstants.pluginNames, true);
            IActivity[] activities = allActivities.GetPluginsOfType<IMatrixActivity>();
            AddStandardActivities(activities, commandControl1, "Matrix", sender => Upload(GetName(sender), DataType.matrix), sender => Processing(GetName(sender), DataType.matrix), sender => FromMatrix(GetName(sender), DataType.matrix), sender => ToMatrix(GetName(sender), DataType.matrix), sender => MergeWithMatrix(GetName(sender), DataType.matrix), sender => Analysis(GetName(sender), DataType.matrix), sender => MultiProcessing(GetName(sender), DataType.matrix), sender => Export(GetName(sender), DataType.matrix));
            activities = allActivities.GetPluginsOfType<INetworkActivity>();
            AddStandardActivities(activities, commandControl1, "Network", sender => Upload(GetName(sender), DataType.network), sender => Processing(GetName(sender), DataType.network), sender => FromMatrix(GetName(sender), DataType.network), sender => ToMatrix(GetName(sender), DataType.network), sender => MergeWithMatrix(GetName(sender), DataType.network), sender => Analysis(GetName(sender), DataType.network), sender => MultiProcessing(GetName(sender), DataType.network), sender => Export(GetName(sender), DataType.network));
            AddStandardActivitiesImage(allActivities.GetPluginsOfType<IImageActivity>(), commandControl1, sender => Upload(GetName(sender), DataType.image), sender => Processing(GetName(sender), DataType.image), sender => FromMatrix(GetName(sender), DataType.image), sender => ToMatrix(GetName(sender), DataType.image), sender => MergeWithMatrix(GetName(sender), DataType.image), sender => Analysis(GetName(sender), DataType.image), sender => MultiProcessing(GetName(sender), DataType.image), sender => Export(GetName(sender), DataType.image));
            activities = allActivities.GetPluginsOfType<ISequenceActivity>();
            AddStandardActivities(activities, commandControl1, "Sequence", sender => Upload(GetName(sender), DataType.sequence), sender => Processing(GetName(sender), DataType.sequence), sender => FromMatrix(GetName(sender), DataType.sequence), sender => ToMatrix(GetName(sender), DataType.sequence), sender => MergeWithMatrix(GetName(sender), DataType.sequence), sender => Analysis(GetName(sender), DataType.sequence), sender => MultiProcessing(GetName(sender), DataType.sequence), sender => Export(GetName(sender), DataType.sequence));
            activities = allActivities.GetPluginsOfType<IDocumentActivity>();
            AddStandardActivities(activities, commandControl1, "Document", sender => Upload(GetName(sender), DataType.document), sender => Processing(GetName(sender), DataType.document), sender => FromMatrix(GetName(sender), DataType.document), sender => ToMatrix(GetName(sender), DataType.document), sender => MergeWithMatrix(GetName(sender), DataType.document), sender => Analysis(GetName(sender), DataType.document), sender => MultiProcessing(GetName(sender), DataType.document), sender => Export(GetName(sender), DataType.document));
            if (BuildType.advancedPerseusFeatures)
            {
                AddVisualization(allActivities.GetPluginsOfType<IVisualization>(), commandControl1);
            }
        }

        /// <summary>
        /// Selecting a tab or sub-tab in the results selects the matching node in the workflow and
        /// redraws the diagram. A null control is ignored.
        /// </summary>
        private void SelectFromData(DataMainControl mc, int selectedIndex)
        {
            if (mc == null)
            {
                return;
            }
            WorkflowModel.SelectFromData(mc.Id, mc.DataType, selectedIndex);
            workflowPanelControl.Invalidate(true);
        }
    }
}
