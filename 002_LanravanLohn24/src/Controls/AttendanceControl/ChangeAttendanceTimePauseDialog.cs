/*
 * Edits one stored attendance time in place. The constructor fills four text boxes from the
 * AttendanceTime, and saving parses them back onto the stored day, checks begin, end and pause
 * against each other, recomputes the paid and pause hours and writes the object back. The save
 * button gets DialogResult.None from CreateButton and only the handler sets OK, so invalid input
 * keeps the dialog open.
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
    /// Changes begin, end and pause of a stored attendance time (opened by a double click in the
    /// week or month view). It is saved through Lohn24.UpdateAttendanceTime, a changed pause is
    /// also written to the attendance log; the dialog closes with OK when saved.
    /// </summary>
    public class ChangeAttendanceTimePauseDialog : Dialog
    {
        /// <summary>
        /// The caller's object, changed directly by save; the caller holds the new values after OK.
        /// </summary>
        private readonly AttendanceTime m_Time;
        private readonly Employee m_Employee;

        private Label labelEmployee;
        private Label labelFrom;
        private TextBox textBoxFrom;
        private Label labelTo;
        private TextBox textBoxTo;
        private Label labelPauseFrom;
        private TextBox textBoxPauseFrom;
        private Label labelPauseTo;
        private TextBox textBoxPauseTo;
        private Button buttonSave;
        private Button buttonCancel;

        public ChangeAttendanceTimePauseDialog(AttendanceTime time, Employee employee)
        {
            InitializeComponent();
            m_Time = time;
            m_Employee = employee;
            labelEmployee.Text = "[" + employee.SalaryNumber + "] " + employee.Name + ", " + time.Day.ToString("ddd, dd.MM.yyyy");
            textBoxFrom.Text = AttendanceDialog.FormatTime(time.FromTime);
            textBoxTo.Text = AttendanceDialog.FormatTime(time.ToTime);
            // Without a pause both pause boxes stay empty, which save reads back as no pause.
            textBoxPauseFrom.Text = time.HasPause ? AttendanceDialog.FormatTime(time.FromTimePause) : "";
            textBoxPauseTo.Text = time.HasPause ? AttendanceDialog.FormatTime(time.ToTimePause) : "";
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Date drops any time part of the stored day; it is the day all four entered times are
            // parsed for.
            DateTime day = m_Time.Day.Date;
            DateTime? from, to, pauseFrom, pauseTo;
            // A box may parse to null, which is allowed for the pause but not here; equal begin
            // and end, such as 08:00 to 08:00, are rejected by to <= from.
            if (!AttendanceDialog.TryParseTime(textBoxFrom.Text, day, out from) || !AttendanceDialog.TryParseTime(textBoxTo.Text, day, out to)
                || from == null || to == null || to <= from)
            {
                MessageBoxEx.Show(this, "Bitte Beginn und Ende als Uhrzeit eingeben; das Ende muss nach dem Beginn liegen.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return;
            }
            // The pause needs both ends or neither, must lie within begin and end, and may have
            // zero length because only pauseTo < pauseFrom is rejected.
            if (!AttendanceDialog.TryParseTime(textBoxPauseFrom.Text, day, out pauseFrom) || !AttendanceDialog.TryParseTime(textBoxPauseTo.Text, day, out pauseTo)
                || (pauseFrom == null) != (pauseTo == null) || (pauseFrom != null && (pauseFrom < from || pauseTo > to || pauseTo < pauseFrom)))
            {
                MessageBoxEx.Show(this, "Die Pause muss mit Beginn und Ende innerhalb der Anwesenheit liegen.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return;
            }

            // Taken before the fields are overwritten; the nullable comparison also counts adding
            // or removing a pause as a change.
            bool pauseChanged = m_Time.FromTimePause != pauseFrom || m_Time.ToTimePause != pauseTo;
            decimal lunch = pauseFrom != null ? AttendanceDialog.GetHours(pauseFrom.Value, pauseTo.Value) : 0;
            m_Time.FromTime = from.Value;
            m_Time.ToTime = to.Value;
            m_Time.FromTimePause = pauseFrom;
            m_Time.ToTimePause = pauseTo;
            m_Time.LunchHour = lunch;
            // Paid hours are the span from begin to end minus the pause span, with the pause
            // counted as 0 when there is none.
            m_Time.Hour = AttendanceDialog.GetHours(from.Value, to.Value) - lunch;
            m_Time.LastChangedBy = Lohn24.Instance.CurrentUser.Login;
            Lohn24.Instance.UpdateAttendanceTime(m_Employee, m_Time);
            // Logged only after the update and only for a changed pause; a change of begin or end
            // alone writes no log entry.
            if (pauseChanged)
                Lohn24.Instance.LogAttendanceTime(m_Time, AttendanceTime.LogType.PauseChanged);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Save is the AcceptButton, so Enter runs the same checks as a click, and Escape cancels.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelEmployee = AttendanceDialog.CreateLabel("", 12, 12, 336);
            this.labelEmployee.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.labelFrom = AttendanceDialog.CreateLabel("&Beginn:", 12, 43, 90);
            this.textBoxFrom = new TextBox { Location = new Point(105, 40), Size = new Size(60, 21), TabIndex = 0 };
            this.labelTo = AttendanceDialog.CreateLabel("&Ende:", 185, 43, 90);
            this.textBoxTo = new TextBox { Location = new Point(278, 40), Size = new Size(60, 21), TabIndex = 1 };
            this.labelPauseFrom = AttendanceDialog.CreateLabel("&Pause von:", 12, 73, 90);
            this.textBoxPauseFrom = new TextBox { Location = new Point(105, 70), Size = new Size(60, 21), TabIndex = 2 };
            this.labelPauseTo = AttendanceDialog.CreateLabel("Pause b&is:", 185, 73, 90);
            this.textBoxPauseTo = new TextBox { Location = new Point(278, 70), Size = new Size(60, 21), TabIndex = 3 };
            this.buttonSave = AttendanceDialog.CreateButton("&Speichern", 132, 108, DialogResult.None);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 238, 108, DialogResult.Cancel);
            this.buttonCancel.TabIndex = 5;
            this.SuspendLayout();
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(352, 145);
            this.Controls.AddRange(new Control[] { this.labelEmployee, this.labelFrom, this.textBoxFrom, this.labelTo, this.textBoxTo,
                this.labelPauseFrom, this.textBoxPauseFrom, this.labelPauseTo, this.textBoxPauseTo, this.buttonSave, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "ChangeAttendanceTimePauseDialog";
            this.Text = "Anwesenheit und Pause ändern";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
