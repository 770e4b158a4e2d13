/*
 * Builds attendance reports as Crystal Reports documents, for one employee or for all employees
 * shown, over one month or a whole year. The abstract base puts two radio groups on its form;
 * ReportDocument turns the checked options into an employee list and a date range. CreateReport
 * then loads the subclass's ReportFile, sets the header formulas and fills the report with the
 * subclass's CreateData, so the four report subclasses differ only in file and data call. The
 * overview list class prints the attendance control straight away and returns no document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// An attendance report for the employee the user chose or for all employees shown, over the
    /// month of the given date or its whole year. The settings show in PrintDlg's detail area.
    /// </summary>
    public abstract class PrintDetailEmployeeReport : PrintDetailForm
    {
        private readonly Employee m_Employee;
        private readonly List<Employee> m_Employees;
        private readonly DateTime m_Date;
        private readonly RadioButton radioEmployee;
        private readonly RadioButton radioAll;
        private readonly RadioButton radioMonth;
        private readonly RadioButton radioYear;

        protected PrintDetailEmployeeReport(string text, Employee employee, DateTime date, List<Employee> employees)
        {
            Text = text;
            ShowDetail = true;
            m_Employee = employee;
            m_Date = date;
            // A null list becomes empty, so the count in the label and SelectedEmployees still
            // work; with no employee as well, DetailOK is then false.
            m_Employees = employees ?? new List<Employee>();

            // Without an employee this option is disabled and unchecked, and radioAll is checked
            // instead, so exactly one of the two starts checked.
            radioEmployee = new RadioButton { Text = employee == null ? "Kein Mitarbeiter ausgewählt" : "Nur " + employee.Name, Enabled = employee != null, Checked = employee != null };
            radioAll = new RadioButton { Text = "Alle angezeigten Mitarbeiter (" + m_Employees.Count + ")", Checked = employee == null };
            radioMonth = new RadioButton { Text = "Periode " + date.ToString("MM/yyyy"), Checked = true };
            radioYear = new RadioButton { Text = "Jahr " + date.Year };
            // Each group is its own container, so the employee and period options switch
            // independently; boxes at top 5 and 80, each 70 high, stack with a 5-pixel gap.
            Controls.Add(Group("Mitarbeiter", 5, radioEmployee, radioAll));
            Controls.Add(Group("Zeitraum", 80, radioMonth, radioYear));
        }

        private static GroupBox Group(string title, int top, RadioButton first, RadioButton second)
        {
            GroupBox box = new GroupBox { Text = title, Location = new Point(5, top), Size = new Size(330, 70) };
            first.Location = new Point(10, 18);
            second.Location = new Point(10, 42);
            first.AutoSize = second.AutoSize = true;
            box.Controls.Add(first);
            box.Controls.Add(second);
            return box;
        }

        /// <summary>At least one employee is chosen.</summary>
        public override bool DetailOK
        {
            // While radioEmployee is checked the list holds exactly one employee, so this is false
            // only when "all" is chosen and the shown list is empty.
            get { return SelectedEmployees().Count > 0; }
        }

        private List<Employee> SelectedEmployees()
        {
            // Each call returns a new list, so the report code gets its own list rather than
            // m_Employees itself.
            return radioEmployee.Checked ? new List<Employee> { m_Employee } : new List<Employee>(m_Employees);
        }

        /// <summary>
        /// For a date in month 2 of a leap year, the period range runs from day 1 to day 29,
        /// because DaysInMonth gives 29; the year range is always 1/1 to 12/31 of that year.
        /// </summary>
        internal override CrystalReportsDocument ReportDocument()
        {
            int year = m_Date.Year;
            return radioYear.Checked
                ? CreateReport(SelectedEmployees(), new DateTime(year, 1, 1), new DateTime(year, 12, 31))
                : CreateReport(SelectedEmployees(), new DateTime(year, m_Date.Month, 1), new DateTime(year, m_Date.Month, DateTime.DaysInMonth(year, m_Date.Month)));
        }

        /// <summary>The report for the given employee only (all shown when none was given).</summary>
        protected CrystalReportsDocument ReportForEmployee(bool wholeYear)
        {
            int year = m_Date.Year;
            // This follows whether an employee was given, not which radio button is checked, so it
            // works without the form's options being used.
            List<Employee> employees = m_Employee != null ? new List<Employee> { m_Employee } : new List<Employee>(m_Employees);
            return wholeYear
                ? CreateReport(employees, new DateTime(year, 1, 1), new DateTime(year, 12, 31))
                : CreateReport(employees, new DateTime(year, m_Date.Month, 1), new DateTime(year, m_Date.Month, DateTime.DaysInMonth(year, m_Date.Month)));
        }

        /// <summary>The report file under Lohn24.ReportsPath.</summary>
        protected abstract string ReportFile { get; }

        protected abstract DataSet CreateData(List<Employee> employees, DateTime from, DateTime to);

        private CrystalReportsDocument CreateReport(List<Employee> employees, DateTime from, DateTime to)
        {
            CrystalReportsDocument document = new CrystalReportsDocument();
            // The path is a plain concatenation, so ReportsPath has to carry its own trailing
            // separator.
            document.Load(Lohn24.ReportsPath + ReportFile);
            // Only the months are compared: a month range gives "Periode yyyy/MM", and a year
            // range (month 1 to 12) gives "Zeitraum 01/yyyy - 12/yyyy".
            document.SetTextFormula("DateFromTo", from.Month == to.Month
                ? "Periode " + from.Year.ToString("0000") + "/" + from.Month.ToString("00")
                : "Zeitraum " + from.ToString("MM/yyyy") + " - " + to.ToString("MM/yyyy"));
            document.SetDataSource(CreateData(employees, from, to));
            document.SetTextFormula("Firma", Lohn24.Instance.Mandant.DisplayName);
            return document;
        }
    }

    /// <summary>Hours per day with attendance times, vacation and illness in days.</summary>
    public class PrintDetailAttendanceTime : PrintDetailEmployeeReport
    {
        public PrintDetailAttendanceTime(string text, Employee employee, DateTime date, List<Employee> employees)
            : base(text, employee, date, employees)
        {
        }

        protected override string ReportFile => "Stundenprotokoll.rpt";

        protected override DataSet CreateData(List<Employee> employees, DateTime from, DateTime to)
        {
            return Lohn24.Instance.GetAttendanceTimeDataSet(employees, from, to, true, false, true);
        }
    }

    /// <summary>The hours record kept for the minimum wage: vacation and illness in hours.</summary>
    public class PrintDetailAttendanceTimeMinLohn : PrintDetailEmployeeReport
    {
        public PrintDetailAttendanceTimeMinLohn(string text, Employee employee, DateTime date, List<Employee> employees)
            : base(text, employee, date, employees)
        {
        }

        protected override string ReportFile => "StundenprotokollMindestlohn.rpt";

        protected override DataSet CreateData(List<Employee> employees, DateTime from, DateTime to)
        {
            // The only difference from PrintDetailAttendanceTime's call is the second flag, which
            // is true here.
            return Lohn24.Instance.GetAttendanceTimeDataSet(employees, from, to, true, true, true);
        }
    }

    /// <summary>The status of each day: attendance, holiday, vacation, illness.</summary>
    public class PrintDetailStatusZeit : PrintDetailEmployeeReport
    {
        public PrintDetailStatusZeit(string text, Employee employee, DateTime date, List<Employee> employees)
            : base(text, employee, date, employees)
        {
        }

        protected override string ReportFile => "StatusZeiteintrag.rpt";

        protected override DataSet CreateData(List<Employee> employees, DateTime from, DateTime to)
        {
            // This call is the same as PrintDetailAttendanceTime's, so the two reports differ only
            // in their report file.
            return Lohn24.Instance.GetAttendanceTimeDataSet(employees, from, to, true, false, true);
        }

        /// <summary>The report of the given employee without the dialog, for the period or the year.</summary>
        public CrystalReportsDocument InstantPrintReportDocument(bool wholeYear)
        {
            // The radio buttons are ignored; the choice comes from wholeYear and from whether an
            // employee was given.
            return ReportForEmployee(wholeYear);
        }
    }

    /// <summary>Planned against actual hours per day.</summary>
    public class PrintDetailAttendanceSollIst : PrintDetailEmployeeReport
    {
        public PrintDetailAttendanceSollIst(string text, Employee employee, DateTime date, List<Employee> employees)
            : base(text, employee, date, employees)
        {
        }

        protected override string ReportFile => "SollIstZeiteintraege.rpt";

        protected override DataSet CreateData(List<Employee> employees, DateTime from, DateTime to)
        {
            return Lohn24.Instance.CreateAttendanceTimeDataSetSollIst(employees, from, to);
        }
    }

    /// <summary>
    /// Who was present when: the attendance view as it is shown, printed straight to the printer
    /// (AttendanceControl.DoPrintOverviewList); there is no report to preview.
    /// </summary>
    public class PrintDetailAttendanceOverviewList : PrintDetailForm
    {
        private readonly global::Lanravan.Lohn24.Controls.AttendanceControl.AttendanceControl m_Control;

        public PrintDetailAttendanceOverviewList(string text, global::Lanravan.Lohn24.Controls.AttendanceControl.AttendanceControl control)
        {
            Text = text;
            m_Control = control;
        }

        public override bool DetailOK
        {
            // OK is allowed only while the attendance control shows at least one employee.
            get { return m_Control.CurrentEmployees.Count > 0; }
        }

        internal override CrystalReportsDocument ReportDocument()
        {
            // Printing happens here as a side effect; the null result makes
            // PrintDlg.ReportDocument return null as well, so the caller gets nothing to preview.
            m_Control.DoPrintOverviewList();
            return null;
        }
    }
}
