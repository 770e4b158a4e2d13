/*
 * Edits an employee's basic times per weekday in a grid of seven rows of four text boxes: begin,
 * pause from, pause to, end. The constructor fills the rows from the database's basic attendance,
 * looked up by weekday name. Saving checks every row before anything is written, then hands the
 * non-empty rows to Lohn24 keyed the same way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// The basic times of an employee's shift plan, one line per weekday: begin, pause and end.
    /// They are read from and saved to the database's basic attendance (one row per weekday,
    /// keyed by the weekday's name); an empty line has no basic time.
    /// </summary>
    public class BasicAttendanceDialog : Dialog
    {
        /// <summary>
        /// Sets the row order (Monday first). DayOfWeek.ToString of these values gives the
        /// dictionary keys, which do not depend on the culture.
        /// </summary>
        private static readonly DayOfWeek[] m_Days = { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };

        private readonly Employee m_Employee;
        /// <summary>
        /// Indexed [row, column], with columns 0 begin, 1 pause from, 2 pause to, 3 end, matching
        /// FromTime, FromTimePause, ToTimePause and ToTime.
        /// </summary>
        private readonly TextBox[,] m_TextBoxes = new TextBox[7, 4];
        private Label labelEmployee;
        private Button buttonSave;
        private Button buttonCancel;

        public BasicAttendanceDialog(Employee employee)
        {
            m_Employee = employee;
            InitializeComponent();
            labelEmployee.Text = "[" + employee.SalaryNumber + "] " + employee.Name;
            Dictionary<string, AttendanceTime> times = Lohn24.Instance.DB.GetBasicAttendanceForEmployee(employee);
            for (int i = 0; i < m_Days.Length; i++)
            {
                AttendanceTime time;
                // Weekdays without a stored row stay empty.
                if (!times.TryGetValue(m_Days[i].ToString(), out time))
                    continue;
                m_TextBoxes[i, 0].Text = AttendanceDialog.FormatTime(time.FromTime);
                m_TextBoxes[i, 1].Text = AttendanceDialog.FormatTime(time.FromTimePause);
                m_TextBoxes[i, 2].Text = AttendanceDialog.FormatTime(time.ToTimePause);
                m_TextBoxes[i, 3].Text = AttendanceDialog.FormatTime(time.ToTime);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            Dictionary<string, AttendanceTime> times = new Dictionary<string, AttendanceTime>();
            for (int i = 0; i < m_Days.Length; i++)
            {
                DateTime?[] values = new DateTime?[4];
                bool valid = true;
                for (int j = 0; j < 4; j++)
                    valid &= AttendanceDialog.TryParseTime(m_TextBoxes[i, j].Text, DateTime.MinValue, out values[j]);
                // A fully empty row means no basic time for that day and is left out.
                if (valid && values[0] == null && values[3] == null && values[1] == null && values[2] == null)
                    continue;
                // The same rules as in AttendanceDialog apply: begin and end are required with the
                // end after the begin, and the pause is both or none and lies inside.
                if (!valid || values[0] == null || values[3] == null || values[3] <= values[0] || (values[1] == null) != (values[2] == null)
                    || (values[1] != null && (values[1] < values[0] || values[2] > values[3] || values[2] < values[1])))
                {
                    MessageBoxEx.Show(this, "Die Zeiten am " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(m_Days[i]) + " sind nicht stimmig.", "Eingabe prüfen", MessageBoxIcon.Warning);
                    return;
                }
                AttendanceTime time = new AttendanceTime();
                time.Employee_ID = m_Employee.ID;
                time.FromTime = values[0].Value;
                time.FromTimePause = values[1];
                time.ToTimePause = values[2];
                time.ToTime = values[3];
                times.Add(m_Days[i].ToString(), time);
            }
            // Reached only when every row passed, because a bad row returns before anything is
            // saved.
            Lohn24.Instance.removeAttendanceTimes(m_Employee);
            Lohn24.Instance.AddBasicAttendanceTime(m_Employee, times);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Tab order runs row by row (indexes 0 to 27), then Save and Cancel. Save has
        /// DialogResult.None so it never closes the form before the checks in buttonSave_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelEmployee = AttendanceDialog.CreateLabel("", 12, 12, 376);
            this.labelEmployee.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.Controls.Add(this.labelEmployee);
            string[] heads = { "Beginn", "Pause von", "Pause bis", "Ende" };
            for (int j = 0; j < 4; j++)
                this.Controls.Add(AttendanceDialog.CreateLabel(heads[j], 110 + j * 70, 36, 68));
            for (int i = 0; i < m_Days.Length; i++)
            {
                this.Controls.Add(AttendanceDialog.CreateLabel(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(m_Days[i]) + ":", 12, 60 + i * 27, 95));
                for (int j = 0; j < 4; j++)
                {
                    m_TextBoxes[i, j] = new TextBox { Location = new Point(110 + j * 70, 57 + i * 27), Size = new Size(60, 21), TabIndex = i * 4 + j };
                    this.Controls.Add(m_TextBoxes[i, j]);
                }
            }
            this.buttonSave = AttendanceDialog.CreateButton("&Speichern", 182, 258, DialogResult.None);
            this.buttonSave.TabIndex = 28;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 288, 258, DialogResult.Cancel);
            this.buttonCancel.TabIndex = 29;
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 295);
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "BasicAttendanceDialog";
            this.Text = "Basiszeiten";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
