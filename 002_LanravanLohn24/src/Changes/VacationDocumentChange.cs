/*
 * Records that the documents of an absence changed, and renders the absence span and the document
 * count as a line of text for a resource description naming the employee. The span uses the same
 * first-day and last-day parts as the vacation-days change. The vacation right for the employee
 * decides who may handle the change.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The documents zum Urlaub from StartDay to EndDay changed; the change carries the absence's
    /// documents as they are now.
    /// </summary>
    public class VacationDocumentChange : Change
    {
        public DateTime StartDay { get; set; }
        /// <summary>
        /// A value above 0 means the first day starts at noon.
        /// </summary>
        public decimal StartDayPart { get; set; }
        public DateTime EndDay { get; set; }
        /// <summary>
        /// A value below 1 means the last day ends at noon.
        /// </summary>
        public decimal EndDayPart { get; set; }

        public override ChangeType Type { get { return ChangeType.VacationDocumentChange; } }

        public override Bitmap IconNonStatic { get { return VacationDocumentChange.Icon; } }

        public static Bitmap Icon { get { return Resources.DocumentCalendar; } }

        public VacationDocumentChange()
        {
        }

        public VacationDocumentChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        public override string ChangedValuesText
        {
            get
            {
                // Example: a first day from noon to a whole last day three days later prints the
                // first date with (1/2) and the second date without it.
                string range = StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "");
                if (StartDay.Date != EndDay.Date)
                {
                    range += " bis " + EndDay.ToString("dd.MM.yyyy") + (EndDayPart < 1 ? " (1/2)" : "");
                }
                // The count comes from the inherited DocumentsCount, not from a field of this
                // class.
                return "Dokumente zum Urlaub " + range + ": " + DocumentsCount.ToString() + "\r\n";
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_VACATION_DOCUMENT_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_VACATION_DOCUMENT_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            if (Util.Assert(EmployeeID.HasValue) || !EmployeeID.HasValue)
                return false;

            return Lohn24.Instance.CurrentUser.HasRightVacation(EmployeeID.Value);
        }
    }
}
