/*
 * User control for assigning the columns of pasted or loaded table text to five roles: Main,
 * Numerical, Categorical, Text and Multi-numerical. All five lists live in one multi-list
 * selector. UpdateFile reads the header row as comma- or tab-separated text and preselects roles
 * from a "Type" comment row when there is one, or by heuristic when there is not. Value packs the
 * column names and the five selections into six semicolon-joined strings and can restore them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using BaseLib.Forms;
using BaseLib.Forms.Base;
using BaseLibS.Param;
using BaseLibS.Parse;
using BaseLibS.Util;
using PerseusApi.Utils;
using PerseusLibS;

namespace PerseusLib.Forms {
    public class PerseusPasteMatrixControl : UserControl {
        public string Filter { get; set; }

        /// <summary>
        /// Starts with no columns and no text.
        /// </summary>
        public PerseusPasteMatrixControl() : this(new string[0]) {
        }

        public PerseusPasteMatrixControl(IList<string> items) : this(items, null) {
        }

        public PerseusPasteMatrixControl(IList<string> items, string text) {
            InitializeComponent();
            // One entry per list: Main and Numerical get numeric filter parameters built from the
            // column names, and the other three lists get null.
            var subparamInits = new Func<string[], Parameters>[] {
                s => new Parameters(PerseusUtils.GetNumFilterParams(s)),
                s => new Parameters(PerseusUtils.GetNumFilterParams(s)), null, null, null
            };
            multiListSelectorControl1.Init(
                items,
                new[] {"Main", "Numerical", "Categorical", "Text", "Multi-numerical"}, 
                subparamInits
            );
            // When text is given, its header row replaces the item list passed in.
            if (!string.IsNullOrEmpty(text)) {
                this.UpdateFile(text);
            }
        }

        public int[] ExpressionColumnIndices => multiListSelectorControl1.GetSelectedIndices(0);
        public int[] NumericalColumnIndices => multiListSelectorControl1.GetSelectedIndices(1);
        public int[] CategoryColumnIndices => multiListSelectorControl1.GetSelectedIndices(2);
        public int[] TextColumnIndices => multiListSelectorControl1.GetSelectedIndices(3);
        public int[] MultiNumericalColumnIndices => multiListSelectorControl1.GetSelectedIndices(4);

        /// <summary>
        /// Element 0 holds the column names and elements 1 to 5 the selected indices of lists 0 to
        /// 4. For example, columns A, B, C with only B marked Numerical give "A;B;C", "", "1", "",
        /// "", "".
        /// </summary>
        public string[] Value {
            get {
                var value = new string[6];
                value[0] = StringUtils.Concat(";", multiListSelectorControl1.items);
                value[1] = StringUtils.Concat(";", ExpressionColumnIndices);
                value[2] = StringUtils.Concat(";", NumericalColumnIndices);
                value[3] = StringUtils.Concat(";", CategoryColumnIndices);
                value[4] = StringUtils.Concat(";", TextColumnIndices);
                value[5] = StringUtils.Concat(";", MultiNumericalColumnIndices);
                return value;
            }
            // Needs at least six elements. An empty first string means no columns. Selections are
            // only added, never cleared beforehand.
            set {
                multiListSelectorControl1.items = value[0].Length > 0
                    ? value[0].Split(';')
                    : new string[0];
                for (var i = 0; i < 5; i++) {
                    foreach (var j in GetIndices(value[i + 1])) {
                        multiListSelectorControl1.SetSelected(i, j, true);
                    }
                }
            }
        }

        /// <summary>
        /// For example, "0;2" gives 0 and 2, and "" gives nothing; a part that is not an integer
        /// makes int.Parse throw FormatException.
        /// </summary>
        private static IEnumerable<int> GetIndices(string s) {
            var indices = s.Length > 0 ? s.Split(';') : new string[0];
            var ii = new int[indices.Length];
            for (var i = 0; i < ii.Length; i++) {
                ii[i] = int.Parse(indices[i]);
            }
            return ii;
        }

        internal void UpdateFile(string text) {
            // GuessCsv decides between comma and tab separators for the whole text.
            var csv = PerseusConstants.GuessCsv(text);
            var sep = csv ? ',' : '\t';
            var comments = new Dictionary<string, string[]>();
            var tmpStream = PerseusConstants.ToStream(text);
            var tmpReader = new StreamReader(tmpStream);
            var tmpNames = TabSep.GetColumnNames(
                tmpReader, 0, PerseusUtils.commentPrefix, PerseusUtils.commentPrefixExceptions, comments, sep);
            tmpReader.Close();
            string[] types = null;
            // The "Type" comment row gives the role of each column, which SelectExact matches one
            // to one against the column names.
            if (comments.ContainsKey("Type")) {
                types = comments["Type"];
                comments.Remove("Type");
            }
            // Reinitialising with the new names drops any earlier selection before the roles are
            // chosen.
            multiListSelectorControl1.Init(tmpNames);
            if (types != null) {
                FormUtil.SelectExact(tmpNames, types, multiListSelectorControl1);
            } else {
                FormUtil.SelectHeuristic(tmpNames, multiListSelectorControl1);
            }
        }

        public IList<Parameters[]> GetSubParameterValues() {
            return multiListSelectorControl1.GetSubParameterValues();
        }


        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private MultiListSelectorControl multiListSelectorControl1;

        private IContainer components = null;

        void InitializeComponent() {
            multiListSelectorControl1 = new BaseLib.Forms.MultiListSelectorControl();
            SuspendLayout();
            // 
            // multiListSelectorControl1
            // 
            multiListSelectorControl1.Dock = DockStyle.Fill;
            multiListSelectorControl1.Location = new System.Drawing.Point(0, 0);
            multiListSelectorControl1.Margin = new Padding(0);
            multiListSelectorControl1.Name = "multiListSelectorControl1";
            multiListSelectorControl1.Size = new System.Drawing.Size(401, 306);
            multiListSelectorControl1.TabIndex = 0;
            multiListSelectorControl1.Text = "button1";
            // 
            // PerseusPasteMatrixControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(multiListSelectorControl1);
            Name = "PerseusPasteMatrixControl";
            Size = new System.Drawing.Size(401, 306);
            ResumeLayout(false);
        }
    }
}
