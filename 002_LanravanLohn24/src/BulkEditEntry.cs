using System;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// A wage entry typed in or imported for a month (bulk edit), before it is transferred into a
    /// wage line change (TransferChangeID). Employee is the employee found for EmployeeID, null
    /// when there is none.
    /// </summary>
    public class BulkEditEntry
    {
        public int ID = -1;
        public int Year;
        public int Month;
        public string Creator;
        public string CreatorLogin;
        public int? CreatorPersonID;
        public DateTime CreationDate;
        public string TransferUser;
        public string TransferLogin;
        public int? TransferPersonID;
        public DateTime? TransferDate;
        public int? TransferChangeID;
        public int EmployeeID;
        public Employee Employee;
        public DateTime Date;
        public int WageType;
        public string Description;
        public decimal Count;
        public string Unit;
        public decimal AmountPerUnit;
        public decimal AdditionPercentage;
        public Kostenstelle KS;
        public Kostentraeger KT;
        public string Message;
        public int DocumentCount;
        public bool FromImport;
    }
}
