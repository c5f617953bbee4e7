/*
 * Builds a read-only tree for an activity node. The root bears the node's name and holds its type,
 * its run time and, when parameters are given, a Parameters branch. AddParameters walks the
 * parameters recursively, so a parameter with sub-parameters gets its own subtree.
 */
using System;
using System.Windows.Forms;
using BaseLibS.Param;

namespace PerseusLib.Forms {
    /// <summary>
    /// Shows an activity node: its type, name and run time, then the value of each parameter,
    /// with the chosen sub-parameters below their parameter.
    /// </summary>
    public class ActivityPropertiesControl : UserControl {
        public ActivityPropertiesControl(Parameters parameters, string typeName, string name, TimeSpan timeSpan) {
            Dock = DockStyle.Fill;
            var treeView = new TreeView {Dock = DockStyle.Fill};
            var root = new TreeNode(name);
            root.Nodes.Add("Type: " + typeName);
            root.Nodes.Add("Run time: " + timeSpan);
            if (parameters != null) {
                var p = new TreeNode("Parameters");
                AddParameters(parameters, p);
                root.Nodes.Add(p);
            }
            treeView.Nodes.Add(root);
            // Expands every level, sub-parameters included, once the root is in the view, so
            // nothing has to be clicked open.
            root.ExpandAll();
            Controls.Add(treeView);
        }

        private static void AddParameters(Parameters parameters, TreeNode node) {
            foreach (var p in parameters.GetAllParameters()) {
                var n = new TreeNode(p.Name + ": " + p.StringValue);
                node.Nodes.Add(n);
                // Only integer- and boolean-keyed sub-parameter holders are descended into; any
                // other parameter stays a leaf showing its StringValue.
                if (p is ParameterWithSubParams<int> si) {
                    AddParameters(si.GetSubParameters(), n);
                } else if (p is ParameterWithSubParams<bool> sb) {
                    AddParameters(sb.GetSubParameters(), n);
                }
            }
        }
    }
}
