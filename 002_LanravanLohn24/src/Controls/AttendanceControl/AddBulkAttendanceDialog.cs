/*
 * Builds a one-line description of the bulk entry from the two flags and the date, fills a
 * display-only list with the employees, and shows the three half-day choices only for vacation.
 * The dialog itself writes nothing: after OK the caller reads VacationType and makes the entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// Confirms a bulk entry for several employees: attendance from their working hours on a day
    /// (or every working day of the month), or vacation on a day, then as whole day, morning or
    /// afternoon (VacationType 1, 2 or 3). The caller writes the entries when it closes with OK.
    /// </summary>
    public class AddBulkAttendanceDialog : Dialog
    {
        private Label labelText;
        private ListBox listBoxEmployees;
        private RadioButton radioButtonWholeDay;
        private RadioButton radioButtonMorning;
        private RadioButton radioButtonAfternoon;
        private Button buttonOK;
        private Button buttonCancel;

        public AddBulkAttendanceDialog(bool vacation, List<Employee> employees, DateTime date, bool month)
        {
            InitializeComponent();
            string what = vacation ? "Urlaub" : "Anwesenheit nach den Arbeitszeiten";
            // The month case names only month and year, the day case the full weekday and date, so
            // a bulk entry for one day reads like "am Montag, 03.03.2025".
            string when = month ? "an allen Arbeitstagen im " + date.ToString("MMMM yyyy") : "am " + date.ToString("dddd, dd.MM.yyyy");
            labelText.Text = what + " " + when + " für " + employees.Count + " Arbeitnehmer eintragen:";
            foreach (Employee employee in employees)
                listBoxEmployees.Items.Add("[" + employee.SalaryNumber + "] " + employee.Name);
            // For attendance all three choices are hidden, but whole day stays checked, so
            // VacationType still returns 1.
            radioButtonWholeDay.Visible = radioButtonMorning.Visible = radioButtonAfternoon.Visible = vacation;
            Text = vacation ? "Sammeleintrag Urlaub" : "Sammeleintrag Anwesenheit";
        }

        /// <summary>
        /// 1 whole day, 2 morning, 3 afternoon.
        /// </summary>
        public int VacationType
        {
            // Morning is tested before afternoon, and anything else counts as whole day, so the
            // result is 1 even if no button were checked.
            get { return radioButtonMorning.Checked ? 2 : radioButtonAfternoon.Checked ? 3 : 1; }
        }

        private void InitializeComponent()
        {
            this.labelText = AttendanceDialog.CreateLabel("", 12, 12, 356);
            this.labelText.Size = new Size(356, 36);
            this.listBoxEmployees = new ListBox();
            this.listBoxEmployees.Location = new Point(12, 52);
            this.listBoxEmployees.Size = new Size(356, 160);
            this.listBoxEmployees.SelectionMode = SelectionMode.None;
            this.radioButtonWholeDay = new RadioButton();
            this.radioButtonWholeDay.Text = "&Ganztags";
            this.radioButtonWholeDay.Checked = true;
            this.radioButtonWholeDay.Location = new Point(12, 220);
            this.radioButtonWholeDay.Size = new Size(100, 20);
            this.radioButtonMorning = new RadioButton();
            this.radioButtonMorning.Text = "&Vormittags";
            this.radioButtonMorning.Location = new Point(130, 220);
            this.radioButtonMorning.Size = new Size(100, 20);
            this.radioButtonAfternoon = new RadioButton();
            this.radioButtonAfternoon.Text = "&Nachmittags";
            this.radioButtonAfternoon.Location = new Point(248, 220);
            this.radioButtonAfternoon.Size = new Size(110, 20);
            this.buttonOK = AttendanceDialog.CreateButton("&Eintragen", 162, 252, DialogResult.OK);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 268, 252, DialogResult.Cancel);
            this.SuspendLayout();
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 289);
            this.Controls.AddRange(new Control[] { this.labelText, this.listBoxEmployees, this.radioButtonWholeDay, this.radioButtonMorning,
                this.radioButtonAfternoon, this.buttonOK, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "AddBulkAttendanceDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
