/*
 * Shows the employees of the Lohn24 singleton as a tree with three kinds of Tag: category nodes
 * hold an Employee.EmployeeTypeCategory, employee and group nodes hold the Employee, and leaf
 * nodes hold an EmployeeDataType. LoadEmployees rebuilds the whole tree and is reached from the
 * constructor, ReloadEmployeesList, both AddEmployeeSubNodes overloads, the Load event and the
 * singleton's CurrentMonthChanged event. A selection goes through treeViewEmployees_AfterSelect to
 * SendDataTypeChanged, which works out category, employee and data type from the node's depth and
 * raises DataTypeChanged. The month selector sets the singleton's month, raises MonthChanged and
 * then selects the same employee and data type again. The constructor subscribes to three
 * singleton events, and Dispose in the designer part removes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI
{
    public partial class EmployeesListForm : ContentForm
    {
        #region member variables

        /// <summary>
        /// Employee filter read by LoadEmployees: null means no filter, an entry of -1 lets every
        /// employee through and also allows the "all" root, an entry of -2 lets through the
        /// employee whose ID equals the current user's PersonID, and any other entry is an employee
        /// ID.
        /// </summary>
        protected List<int> m_AllowedEmployees;
        protected bool m_ShowMonthSelector = true;
        /// <summary>
        /// Set by both AddEmployeeSubNodes overloads just before they rebuild the tree.
        /// </summary>
        protected LinkedList<TreeNode> m_EmployeeSubNodes;
        /// <summary>
        /// Fixed by the constructor; when true, LoadEmployees puts an extra root tagged
        /// EmployeeTypeCategory.All before the category nodes, provided m_AllowedEmployees is null
        /// or contains -1.
        /// </summary>
        protected bool m_ShowAnAllEntry;

        /// <summary>
        /// Bold, italic and bold italic copies of the tree font, built once in the constructor.
        /// </summary>
        private Font m_BoldFont;
        private Font m_ItalicFont;
        private Font m_BoldItalicFont;

        #endregion

        #region properties

        /// <summary>
        /// The setter only touches the control when the value really changes.
        /// </summary>
        public bool ShowMonthSelector
        {
            get { return m_ShowMonthSelector; }
            set
            {
                if (m_ShowMonthSelector != value)
                {
                    m_ShowMonthSelector = value;
                    monthSelector.Visible = m_ShowMonthSelector;
                }
            }
        }

        /// <summary>
        /// Read only by LoadEmployees and AddEmployeeSubNodes, so a change shows after the next
        /// reload: free employees then get their own category, and employee nodes get no group or
        /// leaf children.
        /// </summary>
        public bool ShowOnlyEmployeesWithoutSubNodes = false;

        private bool _ShowOnlyFreeEmployees = false;

        #region ShowOnlyFreeEmployees
        /// <summary>
        /// Setting this does not rebuild the tree; the next LoadEmployees call builds a flat list
        /// of free employees, so the root lines are hidden here.
        /// </summary>
        public bool ShowOnlyFreeEmployees
        {
            get { return _ShowOnlyFreeEmployees; }

            set
            {
                _ShowOnlyFreeEmployees = value;
                treeViewEmployees.ShowRootLines = !value;
            }
        }
        #endregion

        #endregion

        #region events
        public event MonthChangedEventHandler MonthChanged;
        public event EmployeeDataTypeChangedEventHandler DataTypeChanged;
        /// <summary>
        /// Raised from monthSelector_BeforeDateChanged; a subscriber that sets Cancel stops the
        /// month change.
        /// </summary>
        public event CancelEventHandler BeforeDateChanged;
        #endregion

        #region ctors

        /// <summary>
        /// m_ShowAnAllEntry must be set before LoadEmployees reads it, and the fonts need the tree
        /// that InitializeComponent creates, so the order of these steps matters.
        /// </summary>
        public EmployeesListForm(bool bShowAnAllEntry)
        {
            m_ShowAnAllEntry = bShowAnAllEntry;

            InitializeComponent();

            // The style is built up bit by bit: Regular|Bold gives Bold, adding Italic gives
            // Bold|Italic, and clearing Bold then leaves just Italic for the third font.
            FontStyle style = FontStyle.Regular;
            style |= FontStyle.Bold;
            m_BoldFont = new Font(treeViewEmployees.Font, style);
            style |= FontStyle.Italic;
            m_BoldItalicFont = new Font(treeViewEmployees.Font, style);
            style &= ~FontStyle.Bold;
            m_ItalicFont = new Font(treeViewEmployees.Font, style);

            // At this point there is no filter and free-only mode is off, so the full category
            // tree is built.
            LoadEmployees();
            // Only the year and month come from the singleton, so the day is always 1.
            monthSelector.Date = new DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1);

            Lohn24.Instance.ChangeDeleted += Instance_ChangeDeleted;
            Lohn24.Instance.ChangeAdded += Instance_ChangeAdded;
            Lohn24.Instance.CurrentMonthChanged += Instance_CurrentMonthChanged;
        }

        /// <summary>
        /// Builds the form without the "all" root.
        /// </summary>
        public EmployeesListForm()
            : this(false)
        {
        }

        #endregion

        #region public methodes

        /// <summary>
        /// Rebuilds the tree with the current filter and flags.
        /// </summary>
        public void ReloadEmployeesList()
        {
            LoadEmployees();
        }

        #endregion

        #region private/protected methodes

        /// <summary>
        /// BeginUpdate and EndUpdate wrap the rebuild so the tree is redrawn once, and Nodes.Clear
        /// throws away every old node before new ones are made.
        /// </summary>
        private void LoadEmployees()
        {
            treeViewEmployees.BeginUpdate();
            treeViewEmployees.Nodes.Clear();

            // Free-only mode makes one root per free employee with just the name, no salary
            // number, and no children; m_AllowedEmployees is not applied here.
            if (ShowOnlyFreeEmployees)
            {
                foreach (Employee emp in Lohn24.Instance.FreeEmployees)
                {
                    TreeNode node = new TreeNode(emp.Name);
                    node.Tag = emp;
                    treeViewEmployees.Nodes.Add(node);
                }
            }
            else
            {
                // All five category nodes are built first but are added to the tree further down
                // only when they have children.
                TreeNode nodeEmployed = new TreeNode(Resources.EmployeeTypeCategoryEmployed);
                nodeEmployed.Tag = Employee.EmployeeTypeCategory.Employed;
                TreeNode nodeAssistent = new TreeNode(Resources.EmployeeTypeCategoryAssistend);
                nodeAssistent.Tag = Employee.EmployeeTypeCategory.Assistend;
                TreeNode nodeNotActive = new TreeNode(Resources.EmployeeTypeCategoryNotActive);
                nodeNotActive.Tag = Employee.EmployeeTypeCategory.NotActive;
                TreeNode nodeNoSalary = new TreeNode(Resources.EmployeeTypeCategoryNoSalary);
                nodeNoSalary.Tag = Employee.EmployeeTypeCategory.NoSalary;
                TreeNode nodeFreeEmployed = new TreeNode(Resources.EmployeeTypeCategoryFreeEmployed);
                nodeFreeEmployed.Tag = Employee.EmployeeTypeCategory.FreeEmployed;
                foreach (Employee emp in Lohn24.Instance.Employees)
                {
                    TreeNode node;

                    // The employee is skipped only when all four tests pass. For example, with the
                    // list {12} only ID 12 is shown; with {-2} and a current user whose PersonID
                    // is 7, only employee 7 is shown; with {-1} or null everyone is shown.
                    if (m_AllowedEmployees != null && !m_AllowedEmployees.Contains(-1) && !m_AllowedEmployees.Contains(emp.ID) && !(emp.ID == Lohn24.Instance.CurrentUser.PersonID && m_AllowedEmployees.Contains(-2)))
                        continue;

                    // The salary number is left-padded with zeros to four characters, so "42"
                    // becomes "0042 " plus the name; a longer number stays as it is.
                    node = new TreeNode(emp.SalaryNumber.PadLeft(4, '0') + " " + emp.Name);
                    node.Tag = emp;

                    // Only these four categories have a case, so an employee of any other category
                    // from Employees is never placed in the tree.
                    switch (emp.TypeCategory)
                    {
                        case Employee.EmployeeTypeCategory.Employed:
                            nodeEmployed.Nodes.Add(node);
                            break;

                        case Employee.EmployeeTypeCategory.Assistend:
                            nodeAssistent.Nodes.Add(node);
                            break;

                        case Employee.EmployeeTypeCategory.NotActive:
                            nodeNotActive.Nodes.Add(node);
                            break;

                        case Employee.EmployeeTypeCategory.NoSalary:
                            nodeNoSalary.Nodes.Add(node);
                            break;
                    }
                }

                // Free employees get the same number-and-name label, but only under the
                // free-employed category.
                if (ShowOnlyEmployeesWithoutSubNodes)
                {
                    foreach (Employee emp in Lohn24.Instance.FreeEmployees)
                    {
                        TreeNode node = new TreeNode(emp.SalaryNumber.PadLeft(4, '0') + " " + emp.Name);
                        node.Tag = emp;
                        nodeFreeEmployed.Nodes.Add(node);
                    }
                }

                // The "all" root is added before any category node, so it is always first when it
                // is present.
                if (m_ShowAnAllEntry)
                {
                    if (m_AllowedEmployees == null || m_AllowedEmployees.Contains(-1))
                    {
                        TreeNode root = new TreeNode("(Kern-Arbeitszeiten)");
                        root.Tag = Employee.EmployeeTypeCategory.All;
                        treeViewEmployees.Nodes.Add(root);
                    }
                }

                // Categories appear in this fixed order, and any empty category is left out.
                if (nodeEmployed.Nodes.Count > 0) treeViewEmployees.Nodes.Add(nodeEmployed);
                if (nodeAssistent.Nodes.Count > 0) treeViewEmployees.Nodes.Add(nodeAssistent);
                if (nodeFreeEmployed.Nodes.Count > 0) treeViewEmployees.Nodes.Add(nodeFreeEmployed);
                if (nodeNotActive.Nodes.Count > 0) treeViewEmployees.Nodes.Add(nodeNotActive);
                if (nodeNoSalary.Nodes.Count > 0) treeViewEmployees.Nodes.Add(nodeNoSalary);

                // Has to run after the categories are in the tree, because AddEmployeeSubNodes
                // walks treeViewEmployees.Nodes.
                AddEmployeeSubNodes();

                // The free-employed category is not expanded here.
                nodeEmployed.Expand();
                nodeAssistent.Expand();
                nodeNotActive.Expand();
                nodeNoSalary.Expand();

                // Scrolls the tree back to its first root.
                if (treeViewEmployees.Nodes.Count > 0)
                    treeViewEmployees.TopNode = treeViewEmployees.Nodes[0];
            }

            treeViewEmployees.EndUpdate();
        }

        /// <summary>
        /// Walks two levels, roots and then their children, which are the employee nodes, and gives
        /// each one group nodes holding EmployeeSubNode leaves. Each group node copies the employee
        /// into its Tag, so SendDataTypeChanged and AfterSelect can find the employee from a group.
        /// Called inside LoadEmployees' own BeginUpdate, so the update calls nest.
        /// </summary>
        private void AddEmployeeSubNodes()
        {
            treeViewEmployees.BeginUpdate();

            foreach (TreeNode employeesRootNode in treeViewEmployees.Nodes)
            {
                foreach (TreeNode empNode in employeesRootNode.Nodes)
                {
                    // Clearing first means repeated calls never give an employee duplicate groups.
                    empNode.Nodes.Clear();

                    if (!ShowOnlyEmployeesWithoutSubNodes)
                    {
                        TreeNode node = new TreeNode("Notiz an Lohnbüro");
                        node.Tag = empNode.Tag;
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_NOTE, EmployeeDataType.Note));
                        empNode.Nodes.Add(node);

                        node = new TreeNode("Angaben zur Person");
                        node.Tag = empNode.Tag;
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_ADDRESS, EmployeeDataType.EditAddress));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_CONTACTDATA, EmployeeDataType.EditContactData));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_FAMILY_STATUS, EmployeeDataType.EditFamilyStatus));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_BUSINESS_RELEVANT, EmployeeDataType.EditBusinessRelevantData));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_KSKT, EmployeeDataType.EditKSKT));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_ENTER_LEAVE, EmployeeDataType.EditEnterLeave));
                        empNode.Nodes.Add(node);

                        node = new TreeNode("Sozialversicherungsdaten");
                        node.Tag = empNode.Tag;
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_HEALTH_INSURANCE, EmployeeDataType.EditChangeHealthInsurance));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_PRIVATE_INSURANCE_BONUS, EmployeeDataType.EditPrivateInsuranceBonus));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_CHILDREN_INFO, EmployeeDataType.EditChildrenInfo));
                        empNode.Nodes.Add(node);

                        node = new TreeNode("Bezüge - Abzüge");
                        node.Tag = empNode.Tag;
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_PAYMENT, EmployeeDataType.EditPayment));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_SALARY_TEXT, EmployeeDataType.EditSalaryPaymentText));
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_PAYMENT_DATA, EmployeeDataType.EditPaymentData));
                        // The tax card has its form and change, and no other way in (the attendance
                        // list's menu that offers it is not shown).
                        node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_TAX_CARD, EmployeeDataType.EditTaxCard));
                        empNode.Nodes.Add(node);

                        // With this flag on, a work-time group is added, along with an
                        // absent-times leaf placed straight under the employee node; that
                        // shallower leaf is the case the catch in SendDataTypeChanged handles.
                        if (Lohn24.StundenTEST)
                        {
                            node = new TreeNode("Arbeitszeiten");
                            node.Tag = empNode.Tag;
                            node.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_WORKTIME, EmployeeDataType.EditWorktime));
                            empNode.Nodes.Add(node);
                            empNode.Nodes.Add(new EmployeeSubNode(Resources.IDS_EDIT_TIMES_ABSENT, EmployeeDataType.EditTimesAbsent));
                        }
                    }
                }
            }
            // Tells listeners about the current selection after the rebuild; if nothing is
            // selected, the handler returns at once.
            treeViewEmployees_AfterSelect(treeViewEmployees, new TreeViewEventArgs(treeViewEmployees.SelectedNode));
            treeViewEmployees.EndUpdate();
        }

        /// <summary>
        /// Works out the event data from the node's depth and Tag. When nothing matches, the
        /// defaults stay: no employee, type None and category All.
        /// </summary>
        private void SendDataTypeChanged()
        {
            if (treeViewEmployees.SelectedNode == null)
            {
                return;
            }
            TreeNode node = treeViewEmployees.SelectedNode;

            Employee emp = null;
            EmployeeDataType type = EmployeeDataType.None;
            Employee.EmployeeTypeCategory category = Employee.EmployeeTypeCategory.All;

            if (ShowOnlyFreeEmployees)
            {
                // In free-only mode every node is a root that holds an Employee, so the category
                // is always FreeEmployed.
                emp = (Employee)node.Tag;
                category = Employee.EmployeeTypeCategory.FreeEmployed;
            }
            else if (node.Tag is EmployeeDataType)
            {
                type = (EmployeeDataType)node.Tag;
                try
                {
                    // For a leaf in a group, Parent is the group and Parent.Parent is the employee
                    // node, so the category is three levels up. For the absent-times leaf,
                    // Parent.Parent is already the category node, so the cast to Employee throws
                    // and the catch reads one level lower instead.
                    emp = (Employee)node.Parent.Parent.Tag;
                    category = (Employee.EmployeeTypeCategory)node.Parent.Parent.Parent.Tag;
                }
                catch
                {
                    emp = (Employee)node.Parent.Tag;
                    category = (Employee.EmployeeTypeCategory)node.Parent.Parent.Tag;
                }
            }
            else if (node.Tag is Employee)
            {
                // A group node's parent is the employee node, while an employee node's parent is
                // the category node; this test tells the two apart.
                if (node.Parent.Tag is Employee)
                {
                    emp = (Employee)node.Parent.Tag;
                    category = (Employee.EmployeeTypeCategory)node.Parent.Parent.Tag;
                }
                else
                {
                    emp = (Employee)node.Tag;
                    category = (Employee.EmployeeTypeCategory)node.Parent.Tag;
                }
            }
            else if (node.Tag is Employee.EmployeeTypeCategory)
            {
                category = (Employee.EmployeeTypeCategory)node.Tag;
            }

            if (DataTypeChanged != null)
            {
                DataTypeChanged(this, new EmployeeDataTypeEventArg(category, emp, type));
            }
        }

        /// <summary>
        /// Replaces the filter and rebuilds; passing null for allowedEmployees turns the filter
        /// off.
        /// </summary>
        public void AddEmployeeSubNodes(LinkedList<TreeNode> nodes, List<int> allowedEmployees)
        {
            m_EmployeeSubNodes = nodes;
            m_AllowedEmployees = allowedEmployees;
            LoadEmployees();
        }

        /// <summary>
        /// A list holding just -1 lets every employee through and allows the "all" root.
        /// </summary>
        public void AddEmployeeSubNodes(LinkedList<TreeNode> nodes)
        {
            m_EmployeeSubNodes = nodes;
            List<int> employees = new List<int>(1);
            employees.Add(-1);
            m_AllowedEmployees = employees;
            LoadEmployees();
        }

        #endregion

        #region public methodes from base class

        public override bool CanClose()
        {
            return true;
        }

        public override void SetStartFocus()
        {
            treeViewEmployees.Focus();
        }

        #endregion

        /// <summary>
        /// Expects every root Tag to be an EmployeeTypeCategory, which is true outside free-only
        /// mode. If setting SelectedNode has already run AfterSelect for this node, the explicit
        /// call returns early through the m_LastSelectedNode check.
        /// </summary>
        public void SelectCategoryNode(Employee.EmployeeTypeCategory category)
        {
            foreach (TreeNode node in treeViewEmployees.Nodes)
            {
                if ((Employee.EmployeeTypeCategory)node.Tag == category)
                {
                    treeViewEmployees.SelectedNode = node;
                    treeViewEmployees_AfterSelect(treeViewEmployees, new TreeViewEventArgs(treeViewEmployees.SelectedNode));
                }
            }
        }

        /// <summary>
        /// Moves the selection up one level when its parent holds an Employee: from a group to the
        /// employee node, or from a leaf to its group, not further. Clearing m_LastSelectedNode
        /// forces AfterSelect to send DataTypeChanged again even if the node stays the same.
        /// </summary>
        public void SelectCurrentEmployeeNode()
        {
            if (treeViewEmployees.SelectedNode != null && treeViewEmployees.SelectedNode.Parent != null &&
                treeViewEmployees.SelectedNode.Parent.Tag is Employee)
                treeViewEmployees.SelectedNode = treeViewEmployees.SelectedNode.Parent;

            if (treeViewEmployees.SelectedNode != null && treeViewEmployees.SelectedNode.Tag is Employee)
            {
                m_LastSelectedNode = null;
                treeViewEmployees_AfterSelect(treeViewEmployees, new TreeViewEventArgs(treeViewEmployees.SelectedNode));
            }
        }

        public void SelectNode(Employee employee, EmployeeDataType dataType)
        {
            SelectNode(employee, dataType, true);
        }

        /// <summary>
        /// Finds the employee node by ID rather than by reference, so it also works after a rebuild
        /// has made new nodes. Only leaves inside group nodes are searched; if none matches, the
        /// employee node itself is selected and expanded.
        /// </summary>
        public void SelectNode(Employee employee, EmployeeDataType dataType, bool ignorePaymentType)
        {
            if (employee != null && !ShowOnlyFreeEmployees)
            {
                foreach (TreeNode categoryNode in treeViewEmployees.Nodes)
                {
                    foreach (TreeNode empNode in categoryNode.Nodes)
                    {
                        if (empNode.Tag is Employee)
                        {
                            Employee emp = (Employee)empNode.Tag;
                            if (emp.ID == employee.ID)
                            {
                                bool bSelected = false;

                                if (dataType != EmployeeDataType.None)
                                {
                                    // With ignorePaymentType set, which is what the two-argument
                                    // overload passes, a request for EditPayment selects the
                                    // employee node and not the payment leaf.
                                    if (dataType != EmployeeDataType.EditPayment || !ignorePaymentType)
                                    {
                                        foreach (TreeNode subEmpNode in empNode.Nodes)
                                        {
                                            foreach (TreeNode node in subEmpNode.Nodes)
                                            {
                                                if (node.Tag is EmployeeDataType && (EmployeeDataType)node.Tag == dataType)
                                                {
                                                    treeViewEmployees.SelectedNode = node;
                                                    bSelected = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!bSelected)
                                {
                                    treeViewEmployees.SelectedNode = empNode;
                                    empNode.Expand();
                                }
                                // Scrolls so that the employee's node is at the top of the view.
                                treeViewEmployees.TopNode = empNode;
                                treeViewEmployees_AfterSelect(treeViewEmployees, new TreeViewEventArgs(treeViewEmployees.SelectedNode));

                                return;
                            }
                        }
                    }
                }
            }

            // In free-only mode a matching root is selected without an explicit AfterSelect call,
            // and a null employee clears the selection.
            if (ShowOnlyFreeEmployees)
            {
                if (employee != null)
                {
                    foreach (TreeNode categoryNode in treeViewEmployees.Nodes)
                    {
                        if (categoryNode.Tag is Employee)
                        {
                            Employee emp = (Employee)categoryNode.Tag;
                            if (emp.ID == employee.ID)
                            {
                                treeViewEmployees.SelectedNode = categoryNode;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    treeViewEmployees.SelectedNode = null;
                }
            }
        }

        #region public overridden methodes from base class

        /// <summary>
        /// Ctrl+Left and Ctrl+Right move the month selector by one month. AddMonths handles the
        /// change of year, so January 2009 minus one month gives December 2008.
        /// </summary>
        public override void KeyDownParent(object sender, KeyEventArgs e)
        {
            base.KeyDownParent(sender, e);

            // Ctrl+Left
            if (e.KeyData == (Keys.Control | Keys.Left))
            {
                monthSelector.Date = monthSelector.Date.AddMonths(-1);
            }
            // Ctrl+Right
            else if (e.KeyData == (Keys.Control | Keys.Right))
            {
                monthSelector.Date = monthSelector.Date.AddMonths(1);
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Syncs the selector and the tree with the singleton's month again when the form loads.
        /// </summary>
        private void EmployeesListForm_Load(object sender, System.EventArgs e)
        {
            Instance_CurrentMonthChanged(this, System.EventArgs.Empty);
        }

        private void Instance_ChangeAdded(object sender, ChangeEventArg e)
        {
        }

        private void Instance_ChangeDeleted(object sender, ChangeEventArg e)
        {
        }

        /// <summary>
        /// Follows month changes made elsewhere: the selector shows the new month and the tree is
        /// rebuilt.
        /// </summary>
        private void Instance_CurrentMonthChanged(object sender, System.EventArgs e)
        {
            monthSelector.Date = new DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1);
            LoadEmployees();
        }

        /// <summary>
        /// The selection is read before the month is switched, so the same employee and data type
        /// can be selected again afterwards with SelectNode.
        /// </summary>
        private void monthSelector_DateChanged(object sender, System.EventArgs e)
        {
            using (new WaitCursor())
            {
                Employee emp = null;
                EmployeeDataType type = EmployeeDataType.None;
                TreeNode selectedNode = treeViewEmployees.SelectedNode;
                if (selectedNode != null)
                {
                    if (selectedNode.Tag is EmployeeDataType)
                    {
                        type = (EmployeeDataType)selectedNode.Tag;
                        // For a leaf in a group, the parent is the group, whose Tag is the
                        // employee; for the absent-times leaf, the parent is the employee node;
                        // both give an Employee.
                        emp = (Employee)selectedNode.Parent.Tag;
                    }
                    if (selectedNode.Tag is Employee)
                    {
                        emp = (Employee)selectedNode.Tag;
                    }
                }

                Lohn24.Instance.SetCurrentMonth(monthSelector.Date.Year, monthSelector.Date.Month);

                if (MonthChanged != null)
                {
                    MonthChanged(this, new MonthEventArg(monthSelector.Date.Month, monthSelector.Date.Year));
                }

                // Passing false reselects a payment leaf too, and SendDataTypeChanged then reports
                // the selection for the new month even if it did not change.
                SelectNode(emp, type, false);
                SendDataTypeChanged();
            }
        }

        /// <summary>
        /// Returns at once for a null node or for the node handled last. When the new node is an
        /// employee node straight under a category, the previous selection's employee is found by
        /// walking up to the first Employee Tag. If that is a different object, the previous node
        /// and every ancestor below its category are collapsed. For example, going from a leaf of
        /// employee A to employee B's node collapses the leaf, its group and A's node.
        /// </summary>
        private void treeViewEmployees_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null || (object)m_LastSelectedNode == (object)e.Node)
                return;

            if (e.Node.Tag is Employee && m_LastSelectedNode != null && e.Node.Parent != null && !(e.Node.Parent.Tag is Employee))
            {
                Employee currentEmp = null;
                Employee lastEmp = null;

                TreeNode node = e.Node;

                // The loop ends either at the first Employee Tag or at a root without one; in the
                // second case the employee stays null.
                while (currentEmp == null)
                {
                    if (node.Tag is Employee)
                    {
                        currentEmp = (Employee)node.Tag;
                    }
                    else if (node.Parent != null)
                    {
                        node = node.Parent;
                    }
                    else if (node.Parent == null)
                    {
                        break;
                    }
                }

                node = m_LastSelectedNode;

                while (lastEmp == null)
                {
                    if (node.Tag is Employee)
                    {
                        lastEmp = (Employee)node.Tag;
                    }
                    else if (node.Parent != null)
                    {
                        node = node.Parent;
                    }
                    else if (node.Parent == null)
                    {
                        break;
                    }
                }

                // Employees are compared by reference, not by ID.
                if ((object)lastEmp != (object)currentEmp)
                {
                    node = m_LastSelectedNode;
                    while (!(node.Tag is Employee.EmployeeTypeCategory))
                    {
                        node.Collapse();
                        if (node.Parent == null)
                            break;
                        node = node.Parent;
                    }
                }
            }

            // The node is stored before SendDataTypeChanged runs; an employee or group node, whose
            // Tag is an Employee, is then expanded.
            m_LastSelectedNode = e.Node;
            SendDataTypeChanged();
            if (m_LastSelectedNode.Tag is Employee)
            {
                m_LastSelectedNode.Expand();
            }
        }

        /// <summary>
        /// Last node handled by AfterSelect; SelectCurrentEmployeeNode sets it to null to force the
        /// event to be sent again.
        /// </summary>
        private TreeNode m_LastSelectedNode;

        /// <summary>
        /// The tree draws its own text. While the tree is not focused, the selected node is painted
        /// with the system highlight colours so the selection stays visible; every other case uses
        /// the default drawing. Any exception from drawing is swallowed.
        /// </summary>
        private void treeViewEmployees_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            try
            {
                if (!treeViewEmployees.Focused && treeViewEmployees.SelectedNode != null && e.Node != null &&
                    e.Node.Equals(treeViewEmployees.SelectedNode))
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                    e.Graphics.DrawString(e.Node.Text, treeViewEmployees.Font, SystemBrushes.HighlightText, e.Bounds);
                }
                else e.DrawDefault = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scrolls so that a selected leaf's parent, or else the selected node itself, is at the
        /// top of the view.
        /// </summary>
        private void EditEmployeesListForm_Shown(object sender, System.EventArgs e)
        {
            if (treeViewEmployees.SelectedNode != null)
            {
                if (treeViewEmployees.SelectedNode.Tag is EmployeeDataType)
                {
                    treeViewEmployees.TopNode = treeViewEmployees.SelectedNode.Parent;
                }
                else
                {
                    treeViewEmployees.TopNode = treeViewEmployees.SelectedNode;
                }
            }
        }

        /// <summary>
        /// Passes the cancel request to this form's BeforeDateChanged subscribers; with none,
        /// e.Cancel stays as it was.
        /// </summary>
        private void monthSelector_BeforeDateChanged(object sender, CancelEventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs(false);

            if (BeforeDateChanged != null)
            {
                BeforeDateChanged(this, args);
                e.Cancel = args.Cancel;
            }
        }
        #endregion

        /// <summary>
        /// Wired to MouseEnter: the flag on the global click form is turned off while the pointer
        /// is over the tree, and the Leave handler, wired to MouseLeave, turns it back on.
        /// </summary>
        private void treeViewEmployees_Enter(object sender, System.EventArgs e) 
        {
            if (Lohn24.globalClick.form != null)
            {
                Lohn24.globalClick.form.acceptsGlobalMouseHandler = false;
            }
        }

        private void treeViewEmployees_Leave(object sender, System.EventArgs e) 
        {
            if (Lohn24.globalClick.form != null)
            {
                Lohn24.globalClick.form.acceptsGlobalMouseHandler = true;
            }
        }

        /// <summary>
        /// Works only for a right click in free-only mode: it selects the node under the pointer,
        /// since a TreeView does not select on a right click by itself, then calls
        /// ShowSolvoNia(true) on the global form. A click on empty space does nothing.
        /// </summary>
        private void treeViewEmployees_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || !ShowOnlyFreeEmployees) return;
            
            TreeNode node = treeViewEmployees.GetNodeAt(e.X, e.Y);
            if (node == null)
            {
                return;
            }
            treeViewEmployees.SelectedNode = node;

            if (Lohn24.globalClick.form != null)
            {
                Lohn24.globalClick.form.ShowSolvoNia(true);
            }
        }

        /// <summary>
        /// Leaf node that keeps its data type in both Type and Tag; SendDataTypeChanged and
        /// SelectNode read only Tag.
        /// </summary>
        public class EmployeeSubNode : TreeNode
        {
            public EmployeeDataType Type;

            public EmployeeSubNode(string text, EmployeeDataType type)
            {
                Text = text;
                Type = type;
                Tag = type;
            }
        }
    }
}
