using System;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Base of the changes of the client's other absences; AbsenceState is the state the payroll
    /// office keeps for that absence (the absence's LohnAbsenceState).
    /// </summary>
    public abstract class CustomAbsenceChange : MergeableChange
    {
        public string AbsenceState { get; set; }

        protected CustomAbsenceChange()
        {
        }

        protected CustomAbsenceChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }
    }
}
