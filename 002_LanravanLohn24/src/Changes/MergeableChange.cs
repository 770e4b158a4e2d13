using System;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A change that adds or removes an absence over a range of days. StartDayPart and EndDayPart
    /// are the parts of the first and last day (0 and 1 for whole days, 0.5 for a half). An add and
    /// a remove of the same kind are each other's Counterpart, so that they can cancel out.
    /// </summary>
    public abstract class MergeableChange : Change
    {
        public DateTime StartDay { get; set; }
        public decimal StartDayPart { get; set; }
        public DateTime EndDay { get; set; }
        public decimal EndDayPart { get; set; }

        /// <summary>
        /// The counted days (vacation days without the days off).
        /// </summary>
        public decimal Days { get; set; }

        /// <summary>
        /// Absences entered together share a group; all but the first of a group are marked as
        /// additions to it.
        /// </summary>
        public int GroupID { get; set; }
        public bool IsGroupAdd { get; set; }

        public abstract Type Counterpart { get; }

        protected MergeableChange()
        {
        }

        protected MergeableChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        /// <summary>
        /// The calendar days of the range with its day parts: "1" for one whole day, "0.5" for a
        /// half day, "3.5" from a whole first day to a half third day after it.
        /// </summary>
        public string GetTotalDays()
        {
            decimal total = (EndDay.Date - StartDay.Date).Days + EndDayPart - StartDayPart;
            return total.ToString("0.##");
        }

        /// <summary>
        /// The change that adds or removes the employee's absence: illness and vacation have their
        /// own changes, any other absence one only when the payroll office knows its state
        /// (LohnAbsenceState); otherwise (planned vacation, the client's own absences) null. The
        /// change belongs to the month the absence starts in; an add takes the absence's documents
        /// along, and the memo when it is meant for the payroll office.
        /// </summary>
        public static MergeableChange CreateMergableChange(Absence absence, int employeeId, AddOrRemove addOrRemove)
        {
            bool add = addOrRemove == AddOrRemove.Add;
            MergeableChange change;
            switch (absence.Type)
            {
                case AbsenceType.Illness:
                    if (add)
                    {
                        IllnessAddChange illness = new IllnessAddChange();
                        illness.WasWorkingAtFirstDay = absence.FirstDayAtWorkIllness;
                        illness.VisitDoctorDay = absence.VisitDoctorDay;
                        change = illness;
                    }
                    else
                    {
                        change = new IllnessRemoveChange();
                    }
                    break;
                case AbsenceType.Vacation:
                    change = add ? (MergeableChange)new VacationAddChange() : new VacationRemoveChange();
                    break;
                default:
                    if (string.IsNullOrWhiteSpace(absence.LohnAbsenceState))
                    {
                        return null;
                    }
                    CustomAbsenceChange custom = add ? (CustomAbsenceChange)new CustomAbsenceAddChange() : new CustomAbsenceRemoveChange();
                    custom.AbsenceState = absence.LohnAbsenceState;
                    change = custom;
                    break;
            }

            change.ChangeYearAndMonth(absence.StartDay.Year, absence.StartDay.Month);
            change.EmployeeID = employeeId;
            change.StartDay = absence.StartDay;
            change.StartDayPart = absence.StartDayPart;
            change.EndDay = absence.EndDay;
            change.EndDayPart = absence.EndDayPart;
            change.Days = absence.Value ?? 0;
            if (absence.MemoForAccountant)
            {
                change.Message = absence.Memo;
            }
            if (add)
            {
                change.AddAbsenceDocuments(absence, employeeId);
            }
            return change;
        }
    }
}
