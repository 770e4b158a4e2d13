/*
 * Edits a weekly grid of working hours, pauses and vacation days for ID -1. The constructor builds
 * a seven-row grid and then fills each weekday's row from the first stored block of that day.
 * Saving checks every ticked row, and only when all of them pass does it build fresh lists, add
 * back the untouched extra blocks and hand both lists to the save calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Sub-page "Arbeitszeiten": the client's working hours and vacation plan (stored under ID
    /// -1), which every employee without his own follows in the attendance.
    /// </summary>
    public class WorkingTimesForm : ContentForm
    {
        private const int ClientID = -1;
        /// <summary>
        /// Row order, Monday first: Array.IndexOf on this array turns a DayOfWeek into a row index,
        /// so Sunday (enum value 0) maps to row 6.
        /// </summary>
        private static readonly DayOfWeek[] s_Weekdays = { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };

        /// <summary>
        /// Further working-hour blocks of a day beyond the first, kept as they are.
        /// </summary>
        private readonly List<WorkingHours> m_FurtherBlocks = new List<WorkingHours>();
        private CheckBox[] checkBoxesDay;
        /// <summary>
        /// Second index is the column: 0 start, 1 end, 2 pause start, 3 pause end.
        /// </summary>
        private TextBox[,] textBoxesTime;
        private NumericUpDown[] numericsVacation;

        /// <summary>
        /// The grid must exist before loading, because LoadWorkingTimes writes into the control
        /// arrays.
        /// </summary>
        public WorkingTimesForm()
        {
            InitializeComponent();
            LoadWorkingTimes();
        }

        private void LoadWorkingTimes()
        {
            foreach (WorkingHours hours in Lohn24.Instance.GetWorkingHours(ClientID).Keys)
            {
                int day = Array.IndexOf(s_Weekdays, hours.Weekday);
                // The first block met for a day fills the row; any later block of the same day is
                // kept aside unedited.
                if (checkBoxesDay[day].Checked)
                {
                    m_FurtherBlocks.Add(hours);
                    continue;
                }
                checkBoxesDay[day].Checked = true;
                textBoxesTime[day, 0].Text = hours.GetStartTimeString();
                textBoxesTime[day, 1].Text = hours.GetEndTimeString();
                textBoxesTime[day, 2].Text = hours.HasPause ? hours.GetStartTimeString(true) : "";
                textBoxesTime[day, 3].Text = hours.HasPause ? hours.GetEndTimeString(true) : "";
            }
            foreach (VacationPlan plan in Lohn24.Instance.GetVacationPlan(ClientID).Keys)
                numericsVacation[Array.IndexOf(s_Weekdays, plan.Weekday)].Value = Math.Max(0, Math.Min(1, plan.VacationDays));
        }

        private static bool IsTime(string text, bool mayBeEmpty)
        {
            DateTime time;
            // Blank text counts as valid only for the optional pause fields.
            return (mayBeEmpty && text.Trim().Length == 0) || DateTime.TryParseExact(text.Trim(), "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            List<WorkingHours> workingHours = new List<WorkingHours>();
            List<VacationPlan> vacationPlan = new List<VacationPlan>();
            for (int day = 0; day < s_Weekdays.Length; day++)
            {
                if (!checkBoxesDay[day].Checked)
                    continue;
                string start = textBoxesTime[day, 0].Text.Trim(), end = textBoxesTime[day, 1].Text.Trim();
                string pauseStart = textBoxesTime[day, 2].Text.Trim(), pauseEnd = textBoxesTime[day, 3].Text.Trim();
                // The ordinal comparisons run only after all four texts parsed as HH:mm. Start
                // must precede end, pause fields are both filled or both blank, and a pause lies
                // within the day. For example, 08:00–16:00 with pause 12:00–12:30 passes, but
                // pause 07:30–08:00 fails.
                if (!IsTime(start, false) || !IsTime(end, false) || !IsTime(pauseStart, true) || !IsTime(pauseEnd, true)
                    || string.CompareOrdinal(start, end) >= 0 || (pauseStart.Length == 0) != (pauseEnd.Length == 0)
                    || (pauseStart.Length > 0 && (string.CompareOrdinal(pauseStart, pauseEnd) >= 0 || string.CompareOrdinal(pauseStart, start) < 0 || string.CompareOrdinal(pauseEnd, end) > 0)))
                {
                    // The first invalid row aborts the whole save, so nothing is written.
                    MessageBoxEx.Show(this, Resources.IDS_WORKING_HOUR_ENTERED_TIMES_INVALID + " (" + checkBoxesDay[day].Text + ")", Resources.IDS_ERROR, MessageBoxIcon.Warning);
                    textBoxesTime[day, 0].Focus();
                    return;
                }
                WorkingHours hours = new WorkingHours { ID = ClientID, Weekday = s_Weekdays[day] };
                hours.SetStartTimeString(start);
                hours.SetEndTimeString(end);
                hours.SetStartTimeString(pauseStart, true);
                hours.SetEndTimeString(pauseEnd, true);
                workingHours.Add(hours);
                // Unticked days get no vacation entry at all.
                vacationPlan.Add(new VacationPlan { ID = ClientID, Weekday = s_Weekdays[day], VacationDays = numericsVacation[day].Value });
            }
            foreach (WorkingHours hours in m_FurtherBlocks)
            {
                // Extra blocks survive only while their day stays ticked.
                if (checkBoxesDay[Array.IndexOf(s_Weekdays, hours.Weekday)].Checked)
                    workingHours.Add(hours);
            }
            Lohn24.Instance.SaveWorkingHours(workingHours, ClientID);
            Lohn24.Instance.SaveVacationPlan(vacationPlan, ClientID);
            MessageBoxEx.Show(this, Resources.IDS_SAVE_DATA_DONE, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
        }

        private void InitializeComponent()
        {
            string[] dayNames = { Resources.IDS_MONDAY, Resources.IDS_TUESDAY, Resources.IDS_WEDNESDAY, Resources.IDS_THURSDAY, Resources.IDS_FRIDAY, Resources.IDS_SATURDAY, Resources.IDS_SUNDAY };
            this.checkBoxesDay = new CheckBox[7];
            this.textBoxesTime = new TextBox[7, 4];
            this.numericsVacation = new NumericUpDown[7];

            TableLayoutPanel table = PageControls.Table(Resources.IDS_EDIT_GLOBAL_WORKING_HOURS, 120, 80, 80, 90, 90, 0);
            PageControls.AddRow(table, 27, PageControls.Label("Arbeitstag"), PageControls.Label("Beginn"), PageControls.Label("Ende"),
                PageControls.Label("Pause von"), PageControls.Label("Pause bis"), PageControls.Label("Urlaubstage"));
            for (int day = 0; day < 7; day++)
            {
                this.checkBoxesDay[day] = PageControls.CheckBox(dayNames[day]);
                for (int i = 0; i < 4; i++)
                {
                    this.textBoxesTime[day, i] = PageControls.TextBox();
                    this.textBoxesTime[day, i].Margin = new Padding(3, 3, 10, 3);
                }
                this.numericsVacation[day] = new NumericUpDown { Maximum = 1, DecimalPlaces = 2, Increment = 0.5m, Width = 60, Anchor = AnchorStyles.Left };
                PageControls.AddRow(table, 27, this.checkBoxesDay[day], this.textBoxesTime[day, 0], this.textBoxesTime[day, 1],
                    this.textBoxesTime[day, 2], this.textBoxesTime[day, 3], this.numericsVacation[day]);
            }
            PageControls.AddRow(table, 40, PageControls.Button(Resources.IDS_SAVE, this.buttonSave_Click));
            PageControls.AddRow(table, 0);
            this.SuspendLayout();
            this.Controls.Add(table);
            this.Name = "WorkingTimesForm";
            this.Text = Resources.IDS_MENU_EXTRAS_WORKING_TIMES;
            this.ResumeLayout(false);
        }
    }
}
