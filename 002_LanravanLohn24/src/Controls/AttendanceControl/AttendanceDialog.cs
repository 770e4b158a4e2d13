/*
 * Enters one attendance time of an employee for one day, either a new one or a change to a stored
 * one. Each constructor fills the text boxes through FillFields. Every edit of the four time boxes
 * recalculates the hours label through UpdateHours. Saving goes through ReadFields' checks, then
 * builds a new AttendanceTime or updates the stored one, hands it to Lohn24, and keeps it as
 * AttTime only when that call did not throw. The static helpers for parsing, formatting, hours,
 * buttons and labels are also used by the other attendance dialogs.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Enters a new attendance time of an employee for one day, or changes an existing one:
    /// begin, end, pause, activity and a note. Saving goes through Lohn24 (AddAttendanceTime for a
    /// new time, UpdateAttendanceTime for a stored one); AttTime is the saved time, null when the
    /// dialog was cancelled.
    /// </summary>
    public class AttendanceDialog : Dialog
    {
        #region Fields

        private readonly Employee m_Employee;
        /// <summary>
        /// Only the date part is kept; every time parsed from the text boxes is placed on this day,
        /// so a time span cannot cross midnight.
        /// </summary>
        private readonly DateTime m_Day;
        /// <summary>
        /// Only the second constructor sets this; it is passed to AddAttendanceTime and has no
        /// effect on an update.
        /// </summary>
        private readonly bool m_Planned;
        // The stored time being changed, null for a new one.
        private readonly AttendanceTime m_Time;
        /// <summary>
        /// Stays null until AddAttendanceTime or UpdateAttendanceTime returned without an
        /// exception.
        /// </summary>
        private AttendanceTime m_SavedTime;

        private Label labelEmployee;
        private Label labelDate;
        private Label labelFrom;
        private TextBox textBoxFrom;
        private Label labelTo;
        private TextBox textBoxTo;
        private Label labelPauseFrom;
        private TextBox textBoxPauseFrom;
        private Label labelPauseTo;
        private TextBox textBoxPauseTo;
        private Label labelActivity;
        private ComboBox comboBoxActivity;
        private Label labelMessage;
        private TextBox textBoxMessage;
        private Label labelHours;
        private Button buttonSave;
        private Button buttonCancel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A new attendance of the employee on day, proposed from from to to; the pause is taken
        /// from the employee's working hours of that weekday.
        /// </summary>
        public AttendanceDialog(DateTime day, DateTime from, DateTime to, Employee employee, string activity)
        {
            // Must run first, since FillFields writes into the controls it creates.
            InitializeComponent();
            m_Employee = employee;
            m_Day = day.Date;
            Text = "Anwesenheit eintragen";

            DateTime? pauseFrom = null, pauseTo = null;
            // Only entries of the day's weekday that have a pause count. If several match, the
            // last one wins. If none match, the pause boxes stay empty.
            foreach (WorkingHours workingHours in employee.WorkingHoursList)
            {
                if (workingHours.Weekday == m_Day.DayOfWeek && workingHours.HasPause)
                {
                    DateTime?[] pause = workingHours.GetCorrectedPause(from, to);
                    pauseFrom = pause[0];
                    pauseTo = pause[1];
                }
            }
            // A new time has no note yet, so the message box starts empty.
            FillFields(from, to, pauseFrom, pauseTo, activity, null);
        }

        /// <summary>
        /// The given time: a stored one (ID above 0) is changed, a new one (ID -1, e.g. made from
        /// the working hours) is added, as planned work when planned is set.
        /// </summary>
        public AttendanceDialog(AttendanceTime time, Employee employee, bool planned)
        {
            InitializeComponent();
            m_Employee = employee;
            m_Day = time.Day.Date;
            m_Planned = planned;
            // An ID above 0 marks a stored row. Otherwise m_Time stays null, and that null is what
            // makes buttonSave_Click add instead of update.
            if (time.ID > 0)
            {
                m_Time = time;
                Text = "Anwesenheit ändern";
            }
            else
            {
                Text = planned ? "Plan-Arbeitszeit eintragen" : "Arbeitszeit eintragen";
            }
            // ToTime.Value throws when ToTime is null, so the given time must have an end. The
            // pause is shown only when HasPause is set, and planned work always gets the planned
            // activity.
            FillFields(time.FromTime, time.ToTime.Value, time.HasPause ? time.FromTimePause : null, time.HasPause ? time.ToTimePause : null,
                planned ? Attendance.ActivityPlanned : time.Activity, time.Message);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The saved attendance time; null until Save succeeded.
        /// </summary>
        public AttendanceTime AttTime
        {
            get { return m_SavedTime; }
        }

        #endregion Properties

        #region Time helpers

        /// <summary>
        /// Reads a time of day as "H:mm", "H.mm", "HHmm" or "H" and puts it on day. An empty text
        /// gives null; false for a text that is no time.
        /// </summary>
        public static bool TryParseTime(string text, DateTime day, out DateTime? time)
        {
            time = null;
            // With an empty or blank text the method returns true and sets time to null, so
            // callers must check for null as well as the result.
            text = (text ?? "").Trim();
            if (text.Length == 0)
                return true;
            text = text.Replace('.', ':').Replace(',', ':');
            int hour, minute = 0;
            string[] parts = text.Split(':');
            // A text without separator and with at least three characters splits off the last two
            // as minutes: "0830" gives 08:30 and "830" gives 08:30. "8" or "12" stay whole hours.
            if (parts.Length == 1 && text.Length >= 3)
                parts = new[] { text.Substring(0, text.Length - 2), text.Substring(text.Length - 2) };
            // NumberStyles.None rejects signs and inner spaces, and an empty part such as the
            // minutes of "8:" fails too. "1:2:3" has three parts and fails.
            if (parts.Length > 2 || !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out hour)
                || (parts.Length == 2 && !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out minute)))
                return false;
            // 24:00 is the end of the day, kept on the same day as 23:59.
            if (hour == 24 && minute == 0)
            {
                hour = 23;
                minute = 59;
            }
            // "25" or "8:60" end here as no time.
            if (hour > 23 || minute > 59)
                return false;
            time = day.Date.AddHours(hour).AddMinutes(minute);
            return true;
        }

        public static string FormatTime(DateTime? time)
        {
            // Null gives an empty text, which TryParseTime reads back as null, so empty boxes
            // survive a round trip.
            return time.HasValue ? time.Value.ToString("HH:mm") : "";
        }

        /// <summary>
        /// Hours between two times, e.g. 08:00 to 12:30 gives 4.5.
        /// </summary>
        public static decimal GetHours(DateTime from, DateTime to)
        {
            // The result is rounded to two places, e.g. 08:00 to 12:20 gives 4.33. It is negative
            // when to lies before from.
            return Math.Round(Convert.ToDecimal((to - from).TotalHours), 2);
        }

        /// <summary>
        /// A button in the look of the program's dialogs.
        /// </summary>
        internal static Button CreateButton(string text, int x, int y, DialogResult result)
        {
            Button button = new Button();
            button.BackColor = Color.FromArgb(127, 146, 160);
            // A DialogResult other than None makes the button close a modal dialog with that
            // result when clicked.
            button.DialogResult = result;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.ForeColor = Color.White;
            button.Location = new Point(x, y);
            button.Size = new Size(100, 25);
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            return button;
        }

        /// <summary>
        /// A label at the given place.
        /// </summary>
        internal static Label CreateLabel(string text, int x, int y, int width)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(x, y);
            label.Size = new Size(width, 18);
            return label;
        }

        #endregion Time helpers

        #region Methods

        private void FillFields(DateTime from, DateTime to, DateTime? pauseFrom, DateTime? pauseTo, string activity, string message)
        {
            labelEmployee.Text = "[" + m_Employee.SalaryNumber + "] " + m_Employee.Name;
            labelDate.Text = m_Day.ToString("dddd, dd.MM.yyyy");
            textBoxFrom.Text = FormatTime(from);
            textBoxTo.Text = FormatTime(to);
            textBoxPauseFrom.Text = FormatTime(pauseFrom);
            textBoxPauseTo.Text = FormatTime(pauseTo);
            // With a DropDownList combo only listed items can be selected, so an unknown activity
            // is added before it is selected.
            if (!string.IsNullOrEmpty(activity) && !comboBoxActivity.Items.Contains(activity))
                comboBoxActivity.Items.Add(activity);
            // An empty activity falls back to ActivityArbeit.
            comboBoxActivity.SelectedItem = string.IsNullOrEmpty(activity) ? Attendance.ActivityArbeit : activity;
            textBoxMessage.Text = message ?? "";
            // The TextChanged calls made while the boxes were filled saw partly filled values, so
            // the hours are worked out once more with all four set.
            UpdateHours();
        }

        /// <summary>
        /// Reads and checks the entries; shows what is wrong and returns false.
        /// </summary>
        private bool ReadFields(out DateTime from, out DateTime to, out DateTime? pauseFrom, out DateTime? pauseTo)
        {
            // The out values need a value on every return path, including the failing ones.
            from = to = m_Day;
            pauseFrom = pauseTo = null;
            DateTime? f, t;
            // Begin and end are both required; an empty box parses to null and is refused here.
            if (!TryParseTime(textBoxFrom.Text, m_Day, out f) || !TryParseTime(textBoxTo.Text, m_Day, out t) || f == null || t == null)
            {
                MessageBoxEx.Show(this, "Bitte Beginn und Ende als Uhrzeit (z. B. 08:00) eingeben.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return false;
            }
            // The end must be strictly later than the begin on the same day; 22:00 to 06:00 is
            // refused.
            if (t <= f)
            {
                MessageBoxEx.Show(this, "Das Ende muss nach dem Beginn liegen.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return false;
            }
            // The pause is either both times or none, lies within begin and end, and may have zero
            // length (equal begin and end).
            if (!TryParseTime(textBoxPauseFrom.Text, m_Day, out pauseFrom) || !TryParseTime(textBoxPauseTo.Text, m_Day, out pauseTo)
                || (pauseFrom == null) != (pauseTo == null)
                || (pauseFrom != null && (pauseFrom < f || pauseTo > t || pauseTo < pauseFrom)))
            {
                MessageBoxEx.Show(this, "Die Pause muss mit Beginn und Ende innerhalb der Anwesenheit liegen.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return false;
            }
            from = f.Value;
            to = t.Value;
            return true;
        }

        /// <summary>
        /// Shows begin to end minus the pause, e.g. 08:00–16:30 with pause 12:00–12:30 gives 8.50.
        /// It shows "-" while begin or end is missing or not later. A pause counts only when both
        /// pause times parse and the end is later, with no check against the attendance span.
        /// </summary>
        private void UpdateHours()
        {
            DateTime? from, to, pauseFrom, pauseTo;
            if (TryParseTime(textBoxFrom.Text, m_Day, out from) && TryParseTime(textBoxTo.Text, m_Day, out to) && from != null && to != null && to > from)
            {
                decimal pause = 0;
                if (TryParseTime(textBoxPauseFrom.Text, m_Day, out pauseFrom) && TryParseTime(textBoxPauseTo.Text, m_Day, out pauseTo)
                    && pauseFrom != null && pauseTo != null && pauseTo > pauseFrom)
                    pause = GetHours(pauseFrom.Value, pauseTo.Value);
                labelHours.Text = "Stunden: " + (GetHours(from.Value, to.Value) - pause).ToString("0.00");
            }
            else
            {
                labelHours.Text = "Stunden: -";
            }
        }

        #endregion Methods

        #region Event handlers

        /// <summary>
        /// Shared by all four time boxes, so the hours follow every keystroke.
        /// </summary>
        private void textBoxTime_TextChanged(object sender, EventArgs e)
        {
            UpdateHours();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            DateTime from, to;
            DateTime? pauseFrom, pauseTo;
            if (!ReadFields(out from, out to, out pauseFrom, out pauseTo))
                return;

            // ReadFields already ensured that pauseTo is set whenever pauseFrom is.
            decimal lunch = pauseFrom != null ? GetHours(pauseFrom.Value, pauseTo.Value) : 0;
            string activity = comboBoxActivity.Text;
            AttendanceTime time = m_Time ?? new AttendanceTime();
            if (m_Time == null)
            {
                // A new time stores the span minus the pause as its hours, plus the creating user,
                // the current time and the machine name.
                time.SetValues(from, to, GetHours(from, to) - lunch, pauseFrom, pauseTo, lunch, m_Employee.ID, activity);
                time.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                time.CreatedAt = DateTime.Now;
                time.PCName = Environment.MachineName;
                time.QuickEntry = false;
            }
            else
            {
                // A stored time is changed in place on the object the caller passed, and the
                // change is marked with LastChangedBy.
                time.FromTime = from;
                time.ToTime = to;
                time.Hour = GetHours(from, to) - lunch;
                time.FromTimePause = pauseFrom;
                time.ToTimePause = pauseTo;
                time.LunchHour = lunch;
                time.Activity = activity;
                time.LastChangedBy = Lohn24.Instance.CurrentUser.Login;
            }
            time.Message = textBoxMessage.Text;

            try
            {
                // Only adding passes m_Planned.
                if (m_Time == null)
                    Lohn24.Instance.AddAttendanceTime(m_Employee, time, m_Planned);
                else
                    Lohn24.Instance.UpdateAttendanceTime(m_Employee, time);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown. The dialog stays open and AttTime
                // stays null.
                Util.LogException(ex);
                MessageBoxEx.Show(this, "Fehler beim Speichern der Anwesenheit: " + ex.Message, "Fehler", MessageBoxIcon.Error);
                return;
            }
            // DialogResult is set before Close so that ShowDialog returns OK.
            m_SavedTime = time;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion Event handlers

        #region Windows Form Designer generated code

        /// <summary>
        /// buttonSave has no DialogResult, so Enter (AcceptButton) and clicks close the form only
        /// through buttonSave_Click after the checks. buttonCancel closes with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelEmployee = new Label();
            this.labelDate = new Label();
            this.labelFrom = new Label();
            this.textBoxFrom = new TextBox();
            this.labelTo = new Label();
            this.textBoxTo = new TextBox();
            this.labelPauseFrom = new Label();
            this.textBoxPauseFrom = new TextBox();
            this.labelPauseTo = new Label();
            this.textBoxPauseTo = new TextBox();
            this.labelActivity = new Label();
            this.comboBoxActivity = new ComboBox();
            this.labelMessage = new Label();
            this.textBoxMessage = new TextBox();
            this.labelHours = new Label();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            //
            // labelEmployee, labelDate
            //
            this.labelEmployee.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.labelEmployee.Location = new Point(12, 12);
            this.labelEmployee.Size = new Size(336, 18);
            this.labelDate.Location = new Point(12, 32);
            this.labelDate.Size = new Size(336, 18);
            //
            // times
            //
            this.labelFrom.Text = "&Beginn:";
            this.labelFrom.Location = new Point(12, 63);
            this.labelFrom.Size = new Size(90, 18);
            this.textBoxFrom.Location = new Point(105, 60);
            this.textBoxFrom.Size = new Size(60, 21);
            this.textBoxFrom.TabIndex = 0;
            this.textBoxFrom.TextChanged += new System.EventHandler(this.textBoxTime_TextChanged);
            this.labelTo.Text = "&Ende:";
            this.labelTo.Location = new Point(185, 63);
            this.labelTo.Size = new Size(90, 18);
            this.textBoxTo.Location = new Point(278, 60);
            this.textBoxTo.Size = new Size(60, 21);
            this.textBoxTo.TabIndex = 1;
            this.textBoxTo.TextChanged += new System.EventHandler(this.textBoxTime_TextChanged);
            this.labelPauseFrom.Text = "&Pause von:";
            this.labelPauseFrom.Location = new Point(12, 93);
            this.labelPauseFrom.Size = new Size(90, 18);
            this.textBoxPauseFrom.Location = new Point(105, 90);
            this.textBoxPauseFrom.Size = new Size(60, 21);
            this.textBoxPauseFrom.TabIndex = 2;
            this.textBoxPauseFrom.TextChanged += new System.EventHandler(this.textBoxTime_TextChanged);
            this.labelPauseTo.Text = "Pause b&is:";
            this.labelPauseTo.Location = new Point(185, 93);
            this.labelPauseTo.Size = new Size(90, 18);
            this.textBoxPauseTo.Location = new Point(278, 90);
            this.textBoxPauseTo.Size = new Size(60, 21);
            this.textBoxPauseTo.TabIndex = 3;
            this.textBoxPauseTo.TextChanged += new System.EventHandler(this.textBoxTime_TextChanged);
            //
            // activity, message, hours
            //
            this.labelActivity.Text = "&Tätigkeit:";
            this.labelActivity.Location = new Point(12, 123);
            this.labelActivity.Size = new Size(90, 18);
            this.comboBoxActivity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxActivity.Items.AddRange(new object[] { Attendance.ActivityArbeit, Attendance.ActivityHomeOffice, Attendance.ActivityPlanned });
            this.comboBoxActivity.Location = new Point(105, 120);
            this.comboBoxActivity.Size = new Size(233, 21);
            this.comboBoxActivity.TabIndex = 4;
            this.labelMessage.Text = "Be&merkung:";
            this.labelMessage.Location = new Point(12, 153);
            this.labelMessage.Size = new Size(90, 18);
            this.textBoxMessage.Location = new Point(105, 150);
            this.textBoxMessage.Size = new Size(233, 21);
            this.textBoxMessage.TabIndex = 5;
            this.labelHours.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.labelHours.Location = new Point(105, 180);
            this.labelHours.Size = new Size(233, 18);
            //
            // buttons
            //
            this.buttonSave.BackColor = Color.FromArgb(127, 146, 160);
            this.buttonSave.FlatStyle = FlatStyle.Flat;
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.ForeColor = Color.White;
            this.buttonSave.Location = new Point(132, 210);
            this.buttonSave.Size = new Size(100, 25);
            this.buttonSave.TabIndex = 6;
            this.buttonSave.Text = "&Speichern";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.buttonCancel.BackColor = Color.FromArgb(127, 146, 160);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.ForeColor = Color.White;
            this.buttonCancel.Location = new Point(238, 210);
            this.buttonCancel.Size = new Size(100, 25);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            //
            // AttendanceDialog
            //
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(352, 247);
            this.Controls.AddRange(new Control[] { this.labelEmployee, this.labelDate, this.labelFrom, this.textBoxFrom, this.labelTo, this.textBoxTo,
                this.labelPauseFrom, this.textBoxPauseFrom, this.labelPauseTo, this.textBoxPauseTo, this.labelActivity, this.comboBoxActivity,
                this.labelMessage, this.textBoxMessage, this.labelHours, this.buttonSave, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "AttendanceDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
