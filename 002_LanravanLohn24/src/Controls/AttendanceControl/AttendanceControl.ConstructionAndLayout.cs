/*
 * Implements an attendance grid control with date navigation, an employee column, a header, the
 * grid cells and an overlay. The constructor creates these drawing elements, hooks their
 * navigation events and the shared Lohn24.Instance events, starts a periodic database-change timer
 * and fills the employee edit submenu; Dispose removes the same hooks and releases the timers and
 * elements. RecreateEverything filters the visible employee list for the current day, week or
 * month range, rebuilds the drawing surface and restores the vertical scroll position. The layout
 * helpers derive cell width and selection bounds from the client area. Values applied to a cell
 * selection become per-employee attendance records in day mode or Absence entries, and planned
 * vacations trigger a mail at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Lanravan.Lohn24;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;
using Lanravan.Lohn24.UI.SolvoNia;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;
    public sealed partial class AttendanceControl : System.Windows.Forms.UserControl, SolvoNiaable
    {
        private readonly Color m_MovingRectangleBorderColor = Color.Red;
        /// <summary>
        /// Day that SaveCellValues stores attendance under; starts as today with the time part
        /// removed.
        /// </summary>
        private DateTime m_CurrentDate = System.DateTime.Now.Date;
        /// <summary>
        /// Row list of the grid: a selected cell's Y value indexes this list to find its employee.
        /// </summary>
        private List<Employee> m_CurrentEmployees = new List<Employee>();
        /// <summary>
        /// Date of the first column: absences take their start and end as this date plus a column
        /// index, so with a Monday here, columns 1 to 3 give Tuesday to Thursday.
        /// </summary>
        private DateTime m_CurrentFirstDate = System.DateTime.Now.Date;
        private DateTime m_CurrentHighlightedDay = System.DateTime.Now.Date;
        private int m_CurrentHighlightedHour = System.DateTime.Now.Hour;
        /// <summary>
        /// Quarter of the hour from integer division, 0 to 3; at 14:47 the hour is 14 and the
        /// quarter is 47 / 15 = 3.
        /// </summary>
        private int m_CurrentHighlightedQuarter = System.DateTime.Now.Minute / 15;
        /// <summary>
        /// Full employee list that ReloadCurrentEmployees filters into the visible rows, together
        /// with Lohn24.Instance.FreeEmployees.
        /// </summary>
        private List<Employee> m_Employees = new List<Employee>();
        private List<Employee> m_FreeEmployees = new List<Employee>();
        private List<int> m_GroupIndex = new List<int>();
        private int m_EndHour = 23;
        private DayOfWeek m_StartWeekDay = DayOfWeek.Monday;
        /// <summary>
        /// Starts at -1, which matches no real year, so no year counts as loaded until this is set.
        /// </summary>
        private int m_YearOfLoadedEmployees = -1;
        private bool isLoading = true;
        public bool CreateEmplNotCellPanel = true;

        #region Constructor & Dispose

        /// <summary>Initializes a new instance of the AttendanceControl class</summary>
        public AttendanceControl()
        {
            // Must run first, because the lines below read the designer-created Font and
            // menuItemEditEmployee.
            this.InitializeComponent();
            this.FontBold = new Font(this.Font, FontStyle.Bold);
            this.Padding = new Padding(5);
            // Every element gets this control as owner and draws in Screen mode. The date
            // element's button and calendar events route day, week and month switching and
            // next/previous paging to this control's handlers.
            this.m_DateElement = new DateElement(this, AttendanceControlElement.DrawMode.Screen);
            this.m_DateElement.ShowCalendar += DateElement_ShowCalendar;
            this.m_DateElement.ButtonDClicked += DateElement_ButtonDClicked;
            this.m_DateElement.ButtonMClicked += DateElement_ButtonMClicked;
            this.m_DateElement.ButtonWClicked += DateElement_ButtonWClicked;
            this.m_DateElement.ButtonNextClicked += DateElement_ButtonNextClicked;
            this.m_DateElement.ButtonPreviousClicked += DateElement_ButtonPreviousClicked;
            this.m_EmployeeElement = new EmployeeElement(this, AttendanceControlElement.DrawMode.Screen);
            // Only the header element also takes the fixed header and sub-header heights.
            this.m_ArrayHeaderElement = new ArrayHeaderElement(this, AttendanceControlElement.DrawMode.Screen, HEADER_HEIGHT, SUB_HEADER_HEIGHT);
            this.m_ArrayElement = new ArrayElement(this, AttendanceControlElement.DrawMode.Screen);
            this.m_ArrayOverlayElement = new ArrayOverlayElement(this, AttendanceControlElement.DrawMode.Screen);
            // These subscriptions on the shared instance keep this control reachable from it; each
            // one has a matching removal in Dispose.
            Lohn24.Instance.CurrentMonthChanged += Lohn24_CurrentMonthChanged;
            Lohn24.Instance.DocumentDeleted += Lohn24_DocumentDeleted;
            Lohn24.Instance.DocumentMovedNext += Lohn24_DocumentMovedNext;
            Lohn24.Instance.DocumentMovedPrevious += Lohn24_DocumentMovedPrevious;
            Lohn24.Instance.EmployeesRefreshed += Lohn24_EmployeesRefreshed;
            // A System.Timers.Timer raises Elapsed on a thread-pool thread unless a synchronizing
            // object is set, so CheckForDbChangeEvent does not run on the UI thread.
            this.m_DBChangeCheckTimer = new System.Timers.Timer();

            this.m_DBChangeCheckTimer.Elapsed += new ElapsedEventHandler(CheckForDbChangeEvent);
            // Interval is read from the user settings in milliseconds, and setting Enabled starts
            // the timer as soon as the control is constructed.
            this.m_DBChangeCheckTimer.Interval = Settings.Default.ChangeCheckTimerIntervall;
            this.m_DBChangeCheckTimer.Enabled = true;

            // Each lambda reads m_RightClickedOnEmployee when the item is clicked, not when it is
            // added, so the editor opens for whichever employee was last right-clicked. The
            // EmployeeDataType picks the editor page, and the items appear in the order they are
            // added here.
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_NOTE, ShortNoteChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.Note));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_PAYMENT, SalaryChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditPayment));
            // The work-time entry exists only when the StundenTEST flag is set, and sits between
            // the payment and absence entries.
            if (Lohn24.StundenTEST) {    
                this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_WORKTIME, SalaryChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditWorktime));
            }
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_TIMES_ABSENT, Resources.TrafficLight, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditTimesAbsent));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_SALARY_TEXT, SalaryPaymentTextChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditSalaryPaymentText));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_KSKT, Resources.ArrowSwitch, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditKSKT));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_BUSINESS_RELEVANT, BusinessRelevantDataChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditBusinessRelevantData));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_TAX_CARD, TaxCardChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditTaxCard));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_HEALTH_INSURANCE, HealthInsuranceChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditChangeHealthInsurance));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_PRIVATE_INSURANCE_BONUS, PrivateInsuranceBonusChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditPrivateInsuranceBonus));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_CHILDREN_INFO, PrivateInsuranceBonusChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditChildrenInfo));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_ADDRESS, AddressChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditAddress));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_PAYMENT_DATA, PaymentDataChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditPaymentData));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_FAMILY_STATUS, FamilyStatusChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditFamilyStatus));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_NATIONALITY, NationalityChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditNationality));
            this.menuItemEditEmployee.DropDownItems.Add(Resources.IDS_EDIT_ENTER_LEAVE, EntranceLeaveChange.Icon, (a, b) => Lohn24.Instance.MainForm.OpenEditEmployee(this.m_RightClickedOnEmployee, EmployeeDataType.EditEnterLeave));
            if (Lohn24.StundenTEST)
            {
                // Registered under the same flag check that Dispose uses to remove it, so the
                // subscribe and unsubscribe stay paired.
                Lohn24.SolvoNia.FinischedItemClickEvent += finishedActionResumeOnlineTimer;
            }
        }

        private void finishedActionResumeOnlineTimer(object sender, EventArgs e)
        {
            // Passing false resumes the online attendance timer. The timer is created in
            // RecreateEverything, not in the constructor.
            this.onlineAttTimer.PauseOrResumeOnline(false);
        }

        protected override void Dispose(bool disposing)
        {
            // All cleanup except the designer components runs whatever the disposing argument is.
            if (Lohn24.StundenTEST)
            {
                // The online timer exists only after the first RecreateEverything in StundenTEST
                // mode, so it can still be null here.
                if (onlineAttTimer != null)
                {
                    onlineAttTimer.StopTimerTurnus();
                    onlineAttTimer.timerUpdateGUI -= OnlineAttTimer_timerUpdateGUI;
                }
                
                Lohn24.SolvoNia.FinischedItemClickEvent -= finishedActionResumeOnlineTimer;
            }
            // The timer is disabled before it is disposed so that it raises no further Elapsed
            // events while the rest of the control is torn down.
            this.m_DBChangeCheckTimer.Enabled = false;
            this.m_DBChangeCheckTimer.Dispose();
            Lohn24.Instance.CurrentMonthChanged -= Lohn24_CurrentMonthChanged;
            Lohn24.Instance.DocumentDeleted -= Lohn24_DocumentDeleted;
            Lohn24.Instance.DocumentMovedNext -= Lohn24_DocumentMovedNext;
            Lohn24.Instance.DocumentMovedPrevious -= Lohn24_DocumentMovedPrevious;
            Lohn24.Instance.EmployeesRefreshed -= Lohn24_EmployeesRefreshed;
            Util.DisposeNullIt(ref m_Graphics);
            Util.DisposeNullIt(ref m_DrawingSurface);
            this.m_DateElement.Dispose();
            this.m_EmployeeElement.Dispose();
            this.m_ArrayHeaderElement.Dispose();
            this.m_ArrayElement.Dispose();
            this.m_ArrayOverlayElement.Dispose();
            // Designer components are released only on an explicit dispose, as in the standard
            // WinForms pattern.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Recreation

        /// <summary>Reload all current employees and recreate the drawing surface</summary>
        private void RecreateEverything()
        {
            // The wait cursor stays up for the whole reload and is restored when the using block
            // ends.
            using (new WaitCursor())
            {
                // -1 marks nothing to restore, which includes a scroll bar already at the top
                // (value 0).
                int scrollValue = -1;
                if (this.verticalScrollBar != null && this.verticalScrollBar.Value > 0)
                    scrollValue = this.verticalScrollBar.Value;

                // Runs before CreateDrawingSurface, so the surface is created after
                // CurrentEmployees has been replaced.
                ReloadCurrentEmployees();
                
                CreateDrawingSurface();

                // The online timer is created once, lazily. Its GUI callback calls this method
                // again, and that call skips this block because the field is then set.
                if (Lohn24.StundenTEST && this.onlineAttTimer == null)
                {
                    this.onlineAttTimer = new TimerThreadOnlineAttendance(1);
                    this.onlineAttTimer.timerUpdateGUI += OnlineAttTimer_timerUpdateGUI;
                    this.onlineAttTimer.StartTimerTurnus();
                }

                // The old position is restored only if it still fits. An old value of 400 against
                // a new Maximum of 300 leaves the scroll bar where the rebuild put it.
                if (scrollValue > 0 && this.verticalScrollBar != null &&
                    scrollValue <= this.verticalScrollBar.Maximum)
                    this.verticalScrollBar.Value = scrollValue;
            }
        }

        /// <summary>Timer thrad update GUI event</summary>
        private void OnlineAttTimer_timerUpdateGUI()
        {
            // Clears the online attendance cache on the shared instance before the full rebuild
            // that follows.
            Lohn24.Instance.ResetOnlineAttendanceCache();
            RecreateEverything();
        }

        private void ReloadCurrentEmployees()
        {
            List<Employee> currentEmployees = new List<Employee>();
            // Day mode keeps a one-day range, with both ends equal to Date.
            System.DateTime dateFrom = this.Date;
            System.DateTime dateTo = this.Date;
            if (this.DateMode == DateModes.Month) {
                // Month mode spans the whole month; for February of a leap year that is day 1
                // through day 29.
                dateFrom = new DateTime(dateTo.Year, dateTo.Month, 1);
                dateTo = new DateTime(dateTo.Year, dateTo.Month, DateTime.DaysInMonth(dateTo.Year, dateTo.Month));
            }
            else if (this.DateMode == DateModes.Week) {
                // DayOfWeek counts from Sunday = 0, so diff is the number of days since the
                // previous Sunday (7 on a Sunday).
                // For a Wednesday (diff 3), dateFrom is Date - 2 (Monday) and dateTo is Date + 5
                // (the following Monday).
                int diff = ((int)Date.DayOfWeek + 6) % 7 + 1;
                dateFrom = Date.AddDays(-1 * diff + 1);
                dateTo = Date.AddDays(-1 * diff + 7 + 1);
            }
            // Reset first and set again only when an employee is excluded by an ID, type or
            // department filter. Exclusion by the not-active filter does not set the button.
            this.toolStripButtonFilter.Checked = false;
            // An employee passes if no ID, type or department filter names them, and either the
            // not-active filter is off or their condition at Date is missing or counts as working.
            // They must also have entered by dateTo and must not have left on or before dateFrom;
            // a leave date equal to dateFrom still excludes them.
            foreach (Employee emp in this.m_Employees)
            {
                if (Lohn24.UserOptions.AttendanceFilteredEmployees != null && Lohn24.UserOptions.AttendanceFilteredEmployees.Contains(emp.ID))
                    this.toolStripButtonFilter.Checked = true;
                else if (Lohn24.UserOptions.AttendanceFilteredEmployeeTypes != null && Lohn24.UserOptions.AttendanceFilteredEmployeeTypes.Contains(emp.TypeCategory))
                    this.toolStripButtonFilter.Checked = true;
                else if (Lohn24.UserOptions.AttendanceFilteredDepartments != null && Lohn24.UserOptions.AttendanceFilteredDepartments.Contains(emp.Department))
                    this.toolStripButtonFilter.Checked = true;
                else if (!Lohn24.UserOptions.AttendanceFilteredNotAktive || emp.GetConditionAtDate(Date) == null || emp.GetConditionAtDate(Date).RepresentsWorking)
                {
                    //Nur anzeigen wenn Eintritt vor Datum
                    if (emp.EntranceNotNull <= dateTo)
                    {
                        //Probezeit bzw Entrance kann außerhalb sein
                        if (emp.Leave != null && emp.Leave.Value <= dateFrom)
                            continue;

                        currentEmployees.Add(emp);
                    }
                }
            }

            // Free employees go through the ID and department filters and the same date checks,
            // but no type filter and no not-active check.
            foreach (Employee emp in Lohn24.Instance.FreeEmployees)
            {
                if (Lohn24.UserOptions.AttendanceFilteredEmployees != null && Lohn24.UserOptions.AttendanceFilteredEmployees.Contains(emp.ID))
                    this.toolStripButtonFilter.Checked = true;
                else if (Lohn24.UserOptions.AttendanceFilteredDepartments != null && Lohn24.UserOptions.AttendanceFilteredDepartments.Contains(emp.Department))
                    this.toolStripButtonFilter.Checked = true;
                else
                {
                    //Nur anzeigen wenn Eintritt vor Datum
                    if (emp.EntranceNotNull <= dateTo)
                    {
                        //Probezeit bzw Entrance kann außerhalb sein
                        if (emp.Leave != null && emp.Leave.Value <= dateFrom)
                            continue;

                        currentEmployees.Add(emp);
                    }
                }
            }

            // The result is assigned through the property, not the field.
            this.CurrentEmployees = currentEmployees;
        }

        #endregion

        #region Layout Helpers

        /// <summary>Calculate the cell dimensions based upon the current control width.</summary>
        private void CalculateCellDimension()
        {
            // Computes for the whole client area, counting the scroll bar, and stores the results
            // in the fields used for drawing.
            CalculateCellDimension(this.ClientRectangle, true, out m_LeftOffset, out m_CellWidth);
        }

        /// <summary>Calculate the cell dimensions for the given target area.</summary>
        private void CalculateCellDimension(Rectangle targetArea, bool useScrollbar, out int leftOffset, out int cellWidth)
        {
            // Width left for cells after removing the right padding, the fixed area left of the
            // array and, when requested and visible, the scroll bar.
            int availableWidth = targetArea.Width - this.Padding.Right - LEFT_OF_ARRAY_AREA - (useScrollbar && this.verticalScrollBar.Visible ? this.verticalScrollBar.Width : 0);
            int columnCount = GetColumnCount();
            // Integer division. In day mode, with 1000 pixels and GetColumnCount returning 25, the
            // width is 1000 / 24 - 30 / 24 = 41 - 1 = 40.
            cellWidth = availableWidth / columnCount;
            if (this.DateMode == DateModes.Day)
                cellWidth = availableWidth / (columnCount - 1) - 30 / (columnCount - 1);
            // Cells never shrink below 25 pixels, even if the columns then no longer fit.
            if (cellWidth < 25)
                cellWidth = 25;
            // Leftover pixels after whole cells; 1005 pixels over 10 columns of 100 leave 5. When
            // the 25-pixel minimum overflows, for example 50 columns taking 1250 of 1000 pixels,
            // the negative result is clamped to 0.
            leftOffset = availableWidth - cellWidth * columnCount;
            if (leftOffset < 0)
                leftOffset = 0;
        }

        public Rectangle GetSelectionRectangle() {
            return GetSelectionRectangle(false);
        }

        /// <summary>
        /// Returns the union of all selected cells' rectangles, or Rectangle.Empty when nothing is
        /// selected.
        /// </summary>
        public Rectangle GetSelectionRectangle(bool inArrayNotOnScreen) {
            if (!CellsAreSelected())
                return System.Drawing.Rectangle.Empty;
            System.Drawing.Rectangle selectedCellArea = System.Drawing.Rectangle.Empty;
            foreach (Cell selectedCell in this.m_SelectedCells) {
                System.Drawing.Rectangle cellLoc = GetCellLocation(selectedCell);
                if (inArrayNotOnScreen) {
                    // Turns screen positions into array positions by adding the scroll offsets and
                    // removing the visible array origin. A horizontal scroll of 100 with the array
                    // shown at X 50 shifts each cell 50 pixels right.
                    cellLoc.Offset(this.horizontalScrollBar.Value - this.m_ArrayLocationVisible.X, this.verticalScrollBar.Value - this.m_ArrayLocationVisible.Y);
                }
                selectedCellArea = Util.UnionNonEmptyRect(selectedCellArea, cellLoc);
            }
            return selectedCellArea;
        }

        #endregion

        #region Updating the Database

        /// <summary>Save all of the current cell values to customer class.</summary>
        private void SaveCellValues(IEnumerable<Cell> newCells)
        {
            // Only day mode writes anything; in other modes this method leaves all data unchanged.
            int width = GetColumnCount();
            if (DateMode == DateModes.Day) {
                LinkedList<int> alreadySavedEmps = new LinkedList<int>();
                // Each distinct row is rebuilt once from all of its columns. Rows already done are
                // tracked in alreadySavedEmps.
                foreach (Cell cell in newCells) {
                    // falls für die gleiche Zeile mehrere Zellen ausgewählt sind, muss nur einmal die Employee.Hours geändert werden
                    if (!alreadySavedEmps.Contains(cell.Y)) {
                        List<Attendance> attendances = new List<Attendance>();
                        // The loop variable is the column index. Column y stands for hour y +
                        // StartHour.
                        for (int y = 0; y < width; y++) {
                            if (this.m_ArrayElement.Cells[y, cell.Y].Values != null) {
                                foreach (CellValue cellValue in this.m_ArrayElement.Cells[y, cell.Y].Values) {
                                    // Keeps CellValueAttendance and CellValueProfessionalSchool
                                    // entries but leaves out their Time types. From and To are
                                    // cast to int and then divided by 24 with integer division, so
                                    // 360 becomes 15.
                                    if (!(cellValue is CellValueAttendanceTime || cellValue is CellValueProfessionalSchoolTime) &&
                                        (cellValue is CellValueAttendance || cellValue is CellValueProfessionalSchool)) {
                                        attendances.Add(new Attendance(this.m_CurrentDate, y + StartHour,
                                            (int)cellValue.From / 24, (int)cellValue.To / 24));
                                    }
                                }
                            }
                        }
                        // Hours before the displayed range are not in the grid, so their stored
                        // attendance is copied over unchanged. With StartHour 6 these are hours 0
                        // to 5.
                        for (int y = 0; y < StartHour; y++)
                            attendances.AddRange(m_CurrentEmployees[cell.Y].GetAttendance(m_CurrentDate, y));
                        // The same applies after the range: with EndHour 20, y runs from 20 to 22
                        // and copies hours 21 to 23.
                        for (int y = EndHour; y < 23; y++)
                            attendances.AddRange(m_CurrentEmployees[cell.Y].GetAttendance(m_CurrentDate, y + 1));
                        // The grid hours and the copied outside hours are written back together as
                        // that day's attendance.
                        this.m_CurrentEmployees[cell.Y].SetAttendance(attendances, this.m_CurrentDate);
                        alreadySavedEmps.AddLast(cell.Y);
                    }
                }
            }
        }

        #endregion

        #region Absence Support

        /// <summary>Adds the absence/vacation to selected cells</summary>
        private void AddCellValueToSelection(CellValue cv)
        {
            // Same as the full overload with no custom title and no absence status.
            AddCellValueToSelection(cv, null, null);
        }

        /// <summary>Adds the absence/vacation/custom absence... to selected cells</summary>
        private void AddCellValueToSelection(CellValue cv, string customTitle, string customAbsenceStatus)
        {
            // Does nothing for a null value or an empty selection.
            if (cv == null || CellsAreSelected() == false)
                return;
            List<Absence> vacationsPlanned = new List<Absence>();
            // Captured before the selection is cleared further down; the planned-vacation mail at
            // the end uses it.
            Employee thisSelectedEmp = CurrentSelectedCellEmployee;
            if (cv is CellValueVacation || cv is CellValueIllness) {
                // Vacation and illness in a finished period continue only if WarnOfDonePeriode
                // returns false.
                if (Lohn24.Instance.IsPeriodeDone(Date.Year, Date.Month))
                    if (Lohn24.Instance.WarnOfDonePeriode())
                        return;
            }
            // If a reload from the database happened, the user is told to retry and nothing is
            // applied.
            if (ReloadDataFromDB()) {
                Lanravan.UI.MessageBoxEx.Show(Resources.IDS_RELOAD_FROM_DB_OCCURED_RETRY, Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            if (this.DateMode == DateModes.Day) {
                using (WaitCursor wc = new WaitCursor()) {
                    // In day mode these absence-like values become Absence records. Any other
                    // value is written into the selected cells and saved as attendance in the else
                    // branch.
                    if (cv is CellValueVacation || cv is CellValueIllness || cv is CellValueVacationPlanned || cv is CellValueProfessionalSchool || cv is CellValueProfessionalSchoolTime) {
                        int x1, x2, min, max;
                        x1 = this.m_SelectedCells.First.Value.Y;
                        x2 = this.m_SelectedCells.Last.Value.Y;
                        Color? customColor = null;
                        using (new WaitCursor()) {
                            min = Math.Min(x1, x2);
                            max = Math.Max(x1, x2);
                            // Covers every row from the lowest to the highest of the first and
                            // last selected rows, including rows between them that were not
                            // selected.
                            for (int i = min; i <= max; i++) {
                                Absence abs = new Absence();
                                abs.Type = cv.AbsenceType;
                                abs.CustomColor = customColor;
                                abs.CustomTitle = customTitle;
                                abs.LohnAbsenceState = customAbsenceStatus;
                                if (cv is CellValueProfessionalSchool) {
                                    // Professional school takes From and To as DateTime ticks and
                                    // covers whole days, with parts 0 to 1.
                                    abs.StartDay = new DateTime(cv.From);
                                    abs.EndDay = new DateTime(cv.To);
                                    abs.StartDayPart = 0;
                                    abs.EndDayPart = 1;
                                } else {
                                    abs.StartDay = this.m_CurrentFirstDate;
                                    // Other absences fall on the shown day, with From and To
                                    // divided by 1440 to give day fractions; 480 to 720 gives
                                    // 0.333… to 0.5.
                                    abs.StartDayPart = Convert.ToDecimal(cv.From) / Convert.ToDecimal(24 * 60);
                                    abs.EndDay = this.m_CurrentFirstDate;
                                    abs.EndDayPart = Convert.ToDecimal(cv.To) / Convert.ToDecimal(24 * 60);
                                }
                                if (cv.AbsenceType == AbsenceType.VacationPlanned || cv.AbsenceType == AbsenceType.Vacation) {
                                    abs.Value = m_CurrentEmployees[i].GetCalculatedVacationDays(abs);
                                    // Answering No stops here, but rows already processed in this
                                    // loop keep the absences that AddAbsence has already given
                                    // them.
                                    if (m_CurrentEmployees[i].VacationDaysLeft < abs.Value && Lanravan.UI.MessageBoxEx.Show(Resources.IDS_VACATION_WARNING, Resources.IDS_WARNING, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No) {
                                        Util.ReleaseLock(ref m_Lock);									
                                        return;
                                    }
                                }
                                if (abs.Type == AbsenceType.VacationPlanned) {
                                    vacationsPlanned.Add(abs);
                                }
                                // A non-empty custom title makes the value the calculated vacation
                                // days for every absence type, not only for vacation.
                                if (!string.IsNullOrWhiteSpace(customTitle)) {
                                    abs.Value = m_CurrentEmployees[i].GetCalculatedVacationDays(abs);
                                }
                                
                                AddAbsence(m_CurrentEmployees[i], abs);
                            }
                        }
                        this.m_SelectedCells.Clear();
                        //Damit die Zeiten nochmal berechnet werden
                        for (Int32 j = min; j <= max; j++)
                        {
                            // Reselects every column of each affected row so that the row times
                            // are computed again.
                            for (Int32 i = 0; i <= GetColumnCount() - 1; i++)
                            {
                                SelectCell(i, j, false);
                            }
                        }
                    }
                    else {
                        foreach (Cell cell in this.m_SelectedCells) {
                            cell.SetValue(cv);
                            this.m_ArrayElement.DrawCell(cell.X, cell.Y);
                        }
                        SaveCellValues(this.m_SelectedCells);
                    }
                    // Redraws column 24 of the first selected row.
                    this.m_ArrayElement.DrawCell(24, this.m_SelectedCells.First.Value.Y);
                    this.m_ArrayOverlayElement.Draw();
                    // The selection is dropped and the visible array area is invalidated so that
                    // the new values are painted.
                    UnselectAllCells(false);
                    InvalidateRect(this.m_ArrayLocationVisible);
                }
            }
            else {
                // The first and last selected cells span a block: columns give days from
                // m_CurrentFirstDate and rows give employees. Min and Max make the direction of
                // the selection irrelevant.
                int x1 = this.m_SelectedCells.First.Value.X;
                int y1 = this.m_SelectedCells.First.Value.Y;
                int x2 = this.m_SelectedCells.Last.Value.X;
                int y2 = this.m_SelectedCells.Last.Value.Y;
                Color? customColor = null;
                // A custom absence without a title asks for its details in AddAbsenceDialog. One
                // that already has a title reuses the value's own color.
                if (cv.AbsenceType == AbsenceType.Custom)
                {
                    if (customTitle == null)
                    {
                        List<Employee> empsSelected = new List<Employee>(1);

                        for (Int32 i = Math.Min(y1, y2); i <= Math.Max(y1, y2); i++)
                        {
                            empsSelected.Add(this.m_CurrentEmployees[i]);
                        }

                        AddAbsenceDialog dlg = new AddAbsenceDialog(this.m_CurrentFirstDate.AddDays(Math.Min(x1, x2)), new decimal(cv.From) / new decimal(24 * 60),
                            this.m_CurrentFirstDate.AddDays(Math.Max(x1, x2)), new decimal(cv.To) / new decimal(24 * 60), AbsenceType.Custom, empsSelected);
                        // On cancel the lock is released and nothing is added.
                        if (dlg.ShowDialog(this) != DialogResult.OK) {
                            Util.ReleaseLock(ref m_Lock);
                            return;
                        }
                        customTitle = dlg.CustomTitle;
                        customColor = dlg.CustomColor;
                        // The chosen color is also written into the passed value, so the caller's
                        // CellValue changes as well.
                        if (customColor != null)
                            cv.Color = customColor.Value;
                    }
                    else
                        customColor = cv.Color;
                }
                using (WaitCursor wc = new WaitCursor()) {
                    // Every employee row gets one Absence over the same span. With a Monday first
                    // date and columns 4 back to 2, that span is Wednesday to Friday.
                    for (Int32 i = Math.Min(y1, y2); i <= Math.Max(y1, y2); i++)
                    {
                        Absence abs = new Absence();
                        abs.Type = cv.AbsenceType;
                        abs.CustomColor = customColor;
                        abs.CustomTitle = customTitle;
                        abs.LohnAbsenceState = customAbsenceStatus;
                        abs.StartDay = this.m_CurrentFirstDate.AddDays(Math.Min(x1, x2));
                        abs.StartDayPart = new decimal(cv.From) / new decimal(24 * 60);
                        abs.EndDay = this.m_CurrentFirstDate.AddDays(Math.Max(x1, x2));
                        abs.EndDayPart = new decimal(cv.To) / new decimal(24 * 60);

                        if (cv.AbsenceType == AbsenceType.VacationPlanned || cv.AbsenceType == AbsenceType.Vacation)
                        {
                            abs.Value = m_CurrentEmployees[i].GetCalculatedVacationDays(abs);
                            // As in day mode, declining the warning stops the loop, and earlier
                            // rows keep their new absences.
                            if (m_CurrentEmployees[i].VacationDaysLeft < abs.Value && Lanravan.UI.MessageBoxEx.Show(Resources.IDS_VACATION_WARNING, Resources.IDS_WARNING, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No) {
                                Util.ReleaseLock(ref m_Lock);
                                return;
                            }
                        }
                        if (abs.Type == AbsenceType.VacationPlanned)
                            vacationsPlanned.Add(abs);
                        AddAbsence(m_CurrentEmployees[i], abs);
                    }
                }
                // In week mode the first selected cell is redrawn; the overlay is redrawn in every
                // mode.
                if (this.DateMode == DateModes.Week) {
                    this.m_ArrayElement.DrawCell(this.m_SelectedCells.First.Value.X, this.m_SelectedCells.First.Value.Y);
                }					
                this.m_ArrayOverlayElement.Draw();
                UnselectAllCells(false);
                InvalidateRect(this.m_ArrayLocationVisible);
            }            
            // One mail goes out for all planned vacations collected in either branch, addressed
            // through the employee captured at the start. The early returns above skip it.
            if(vacationsPlanned.Count > 0)
                Util.SendVacationPlannedMail(thisSelectedEmp, vacationsPlanned);
        }

        #endregion
    }
}
