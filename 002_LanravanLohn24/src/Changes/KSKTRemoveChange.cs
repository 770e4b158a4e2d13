/*
 * Records that a cost-centre/cost-unit share was removed from an employee. It mirrors
 * KSKTAddChange, with its own type, icon, label and description resource. The removed share is
 * kept as a KSKTPartition, and the setter notifies only when the value differs. ChangedValuesText
 * names the share through its ToString, and ToString embeds it with the status beside the
 * employee's name.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A share of the employee's costs on a cost centre (and cost unit) entfernt.
    /// </summary>
    public class KSKTRemoveChange : Change
    {
        protected KSKTPartition m_KSKTPartition;

        public override ChangeType Type { get { return ChangeType.KSKTRemoveChange; } }

        public override Bitmap IconNonStatic { get { return KSKTRemoveChange.Icon; } }

        public static Bitmap Icon { get { return Resources.ArrowSwitchMinus; } }

        public KSKTPartition KSKTPartition
        {
            get { return m_KSKTPartition; }
            set
            {
                // Reassigning the same partition is ignored.
                if (m_KSKTPartition == value)
                {
                    return;
                }
                m_KSKTPartition = value;
                NotifyPropertyChanged("KSKTPartition");
            }
        }

        public KSKTRemoveChange()
        {
        }

        public KSKTRemoveChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        public override string ChangedValuesText
        {
            get
            {
                // A null partition yields an empty text rather than calling ToString on null.
                if (KSKTPartition == null)
                {
                    return "";
                }
                return "Kostenstelle / Kostenträger entfernt: " + KSKTPartition.ToString() + "\r\n";
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // With no employee attached, the description is built with an empty name.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_KSKT_REMOVE_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_KSKT_REMOVE_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Access requires an employee ID and then the right to edit that person.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
