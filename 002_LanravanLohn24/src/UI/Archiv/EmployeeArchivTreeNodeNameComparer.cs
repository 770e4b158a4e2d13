/*
 * Sorts tree nodes by employee name: each node's Tag holds an ArchivTreeNode whose own Tag is the
 * Employee, and the unwrapped pair goes to EmployeeNameComparer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Archiv
{
    public class EmployeeArchivTreeNodeNameComparer : Comparer<TreeNode>
    {
        public override int Compare(TreeNode x, TreeNode y)
        {            
            Employee e1 = null, e2 = null;
            if (x != null)
            {
                // When Util.Assert returns true for this tag check, -1 comes back at once,
                // regardless of the other node.
                if (Util.Assert(x.Tag is ArchivTreeNode && (x.Tag as ArchivTreeNode).Tag is Employee))
                    return -1;
                e1 = (Employee)((ArchivTreeNode)x.Tag).Tag;
            }
            if (y != null)
            {
                if (Util.Assert(y.Tag is ArchivTreeNode && (y.Tag as ArchivTreeNode).Tag is Employee))
                    return -1;
                e2 = (Employee)((ArchivTreeNode)y.Tag).Tag;
            }
            return new EmployeeNameComparer().Compare(e1, e2);
        }
    }
}
