/*
 * Lets the user tick archive folders per year in a checkbox tree and writes the choice back into
 * the string list given to the constructor. Load builds the tree and checks each folder whose
 * "year_ID" key is in the list. A right-click toggles a whole subtree. Save clears the list and
 * refills it from the checked folders, so the caller reads the result from the same list object.
 */
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;
    public partial class ArchivRightsDetailedDialog : Dialog
    {

        /// <summary>
        /// The field holds the caller's own list, not a copy. buttonSave_Click clears and refills
        /// this instance, and Cancel leaves it as it was passed in.
        /// </summary>
        private List<string> m_List;
        public ArchivRightsDetailedDialog(List<string> list)
        {
            InitializeComponent();
            m_List = list;
        }

        private void ArchivRightsDetailed_Load(object sender, EventArgs e)
        {
            // Top-level nodes carry the year as an int in Tag and folder nodes carry an
            // ArchivTreeNode. The casts below depend on that layout.
            List<TreeNode> nodes = Lohn24.Instance.GetAllArchivTreeNodes(false);
            // With no nodes the tree stays empty and nothing is checked.
            if (nodes == null || nodes.Count == 0)
            {
                return;
            }
            treeView.Nodes.AddRange(nodes.ToArray());
            foreach (TreeNode node in nodes)
            {
                // Only the last top-level node and its direct children are expanded, and that node
                // becomes the selected one.
                if (node == nodes[nodes.Count - 1])
                {
                    node.Expand();
                    foreach (TreeNode childnode in node.Nodes)
                    {
                        childnode.Expand();
                    }
                }
                SelectTreeNodes(node, (int)node.Tag);
            }
            
            treeView.SelectedNode = nodes[nodes.Count - 1];
        }

        private void SelectTreeNodes(TreeNode node, int year)
        {
            // Year nodes hold an int Tag and keep their check state. A folder with year 2024 and
            // ID 7 is checked when "2024_7" is in the list.
            if (node.Tag is ArchivTreeNode)
            {
                node.Checked = m_List.Contains(year.ToString() + "_" + (node.Tag as ArchivTreeNode).ID);
            }
            foreach (TreeNode childnode in node.Nodes)
            {
                SelectTreeNodes(childnode, year);
            }
        }

        private void SetCheck(TreeNode node, bool check)
        {
            node.Checked = check;
            foreach (TreeNode childnode in node.Nodes)
            {
                SetCheck(childnode, check);
            }
        }

        private void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeViewHitTestInfo hTest = treeView.HitTest(e.Location);
                if (hTest.Node != null)
                {
                    // The new state is the inverse of the clicked node's own state. Right-clicking
                    // an unchecked folder with some checked children therefore checks all of them.
                    SetCheck(hTest.Node, !hTest.Node.Checked);
                    treeView.SelectedNode = hTest.Node;
                }
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The caller's list is emptied first, so it ends up holding only what is checked now.
            m_List.Clear();
            foreach (TreeNode node in treeView.Nodes)
            {
                AppendSelectedFolders(ref m_List, node, (int)node.Tag);
            }
        }

        private static void AppendSelectedFolders(ref List<string> list, TreeNode treeNode,int year)
        {
            // Keys use the same year_ID format that SelectTreeNodes reads, so reopening the dialog
            // with the saved list restores the same checks.
            if (treeNode.Checked && treeNode.Tag is ArchivTreeNode)
            {
                list.Add(year.ToString() + "_" + (treeNode.Tag as ArchivTreeNode).ID);
            }
            foreach (TreeNode childNode in treeNode.Nodes)
            {
                AppendSelectedFolders(ref list, childNode, year);
            }
        }

    }
}
