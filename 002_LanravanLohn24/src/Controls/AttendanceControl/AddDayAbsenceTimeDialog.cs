/*
 * Collects start, end and reason of a short absence on one fixed day and saves it only when the
 * input is valid. The day is reduced to its date in the constructor and then serves as the base
 * for parsing both time boxes, so the stored From and To always fall on that day. The save button
 * closes nothing by itself: its click handler checks the input, shows a warning and keeps the
 * dialog open on an error, and sets DialogResult to OK only after the add call has returned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Enters a short absence of an employee within one day (e.g. a visit to the doctor): from,
    /// to and what it is. It is saved through Lohn24.AddDayAbsenceInfo; the dialog closes with OK
    /// when it was saved.
    /// </summary>
    public class AddDayAbsenceTimeDialog : Dialog
    {
        private readonly Employee m_Employee;
        private readonly DateTime m_Day;

        private Label labelEmployee;
        private Label labelFrom;
        private TextBox textBoxFrom;
        private Label labelTo;
        private TextBox textBoxTo;
        private Label labelInfo;
        private TextBox textBoxInfo;
        private Button buttonSave;
        private Button buttonCancel;

        public AddDayAbsenceTimeDialog(DateTime day, DateTime from, DateTime to, Employee employee)
        {
            InitializeComponent();
            m_Employee = employee;
            // The time part is dropped so that the typed times are added to midnight of this day.
            m_Day = day.Date;
            labelEmployee.Text = "[" + employee.SalaryNumber + "] " + employee.Name + ", " + m_Day.ToString("ddd, dd.MM.yyyy");
            textBoxFrom.Text = AttendanceDialog.FormatTime(from);
            textBoxTo.Text = AttendanceDialog.FormatTime(to);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            DateTime? from, to;
            // Rejected are text that does not parse, a null result and an end not after the start;
            // 12:00 to 12:00 fails, as does 14:00 to 13:30.
            if (!AttendanceDialog.TryParseTime(textBoxFrom.Text, m_Day, out from) || !AttendanceDialog.TryParseTime(textBoxTo.Text, m_Day, out to)
                || from == null || to == null || to <= from)
            {
                MessageBoxEx.Show(this, "Bitte Beginn und Ende als Uhrzeit eingeben; das Ende muss nach dem Beginn liegen.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return;
            }
            // A reason of blanks only counts as empty; the stored text is trimmed the same way.
            if (textBoxInfo.Text.Trim().Length == 0)
            {
                MessageBoxEx.Show(this, "Bitte den Grund der Abwesenheit eingeben.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return;
            }

            DayAbsenceInfo info = new DayAbsenceInfo();
            info.ID = -1;
            info.EmployeeID = m_Employee.ID;
            info.DayAbs = m_Day;
            info.From = from.Value;
            info.To = to.Value;
            info.Info = textBoxInfo.Text.Trim();
            Lohn24.Instance.AddDayAbsenceInfo(m_Employee, info);
            // OK is set only after the add call, so if that call throws, the dialog stays open
            // without an OK result.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.labelEmployee = AttendanceDialog.CreateLabel("", 12, 12, 336);
            this.labelEmployee.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.labelFrom = AttendanceDialog.CreateLabel("&Von:", 12, 43, 90);
            this.textBoxFrom = new TextBox();
            this.textBoxFrom.Location = new Point(105, 40);
            this.textBoxFrom.Size = new Size(60, 21);
            this.textBoxFrom.TabIndex = 0;
            this.labelTo = AttendanceDialog.CreateLabel("&Bis:", 185, 43, 80);
            this.textBoxTo = new TextBox();
            this.textBoxTo.Location = new Point(278, 40);
            this.textBoxTo.Size = new Size(60, 21);
            this.textBoxTo.TabIndex = 1;
            this.labelInfo = AttendanceDialog.CreateLabel("&Grund:", 12, 73, 90);
            this.textBoxInfo = new TextBox();
            this.textBoxInfo.Location = new Point(105, 70);
            this.textBoxInfo.Size = new Size(233, 21);
            this.textBoxInfo.TabIndex = 2;
            this.buttonSave = AttendanceDialog.CreateButton("&Speichern", 132, 108, DialogResult.None);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 238, 108, DialogResult.Cancel);
            this.buttonCancel.TabIndex = 4;
            this.SuspendLayout();
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(352, 145);
            this.Controls.AddRange(new Control[] { this.labelEmployee, this.labelFrom, this.textBoxFrom, this.labelTo, this.textBoxTo,
                this.labelInfo, this.textBoxInfo, this.buttonSave, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "AddDayAbsenceTimeDialog";
            this.Text = "Kurzfristige Abwesenheit";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
