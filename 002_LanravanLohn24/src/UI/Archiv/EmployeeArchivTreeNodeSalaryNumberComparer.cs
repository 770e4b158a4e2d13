/*
 * Sorts tree nodes by employee salary number, unwrapping each Employee from the ArchivTreeNode
 * stored in the node's Tag and handing both to EmployeeSalaryNumberComparer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Archiv
{
    public class EmployeeArchivTreeNodeSalaryNumberComparer : Comparer<TreeNode>
    {
        public override int Compare(TreeNode x, TreeNode y)
        {            
            // A null node keeps its employee null, and that null reaches
            // EmployeeSalaryNumberComparer unchanged rather than stopping the comparison.
            Employee e1 = null, e2 = null;
            if (x != null)
            {
                if (Util.Assert(x.Tag is ArchivTreeNode && (x.Tag as ArchivTreeNode).Tag is Employee))
                    return -1;
                e1 = (Employee)((ArchivTreeNode)x.Tag).Tag;
            }
            if (y!=null)
            {
                if (Util.Assert(y.Tag is ArchivTreeNode && (y.Tag as ArchivTreeNode).Tag is Employee))
                    return -1;
                e2 = (Employee)((ArchivTreeNode)y.Tag).Tag;
            }
            return new EmployeeSalaryNumberComparer().Compare(e1, e2);
        }
    }
}
