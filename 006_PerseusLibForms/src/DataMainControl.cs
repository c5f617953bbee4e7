/*
 * Hosts one data object in a panel. Except for annotation data, it wraps that object in a tab
 * control whose first "Data" tab holds the view DataControlFactory creates for the data type, and
 * later tabs hold analysis result views. SetResultControl appends result tabs and RemoveTab drops
 * them, each adjusting ResultCount. Status text from result views reaches whatever callback
 * SetStatusLabel last stored.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using PerseusApi.Generic;
using PerseusLibS.Data;

namespace PerseusLib.Forms
{
    public class DataMainControl : UserControl
    {
        /// <summary>
        /// Stays null until SetStatusLabel is called, and UpdateStatusLabel drops any text sent
        /// before then.
        /// </summary>
        private Action<string> statusLabel;
        /// <summary>
        /// Created only for non-annotation data, yet every tab method below dereferences it, so
        /// those methods need a tab-based instance.
        /// </summary>
        private readonly TabControl tabControl;
        private Panel mainGrid;
        private IContainer components = null;

        public DataMainControl(IData data)
        {
            InitializeComponent();
            DataType = data.DataType;
            Id = data.Id;
            Control c = mainGrid;
            // Annotation data goes straight into mainGrid with no tabs, while other types get a
            // "Data" tab at index 0 as the host c.
            if (data.DataType != DataType.Annotation)
            {
                tabControl = new TabControl {Dock = DockStyle.Fill, Margin = new Padding(0)};
                mainGrid.Controls.Add(tabControl);
                var t00 = new TabPage {Text = "Data"};
                tabControl.TabPages.Add(t00);
                c = t00;
            }
            var dc = DataControlFactory.Create(DataType);
            dc.SetData(data);
            dc.Dock = DockStyle.Fill;
            dc.Margin = new Padding(0);
            c.Controls.Add(dc);
        }

        public int ResultCount { get; set; }

        public DataType DataType { get; }

        public int Id { get; }

        public void SetResultControl(IAnalysisResult result, Action<IData2> newData)
        {
            ResultCount++;
            var tp = AddTabPage(result.Heading);
            // The result view receives UpdateStatusLabel for status text and a callback that casts
            // its new data to IData2 before passing it to newData.
            var c = result.CreateUiElement(UpdateStatusLabel, data => newData((IData2) data)) as Control;
            if (c == null)
            {
                Debug.WriteLine("DataMainControl => SetResultControl => " + result.Heading + ".CreateUiElement returned null");
                return;
            }
            c.Dock = DockStyle.Fill;
            c.Margin = new Padding(0);
            tp.Controls.Add(c);
        }

        internal void UpdateStatusLabel(string text)
        {
            statusLabel?.Invoke(text);
        }

        private TabPage AddTabPage(string text)
        {
            // TabIndex is the tab count before the add, so the first result tab after "Data" gets
            // 1.
            var tp = new TabPage {TabIndex = tabControl.TabPages.Count, Text = text};
            tabControl.TabPages.Add(tp);
            return tp;
        }

        internal void RemoveTab(int index)
        {
            tabControl.TabPages.RemoveAt(index);
            ResultCount--;
        }

        public void SetStatusLabel(Action<string> status)
        {
            statusLabel = status;
        }

        public void ShowTab(int tabInd)
        {
            tabControl.SelectedIndex = tabInd;
        }

        public int SelectedIndex => tabControl.SelectedIndex;

        /// <summary>
        /// Detaches child 0 of the selected tab and shows it in a modal FullScreenForm, whose close
        /// callback puts it back in the same tab before closing.
        /// </summary>
        public void FullScreen()
        {
            var tp = tabControl.TabPages[SelectedIndex];
            var c = tp.Controls[0];
            tp.Controls.RemoveAt(0);
            var f = new FullScreenForm();
            f.panel1.Controls.Add(c);
            f.close = () =>
            {
                f.panel1.Controls.RemoveAt(0);
                tp.Controls.Add(c);
                f.Close();
            };
            f.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainGrid = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mainGrid
            // 
            this.mainGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainGrid.Location = new System.Drawing.Point(0, 0);
            this.mainGrid.Margin = new System.Windows.Forms.Padding(0);
            this.mainGrid.Name = "mainGrid";
            this.mainGrid.Size = new System.Drawing.Size(465, 461);
            this.mainGrid.TabIndex = 0;
            // 
            // DataMainControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainGrid);
            this.Name = "DataMainControl";
            this.Size = new System.Drawing.Size(465, 461);
            this.ResumeLayout(false);
        }
    }
}
