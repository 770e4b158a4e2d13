/*
 * Edits the attendance list's hour and weekday range and the tooltip flag. The constructor loads
 * these from Lohn24.UserOptions. OK checks the range, records whether anything differs, writes the
 * values back and saves the user options before closing with DialogResult.OK. Cancel closes
 * without touching the options.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Lanravan.Lohn24.Controls.AttendanceControl;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// The user's settings of the attendance list: first and last hour of the day view, first and
    /// last weekday of the week view, and whether tooltips are shown. They are saved in the user
    /// options; ChangedAnwesenheitsliste tells whether the list has to be built again.
    /// </summary>
    public class OptionDialog : Dialog
    {
        /// <summary>
        /// Order of both weekday combo boxes, Monday first. A combo index maps to a DayOfWeek
        /// through this array, so the end-before-start check treats Sunday (index 6) as the last
        /// day of the week.
        /// </summary>
        private static readonly DayOfWeek[] m_Days = { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };

        private bool m_ChangedAnwesenheitsliste;
        private NumericUpDown numericStartHour;
        private NumericUpDown numericEndHour;
        private ComboBox comboBoxStartDay;
        private ComboBox comboBoxEndDay;
        private CheckBox checkBoxTooltips;
        private Button buttonOK;
        private Button buttonCancel;

        public OptionDialog()
        {
            InitializeComponent();
            UserOptions options = Lohn24.UserOptions;
            // Stored hours are clamped to the 0–23 range of the controls, because assigning a
            // NumericUpDown a value outside Minimum..Maximum throws. For example, a stored 25
            // shows as 23.
            numericStartHour.Value = Math.Max(0, Math.Min(23, options.AttendanceStartHour));
            numericEndHour.Value = Math.Max(0, Math.Min(23, options.AttendanceEndHour));
            comboBoxStartDay.SelectedIndex = Array.IndexOf(m_Days, options.AttendanceStartDay);
            comboBoxEndDay.SelectedIndex = Array.IndexOf(m_Days, options.AttendanceEndDay);
            checkBoxTooltips.Checked = options.ShowTooltips;
        }

        /// <summary>
        /// True after OK when a setting of the attendance list changed.
        /// </summary>
        public bool ChangedAnwesenheitsliste
        {
            get { return m_ChangedAnwesenheitsliste; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Neither range may run backwards, but an equal start and end, such as 8 to 8 or
            // Monday to Monday, is accepted. On a warning the dialog stays open, because the OK
            // button is created with DialogResult.None.
            if (numericEndHour.Value < numericStartHour.Value || comboBoxEndDay.SelectedIndex < comboBoxStartDay.SelectedIndex)
            {
                MessageBoxEx.Show(this, "Das Ende darf nicht vor dem Anfang liegen.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return;
            }
            UserOptions options = Lohn24.UserOptions;
            int startHour = (int)numericStartHour.Value, endHour = (int)numericEndHour.Value;
            DayOfWeek startDay = m_Days[comboBoxStartDay.SelectedIndex], endDay = m_Days[comboBoxEndDay.SelectedIndex];
            // Computed before the options are overwritten, since it compares the stored values
            // with the new ones.
            m_ChangedAnwesenheitsliste = options.AttendanceStartHour != startHour || options.AttendanceEndHour != endHour
                || options.AttendanceStartDay != startDay || options.AttendanceEndDay != endDay || options.ShowTooltips != checkBoxTooltips.Checked;
            options.AttendanceStartHour = startHour;
            options.AttendanceEndHour = endHour;
            options.AttendanceStartDay = startDay;
            options.AttendanceEndDay = endDay;
            options.ShowTooltips = checkBoxTooltips.Checked;
            Lohn24.Instance.SaveUserOptions();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.numericStartHour = new NumericUpDown { Minimum = 0, Maximum = 23, Location = new Point(180, 20), Size = new Size(60, 21), TabIndex = 0 };
            this.numericEndHour = new NumericUpDown { Minimum = 0, Maximum = 23, Location = new Point(260, 20), Size = new Size(60, 21), TabIndex = 1 };
            this.comboBoxStartDay = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 50), Size = new Size(100, 21), TabIndex = 2 };
            this.comboBoxEndDay = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(290, 50), Size = new Size(100, 21), TabIndex = 3 };
            foreach (DayOfWeek day in m_Days)
            {
                this.comboBoxStartDay.Items.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day));
                this.comboBoxEndDay.Items.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day));
            }
            this.checkBoxTooltips = new CheckBox { Text = "&Tooltips anzeigen", Location = new Point(12, 82), Size = new Size(300, 20), TabIndex = 4 };
            this.buttonOK = AttendanceDialog.CreateButton("&OK", 182, 118, DialogResult.None);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 288, 118, DialogResult.Cancel);
            this.buttonCancel.TabIndex = 6;
            this.SuspendLayout();
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 155);
            this.Controls.AddRange(new Control[] {
                AttendanceDialog.CreateLabel("Tagesansicht von / bis Uhr:", 12, 22, 165), this.numericStartHour, this.numericEndHour,
                AttendanceDialog.CreateLabel("Wochenansicht von / bis:", 12, 52, 165), this.comboBoxStartDay, this.comboBoxEndDay,
                this.checkBoxTooltips, this.buttonOK, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "OptionDialog";
            this.Text = "Einstellungen Anwesenheitsliste";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
