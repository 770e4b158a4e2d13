using System;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A change the payroll office has done, as its payroll data reports it (D24_Changes);
    /// matched to the local change by ID and CreationDate.
    /// </summary>
    public class DoneChange
    {
        public int ID;
        public int Type;
        public DateTime CreationDate;
        public string LohnUser;
        public DateTime DoneDate;
    }
}
