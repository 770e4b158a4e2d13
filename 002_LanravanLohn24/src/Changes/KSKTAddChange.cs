/*
 * Records that a cost-centre/cost-unit share was added for an employee, holding the share as a
 * KSKTPartition object. Its setter notifies only on a new value, and ChangedValuesText renders the
 * share through the partition's own ToString. ToString places that text with the status into the
 * resource description next to the employee's name. The right to edit the person decides access.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A share of the employee's costs on a cost centre (and cost unit) hinzugefügt.
    /// </summary>
    public class KSKTAddChange : Change
    {
        protected KSKTPartition m_KSKTPartition;

        public override ChangeType Type { get { return ChangeType.KSKTAddChange; } }

        public override Bitmap IconNonStatic { get { return KSKTAddChange.Icon; } }

        public static Bitmap Icon { get { return Resources.ArrowSwitchPlus; } }

        public KSKTPartition KSKTPartition
        {
            get { return m_KSKTPartition; }
            set
            {
                // The == test on the partition avoids a notification when the same value is
                // assigned again.
                if (m_KSKTPartition == value)
                {
                    return;
                }
                m_KSKTPartition = value;
                NotifyPropertyChanged("KSKTPartition");
            }
        }

        public KSKTAddChange()
        {
        }

        public KSKTAddChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        public override string ChangedValuesText
        {
            get
            {
                // With no partition set there is nothing to list, so only the status text remains
                // in ToString.
                if (KSKTPartition == null)
                {
                    return "";
                }
                return "Kostenstelle / Kostenträger hinzugefügt: " + KSKTPartition.ToString() + "\r\n";
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_KSKT_ADD_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_KSKT_ADD_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Without an employee ID, the change is denied.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
