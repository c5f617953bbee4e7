/*
 * Shows a read-only summary of one data node as a tree. The tree has a root named after the node,
 * then general facts such as description, creator, creation date and origin. Matrix, sequence and
 * document data add type-specific column and row listings below that. Each Init call clears the
 * tree first, so it replaces the previous summary. Long lists are counted but not expanded: main
 * column names are listed only below 300, and categorical values only below 100.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Network;
using PerseusApi.Sequence;
using PerseusLibS.Workflow;

namespace PerseusLib.Forms
{
    public class DataPropertiesControl : UserControl
    {
        private TreeView treeView;
        private IContainer components = null;

        public DataPropertiesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When mdata is null only the bare root is shown. Otherwise common info comes first, then
        /// the switch casts mdata to the interface matching mnode.DataType, so the node's type must
        /// agree with the object's real type or the cast throws. Types missing from the switch,
        /// such as annotation data, get common info only.
        /// </summary>
        internal void Init(IData mdata, DataNode mnode)
        {
            Clear();
            var root = new TreeNode(mnode.Name);
            treeView.Nodes.Add(root);
            if (mdata != null)
            {
                InitCommon(mdata, root);
                switch (mnode.DataType)
                {
                    case DataType.Matrix:
                        Init((IMatrixData) mdata, root);
                        break;
                    case DataType.Sequence:
                        Init((ISequenceData) mdata, root);
                        break;
                    case DataType.Network:
                        Init((INetworkData) mdata, root);
                        break;
                    case DataType.Document:
                        Init((IDocumentData) mdata, root);
                        break;
                }
            }
            root.Expand();
        }

        internal void Clear()
        {
            treeView.Nodes.Clear();
        }

        private static void Init(IMatrixData mdata, TreeNode root)
        {
            // With QualityBiggerIsBetter true the line reads "Quality: <name> (large values are
            // good.)", otherwise "small".
            if (mdata.HasQuality)
            {
                root.Nodes.Add("Quality: " + mdata.QualityName + " (" + (mdata.QualityBiggerIsBetter ? "large" : "small") + " values are good.)");
            }
            // Every count shown in the tree goes through StringUtils.WithDecimalSeparators before
            // display.
            root.Nodes.Add("Rows (" + StringUtils.WithDecimalSeparators(mdata.RowCount) + ")");
            var mc = new TreeNode {Text = "Main columns (" + StringUtils.WithDecimalSeparators(mdata.ColumnCount) + ")"};
            root.Nodes.Add(mc);
            // With 300 or more main columns only the count header appears, which keeps the tree
            // small.
            if (mdata.ColumnCount < 300)
            {
                foreach (var a in mdata.ColumnNames)
                {
                    mc.Nodes.Add(a);
                }
            }
            var ccs = new TreeNode {Text = "Categorical columns (" + StringUtils.WithDecimalSeparators(mdata.CategoryColumnCount) + ")"};
            root.Nodes.Add(ccs);
            for (var i = 0; i < mdata.CategoryColumnCount; i++)
            {
                var n = mdata.CategoryColumnNames[i];
                // The child node shows how many values GetCategoryColumnValuesAt returns for this
                // column, and lists them only when there are fewer than 100.
                var vals = mdata.GetCategoryColumnValuesAt(i);
                var cc = new TreeNode {Text = n + " (" + StringUtils.WithDecimalSeparators(vals.Length) + ")"};
                ccs.Nodes.Add(cc);
                if (vals.Length < 100)
                {
                    foreach (var el in vals)
                    {
                        cc.Nodes.Add(el);
                    }
                }
            }
            var sts = new TreeNode {Text = "String columns (" + StringUtils.WithDecimalSeparators(mdata.StringColumnCount) + ")"};
            root.Nodes.Add(sts);
            foreach (var st in mdata.StringColumnNames)
            {
                sts.Nodes.Add(st);
            }
            var nus = new TreeNode {Text = "Numerical columns (" + StringUtils.WithDecimalSeparators(mdata.NumericColumnCount) + ")"};
            root.Nodes.Add(nus);
            foreach (var st in mdata.NumericColumnNames)
            {
                nus.Nodes.Add(st);
            }
            var multinus = new TreeNode {Text = "Multi-numerical columns (" + StringUtils.WithDecimalSeparators(mdata.MultiNumericColumnCount) + ")"};
            root.Nodes.Add(multinus);
            foreach (var st in mdata.MultiNumericColumnNames)
            {
                multinus.Nodes.Add(st);
            }
            // Annotation rows are appended after all the column groups.
            AddAnnotRowsInfo(root, mdata);
        }

        /// <summary>
        /// Mirrors the column listing for annotation rows. Categorical rows list their values only
        /// below 100, while string, numerical and multi-numerical row names are always listed in
        /// full.
        /// </summary>
        private static void AddAnnotRowsInfo(TreeNode root, IDataWithAnnotationRows mdata)
        {
            var ccs = new TreeNode {Text = "Categorical rows (" + StringUtils.WithDecimalSeparators(mdata.CategoryRowCount) + ")"};
            root.Nodes.Add(ccs);
            for (var i = 0; i < mdata.CategoryRowCount; i++)
            {
                var n = mdata.CategoryRowNames[i];
                var vals = mdata.GetCategoryRowValuesAt(i);
                var cc = new TreeNode {Text = n + " (" + StringUtils.WithDecimalSeparators(vals.Length) + ")"};
                ccs.Nodes.Add(cc);
                if (vals.Length < 100)
                {
                    foreach (var el in vals)
                    {
                        cc.Nodes.Add(el);
                    }
                }
            }
            var sts = new TreeNode {Text = "String rows (" + StringUtils.WithDecimalSeparators(mdata.StringRowCount) + ")"};
            root.Nodes.Add(sts);
            foreach (var st in mdata.StringRowNames)
            {
                sts.Nodes.Add(st);
            }
            var nus = new TreeNode {Text = "Numerical rows (" + StringUtils.WithDecimalSeparators(mdata.NumericRowCount) + ")"};
            root.Nodes.Add(nus);
            foreach (var st in mdata.NumericRowNames)
            {
                nus.Nodes.Add(st);
            }
            var multinus = new TreeNode {Text = "Multi-numerical rows (" + StringUtils.WithDecimalSeparators(mdata.MultiNumericRowCount) + ")"};
            root.Nodes.Add(multinus);
            foreach (var st in mdata.MultiNumericRowNames)
            {
                multinus.Nodes.Add(st);
            }
        }

        /// <summary>
        /// Sequence data shows only its column count, labelled as sequences, followed by the
        /// annotation rows.
        /// </summary>
        private static void Init(ISequenceData mdata, TreeNode root)
        {
            root.Nodes.Add("Sequences (" + StringUtils.WithDecimalSeparators(mdata.ColumnCount) + ")");
            AddAnnotRowsInfo(root, mdata);
        }

        /// <summary>
        /// Network data shows nothing beyond the common info added before this call.
        /// </summary>
        private static void Init(INetworkData ndata, TreeNode root)
        {
        }

        private static void Init(IDocumentData mdata, TreeNode root)
        {
            AddAnnotRowsInfo(root, mdata);
        }

        private static void InitCommon(IData mdata, TreeNode root)
        {
            if (!String.IsNullOrEmpty(mdata.AltName))
            {
                root.Nodes.Add(mdata.AltName);
            }
            if (!String.IsNullOrEmpty(mdata.Description))
            {
                // The description is wrapped at 52 characters and rejoined with newlines into one
                // node text.
                root.Nodes.Add(StringUtils.Concat("\n", StringUtils.Wrap(mdata.Description, 52)));
            }
            if (!string.IsNullOrEmpty(mdata.User))
            {
                root.Nodes.Add("Creator: " + mdata.User);
            }
            // The creation date is always added, even when the optional entries above are skipped.
            root.Nodes.Add(Parser.ToString(mdata.CreationDate));
            var origin = mdata.Origin;
            root.Nodes.Add("Origin: " + origin);
            // A "File:" entry appears only when GetFile finds a directory separator in the origin.
            var file = GetFile(origin);
            if (file != null)
            {
                root.Nodes.Add("File: "+ file);
            }
        }

        /// <summary>
        /// Returns the text after the last platform directory separator; for example,
        /// "data/run1/table.txt" on a system using '/' gives "table.txt". Returns null for a null
        /// or empty origin or one without a separator, and an empty string if the origin ends with
        /// a separator.
        /// </summary>
        private static string GetFile(string origin)
        {
            if (string.IsNullOrEmpty(origin))
            {
                return null;
            }
            return origin.Contains(Path.DirectorySeparatorChar.ToString()) ? origin.Substring(origin.LastIndexOf(Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCulture) + 1) : null;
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
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Margin = new System.Windows.Forms.Padding(0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(371, 363);
            this.treeView.TabIndex = 0;
            // 
            // DataPropertiesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Name = "DataPropertiesControl";
            this.Size = new System.Drawing.Size(371, 363);
            this.ResumeLayout(false);
        }
    }
}
