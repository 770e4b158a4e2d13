/*
 * Builds a modal summary of one employee's vacation for the program's current year. The
 * constructor keeps the employee's vacation and planned-vacation absences that start in that year.
 * It adds one list row per absence and sums the planned days. The figures label combines that sum
 * with totals read from the employee. The employee is kept in a field so that the Details button
 * can open a second dialog on the same person.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// The vacation overview of an employee: entitlement of the year, days carried over, taken
    /// and left, the days of planned vacation, and the vacations of the year; Details opens the
    /// list of vacation and illness absences.
    /// </summary>
    public class VacationDialog : Dialog
    {
        private readonly Employee m_Employee;
        private Label labelEmployee;
        private Label labelFigures;
        private ListView listViewVacations;
        private Button buttonDetails;
        private Button buttonClose;

        public VacationDialog(Employee employee)
        {
            m_Employee = employee;
            InitializeComponent();
            int year = Lohn24.Instance.CurrentYear;
            labelEmployee.Text = "[" + employee.SalaryNumber + "] " + employee.Name + " - Urlaub " + year;

            decimal planned = 0;
            foreach (KeyValuePair<DateTime, Absence> entry in employee.AbsenceList)
            {
                Absence absence = entry.Value;
                // Absences are matched by start year only, so a vacation from 28.12. to 03.01. is
                // listed, and counted as planned, in the year it starts and not in the next.
                if (absence.StartDay.Year != year || (absence.Type != AbsenceType.Vacation && absence.Type != AbsenceType.VacationPlanned))
                    continue;
                // An explicit Value on the absence takes precedence over the calculated count;
                // only when Value is null does the employee calculate the days from the absence.
                decimal days = absence.Value ?? employee.GetCalculatedVacationDays(absence);
                if (absence.Type == AbsenceType.VacationPlanned)
                    planned += days;
                ListViewItem item = new ListViewItem(absence.StartDay.ToString("dd.MM.yyyy"));
                item.SubItems.Add(absence.EndDay.ToString("dd.MM.yyyy"));
                item.SubItems.Add(days.ToString("0.##"));
                item.SubItems.Add(absence.Type == AbsenceType.VacationPlanned ? "geplant" : "");
                listViewVacations.Items.Add(item);
            }

            // The format "0.##" drops trailing zeros and rounds to two places: 30 shows as "30",
            // 2.5 as "2.5" and 1.125 as "1.13"; the tabs line up the values in the label.
            labelFigures.Text =
                "Jahresanspruch:\t" + employee.VacationDaysPerYearTotal.ToString("0.##") + "\n" +
                "Resturlaub Vorjahr:\t" + employee.VacationDaysPreviousYear.ToString("0.##") + "\n" +
                "Anspruch gesamt:\t" + employee.VacationDaysAllowed.ToString("0.##") + "\n" +
                "Genommen:\t\t" + employee.VacationDaysTakenTotal.ToString("0.##") + "\n" +
                "Resturlaub:\t\t" + employee.VacationDaysLeft.ToString("0.##") + "\n" +
                "Davon geplant:\t\t" + planned.ToString("0.##");
        }

        private void buttonDetails_Click(object sender, EventArgs e)
        {
            using (VacationDetailsDialog dialog = new VacationDetailsDialog(m_Employee))
            {
                dialog.ShowDialog(this);
            }
        }

        private void InitializeComponent()
        {
            this.labelEmployee = AttendanceDialog.CreateLabel("", 12, 12, 416);
            this.labelEmployee.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.labelFigures = AttendanceDialog.CreateLabel("", 12, 36, 416);
            this.labelFigures.Size = new Size(416, 100);
            this.listViewVacations = new ListView();
            this.listViewVacations.View = View.Details;
            this.listViewVacations.FullRowSelect = true;
            this.listViewVacations.Location = new Point(12, 140);
            this.listViewVacations.Size = new Size(416, 160);
            this.listViewVacations.Columns.Add("Von", 110);
            this.listViewVacations.Columns.Add("Bis", 110);
            this.listViewVacations.Columns.Add("Tage", 80);
            this.listViewVacations.Columns.Add("", 90);
            this.buttonDetails = AttendanceDialog.CreateButton("&Details", 222, 310, DialogResult.None);
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            this.buttonClose = AttendanceDialog.CreateButton("&Schließen", 328, 310, DialogResult.Cancel);
            this.SuspendLayout();
            this.CancelButton = this.buttonClose;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(440, 347);
            this.Controls.AddRange(new Control[] { this.labelEmployee, this.labelFigures, this.listViewVacations, this.buttonDetails, this.buttonClose });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "VacationDialog";
            this.Text = "Urlaubsübersicht";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
