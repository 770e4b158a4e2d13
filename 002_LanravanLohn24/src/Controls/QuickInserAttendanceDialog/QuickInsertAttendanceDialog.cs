/*
 * Dialog for quickly recording one employee's attendance on one day through four buttons: day
 * start, day end, break start and break end. One constructor edits an existing AttendanceTime,
 * with only the day-start button enabled by the designer defaults. The other takes a time range,
 * the allowed buttons and an activity, and derives a pause from the weekday's working hours. Each
 * click handler moves the stored times onto the current day with MakeTimeToCurrentDay, then
 * creates or updates the AttendanceTime and stamps creator, time, machine and the quick-entry
 * flag. It then hands the entry to Lohn24.Instance (add for day start, update otherwise) and
 * closes with OK. A saving flag blocks repeated clicks until a failure clears it.
 */
using Lanravan.Lohn24.Controls.AttendanceControl;
using Lanravan.Lohn24.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.QuickInserAttendanceDialog
{
    using EventArgs = System.EventArgs;
    public class QuickInsertAttendanceDialog : Dialog
    {
        #region Fields

        /// <summary>
        /// Start and end of the attendance; only their time of day is kept, because every handler
        /// rewrites the date to _currentDay.
        /// </summary>
        private DateTime? VonWert;
        private DateTime? BisWert;

        /// <summary>
        /// Set only by the second constructor; the first leaves it null, and the handlers pass it
        /// on as the activity.
        /// </summary>
        private string activity;

        /// <summary>
        /// Pause bounds; when either is null the handlers store a LunchHour of 0.
        /// </summary>
        private DateTime? VonWertPause;
        private DateTime? BisWertPause;

        /// <summary>
        /// Date onto which all stored times are moved before saving.
        /// </summary>
        private DateTime _currentDay;
        private Employee _currentEmpl;

        /// <summary>
        /// Null after the second constructor, in which case a handler creates a fresh
        /// AttendanceTime; otherwise the given object is changed in place.
        /// </summary>
        private AttendanceTime _time;

        /// <summary>
        /// Last entry of the employee's WorkingHoursList whose Weekday matches the day; null when
        /// none matches.
        /// </summary>
        private WorkingHours _currentWorkingHour;

        public AttendanceTime AttTime
        {
            get { return _time; }
        }

        /// <summary>
        /// Passed only to AddAttendanceTime in the day-start handler.
        /// </summary>
        private bool plannedAttendance;
        private bool insertAttendanceEnd;
        public int buttonClicked = 0;
        /// <summary>
        /// Set at the start of a save and reset only when the save throws; on success the dialog
        /// closes with the flag still set.
        /// </summary>
        private bool _isSaving = false;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Edits an existing entry: copies its times and pause and keeps it as _time, so the
        /// day-start handler updates that object.
        /// </summary>
        public QuickInsertAttendanceDialog(AttendanceTime time, Employee empl, bool planned)
        {
            InitializeComponent();

            labelANDetails.Text = empl.Name;
            labelPersNr.Text = empl.SalaryNumber;
            // The labels show the current clock time, not the times of the entry being edited.
            var currentTime = DateTime.Now;

            labelDate.Text = currentTime.ToLongDateString();
            labelTime.Text = currentTime.ToShortTimeString();
            _time = time;
            _currentEmpl = empl;
            _currentDay = time.Day;
            plannedAttendance = planned;
            VonWert = time.FromTime;
            BisWert = time.ToTime;
            VonWertPause = time.FromTimePause;
            BisWertPause = time.ToTimePause;

            // The loop does not stop at a match, so with several entries for the same weekday the
            // last one wins.
            foreach (var item in empl.WorkingHoursList)
            {
                if (time.Day.DayOfWeek == item.Weekday)
                {
                    _currentWorkingHour = item;
                }
            }
        }
        /// <summary>
        /// Prepares a new entry from a time range. Only the buttons flagged in buttons are enabled,
        /// and a pause is proposed from the working hours.
        /// </summary>
        public QuickInsertAttendanceDialog(DateTime _date, DateTime _von, DateTime _bis, Employee empl, string activity, AttendanceControl.AttendanceControl.TimeTrackingButtons buttons)
        {
            InitializeComponent();

            labelANDetails.Text = empl.Name;
            labelPersNr.Text = empl.SalaryNumber;
            var currentTime = DateTime.Now;
            
            labelDate.Text = currentTime.ToLongDateString();
            labelTime.Text = currentTime.ToShortTimeString();

            buttonStartDay.Enabled = buttons.StartDay;
            buttonEndDay.Enabled = buttons.EndDay;
            buttonStartBreak.Enabled = buttons.StartBreak;
            buttonEndBreak.Enabled = buttons.EndBreak;

            this.activity = activity;
            _currentEmpl = empl;
            _currentDay = _date;

            foreach (var item in empl.WorkingHoursList)
            {
                if (_date.DayOfWeek == item.Weekday)
                {
                    _currentWorkingHour = item;
                }
            }

            // Handles a reversed range. For example, von 17:00 and bis 08:00 give VonWert 07:00
            // (one hour before bis) and BisWert 18:00 (one hour after von). Equal values stay
            // unchanged.
            VonWert = (_von > _bis) ? _bis.AddHours(-1) : _von;
            BisWert = (_bis < _von) ? _von.AddHours(1) : _bis;

            // A pause is proposed only for employees who are not free employees and who have
            // working hours for this weekday. A null first element from GetCorrectedPause leaves
            // both pause fields null.
            if (!empl.IsFreeEmployee && _currentWorkingHour != null)
            {
                var result = _currentWorkingHour.GetCorrectedPause(VonWert.Value, BisWert.Value);

                if (result[0] != null)
                {
                    VonWertPause = result[0].Value;
                    BisWertPause = result[1];
                }
            }

            // When no action is allowed, all four buttons are hidden, and the label reports the
            // day as ended at the current clock time.
            if (!buttons.StartDay && !buttons.EndDay && !buttons.StartBreak && !buttons.EndBreak)
            {
                buttonStartDay.Visible = false;
                buttonEndDay.Visible = false;
                buttonStartBreak.Visible = false;
                buttonEndBreak.Visible = false;
                string textLable = "Tag wurde um " + currentTime.ToShortTimeString() + " beendet. \nKein weiterer Eintrag möglich!";
                this.lblDayAlreadyClosed.Visible = true;
                this.lblDayAlreadyClosed.Text = textLable;
            }


        }
        /// <summary>
        /// Keeps hour, minute and second of the input but takes year, month and day from
        /// _currentDay, dropping milliseconds; for example, 08:15:30 on any date becomes 08:15:30
        /// on _currentDay. Null stays null, so callers use .Value only on values they need to be
        /// present.
        /// </summary>
        private DateTime? MakeTimeToCurrentDay(DateTime? _convertToTodayDate)
        {
            if (_convertToTodayDate == null)
            {
                return null;
            }
            else
            {
                DateTime time = new DateTime(_currentDay.Year, _currentDay.Month, _currentDay.Day,
                    _convertToTodayDate.Value.Hour, _convertToTodayDate.Value.Minute, _convertToTodayDate.Value.Second);

                return time;
            }
        }



        #endregion Constructor

        #region Events

        /// <summary>
        /// Day start. Hour is the plain span between start and end; the pause is not subtracted
        /// here. For example, 08:00–16:30 gives Hour 8.5, and a pause of 12:00–12:30 gives
        /// LunchHour 0.5.
        /// </summary>
        private void OnDayBeginClicked(object sender, EventArgs e)
        {
            if (_isSaving) return;
            _isSaving = true;

            try
            {
                DateTime day = new DateTime(_currentDay.Year, _currentDay.Month, _currentDay.Day);

                // Any absence recorded for the day drops the proposed pause.
                if (_currentEmpl.GetAbsences(day) != null)
                {
                    VonWertPause = null;
                    BisWertPause = null;
                }
                if (_time == null)
                {
                    _time = new AttendanceTime();
                    _time.SetValues(MakeTimeToCurrentDay(VonWert).Value, MakeTimeToCurrentDay(BisWert).Value, Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours)), VonWertPause, BisWertPause, (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0, _currentEmpl.ID, activity);
                }
                else
                {
                    _time.FromTime = MakeTimeToCurrentDay(VonWert).Value;
                    _time.ToTime = MakeTimeToCurrentDay(BisWert).Value;
                    _time.FromTimePause = MakeTimeToCurrentDay(VonWertPause);
                    _time.ToTimePause = MakeTimeToCurrentDay(BisWertPause);
                    _time.Hour = Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours));
                    _time.LunchHour = (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0;
                    _time.Activity = activity;
                }

                _time.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                _time.CreatedAt = DateTime.Now;
                _time.PCName = Environment.MachineName;
                _time.QuickEntry = true;
                // The only handler that adds a new entry; the other three call
                // UpdateAttendanceTime.
                Lohn24.Instance.AddAttendanceTime(_currentEmpl, _time, plannedAttendance);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Clearing the flag while the dialog stays open lets the user try again after the
                // message.
                _isSaving = false;
                Util.Log.WriteMessage(ex.Message);
                MessageBox.Show("Fehler beim Speichern der Anwesenheit: " + ex.Message);
            }
        }

        /// <summary>
        /// Day end. Reads the day's existing entries and takes the pause from the first one if it
        /// has one. Otherwise it asks whether to apply the proposed pause, and No clears it.
        /// </summary>
        private void OnDayEndClicked(object sender, EventArgs e)
        {
            if (_isSaving) return;
            _isSaving = true;

            try
            {
                DateTime day = new DateTime(_currentDay.Year, _currentDay.Month, _currentDay.Day);

                // The code expects at least one entry for the day. If First is missing, the access
                // throws and the catch below logs and shows the error.
                var time = _currentEmpl.GetAttendanceTimeForDay(day);
                if (time.First.Value.HasPause)
                {
                    VonWertPause = time.First.Value.FromTimePause;
                    BisWertPause = time.First.Value.ToTimePause;
                }
                else if (VonWertPause != null && BisWertPause != null)
                {
                    if (MessageBox.Show("Soll die hinterlegte Pausenzeit (" + VonWertPause.Value.ToString("HH:mm") + " - " + BisWertPause.Value.ToString("HH:mm") + ") eingetragen werden?", "Pause eintragen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        VonWertPause = null;
                        BisWertPause = null;
                    }
                }

                if (_time == null)
                {
                    _time = new AttendanceTime();
                    _time.SetValues(MakeTimeToCurrentDay(VonWert).Value, MakeTimeToCurrentDay(BisWert).Value, Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours)), VonWertPause, BisWertPause, (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0, _currentEmpl.ID, activity);
                }
                else
                {
                    _time.FromTime = MakeTimeToCurrentDay(VonWert).Value;
                    _time.ToTime = MakeTimeToCurrentDay(BisWert).Value;
                    _time.FromTimePause = MakeTimeToCurrentDay(VonWertPause);
                    _time.ToTimePause = MakeTimeToCurrentDay(BisWertPause);
                    _time.Hour = Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours));
                    _time.LunchHour = (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0;
                    _time.Activity = activity;
                }
                // With exactly one entry for the day, its ID is reused so the update targets that
                // entry; with any other count, the fixed value -99 is set.
                if (time.Count == 1)
                {
                    _time.ID = time.First.Value.ID;
                }
                else
                {
                    _time.ID = -99;
                }


                _time.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                _time.CreatedAt = DateTime.Now;
                _time.PCName = Environment.MachineName;
                _time.QuickEntry = true;
                // Only this handler marks the day as ended.
                _time.DayEnded = true;
                Lohn24.Instance.UpdateAttendanceTime(_currentEmpl, _time);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                _isSaving = false;
                Util.Log.WriteMessage(ex.Message);
                MessageBox.Show("Fehler beim Speichern der Anwesenheit: " + ex.Message);
            }
        }

        /// <summary>
        /// Break start. Both pause bounds are set to BisWert, so the stored pause has zero length
        /// and LunchHour is 0; for example, BisWert 12:00 gives a pause of 12:00–12:00.
        /// </summary>
        private void OnBreakBeginClicked(object sender, EventArgs e)
        {
            if (_isSaving) return;
            _isSaving = true;

            try
            {
                DateTime day = new DateTime(_currentDay.Year, _currentDay.Month, _currentDay.Day);

                // The day's entries serve here only to choose the ID below.
                var time = _currentEmpl.GetAttendanceTimeForDay(day);

                VonWertPause = BisWert;
                BisWertPause = BisWert;

                if (_time == null)
                {
                    _time = new AttendanceTime();
                    _time.SetValues(MakeTimeToCurrentDay(VonWert).Value, MakeTimeToCurrentDay(BisWert).Value, Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours)), VonWertPause, BisWertPause, (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0, _currentEmpl.ID, activity);
                }
                else
                {
                    _time.FromTime = MakeTimeToCurrentDay(VonWert).Value;
                    _time.ToTime = MakeTimeToCurrentDay(BisWert).Value;
                    _time.FromTimePause = MakeTimeToCurrentDay(VonWertPause);
                    _time.ToTimePause = MakeTimeToCurrentDay(BisWertPause);
                    _time.Hour = Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours));
                    _time.LunchHour = (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0;
                    _time.Activity = activity;
                }

                if (time.Count == 1)
                {
                    _time.ID = time.First.Value.ID;
                }
                else
                {
                    _time.ID = -99;
                }

                _time.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                _time.CreatedAt = DateTime.Now;
                _time.PCName = Environment.MachineName;
                _time.QuickEntry = true;
                Lohn24.Instance.UpdateAttendanceTime(_currentEmpl, _time);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                _isSaving = false;
                Util.Log.WriteMessage(ex.Message);
                MessageBox.Show("Fehler beim Speichern der Anwesenheit: " + ex.Message);
            }

        }

        /// <summary>
        /// Break end. The pause starts at the first entry's stored pause start and ends at BisWert.
        /// For example, a start of 12:00 and BisWert 12:45 give LunchHour 0.75.
        /// </summary>
        private void OnBreakEndClicked(object sender, EventArgs e)
        {
            if (_isSaving) return;
            _isSaving = true;

            try
            {
                DateTime day = new DateTime(_currentDay.Year, _currentDay.Month, _currentDay.Day);

                // Like day end, this relies on the day already having a first entry; a null
                // FromTimePause there yields LunchHour 0.
                var time = _currentEmpl.GetAttendanceTimeForDay(day);

                VonWertPause = time.First.Value.FromTimePause;
                BisWertPause = BisWert;

                if (_time == null)
                {
                    _time = new AttendanceTime();
                    _time.SetValues(MakeTimeToCurrentDay(VonWert).Value, MakeTimeToCurrentDay(BisWert).Value, Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours)), VonWertPause, BisWertPause, (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0, _currentEmpl.ID, activity);
                }
                else
                {
                    _time.FromTime = MakeTimeToCurrentDay(VonWert).Value;
                    _time.ToTime = MakeTimeToCurrentDay(BisWert).Value;
                    _time.FromTimePause = MakeTimeToCurrentDay(VonWertPause);
                    _time.ToTimePause = MakeTimeToCurrentDay(BisWertPause);
                    _time.Hour = Convert.ToDecimal(((MakeTimeToCurrentDay(BisWert).Value - MakeTimeToCurrentDay(VonWert).Value).TotalHours));
                    _time.LunchHour = (VonWertPause != null && BisWertPause != null) ? Convert.ToDecimal(((MakeTimeToCurrentDay(BisWertPause).Value - MakeTimeToCurrentDay(VonWertPause).Value).TotalHours)) : 0;
                    _time.Activity = activity;
                }

                if (time.Count == 1)
                {
                    _time.ID = time.First.Value.ID;
                }
                else
                {
                    _time.ID = -99;
                }

                _time.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                _time.CreatedAt = DateTime.Now;
                _time.PCName = Environment.MachineName;
                _time.QuickEntry = true;
                Lohn24.Instance.UpdateAttendanceTime(_currentEmpl, _time);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                _isSaving = false;
                Util.Log.WriteMessage(ex.Message);
                MessageBox.Show("Fehler beim Speichern der Anwesenheit: " + ex.Message);
            }
        }

        #endregion Events

        #region Components

        private IContainer components = null;

        /// <summary>
        /// Releases the components container if one was created, then lets the base dialog dispose
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            buttonCancel = new Button();
            buttonStartDay = new Button();
            tableLayoutPanel2 = new TableLayoutPanel();
            panel1 = new Panel();
            labelANDetails = new Label();
            labelPersNr = new Label();
            label8 = new Label();
            label5 = new Label();
            panel3 = new Panel();
            panel4 = new Panel();
            buttonEndBreak = new Button();
            buttonStartBreak = new Button();
            buttonEndDay = new Button();
            labelTime = new Label();
            labelDate = new Label();
            lblDayAlreadyClosed = new Label();
            tableLayoutPanel2.SuspendLayout();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            panel4.SuspendLayout();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            buttonCancel.BackColor = Color.FromArgb(127, 146, 160);
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.FlatAppearance.BorderSize = 0;
            buttonCancel.FlatStyle = FlatStyle.Flat;
            buttonCancel.ForeColor = Color.White;
            buttonCancel.Location = new Point(425, 350);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(100, 25);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "&Abbrechen";
            buttonCancel.UseVisualStyleBackColor = false;

            // 
            // buttonStartDay
            // 
            buttonStartDay.BackColor = Color.FromArgb(127, 146, 160);
            buttonStartDay.FlatAppearance.BorderSize = 0;
            buttonStartDay.FlatStyle = FlatStyle.Flat;
            buttonStartDay.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            buttonStartDay.ForeColor = Color.White;
            buttonStartDay.Location = new Point(37, 170);
            buttonStartDay.Name = "buttonStartDay";
            buttonStartDay.Size = new Size(188, 37);
            buttonStartDay.TabIndex = 0;
            buttonStartDay.Text = "Tag Beginn";
            buttonStartDay.TextAlign = ContentAlignment.MiddleLeft;
            buttonStartDay.UseVisualStyleBackColor = false;
            buttonStartDay.Click += OnDayBeginClicked;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(panel1, 0, 0);
            tableLayoutPanel2.Controls.Add(panel3, 0, 1);
            tableLayoutPanel2.Location = new Point(7, 31);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new Size(524, 313);
            tableLayoutPanel2.TabIndex = 19;
            // 
            // panel1
            // 
            panel1.Controls.Add(labelANDetails);
            panel1.Controls.Add(labelPersNr);
            panel1.Controls.Add(label8);
            panel1.Controls.Add(label5);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(1, 1);
            panel1.Margin = new Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new Size(522, 30);
            panel1.TabIndex = 0;
            // 
            // labelANDetails
            // 
            labelANDetails.AutoSize = true;
            labelANDetails.Location = new Point(92, 6);
            labelANDetails.Name = "labelANDetails";
            labelANDetails.Size = new Size(213, 15);
            labelANDetails.TabIndex = 20;
            labelANDetails.Text = "Erika Beispiel, 12345 Musterstadt";
            // 
            // labelPersNr
            // 
            labelPersNr.AutoSize = true;
            labelPersNr.Location = new Point(472, 6);
            labelPersNr.Name = "labelPersNr";
            labelPersNr.Size = new Size(35, 15);
            labelPersNr.TabIndex = 19;
            labelPersNr.Text = "1234";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(415, 6);
            label8.Name = "label8";
            label8.Size = new Size(51, 15);
            label8.TabIndex = 2;
            label8.Text = "Pers.Nr.";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(4, 6);
            label5.Name = "label5";
            label5.Size = new Size(44, 15);
            label5.TabIndex = 0;
            label5.Text = "Name:";
            // 
            // panel3
            // 
            panel3.Controls.Add(panel4);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(1, 32);
            panel3.Margin = new Padding(0);
            panel3.Name = "panel3";
            panel3.Size = new Size(522, 280);
            panel3.TabIndex = 21;
            // 
            // panel4
            // 
            panel4.BackColor = Color.White;
            panel4.Controls.Add(buttonEndBreak);
            panel4.Controls.Add(buttonStartBreak);
            panel4.Controls.Add(buttonEndDay);
            panel4.Controls.Add(labelTime);
            panel4.Controls.Add(labelDate);
            panel4.Controls.Add(buttonStartDay);
            panel4.Controls.Add(lblDayAlreadyClosed);
            panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            panel4.Location = new Point(0, 0);
            panel4.Margin = new Padding(0);
            panel4.Name = "panel4";
            panel4.Size = new Size(522, 280);
            panel4.TabIndex = 0;
            // 
            // buttonEndBreak
            // 
            buttonEndBreak.BackColor = Color.FromArgb(127, 146, 160);
            buttonEndBreak.Enabled = false;
            buttonEndBreak.FlatAppearance.BorderSize = 0;
            buttonEndBreak.FlatStyle = FlatStyle.Flat;
            buttonEndBreak.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            buttonEndBreak.ForeColor = Color.White;
            buttonEndBreak.Location = new Point(259, 213);
            buttonEndBreak.Name = "buttonEndBreak";
            buttonEndBreak.Size = new Size(188, 34);
            buttonEndBreak.TabIndex = 5;
            buttonEndBreak.Text = "Pause Ende";
            buttonEndBreak.TextAlign = ContentAlignment.MiddleLeft;
            buttonEndBreak.UseVisualStyleBackColor = false;
            buttonEndBreak.Click += OnBreakEndClicked;
            // 
            // buttonStartBreak
            // 
            buttonStartBreak.BackColor = Color.FromArgb(127, 146, 160);
            buttonStartBreak.Enabled = false;
            buttonStartBreak.FlatAppearance.BorderSize = 0;
            buttonStartBreak.FlatStyle = FlatStyle.Flat;
            buttonStartBreak.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            buttonStartBreak.ForeColor = Color.White;
            buttonStartBreak.Location = new Point(37, 213);
            buttonStartBreak.Name = "buttonStartBreak";
            buttonStartBreak.Size = new Size(188, 34);
            buttonStartBreak.TabIndex = 4;
            buttonStartBreak.Text = "Pause Beginn";
            buttonStartBreak.TextAlign = ContentAlignment.MiddleLeft;
            buttonStartBreak.UseVisualStyleBackColor = false;
            buttonStartBreak.Click += OnBreakBeginClicked;
            // 
            // buttonEndDay
            // 
            buttonEndDay.BackColor = Color.FromArgb(127, 146, 160);
            buttonEndDay.Enabled = false;
            buttonEndDay.FlatAppearance.BorderSize = 0;
            buttonEndDay.FlatStyle = FlatStyle.Flat;
            buttonEndDay.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            buttonEndDay.ForeColor = Color.White;
            buttonEndDay.Location = new Point(259, 170);
            buttonEndDay.Name = "buttonEndDay";
            buttonEndDay.Size = new Size(188, 37);
            buttonEndDay.TabIndex = 3;
            buttonEndDay.Text = "Tag Ende";
            buttonEndDay.TextAlign = ContentAlignment.MiddleLeft;
            buttonEndDay.UseVisualStyleBackColor = false;
            buttonEndDay.Click += OnDayEndClicked;
            // 
            // labelTime
            // 
            labelTime.AutoSize = true;
            labelTime.Font = new Font("Arial", 50.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelTime.ForeColor = Color.FromArgb(127, 146, 160);
            labelTime.Location = new Point(24, 71);
            labelTime.Name = "labelTime";
            labelTime.Size = new Size(188, 78);
            labelTime.TabIndex = 2;
            labelTime.Text = "Time";
            // 
            // labelDate
            // 
            labelDate.AutoSize = true;
            labelDate.Font = new Font("Arial", 25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelDate.ForeColor = Color.FromArgb(127, 146, 160);
            labelDate.Location = new Point(30, 21);
            labelDate.Name = "labelDate";
            labelDate.Size = new Size(91, 40);
            labelDate.TabIndex = 1;
            labelDate.Text = "Date";
            // 
            // lblDayAlreadyClosed
            // 
            lblDayAlreadyClosed.AutoSize = true;
            lblDayAlreadyClosed.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDayAlreadyClosed.ForeColor = System.Drawing.Color.Red;
            lblDayAlreadyClosed.Location = new System.Drawing.Point(14, 169);
            lblDayAlreadyClosed.Name = "lblDayAlreadyClosed";
            lblDayAlreadyClosed.Size = new System.Drawing.Size(414, 64);
            lblDayAlreadyClosed.TabIndex = 6;
            lblDayAlreadyClosed.Text = "Tag wurde bereits beendet.\r\nKein weiterer Eintrag möglich!";
            lblDayAlreadyClosed.Visible = false;
            // 
            // QuickInsertAttendanceDialog
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(537, 385);
            Controls.Add(tableLayoutPanel2);
            Controls.Add(buttonCancel);

            Name = "QuickInsertAttendanceDialog";
            Text = "Anwesenheit eintragen";
            Controls.SetChildIndex(buttonCancel, 0);
            Controls.SetChildIndex(tableLayoutPanel2, 0);
            tableLayoutPanel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel3.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        private Button buttonCancel;
        private Button buttonStartDay;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel1;
        private Panel panel3;
        private Label labelANDetails;
        private Label labelPersNr;
        private Label label8;
        private Label label5;
        private Panel panel4;
        private Label labelDate;
        private Label labelTime;
        private Button buttonEndBreak;
        private Button buttonStartBreak;
        private Button buttonEndDay;
        private Label lblDayAlreadyClosed;

        #endregion Components        
    }
}
