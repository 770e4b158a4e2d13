namespace Lanravan.Lohn24
{
    /// <summary>
    /// A template wage line of the payroll data (Lohnjournal_Vorlage) for an employee; Cumulate
    /// says whether lines of this wage type are added up.
    /// </summary>
    public class SalaryTemplate
    {
        public int ID;
        public int EmployeeID;
        public int WageType;
        public string Description;
        public string Unit;
        public decimal Count;
        public decimal AmountPerUnit;
        public decimal AdditionPercentage;
        public bool Cumulate;
    }
}
