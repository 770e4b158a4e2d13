/*
 * Keeps the rows of the changes grid. On each sort it strips earlier header rows, orders the
 * changes with OnComparison and, for five grouping properties, puts a GroupHeaderDummy row before
 * each new group value. When sorting by salary number or employee name with a Month filter, it
 * also places a PaymentHeaderDummy where a group's salary changes pass from the sent, non-editable
 * ones to the rest. GetFilterParts parses the Filter string into parallel name, operator and value
 * arrays; within this class that only re-runs the sort and feeds FilterContains, so no rows are
 * hidden here. Removing or replacing an item re-sorts the whole list, and GetItemProperties pins
 * the grid columns to Change's properties.
 */
using Lanravan.Lohn24.Changes;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.ChangesControl
{
    public class DataGridViewDisabledButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisabledButtonColumn()
        {
            // Each new cell of this column is cloned from this template, so every cell is a
            // DataGridViewDisabledButtonCell.
            this.CellTemplate = new DataGridViewDisabledButtonCell();
        }
    }

    public class ChangesBindingList : BindingList<Change>, IBindingListView, ITypedList
    {
        #region Fields
        /// <summary>
        /// Returned by SortDescriptions; nothing in this class adds to it, so it stays the empty
        /// collection created here.
        /// </summary>
        readonly ListSortDescriptionCollection m_Sorts =
            new ListSortDescriptionCollection();
        /// <summary>
        /// Shadow list fed only by the private InsertItem overloads, trimmed by RemoveItem and
        /// emptied by ClearItems(true); header rows never reach it because ApplySortCore inserts
        /// them into Items directly.
        /// </summary>
        readonly List<Change> m_UnfilteredListValue =
                new List<Change>();
        /// <summary>
        /// Parallel arrays filled by GetFilterParts: slot i holds the property name, compare values
        /// and operator of the i-th "&amp;&amp;" part of Filter.
        /// </summary>
        private string[] m_FilterPropertyNameValues = null;
        private LinkedList<object>[] m_FilterCompareValues;
        private string[] m_FilterPropertyOperator;
        private string m_Filter;
        /// <summary>
        /// Current sort state; ApplySortCore overwrites both, and RemoveSortCore resets them to
        /// Ascending and null.
        /// </summary>
        private ListSortDirection m_SortDirection = ListSortDirection.Ascending;
        private PropertyDescriptor m_SortProperty = null;
        #endregion

        #region Properties
        public string[] FilterPropertyNames { get { return m_FilterPropertyNameValues; } }

        public string[] FilterPropertyOperator { get { return m_FilterPropertyOperator; } }

        public LinkedList<object>[] FilterCompareValues { get { return m_FilterCompareValues; } }
        #endregion

        #region Methods
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Runs on every sort, re-filter, removal and replacement, even with a null property;
            // in that case headers are removed and none are added.
            m_SortProperty = prop;
            m_SortDirection = direction;

            // Silences per-row notifications while rows are removed and inserted, since
            // Items.Insert and RemoveAt bypass the overrides; one Reset is raised at the end
            // instead.
            this.RaiseListChangedEvents = false;
            // Same underlying list as Items, cast so that List.Sort can be used on it.
            List<Change> items = (List<Change>)Items;
            // Headers from an earlier run must go first, or they would be sorted among the changes
            // and duplicated by the grouping pass; stepping i back keeps the index on the row that
            // slid into the removed slot.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i] is PaymentHeaderDummy || Items[i] is GroupHeaderDummy)
                {
                    Items.RemoveAt(i);
                    i--;
                }
            }

            // OnComparison orders by the sort property and then by tie rules for salary and
            // payment changes, which the payment header pass below relies on.
            items.Sort(OnComparison);
            if (m_SortProperty != null)
            {
                // Togglen des Main-Grid
                if (m_SortProperty.Name == "SalaryNumber" ||
                m_SortProperty.Name == "EmployeeName" ||
                m_SortProperty.Name == "Creator" ||
                m_SortProperty.Name == "Type" ||
                m_SortProperty.Name == "CreationDate")
                {
                    // Holds the previous change's sort value; it is null on the first row, where a
                    // header is always added through the i == 0 test.
                    object lastValue = null;
                    for (int i = 0; i < Items.Count; i++)
                    {
                        Change currentChange = Items[i];
                        object sortValue = m_SortProperty.GetValue(Items[i]);

                        int compareResult;
                        // Dates are grouped by day, so two changes created at different times on
                        // the same day fall under one header.
                        if (sortValue is DateTime && lastValue is DateTime)
                        {
                            // Nur Datum prüfen - ignore Time
                            compareResult = Comparer.Default.Compare(((DateTime)lastValue).Date, ((DateTime)sortValue).Date);
                        }
                        else
                        {
                            compareResult = Comparer.Default.Compare(lastValue, sortValue);
                            // Equal names of different employees still open a new group, matching
                            // the ID tie-break in OnComparison; headers always sit before the
                            // current change, so Items[i-1] is the previous change here.
                            if (i > 0 && compareResult == 0 && m_SortProperty.Name == "EmployeeName" &&
                                Items[i-1].Employee != null && Items[i].Employee != null)
                                compareResult = Comparer.Default.Compare(Items[i - 1].Employee.ID, Items[i].Employee.ID);
                        }
                        // The header goes in front of the current change, and i++ moves the index
                        // back onto that change so the payment check and the next iteration see
                        // the right rows.
                        if (compareResult != 0 || i == 0)
                        {
                            // Header hinzufügen
                            GroupHeaderDummy gHead = new GroupHeaderDummy();

                            if (m_SortProperty.Name == "SalaryNumber" ||
                                m_SortProperty.Name == "EmployeeName")
                            {
                                gHead.EmployeeID = currentChange.EmployeeID;

                                // Changes without an employee get a fixed resource text instead of
                                // the number and name.
                                if (currentChange.Employee == null)
                                {
                                    gHead.Message = Properties.Resources.IDS_NO_EMPLOYEE_CHANGE_HEADER;
                                    this.Items.Insert(i++, gHead);
                                }
                                else
                                {
                                    string salaryHeader = currentChange.Employee.SalaryNumber ?? "";
                                    // A one-digit number such as "7" first becomes "07", then
                                    // PadLeft gives "0007"; "123" becomes "0123", and none "0000".
                                    if (!string.IsNullOrEmpty(salaryHeader) && salaryHeader.Length == 1)
                                        salaryHeader = "0" + currentChange.Employee.SalaryNumber;

                                    gHead.Message = salaryHeader.PadLeft(4, '0') + " " + currentChange.Employee.Name;
                                    // The salary sum is shown only to users with the salary right
                                    // for this employee and only when it is above zero.
                                    if (Lohn24.Instance.CurrentUser.HasRightEditSallary(currentChange.Employee.ID) &&
                                        currentChange.Employee.TotalSalary > 0)
                                    {
                                        // Custom numeric format with literal label text around the
                                        // amount: a total of 1500 appears as 1500 with two
                                        // decimals inside the label.
                                        gHead.SecondMessage = currentChange.Employee.TotalSalary.ToString("Summe Bezüge: 0.00 €");
                                    }

                                    this.Items.Insert(i++, gHead);
                                }
                            }
                            else if (m_SortProperty.Name == "Creator")
                            {
                                gHead.Message = currentChange.Creator;
                                this.Items.Insert(i++, gHead);
                            }
                            else if (m_SortProperty.Name == "Type")
                            {
                                if (currentChange.Employee == null)
                                    gHead.Message = Properties.Resources.IDS_NO_EMPLOYEE_CHANGE_HEADER;
                                else
                                    gHead.Message = Lohn24.ResManager.GetString("ChangeType" + Enum.GetName(typeof(ChangeType), currentChange.Type));
                                this.Items.Insert(i++, gHead);
                            }
                            else
                            {
                                // Day, full month name and four-digit year, separated by dots, in
                                // the current culture.
                                gHead.Message = currentChange.CreationDate.ToString("dd.MMMM.yyyy");
                                this.Items.Insert(i++, gHead);
                            }
                        }
                        
                        // Zahlungsjournal hinzufügen
                        if (i > 0)
                        {
                            // Nur beim SalaryNumber bzw EmployeeName sortieren
                            if (m_SortProperty.Name == "SalaryNumber" ||
                                m_SortProperty.Name == "EmployeeName")
                            {
                                // The payment header goes before the first salary change that is
                                // not sent-and-non-editable, when the row before it is no salary
                                // change or is a sent one; e.g. a group header followed by such a
                                // change puts the payment header right after the group header.
                                if (FilterContains("Month"))
                                {
                                    if (!(Items[i - 1] is SalaryChange) ||
                                        SortPaymentChangeNormal((SalaryChange)Items[i - 1]))
                                    {
                                        if (currentChange is SalaryChange && !SortPaymentChangeNormal((SalaryChange)currentChange))
                                        {
                                            // Without an employee no payment header is added,
                                            // since it carries the employee's ID.
                                            if (currentChange.Employee != null)
                                            {
                                                PaymentHeaderDummy pHead = new PaymentHeaderDummy();
                                                pHead.EmployeeID = currentChange.Employee.ID;
                                                this.Items.Insert(i++, pHead);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Compared with the next change's value; header rows never set it.
                        lastValue = sortValue;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
            // One Reset tells bound grids to reload every row.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Die Methode OnComparison soll das Sortierverhalten für alle Einträge der 
        /// Änderungsliste verwalten.
        /// </summary>
        private int OnComparison(Change lhs, Change rhs)
        {
            // Without a sort property every pair counts as equal.
            if (m_SortProperty != null)
            {
                // A null change or null value sorts before any value, so in ascending order a
                // change without a creator comes first when sorting by Creator.
                object lhsValue = lhs == null ? null : m_SortProperty.GetValue(lhs);
                object rhsValue = rhs == null ? null : m_SortProperty.GetValue(rhs);
                int result;
                if (lhsValue == null && rhsValue == null)
                {
                    result = 0;
                }
                else if (lhsValue == null)
                {
                    result = -1;
                }
                else if (rhsValue == null)
                {
                    result = 1;
                }
                else
                {
                    result = Comparer.Default.Compare(lhsValue, rhsValue);
                    // Equal employee names fall back to the employee ID so two people with one
                    // name stay apart.
                    if (result == 0 && m_SortProperty.Name == "EmployeeName" &&
                        lhs.Employee != null && rhs.Employee != null)
                        result = Comparer.Default.Compare(lhs.Employee.ID, rhs.Employee.ID);
                }

                // Only the value comparison is reversed; the tie rules below keep their order in
                // both directions.
                if (m_SortDirection == ListSortDirection.Descending)
                {
                    result = -result;
                }

                // Ties: a salary change that SortPaymentChangeNormal accepts sorts by ID with the
                // others, and any other salary change goes after a non-salary change.
                if (result == 0 && lhs != null && rhs != null)
                {
                    if (lhs is SalaryChange && !(rhs is SalaryChange))
                    {
                        if (SortPaymentChangeNormal((SalaryChange)lhs))
                        {
                            return Comparer.Default.Compare(lhs.ID, rhs.ID);
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else if (!(lhs is SalaryChange) && rhs is SalaryChange)
                    {
                        if (SortPaymentChangeNormal((SalaryChange)rhs))
                        {
                            return Comparer.Default.Compare(lhs.ID, rhs.ID);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else if (lhs is SalaryChange && rhs is SalaryChange)
                    {
                        // Two AttendanceTimeChange rows keep ID order.
                        if (lhs is AttendanceTimeChange && rhs is AttendanceTimeChange)
                        {
                            return Comparer.Default.Compare(lhs.ID, rhs.ID);
                        }

                        SalaryChange sLHS = (SalaryChange)lhs;
                        SalaryChange sRHS = (SalaryChange)rhs;

                        // Between two salary changes, the accepted ones come first, and two
                        // accepted ones compare equal.
                        if (SortPaymentChangeNormal(sLHS))
                        {
                            if (SortPaymentChangeNormal(sRHS))
                            {
                                return 0;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else if (SortPaymentChangeNormal(sRHS))
                        {
                            if (SortPaymentChangeNormal(sLHS))
                            {
                                return 0;
                            }
                            else
                            {
                                return 1;
                            }
                        }
                        else if (sLHS.PaymentID == -1 && sRHS.PaymentID == -1)
                        {
                            if (sLHS.WageType.HasValue)
                            {
                                if (!sRHS.WageType.HasValue)
                                {
                                    return -1;
                                }
                            }
                            if (!sLHS.WageType.HasValue)
                            {
                                if (sRHS.WageType.HasValue)
                                {
                                    return 1;
                                }
                            }
                            return 0;
                        }
                        else if (sLHS.PaymentID == -1)
                        {
                            return 1;
                        }
                        else if (sRHS.PaymentID == -1)
                        {
                            return -1;
                        }
                        else if (sLHS.PaymentID < sRHS.PaymentID)
                        {
                            return -1;
                        }
                        else if (sLHS.PaymentID > sRHS.PaymentID)
                        {
                            return 1;
                        }
                        return 0;
                    }
                    else
                    {
                        result = Comparer.Default.Compare(lhs.ID, rhs.ID);
                    }
                }

                return result;
            }
            else
            {
                return 0;
            }
        }

        private static bool SortPaymentChangeNormal(SalaryChange change)
        {
            // True only with a send date, a PaymentID other than -1 and IsEditable false; such
            // changes sort with the ordinary rows, while other salary changes are pushed behind
            // them under a payment header.
            if (!change.SendDate.HasValue || change.PaymentID == -1)
            {
                return false;
            }
            return !change.IsEditable();
        }

        private bool FilterContains(string name)
        {
            // Case-insensitive exact match against the parsed names; false when no filter is set,
            // and a stored MonthRange does not match Month.
            if (this.FilterPropertyNames == null)
                return false;

            foreach (string filterPropertyName in this.FilterPropertyNames)
            {
                if (filterPropertyName.ToUpper() == name.ToUpper())
                    return true;
            }

            return false;
        }

        private void ApplyFilter()
        {
            // Re-sorts only when filter names exist, so an empty or null Filter leaves the current
            // rows and headers untouched until the next sort.
            if (this.FilterPropertyNames == null || m_FilterPropertyNameValues == null ||
                this.FilterPropertyNames.Length == 0 || 
                m_FilterPropertyNameValues.Length == 0)
            {
                return;
            }
            ApplySortCore(m_SortProperty, m_SortDirection);
        }

        /// <summary>
        /// Aufheben der Sortierung und wiederherstellen der ursprünglichen Ordnung
        /// </summary>
        protected override void RemoveSortCore()
        {
            // Only the sort state is reset; rows and headers stay in place until ApplySortCore
            // runs again, which then removes the headers and adds none.
            m_SortDirection = ListSortDirection.Ascending;
            m_SortProperty = null;
        }

        private void ClearItems(bool unfilteredToo)
        {
            // The overriding ClearItems always passes true, so the shadow list is cleared with the
            // rows.
            if (unfilteredToo)
                this.m_UnfilteredListValue.Clear();
            base.ClearItems();
        }

        protected override void ClearItems()
        {
            ClearItems(true);
        }

        protected override void InsertItem(int index, Change item)
        {
            // Changes added through the binding list go only into Items, not into the shadow list,
            // and are not sorted.
            base.InsertItem(index, item);
        }

        private void InsertItem(int index, Change item, bool insertInUnfilteredListToo)
        {
            InsertItem(index, item, insertInUnfilteredListToo, true);
        }

        private void InsertItem(int index, Change item, bool insertInUnfilteredListToo, bool applySortCore)
        {
            // The shadow list gets the item appended at its end, whatever index is used for Items.
            if (insertInUnfilteredListToo)
                this.m_UnfilteredListValue.Add(item);

            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The shadow list loses its first equal entry, then the whole list is re-sorted, so
            // row indexes shift as headers are rebuilt.
            m_UnfilteredListValue.Remove(Items[index]);

            base.RemoveItem(index);
            ApplySortCore(m_SortProperty, m_SortDirection);
        }

        protected override void SetItem(int index, Change item)
        {
            base.SetItem(index, item);
            // A replaced change may belong to another group, so order and headers are rebuilt.
            ApplySortCore(m_SortProperty, m_SortDirection);
        }

        protected override bool SupportsSortingCore
        {
            get
            {
                return true;
            }
        }

        protected override bool SupportsSearchingCore
        {
            get
            {
                return true;
            }
        }

        protected override bool IsSortedCore
        {
            get
            {
                // Neighbours must be strictly increasing in the sort direction: two rows with the
                // same Creator make it false, while a null first value counts as in order; with no
                // sort property or fewer than two rows the list counts as sorted.
                for (int i = 0; i < Items.Count - 1; i++)
                {
                    Change o1 = Items[i];
                    Change o2 = Items[i + 1];
                    PropertyDescriptor prop = SortPropertyCore;
                    if (prop != null)
                    {
                        object value1 = o1 == null ? null : prop.GetValue(o1);
                        object value2 = o2 == null ? null : prop.GetValue(o2);

                        int result;
                        if (value1 == null)
                        {
                            result = -1;
                        }
                        else if (value2 == null)
                        {
                            result = 1;
                        }
                        else
                        {
                            result = Comparer.Default.Compare(value1, value2);
                        }
                        if (SortDirectionCore == ListSortDirection.Descending)
                        {
                            result = -result;
                        }
                        if (result >= 0)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                return this.m_SortDirection;
            }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                return this.m_SortProperty;
            }
        }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            // No description leaves the order as is, one is applied through ApplySortCore, and
            // more throw, as SupportsAdvancedSorting is false.
            if (sorts.Count == 0)
            {
                return;
            }
            else if (sorts.Count == 1)
            {
                ApplySortCore(sorts[0].PropertyDescriptor, sorts[0].SortDirection);
            }
            else
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string Filter
        {
            get
            {
                return this.m_Filter;
            }
            set
            {
                // GetFilterParts turns the string into names and values, which decide the groups.
                this.m_Filter = value;
                // Only the names are cleared; the operator and value arrays keep their last parse
                // until the next non-empty filter.
                this.m_FilterPropertyNameValues = null;
                if (!string.IsNullOrEmpty(value))
                    GetFilterParts();
                ApplyFilter();
            }
        }

        public void RemoveFilter()
        {
            // Goes through the Filter setter, which clears the names and therefore skips the
            // re-sort.
            this.Filter = null;
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get
            {
                return this.m_Sorts;
            }
        }

        public bool SupportsAdvancedSorting
        {
            get
            {
                return false;
            }
        }

        public bool SupportsFiltering
        {
            get
            {
                return true;
            }
        }

        public void Sort()
        {
            // Reapplies the stored property and direction, e.g. after rows were added through
            // InsertItem, which does not sort.
            ApplySortCore(m_SortProperty, m_SortDirection);
        }

        public void Sort(PropertyDescriptor prop, ListSortDirection direction)
        {
            m_SortProperty = prop;
            m_SortDirection = direction;
            ApplySortCore(prop, direction);
        }

        private void GetFilterParts()
        {
            // Parts are joined by "&&", each "name=value" or "name=v1,v2"; e.g. [Month]='3,4'
            // gives name Month, operator op_Equality and the strings 3 and 4 converted by the
            // Month property's TypeConverter.
            string[] parts = Filter.Split(new string[] { "&&" }, 
                StringSplitOptions.RemoveEmptyEntries);
            m_FilterPropertyNameValues = new string[parts.Length];
            this.m_FilterCompareValues = new LinkedList<object>[parts.Length];
            m_FilterPropertyOperator = new string[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                // With RemoveEmptyEntries, "Name=" gives one piece and more than one '=' gives
                // more than two; both leave the compare values null.
                string[] compareParts = part.Split(new char[] { '=' },
                    StringSplitOptions.RemoveEmptyEntries);

                // Every part gets op_Equality; no other operator is parsed.
                m_FilterPropertyOperator[index] = "op_Equality";
                m_FilterPropertyNameValues[index] = compareParts[0].Replace("[", "").Replace("]", "").Trim();
                string propertyName = m_FilterPropertyNameValues[index];
                // Da MonthRange als StateItem keine Change.Month-Property hat
                if (m_FilterPropertyNameValues[index].ToUpper().
                    Equals("MonthRange".ToUpper()))
                    propertyName = "Month";
                // Only Change's properties are accepted, with MonthRange looked up as Month while
                // the stored name stays MonthRange; an unknown name throws ArgumentException.
                PropertyDescriptor p = TypeDescriptor.GetProperties(typeof(Change))[propertyName];

                if (p != null)
                {
                    try
                    {
                        TypeConverter c = TypeDescriptor.GetConverter(p.PropertyType);
                        if (c != null && compareParts.Length == 2)
                        {
                            // Quotes are removed and commas split the list, so a single value
                            // cannot contain a comma.
                            string[] singleFilterValues = compareParts[1].Replace("'", "").Trim().
                                Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                            if (m_FilterCompareValues[index] == null)
                                m_FilterCompareValues[index] = new LinkedList<object>();
                            else
                                m_FilterCompareValues[index].Clear();
                            foreach (string singleFilterValue in singleFilterValues)
                            {
                                m_FilterCompareValues[index].AddLast(c.ConvertFromString(singleFilterValue));
                            }
                        }
                        else
                        {
                            m_FilterCompareValues[index] = null;
                        }
                    }
                    catch (NotSupportedException)
                    {
                        // A converter that cannot read strings is reported as an ArgumentException
                        // naming the property type.
                        throw new ArgumentException("Specified filter value " + compareParts[1] + " can not be converted from string...Implement a type converter for " + p.PropertyType);
                    }
                }
                else
                {
                    throw new ArgumentException("Specified property '" + this.FilterPropertyNames + "' is not found on type " + typeof(Change).Name + ".");
                }
                index++;
            }
        }

        /// <summary>
        /// The rows' columns are those of Change: Mono takes a list's item type from its first
        /// row (a header or one kind of change), whose accessors fail on the other kinds.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(Change));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            // The list name reported to the grid is the Change type's name.
            return typeof(Change).Name;
        }
        #endregion
    }
}
