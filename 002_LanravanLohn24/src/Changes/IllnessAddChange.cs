/*
 * Carries the adding of sick days for an employee, filled in by
 * MergeableChange.CreateMergableChange from an illness absence; the day range and day parts come
 * from the base class. ChangedValuesText renders them in German through GetTotalDays. ToString
 * wraps that text with the status in the resource description, and access depends on the illness
 * right rather than the general edit right.
 */
using System;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Records sick days added to an employee's calendar, with whether the employee worked on the
    /// first day and the day of the visit to the doctor; its counterpart is IllnessRemoveChange.
    /// </summary>
    public class IllnessAddChange : MergeableChange
    {
        public bool WasWorkingAtFirstDay { get; set; }

        public DateTime? VisitDoctorDay { get; set; }

        public override ChangeType Type
        {
            get
            {
                return ChangeType.IllnessAddChange;
            }
        }

        /// <summary>
        /// Naming the removal type is what pairs this add with a later remove of the same sick
        /// days.
        /// </summary>
        public override System.Type Counterpart
        {
            get
            {
                return typeof(IllnessRemoveChange);
            }
        }

        public override System.Drawing.Bitmap IconNonStatic
        {
            get { return Icon; }
        }

        public static System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.BandaidPlus;
            }
        }

        /// <summary>
        /// Like their removals, added sick days are tied to the attendance records.
        /// </summary>
        public override bool CanBeDeletedManually
        {
            // Returning false blocks manual deletion; DeletedManuallyDescription supplies the
            // resource text for that refusal.
            get
            {
                return false;
            }
        }

        public override string DeletedManuallyDescription
        {
            get
            {
                return Properties.Resources.IDS_CANT_DELETE_ATTENDANCE_CHANGES;
            }
        }

        #region Constructors

        public IllnessAddChange()
        {

        }

        public IllnessAddChange(int id, int year, int month, int documentCount,
            string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount,
                creator, creatorLogin, creatorPersonID, creationDate)
        {

        }
        #endregion

        public override string ChangedValuesText
        {
            get
            {
                string result = "";

                // A single day shows its count only when it is not exactly "1". For example,
                // StartDayPart 0.5 and EndDayPart 1 give 0 + 1 - 0.5 = 0.5, shown as "0.5
                // Krankheitstag eingetragen" with "(1/2)", while a whole day gives "1" and no
                // prefix. The comparison uses the full DateTime values, including the time of day.
                if (StartDay == EndDay)
                {
                    if (GetTotalDays() != "1")
                        result += GetTotalDays() + " ";
                    result += "Krankheitstag eingetragen: " + StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "");
                    result += "\r\n";
                }
                else
                {
                    // A range always shows the count. A whole first day (part 0) to a half last
                    // day (part 0.5) two days later gives 2 + 0.5 - 0 = 2.5, with "(1/2)" after
                    // the end date because EndDayPart is below 1.
                    result += GetTotalDays() + " Krankheitstage eingetragen: " + StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "") + " bis " + EndDay.ToString("dd.MM.yyyy") + (EndDayPart < 1 ? " (1/2)" : "");
                    result += "\r\n";
                }

                if (WasWorkingAtFirstDay)
                    result += "Am ersten Krankheitstag gearbeitet\r\n";

                // The doctor's visit line appears only when a date was set.
                if (VisitDoctorDay.HasValue)
                    result += "Arztbesuch: " + VisitDoctorDay.Value.ToString("dd.MM.yyyy") + "\r\n";

                return result;
            }
        }

        public override string ToString()
        {
            var changedValuesText = ChangedValuesText;

            changedValuesText += GetChangeStatusString();

            if (Util.Assert(Employee != null) || this.Employee == null)
                return string.Format(Properties.Resources.IDS_ILLNESS_CHANGE_DESCRIPTION, "", changedValuesText);

            return string.Format(Properties.Resources.IDS_ILLNESS_CHANGE_DESCRIPTION, Employee.Name, changedValuesText);
        }

        public override bool CurrentUserHasRight()
        {
            // An illness change with no employee ID is refused outright.
            if (Util.Assert(EmployeeID.HasValue) || !EmployeeID.HasValue)
                return false;

            return Lohn24.Instance.CurrentUser.HasRightIllness(EmployeeID.Value);
        }
    }
}
