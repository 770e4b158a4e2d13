/*
 * Turns key presses, toolbar clicks, calendar picks, timer ticks and application-wide document and
 * employee events into changes of the displayed date, date mode, selection and redraws of the
 * attendance grid. Row selection is the hub: the arrow and page keys pass a row index to
 * SelectFullRow, which skips group header rows, marks every cell of the employee row, highlights
 * the employee and scrolls at 25 pixels per row. Loading picks the sort comparer from the user's
 * options and clears isLoading; from then on, size changes and refresh events rebuild the view
 * through RecreateEverything. The quick-insert path reads today's first attendance entry of one
 * employee to decide which time-tracking buttons its dialog offers.
 */
using Lanravan.Lohn24.Controls.QuickInserAttendanceDialog;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.UI.SolvoNia;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Log = Lanravan.Util.Log;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	public sealed partial class AttendanceControl : UserControl, SolvoNiaable
	{
        #region Delegates and Events (2) 

		// Events (2) 

		/// <summary>
		/// Raised if the displayed date has changes.
		/// </summary>
		[Description("Raised if the displayed date has changes.")]
		public event EventHandler DateChanged;

		[Description("Raised if the date mode has changes.")]
		public event EventHandler DateModeChanged;

		#endregion Delegates and Events 

		#region Methods 

        // Public Methods 

		public void MoveMovingImageLocation(int x, int y)
		{
            // x and y are relative to the visible array area; adding that area's origin turns them
            // into control coordinates, and the rectangle keeps the moving image's own size.
            MovingImageLocation = new Rectangle(x + m_ArrayLocationVisible.X, y + m_ArrayLocationVisible.Y, MovingImage.Width, MovingImage.Height);
		}

        /// <summary>
        /// Select the full row.
        /// </summary>
        /// <param name="y"></param>
        /// <param name="scrollToRow"></param>
        public void SelectFullRow(int y, bool scrollToRow)
        {
            if (y < 0) y = 0;
            // Clamp the row into [0, employees + group rows - 1]. With an empty list the upper
            // clamp yields -1, and the method then returns.
            if (y >= m_CurrentEmployees.Count + GroupIndex.Count) y = m_CurrentEmployees.Count + GroupIndex.Count - 1;
            if (y < 0) return;

            // y counts group header rows as well as employees. offset counts the group rows above
            // y, so y - offset is the employee row in the cell array: with GroupIndex {0, 3} and y
            // = 4, offset ends at 2 and cell row 2 is selected. If y is itself a group row,
            // nothing is selected and only the mouse-over cell is cleared.
            int offset = 0;
            foreach (int groupIndex in GroupIndex)
            {
                if (groupIndex < y) offset++;
                if (groupIndex == y)
                {
                    ClearLastMouseOverCell();
                    return;
                }
            }
            y -= offset;
            
            // The rectangle of the old selection is grown by each new cell, so the single
            // InvalidateRect below repaints both the cleared and the newly selected cells.
            Rectangle rectOldSelection = UnselectAllCells(false);

            for (int x = 0; x < GetColumnCount(); x++)
            {
                // The Selected flag is OR-ed in, so any other status flags of the cell stay set.
                m_ArrayElement.Cells[x, y].CurrentStatus = m_ArrayElement.Cells[x, y].CurrentStatus | Cell.Status.Selected;
                m_SelectedCells.AddLast(m_ArrayElement.Cells[x, y]);
                m_ArrayElement.DrawCell(x, y);
                rectOldSelection = Util.UnionNonEmptyRect(rectOldSelection, GetCellLocation(m_ArrayElement.Cells[x, y]));
            }
            
            InvalidateRect(rectOldSelection);
			
            // The employee list is addressed by the visual row, so the group offset is added back;
            // the list is repainted only when the highlight really changed.
            if (m_EmployeeElement.SetHighlightedEmployee(y + offset)) InvalidateRect(m_EmployeesLocationVisible);

            // Rows are 25 pixels high and the adjusted row y is used. If the bottom of the row
            // lies below the visible range, the row is scrolled to end at the bottom edge; if its
            // top lies above, it becomes the first visible row. Example: y = 10 and LargeChange =
            // 200 give 11 * 25 - 200 = 75, so a Value of 0 becomes 75.
            if (scrollToRow && verticalScrollBar.Visible && (y + 1) * 25 - verticalScrollBar.LargeChange > verticalScrollBar.Value) verticalScrollBar.Value = (y + 1) * 25 - verticalScrollBar.LargeChange;
            else if (scrollToRow && verticalScrollBar.Visible && y * 25 < verticalScrollBar.Value) verticalScrollBar.Value = y * 25;
        }

        /// <summary>
        /// Returns if atleast one field is selected.
        /// </summary>
        /// <returns></returns>
        public bool CellsAreSelected()
        {
            // Also false while the selection list has not been created.
            return m_SelectedCells != null && m_SelectedCells.Count > 0;
        }

        // Private Methods 

		void Lohn24_EmployeesRefreshed(object sender, System.EventArgs e)
		{
			// Takes the refreshed employee collection and rebuilds the whole view from it.
			m_Employees = Lohn24.Instance.Employees;
			RecreateEverything();
		}

		void Lohn24_CurrentMonthChanged(object sender, System.EventArgs e)
		{
			// Employees are reloaded only when the new month lies in another year; a change within
			// the same year keeps the loaded list and triggers no rebuild here.
			if (m_YearOfLoadedEmployees != Lohn24.Instance.CurrentYear)
			{
				m_YearOfLoadedEmployees = Lohn24.Instance.CurrentYear;
				m_Employees = Lohn24.Instance.Employees;
			}
		}

		private void Lohn24_DocumentMovedPrevious(object sender, Lanravan.Lohn24.EventArgs.EventArgs<string> e)
		{
			// Document moves are ignored in day view.
			if (DateMode == DateModes.Day) return;
			
			try
			{
				// The employee ID is the first folder below DocumentPath: for DocumentPath +
				// "42\file.pdf" the part up to the first backslash is "42". A missing backslash, a
				// non-numeric folder or an unknown ID all raise an exception and end in the log
				// entry below instead of reaching the caller.
				string strTemp = e.Value.Substring(Lohn24.DocumentPath.Length);
				strTemp = strTemp.Substring(0, strTemp.IndexOf('\\'));
				int iId = System.Convert.ToInt32(strTemp);
				Employee employee = null;
				foreach (Employee employee1 in m_Employees)
				{
					if (employee1.ID == iId)
					{
						employee = employee1;
						break;
					}
				}
				
				if (employee == null) throw new Exception();

				employee.MoveDocumentInAbsence(Path.GetFileName(e.Value), false);
			} 
			catch (Exception)
			{
				Log.WriteMessage("Lohn24_DocumentDeleted : Deleted document not found: " + e.Value);
			}
		}

        private void Lohn24_DocumentMovedNext(object sender, Lanravan.Lohn24.EventArgs.EventArgs<string> e)
        {
            if (DateMode == DateModes.Day) return;
			
            try
            {
                // Same path parsing as the previous-move handler; the only difference is that true
                // is passed to MoveDocumentInAbsence.
                string strTemp = e.Value.Substring(Lohn24.DocumentPath.Length);
                strTemp = strTemp.Substring(0, strTemp.IndexOf('\\'));
                int iId = System.Convert.ToInt32(strTemp);
                Employee employee = null;
                foreach (Employee employee1 in m_Employees)
                {
                    if (employee1.ID == iId)
                    {
                        employee = employee1;
                        break;
                    }
                }

                if (employee == null) throw new Exception();

                employee.MoveDocumentInAbsence(Path.GetFileName(e.Value), true);
            } 
            catch (Exception)
            {
                Log.WriteMessage("Lohn24_DocumentDeleted : Deleted document not found: " + e.Value);
            }
        }

        private void Lohn24_DocumentDeleted(object sender, FileDeleteEventArg e)
        {
            // Ignored in day view like the move handlers; unlike them, a successful delete redraws
            // the overlay and repaints the array area, so the removed document disappears at once.
            if (DateMode == DateModes.Day) return;
			
            try
            {
                // The employee ID is parsed from the path exactly as in the move handlers.
                string strTemp = e.File.Substring(Lohn24.DocumentPath.Length);
                strTemp = strTemp.Substring(0, strTemp.IndexOf('\\'));
                int iId = System.Convert.ToInt32(strTemp);
                Employee employee = null;
                foreach (Employee employee1 in m_Employees)
                {
                    if (employee1.ID == iId)
                    {
                        employee = employee1;
                        break;
                    }
                }

                if (employee == null) throw new Exception();
				
                employee.DeleteDocumentFromAbsence(Path.GetFileName(e.File));
                m_ArrayOverlayElement.Draw();
                InvalidateRect(m_ArrayLocationVisible);
            } 
			catch (Exception)
			{
                Log.WriteMessage("Lohn24_DocumentDeleted : Deleted document not found: " + e.File);
			}
        }

        void DateElement_ShowCalendar(object sender, System.EventArgs e)
        {
            // The calendar opens directly below the date element, preselected with the displayed
            // date.
            monthCalendar.Left = m_DateElement.Location.Left;
            monthCalendar.Top = m_DateElement.Location.Bottom;
            monthCalendar.SelectionStart = Date;
            monthCalendar.Show();
        }

		void DateElement_ButtonPreviousClicked(object sender, System.EventArgs e)
		{
			ReduceCurrentDate();
		}

		void DateElement_ButtonNextClicked(object sender, System.EventArgs e)
		{
			IncreaseCurrentDate();
		}
		
        void DateElement_ButtonWClicked(object sender, System.EventArgs e)
        {
            DateMode = DateModes.Week;
        }

        void DateElement_ButtonMClicked(object sender, System.EventArgs e)
        {
            DateMode = DateModes.Month;
        }

        void DateElement_ButtonDClicked(object sender, System.EventArgs e)
        {
            DateMode = DateModes.Day;
        }

        void monthCalendar_VisibleChanged(object sender, System.EventArgs e)
        {
            // Any hiding of the calendar, including the one in monthCalendar_DateSelected, copies
            // its selection into Date, so picking a day takes effect by hiding the calendar.
            if (monthCalendar.Visible == false)
                Date = monthCalendar.SelectionStart;
        }

        void monthCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            monthCalendar.Hide();
        }

		void VerticalScrollbar_ValueChanged(object sender, System.EventArgs e)
        {
            // Both scroll bars recompute the visible area before the full repaint, so drawing uses
            // the new scroll offsets.
            ComposeVisibleArea();
            Invalidate();
        }

        void HorizontalScrollbar_ValueChanged(object sender, System.EventArgs e)
        {
            ComposeVisibleArea();
            Invalidate();
        }
		
		void AttendanceControl_SizeChanged(object sender, System.EventArgs e)
		{
            SuspendLayout();

            // While isLoading is still set the rebuild is skipped; AttendanceControl_Load clears
            // the flag and does the first rebuild itself.
            if (!isLoading)
			    RecreateEverything();

            ResumeLayout();
		}

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // Each handled key returns true so it counts as processed. T, W and M switch the date
            // mode without any modifier; Ctrl+F, Ctrl+S and Ctrl+K open the filter, the sort menu
            // and the calendar.
            if (keyData == Keys.Escape)
            {
                UnselectAllCells(true);
                return true;
            }
            
            if (keyData == Keys.T)
            {
                DateMode = DateModes.Day;
                return true;
            }

            if (keyData == (Keys.F | Keys.Control))
            {
                toolStripButtonFilter.PerformClick();
                return true;
            }

            if (keyData == (Keys.S | Keys.Control))
            {
                toolStripDropDownButtonSort.ShowDropDown();
                return true;
            }

            if (keyData == (Keys.K | Keys.Control))
            {
                DateElement_ShowCalendar(this, System.EventArgs.Empty);
                return true;
            }
            
            if (keyData == Keys.W)
            {
                DateMode = DateModes.Week;
                return true;
            }
            
            if (keyData == Keys.M)
            {
                DateMode = DateModes.Month;
                return true;
            }
            
            if (keyData == Keys.Down)
            {
                // Up and Down move the highlight by one row; SelectFullRow clamps the index at the
                // first and last row.
                SelectFullRow(m_EmployeeElement.GetFirstHighlightedEmployee() + 1, true);
                return true;
            }
            
            if (keyData == Keys.Up)
            {
                SelectFullRow(m_EmployeeElement.GetFirstHighlightedEmployee() - 1, true);
                return true;
            }
            
            if (keyData == Keys.PageDown)
            {
                // A page is the visible employee height divided by the 25-pixel row height, so 300
                // pixels move 12 rows.
                SelectFullRow(m_EmployeeElement.GetFirstHighlightedEmployee() + m_EmployeesLocationVisible.Height / 25, true);
                return true;
            }
            
            if (keyData == Keys.PageUp)
            {
                SelectFullRow(m_EmployeeElement.GetFirstHighlightedEmployee() - m_EmployeesLocationVisible.Height / 25, true);
                return true;
            }

            return false;
        }

        private void currentHourTimer_Tick(object sender, System.EventArgs e)
        {
            // The last seen day, hour and minute bucket are stored so a redraw happens only when
            // one of them changes. The day matters only outside day view, the hour and the bucket
            // only in day view; each redraw refreshes the array and its header and repaints both
            // in one rectangle.
            if (System.DateTime.Now.Date != m_CurrentHighlightedDay)
            {
                m_CurrentHighlightedDay = System.DateTime.Now.Date;
                if (DateMode != DateModes.Day)
                {
                    m_ArrayElement.Draw();
                    m_ArrayHeaderElement.Draw();
                    InvalidateRect(Util.UnionNonEmptyRect(m_ArrayLocationVisible, m_ArrayHeaderLocationVisible));
                }
            }
            if (System.DateTime.Now.Hour != m_CurrentHighlightedHour)
            {
                m_CurrentHighlightedHour = System.DateTime.Now.Hour;
                if (DateMode == DateModes.Day)
                {
                    m_ArrayElement.Draw();
                    m_ArrayHeaderElement.Draw();
                    InvalidateRect(Util.UnionNonEmptyRect(m_ArrayLocationVisible, m_ArrayHeaderLocationVisible));
                }
            }
            // Integer division of the minute by SUB_HEADER_HEIGHT; the stored quotient changes
            // only when the minute crosses a multiple of that constant.
            int sec = System.DateTime.Now.Minute/SUB_HEADER_HEIGHT;
            if (sec != m_CurrentHighlightedQuarter)
            {
                m_CurrentHighlightedQuarter = sec;
                if (DateMode == DateModes.Day)
                {
                    m_ArrayElement.Draw();
                    m_ArrayHeaderElement.Draw();
                    InvalidateRect(Util.UnionNonEmptyRect(m_ArrayLocationVisible, m_ArrayHeaderLocationVisible));
                }
            }
        }

        private void AttendanceControl_Load(object sender, System.EventArgs e)
        {
            // The year is recorded with the employees so Lohn24_CurrentMonthChanged can detect a
            // year change later.
            m_YearOfLoadedEmployees = Lohn24.Instance.CurrentYear;
            m_Employees = Lohn24.Instance.Employees;
            
            if (!DesignMode)
            {
                // Legend colours come from the cell value types and are not set in the designer.
                labelLegendAttendance.BackColor = CellValueAttendanceTime.StaticColor;
                labelLegendIllness.BackColor = CellValueIllness.StaticColor;
                labelLegendVacation.BackColor = CellValueVacation.StaticColor;
                labelLegendVacationPlanned.BackColor = CellValueVacationPlanned.StaticColor;
                labelLegendCustom.BackColor = CellValueCustom.StaticColor;
            }
            
            // The saved sorting mode picks the comparer: 1 to 5 select salary number, department,
            // department then salary number, type, or type then salary number; any other value
            // falls back to the name comparer.
            switch (Lohn24.UserOptions.LastUsedAttendanceSortingMode)
            {
                case 1:
                    CurrentEmployeeComparer = new EmployeeSalaryNumberComparer();
                    break;
                case 2:
                    CurrentEmployeeComparer = new EmployeeDepartmentComparer();
                    break;
                case 3:
                    CurrentEmployeeComparer = new EmployeeDepartmentSalaryNumberComparer();
                    break;
                case 4:
                    CurrentEmployeeComparer = new EmployeeTypeComparer();
                    break;
                case 5:
                    CurrentEmployeeComparer = new EmployeeTypeSalaryNumberComparer();
                    break;
                default:
                    CurrentEmployeeComparer = new EmployeeNameComparer();
                    break;
            }

            // isLoading is cleared only after the comparer is set, so this rebuild and any later
            // size change sort with it.
            isLoading = false;
            
            RecreateEverything();
        }
		
		private void CheckForDbChangeEvent(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The database reload runs before the attendance and absence change check.
			ReloadDataFromDB();
			Lohn24.Instance.CheckForAttendanceTimeAndDayAbsenceInfoChange();
		}
		
		private void toolStripButtonFilter_Click(object sender, System.EventArgs e)
		{
		    // The dialog is built with false here and true in the no-save handler; this handler
		    // only rebuilds after OK.
		    EmployeeFilterDialog dialog = new EmployeeFilterDialog(m_Employees, false);
			if (dialog.ShowDialog(this) == DialogResult.OK)
                RecreateEverything();
		}

        private void toolStripButtonFilterNoSave_Click(object sender, System.EventArgs e)
        {
            EmployeeFilterDialog dialog = new EmployeeFilterDialog(m_Employees, true);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog's three filter results are copied into the current user's options
                // before the view is rebuilt.
                Lohn24.Instance.CurrentUser.Options.AttendanceFilteredEmployees = dialog.FilteredEmployees;
                Lohn24.Instance.CurrentUser.Options.AttendanceFilteredEmployeeTypes = dialog.FilteredEmployeeTypes;
                Lohn24.Instance.CurrentUser.Options.AttendanceFilteredDepartments = dialog.FilteredDepartments;
                RecreateEverything();
            }
        }

        private void aktennotiz_OpenSend(object sender, System.EventArgs e)
        {
            // The single selected employee is preselected; with none or several selected, null is
            // passed.
            AktNoteDialog aktNoteDialog = new AktNoteDialog(this.Date, CurrentEmployees, SelectedEmployees.Count == 1 ? SelectedEmployees[0] : null);
            aktNoteDialog.ShowDialog();
        }

        private void searchForEmployeeInSystem(object sender, System.EventArgs e)
        {
			Lanravan.Lohn24.UI.SearchDialog search = new Lanravan.Lohn24.UI.SearchDialog();
			search.ShowDialog();
        }

        private void enterAttendance(object sender, System.EventArgs e)
        {
            // The first working-hours entry for the weekday of the displayed date is used, or null
            // when the employee has none for that day. At least one employee must be selected,
            // since the first one is read.
            WorkingHours workingHours = null;
            foreach (WorkingHours hours in SelectedEmployees[0].WorkingHoursList)
                if (hours.Weekday == Date.DayOfWeek)
                {
                    workingHours = hours;
                    break;
                }

            AttendanceDialog attendanceDialog = new AttendanceDialog(GetAttendanceForWorkingHour(workingHours, Date), SelectedEmployees[0], false);
            attendanceDialog.ShowDialog();
        }
        private void enterAttendancePlan(object sender, System.EventArgs e)
        {
            // Same lookup as enterAttendance; the last dialog argument is true here and false
            // there.
            WorkingHours workingHours = null;
            foreach (WorkingHours hours in SelectedEmployees[0].WorkingHoursList)
                if (hours.Weekday == Date.DayOfWeek)
                {
                    workingHours = hours;
                    break;
                }

            AttendanceDialog attendanceDialog = new AttendanceDialog(GetAttendanceForWorkingHour(workingHours, Date), SelectedEmployees[0], true);
            attendanceDialog.ShowDialog();
        }
        private void enterBasicTime(object sender, System.EventArgs e)
        {
            // Opens the basic time dialog for the first selected employee.
            BasicAttendanceDialog dialog = new BasicAttendanceDialog(SelectedEmployees[0]);
            dialog.ShowDialog();
        }

        /// <summary>
        /// <para>Hier werden automatisch die Buttons im Schnell- Speicher-Dialog</para>
        /// für den Mitarbeiter angezeigt
        /// </summary>
        public void ShowQuickInsertAttendanceDialog()
        {
            // The dialog starts with only the start-of-day button enabled; the branches below
            // switch buttons according to today's first attendance entry.
            TimeTrackingButtons TTBtn = new TimeTrackingButtons 
            {
                StartDay = true,
                EndDay = false,
                StartBreak = false,
                EndBreak = false
            };
            // check if we are in the day view
            if (DateMode != DateModes.Day)
            {
                MessageBox.Show("Diese Funktion ist nur in der Tagesansicht aktiv!", "Funktion nicht aktiv", MessageBoxButtons.OK, MessageBoxIcon.Warning);                
                return;
            }
            // Any login other than SYS starts from the employee linked to the user; the rights
            // checks below may replace it with the selected employee.
            User user = Lohn24.Instance.CurrentUser;
            Employee employee = null;
            if (user.Login != "SYS")
            {
                employee = Lohn24.Instance.GetEmployee(user.PersonID.Value);
            }
            // The entries are looked up for the current calendar day, not for the displayed Date.
            DateTime today = DateTime.Now;
            DateTime day = DateTime.Now.Date;
            // check rights
            if (user.RightCreateUser == true)
            {
                // Users with the create-user right must select exactly one employee and need no
                // further check.
                if (SelectedEmployees.Count == 1) {
                    employee = SelectedEmployees[0];
                    } 
                else
                {
                    MessageBox.Show("Bitte einen Arbeitnehmer zum Bearbeiten auswählen!", "Kein Arbeitnehmer ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Warning);                
                    return;
                }
            }
            else if (!user.HasOnlySelfRight())
            {
                // Users with more than self rights must also select exactly one employee and need
                // the quick-attendance right for that employee.
                if (SelectedEmployees.Count == 1) {
                    employee = SelectedEmployees[0];
                    } 
                else
                {
                    MessageBox.Show("Bitte einen Arbeitnehmer zum Bearbeiten auswählen!", "Kein Arbeitnehmer ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Warning);                
                    return;
                }
                if (!user.HasRightQuickAttendance(employee.ID))
                {
                    MessageBox.Show("Sie besitzen nicht die Rechte zum Eintragen von Anwesenheitszeiten für diesen Arbeitnehmer!", "Fehlende Rechte", MessageBoxButtons.OK, MessageBoxIcon.Warning);                
                    return;
                }
            } 
            else if (!user.HasRightQuickAttendance(employee.ID)) 
            {
                // Users limited to themselves need the quick-attendance right for their own
                // employee.
                MessageBox.Show("Sie besitzen nicht die Rechte zum Eintragen von Anwesenheitszeiten!", "Fehlende Rechte", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only the first entry of today's list decides the state; the branches cover no entry
            // yet, a started day without a break, an open break, an ended day, and a recorded
            // break on a day not yet ended.
            var attendancetimes = employee.GetAttendanceTimeForDay(day);
            if (attendancetimes.Count == 0)
            {
                DateTime timeNow = DateTime.Now;
		    	// hourToAdd is the time left until the next full hour, and time2 lies one hour
		    	// after that full hour: at 9:20, hourToAdd is 40 minutes and time2 is 10:20 + 0:40
		    	// = 11:00.
		    	TimeSpan hourToAdd = timeNow.Date.AddHours((timeNow.Hour + 1)) - timeNow;
		    	var time2 = timeNow.AddHours(1) + hourToAdd;
                
				QuickInsertAttendanceDialog QIAdialog = new QuickInsertAttendanceDialog(today, timeNow, time2, employee, "Arbeit", TTBtn);
                QIAdialog.ShowDialog();
                // Only when the dialog produced an attendance time is a new attendance value added
                // to the selected cells; the selection is then cleared and the view rebuilt.
                if (QIAdialog.AttTime != null)
                {
                    CellValueAttendanceTime cellValue = new CellValueAttendanceTime();
                    AddCellValueToSelection(cellValue);
                    
                    m_SelectedCells.Clear();
                    RecreateEverything();
                    return;
				}
            }
            else if (attendancetimes.Count > 0 && attendancetimes.First.Value.FromTimePause == null && attendancetimes.First.Value.DayEnded == false) // Arbeitsbeginn erfasst, Arbeitsende aber noch nicht
            {
                // With a started day and no break yet, ending the day or starting a break is
                // offered; with more than one entry today the method returns without showing the
                // dialog.
                TTBtn.StartDay = false;
                TTBtn.EndDay = true;
                TTBtn.StartBreak = true;
                if (attendancetimes.Count > 1)
                {
                    return;
                }
                // The dialog range runs from the recorded start to now.
                DateTime time1 = attendancetimes.FirstOrDefault().FromTime;
                var time2 = DateTime.Now;
				
				QuickInsertAttendanceDialog QIAdialog = new QuickInsertAttendanceDialog(today, time1, time2, employee, "Arbeit", TTBtn);
                QIAdialog.ShowDialog();
                if (QIAdialog.AttTime != null)
                {
                    CellValueAttendanceTime cellValue = new CellValueAttendanceTime();
                    AddCellValueToSelection(cellValue);
                    
                    m_SelectedCells.Clear();
                    RecreateEverything();
                    return;
				} 
            }
            else if (attendancetimes.Count > 0 && attendancetimes.First.Value.FromTimePause != null && attendancetimes.First.Value.LunchHour == 0 && attendancetimes.First.Value.DayEnded == false) // Arbeitsbeginn und beginn der Pause erfasst, Arbeitsende und ende der Pause aber noch nicht
            {
                // A break start with LunchHour 0 counts as an open break, so only ending the break
                // is offered.
                TTBtn.StartDay = false;
                TTBtn.EndDay = false;
                TTBtn.StartBreak = false;
                TTBtn.EndBreak = true;
                DateTime time1 = attendancetimes.FirstOrDefault().FromTime;
                var time2 = DateTime.Now;
				
				QuickInsertAttendanceDialog QIAdialog = new QuickInsertAttendanceDialog(today, time1, time2, employee, "Arbeit", TTBtn);
                QIAdialog.ShowDialog();
                if (QIAdialog.AttTime != null)
                {
                    CellValueAttendanceTime cellValue = new CellValueAttendanceTime();
                    AddCellValueToSelection(cellValue);
                    
                    m_SelectedCells.Clear();
                    RecreateEverything();
                    return;
				} 
            }
            // A separate if chain, reached whenever no branch above returned, for instance after a
            // cancelled dialog; its conditions match only states the first chain does not handle.
            // A finished day shows the dialog with every button off and applies nothing.
            if (attendancetimes.Count > 0 && attendancetimes.First.Value.DayEnded == true) // Arbeitstag abgeschlossen
            {
                TTBtn.StartDay = false;
                TTBtn.EndDay = false;
                TTBtn.StartBreak = false;
                TTBtn.EndBreak = false;
                DateTime time1 = attendancetimes.FirstOrDefault().FromTime;
                var time2 = DateTime.Now;
                QuickInsertAttendanceDialog QIAdialog = new QuickInsertAttendanceDialog(today, time1, time2, employee, "Arbeit", TTBtn);
                QIAdialog.ShowDialog();
            }
            else if (attendancetimes.Count > 0 && attendancetimes.First.Value.FromTimePause != null && attendancetimes.First.Value.LunchHour != 0) //Arbeitstag ohne Ende der Pause abgeschlossen
            {
                // A recorded break with a non-zero LunchHour on a day not yet ended leaves only
                // ending the day.
                TTBtn.StartDay = false;
                TTBtn.EndDay = true;
                TTBtn.StartBreak = false;
                TTBtn.EndBreak = false;
                DateTime time1 = attendancetimes.FirstOrDefault().FromTime;
                var time2 = DateTime.Now;
			    
			    QuickInsertAttendanceDialog QIAdialog = new QuickInsertAttendanceDialog(today, time1, time2, employee, "Arbeit", TTBtn);
                QIAdialog.ShowDialog();
                if (QIAdialog.AttTime != null)
                {
                    CellValueAttendanceTime cellValue = new CellValueAttendanceTime();
                    AddCellValueToSelection(cellValue);
                    
                    m_SelectedCells.Clear();
                    RecreateEverything();
                    return;
				} 
            }
        }
		#endregion Methods 
	}
}
