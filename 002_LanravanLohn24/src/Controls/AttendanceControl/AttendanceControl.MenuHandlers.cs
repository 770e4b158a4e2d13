/*
 * Handles the context-menu commands of the attendance grid. Each handler acts on state the control
 * shares. The selected cells are read through m_SelectedCells: the first cell's Y is the employee
 * row, and the first and last X are grid columns. The block and employee that were right-clicked
 * are read through m_RightClickedOnAbsenceBlock and m_RightClickedOnEmployee. In Day mode a column
 * stands for one hour counted from StartHour, so handlers turn columns into times and times back
 * into columns. Changes go either through AddCellValueToSelection or straight to the Employee and
 * Lohn24.Instance. The handlers then repaint, either with RecreateEverything or by calling
 * m_ArrayOverlayElement.Draw followed by InvalidateRect.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lanravan;
using Lanravan.UI;
using Lanravan.Lohn24.Controls;
using Lanravan.Lohn24.Properties;

#endregion

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;
    public sealed partial class AttendanceControl : System.Windows.Forms.UserControl, Lanravan.Lohn24.UI.SolvoNia.SolvoNiaable
    {

        #region private EventHandler

        /// <summary>
        /// Attaches every document of the right-clicked absence block to a new mail. Each file is
        /// decrypted to a temporary file and copied under a readable name, and the collected paths
        /// are handed to MAPI.
        /// </summary>
        private void menuItemSendDocument_Click(object sender, EventArgs e)
        {
            // Returns when Util.Assert yields true for the check that a block with documents
            // exists, and also when no block was right-clicked, so the lines below can use the
            // block without a null check.
            if (Util.Assert(m_RightClickedOnAbsenceBlock != null && m_RightClickedOnAbsenceBlock.HasDocuments) ||
                m_RightClickedOnAbsenceBlock == null)
                return;

            // The array has one slot per stored document name and keeps that order, so the loop
            // below can replace each entry in place.
            string[] filenames = new string[m_RightClickedOnAbsenceBlock.DocumentFiles.Count];

            int i = 0;
            foreach (string s in m_RightClickedOnAbsenceBlock.DocumentFiles)
            {
                // The stored path is the document root, then the ID of the employee in the first
                // selected row, then a backslash, then the stored file name. The employee comes
                // from the selection, not from the block.
                filenames[i] = Lohn24.DocumentPath + CurrentEmployees[m_SelectedCells.First.Value.Y].ID.ToString() + "\\" + s;
                i++;
            }

            for (i = 0; i < filenames.Length; i++)
            {
                try
                {
                    // Path.GetFileName keeps only the name part of the full server path; the
                    // extension is then looked up from that name alone.
                    string targetFile = Path.GetFileName(filenames[i]); // this way we remove the server path
                    string extension = Util.GetOriginalExtension(targetFile);
                    // For a name such as report.pdf.dat, the extension is stripped twice, which
                    // leaves report. The copy below then gets report plus whatever extension
                    // Util.GetOriginalExtension returned.
                    if (filenames[i].ToLower().EndsWith(".dat"))
                        targetFile = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(filenames[i]));

                    // After this line the entry points at the decrypted temporary file, and the
                    // next line works on its directory.
                    filenames[i] = Util.DeCryptFileToTempFile(filenames[i], extension);
                    // The copy sits next to the temporary file under the readable name, so the
                    // mail client shows that name instead of the temporary one.
                    Util.CopyOverwriteFile(filenames[i], Path.GetDirectoryName(filenames[i]) + "\\" + targetFile + extension);
                    // The array entry is replaced with the renamed copy, and that path is what
                    // gets attached.
                    filenames[i] = Path.GetDirectoryName(filenames[i]) + "\\" + targetFile + extension;
                }
                catch (Exception ex)
                {
                    // A failure on one document is reported in a message box and the loop goes on
                    // with the remaining files, so one bad file does not stop the mail.
                    MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_FILE_COPY_ERROR + ex.Message,
                        Lanravan.Lohn24.Properties.Resources.IDS_ERROR, MessageBoxIcon.Hand);
                    // The failed entry is set to an empty string and is still passed to
                    // AddAttachment in the loop below.
                    filenames[i] = "";
                }

            }

            MAPI m = new MAPI();
            foreach (string s in filenames)
            {
                m.AddAttachment(s);
            }
            // Opens the mail client's compose window with an empty recipient and subject; the
            // attachments were queued before this call.
            m.SendMailPopup("", "");
        }

        /// <summary>
        /// Asks for confirmation, then deletes every document of the right-clicked block through
        /// Lohn24.Instance.DeleteDocument, one full path at a time.
        /// </summary>
        private void menuItemDeleteDocument_Click(object sender, EventArgs e)
        {
            if (Util.Assert(m_RightClickedOnAbsenceBlock != null && m_RightClickedOnAbsenceBlock.HasDocuments) ||
                m_RightClickedOnAbsenceBlock == null)
                return;

            // Answering No leaves all documents in place. Only a Yes answer goes on to the
            // deletion.
            if (MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_DELETE_ALL_DOCUMENTS_QUESTION, 
                Lanravan.Lohn24.Properties.Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            string[] filenames = new string[m_RightClickedOnAbsenceBlock.DocumentFiles.Count];

            int i = 0;
            foreach (string s in m_RightClickedOnAbsenceBlock.DocumentFiles)
            {
                // Paths are built the same way as in menuItemSendDocument_Click, so both handlers
                // address the same files.
                filenames[i] = Lohn24.DocumentPath + CurrentEmployees[m_SelectedCells.First.Value.Y].ID.ToString() + "\\" + s;
                i++;
            }

            foreach (string s in filenames)
            {
                Lohn24.Instance.DeleteDocument(s);
            }
        }

        /// <summary>
        /// Turns a planned vacation into an approved one. It can first show a notification mail to
        /// the employee, then replaces the planned block with a Vacation absence and saves.
        /// </summary>
        private void menuItemAcceptVacationPlan_Click(object sender, EventArgs e)
        {
            // Goes on only for a right-clicked block of type VacationPlanned with exactly one cell
            // selected. Otherwise it returns, as the guard in the send handler does.
            if (Util.Assert(m_RightClickedOnAbsenceBlock != null  &&
                m_RightClickedOnAbsenceBlock.Type == AbsenceType.VacationPlanned &&
                OneCellIsSelected()) ||
                m_RightClickedOnAbsenceBlock == null)
                return;

            int empIndex = m_SelectedCells.First.Value.Y;

            // Stops when Lohn24 reports that the block's start day lies in a closed period, before
            // any dialog is shown.
            if (Lohn24.Instance.CancelBecauseOfDonePeriode(m_RightClickedOnAbsenceBlock.StartDay))
                return;

            // Holding Ctrl skips the notification dialog and approves at once.
            if ((ModifierKeys & Keys.Control) != Keys.Control)
            {
                string text;
                // The salutation depends on the employee's Sex field; an employee who is neither
                // Female nor Male gets the neutral form.
                if (CurrentEmployees[empIndex].Sex == Employee.SexEnum.Female)
                    text = "Sehr geehrte Frau " + CurrentEmployees[empIndex].LastName + ",\r\n\r\n";
                else if (CurrentEmployees[empIndex].Sex == Employee.SexEnum.Male)
                    text = "Sehr geehrter Herr " + CurrentEmployees[empIndex].LastName + ",\r\n\r\n";
                else
                    text = "Sehr geehrt* " + CurrentEmployees[empIndex].LastName + ",\r\n\r\n";

                text += "Ihr Urlaubsantrag vom " + 
                    m_RightClickedOnAbsenceBlock.StartDay.ToShortDateString() +
                    " bis " + m_RightClickedOnAbsenceBlock.EndDay.ToShortDateString() +
                    " wurde genehmigt.\r\n\r\nMit freundlichen Grüßen\r\n";

                VacationPlannedNotificationDialog dlg =
                    new VacationPlannedNotificationDialog(CurrentEmployees[empIndex].BusinessEMail,
                    "Urlaubsantrag genehmigt", text);
                // Cancelling the notification dialog cancels the whole approval, so the planned
                // block stays as it is.
                if (dlg.ShowDialog() == DialogResult.Cancel)
                    return;
            }

            // The new Vacation absence copies the start day, end day, day parts and Value of the
            // planned block. Documents and memo are carried over by the call right after.
            Absence newAbsence = new Absence(AbsenceType.Vacation,
                m_RightClickedOnAbsenceBlock.StartDay, m_RightClickedOnAbsenceBlock.StartDayPart,
                m_RightClickedOnAbsenceBlock.EndDay, m_RightClickedOnAbsenceBlock.EndDayPart,
                m_RightClickedOnAbsenceBlock.Value, null);
            // "null" for documentlist -> we will take this over manually after creating the new absence
            newAbsence.AppendDocumentAndMemoFrom(m_RightClickedOnAbsenceBlock);

            // The planned block is removed before its replacement is added.
            RemoveRightClickedAbsence(false);
            // Adds the new absence to the employee; the meaning of the arguments true and 1 lies
            // in Employee.AddAbsence.
            CurrentEmployees[empIndex].AddAbsence(newAbsence, true, 1);

            // The change is saved at once, so it takes effect without any further save step.
            CurrentEmployees[empIndex].SaveAbsences();

            // Redraws every column of this employee's row, so the whole range of the former block
            // shows the new state.
            for (int i = 0; i < GetColumnCount(); i++)
            {
                m_ArrayElement.DrawCell(i, empIndex);
            }

            m_ArrayOverlayElement.Draw();
            InvalidateRect(m_ArrayLocationVisible);
        }

        /// <summary>
        /// Rejects a planned vacation. It can show a rejection notification, then removes the
        /// right-clicked block.
        /// </summary>
        private void menuItemDenyVacationPlan_Click(object sender, EventArgs e)
        {
            if (Util.Assert(m_RightClickedOnAbsenceBlock != null && 
                m_RightClickedOnAbsenceBlock.Type == AbsenceType.VacationPlanned &&
                OneCellIsSelected()) || 
                m_RightClickedOnAbsenceBlock == null)
                return;

            int empIndex = m_SelectedCells.First.Value.Y;

            // As on approval, Ctrl suppresses the notification, and Cancel in the dialog keeps the
            // planned block.
            if ((ModifierKeys & Keys.Control) != Keys.Control)
            {
                string text;
                if (CurrentEmployees[empIndex].Sex == Employee.SexEnum.Female)
                    text = "Sehr geehrte Frau " + CurrentEmployees[empIndex].LastName + ",\r\n\r\n";
                else if (CurrentEmployees[empIndex].Sex == Employee.SexEnum.Male)
                    text = "Sehr geehrter Herr " + CurrentEmployees[empIndex].LastName + ",\r\n\r\n";
                else
                    text = "Sehr geehrt* " + CurrentEmployees[empIndex].LastName + ",\r\n\r\n";

                text += "Ihr Urlaubsantrag vom " +
                    m_RightClickedOnAbsenceBlock.StartDay.ToShortDateString() +
                    " bis " + m_RightClickedOnAbsenceBlock.EndDay.ToShortDateString() +
                    " wurde leider abgelehnt.\r\n\r\nMit freundlichen Grüßen\r\n";

                VacationPlannedNotificationDialog dlg =
                    new VacationPlannedNotificationDialog(CurrentEmployees[empIndex].BusinessEMail,
                    "Urlaubsantrag abgelehnt", text);
                if (dlg.ShowDialog() == DialogResult.Cancel)
                    return;
            }


            // Uses the default form of RemoveRightClickedAbsence, whereas approval passes false.
            RemoveRightClickedAbsence();
        }

        /// <summary>
        /// Lets the user change how many vacation days an approved vacation block counts.
        /// </summary>
        private void menuItemChangeVacationDays_Click(object sender, EventArgs e)
        {
            // Only a block of type Vacation with one selected cell qualifies.
            if (Util.Assert(m_RightClickedOnAbsenceBlock != null && 
                m_RightClickedOnAbsenceBlock.Type == AbsenceType.Vacation &&
                OneCellIsSelected()) || 
                m_RightClickedOnAbsenceBlock == null)
                return;

            int empIndex = m_SelectedCells.First.Value.Y;

            ChangeVacationDaysDialog dlg = new ChangeVacationDaysDialog(CurrentEmployees[empIndex], m_RightClickedOnAbsenceBlock);
            // The new value is applied through the employee only when the dialog closes with OK.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                CurrentEmployees[empIndex].ChangeVacationDaysValue(m_RightClickedOnAbsenceBlock, dlg.NewValue);
            }
        }

        /// <summary>
        /// Opens the memo editor for the right-clicked absence block and stores the edited memo and
        /// its publish flag.
        /// </summary>
        private void menuItemMemo_Click(object sender, EventArgs e)
        {

            if (Util.Assert(m_RightClickedOnAbsenceBlock != null) ||
                m_RightClickedOnAbsenceBlock == null)
                return;

            Lanravan.Lohn24.UI.MemoDialog memoDlg = new Lanravan.Lohn24.UI.MemoDialog(m_RightClickedOnAbsenceBlock.Memo, true, false);

            if (memoDlg.ShowDialog(this) == DialogResult.OK)
            {
                // The memo is stored through the employee in the first selected row; the overlay
                // is then redrawn so the memo's display is refreshed.
                CurrentEmployees[m_SelectedCells.First.Value.Y].AddMemoToAbsence(m_RightClickedOnAbsenceBlock, memoDlg.Memo, memoDlg.Publish);
                m_ArrayOverlayElement.Draw();
                InvalidateRect(m_ArrayLocationVisible);
            }
        }

        /// <summary>
        /// Shows the online attendance view for the control's Date and the employee in the first
        /// selected row.
        /// </summary>
        private void menuItemOnlineAttendance(object sender, EventArgs e)
        {
            // get the selected employee
            AttendanceOnlineDialog dlg = new AttendanceOnlineDialog(Date, CurrentEmployees[m_SelectedCells.First.Value.Y]);
            dlg.ShowDialog(this);
        }


        /// <summary>
        /// Records home-office time. In Day mode it opens a time dialog for the selected hour span;
        /// in other modes it marks the selected cells as home-office attendance.
        /// </summary>
        private void menuitemDayHomeOfficeTime_Click(object sender, EventArgs e)
        {
            if (DateMode == DateModes.Day)
            {
                // The limit of two attendance times per day applies only when Lohn24.StundenTEST
                // is off.
                if (!Lohn24.StundenTEST)
                {
                    if (CurrentEmployees[m_SelectedCells.First.Value.Y].GetAttendanceTimeForDay(this.Date).Count >= 2)
                    {
                        MessageBoxEx.Show("Sie können nicht mehr als zwei Anwesenheiten eintragen! Bitte löschen Sie eine Anwesenheit oder bearbeiten Sie eine bestehende!",
                            "Anlegen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Clearing the selection and rebuilding drops the rejected selection from
                        // the grid.
                        m_SelectedCells.Clear();
                        RecreateEverything();
                        return;
                    }
                }

                // Columns become hours. With StartHour 6 and columns 2 to 5 selected, the span
                // runs from 8:00 to 12:00, because the end is the hour after the last column.
                int fromHour = m_SelectedCells.First.Value.X + StartHour;
                int toHour = m_SelectedCells.Last.Value.X + 1 + StartHour;
                int toMinute = 0;
                // An end hour of 24 cannot be given to DateTime, so it is shown as 23:59, the last
                // minute of the same day.
                if (toHour == 24)
                {
                    toHour = 23;
                    toMinute = 59;
                }

                DateTime from = new DateTime(Date.Year, Date.Month, Date.Day, fromHour, 0, 0);
                DateTime to = new DateTime(Date.Year, Date.Month, Date.Day, toHour, toMinute, 0);

                AttendanceDialog ad = new AttendanceDialog(Date, from, to,
                    CurrentEmployees[m_SelectedCells.First.Value.Y],Attendance.ActivityHomeOffice);
                ad.ShowDialog();

                // A non-null AttTime means the dialog produced a time. Only then are the cells
                // marked and the grid rebuilt.
                if (ad.AttTime != null)
                {
                    AddCellValueToSelection(new CellValueAttendanceTime());
                    m_SelectedCells.Clear();
                    RecreateEverything();
                }
            }
            else
                AddCellValueToSelection(new CellValueAttendance(Attendance.ActivityHomeOffice));
        }


        /// <summary>
        /// Records ordinary work attendance. It works the same way as the home-office handler but
        /// uses Attendance.ActivityArbeit and first checks that a cell is selected.
        /// </summary>
        private void menuItemAttendance_Click(object sender, EventArgs e)
        {
            if (m_SelectedCells.First == null || m_SelectedCells.First.Value == null)
                return;

            if (DateMode == DateModes.Day)
            {
                //-- CHECK If more than 2 Attendance Times 
                if (!Lohn24.StundenTEST)
                {
                    if (CurrentEmployees[m_SelectedCells.First.Value.Y].GetAttendanceTimeForDay(this.Date).Count >= 2)
                    {
                        MessageBoxEx.Show("Sie können nicht mehr als zwei Anwesenheiten eintragen! Bitte löschen Sie eine Anwesenheit oder bearbeiten Sie eine bestehende!",
                            "Anlegen nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        m_SelectedCells.Clear();
                        RecreateEverything();
                        return;
                    }
                }

                int fromHour = m_SelectedCells.First.Value.X + StartHour;
                int toHour = m_SelectedCells.Last.Value.X + 1 + StartHour;
                int toMinute = 0;
                if (toHour == 24)
                {
                    toHour = 23;
                    toMinute = 59;
                }

                DateTime from = new DateTime(Date.Year, Date.Month, Date.Day, fromHour, 0, 0);
                DateTime to = new DateTime(Date.Year, Date.Month, Date.Day, toHour, toMinute, 0);
                // The dialog gets the start and end times computed from the selection as its
                // defaults.
                AttendanceDialog ad = new AttendanceDialog(Date, from, to,
                    CurrentEmployees[m_SelectedCells.First.Value.Y], Attendance.ActivityArbeit);
                ad.ShowDialog();

                if (ad.AttTime != null)
                {
                    CellValueAttendanceTime atv = new CellValueAttendanceTime();
                    AddCellValueToSelection(atv);
                    m_SelectedCells.Clear();
                    RecreateEverything();
                }

            }
            else
                AddCellValueToSelection(new CellValueAttendance());
        }

        /// <summary>
        /// Edits a single attendance time in Day mode. The grid cells of the old time span are
        /// cleared, and the cells of the edited span are marked.
        /// </summary>
        private void menuItemAttendanceChange_Click(object sender, EventArgs e)
        {
            if (DateMode == DateModes.Day)
            {
                List<AttendanceTime> times = GetSelectedAttendanceTime();
                AttendanceDialog ad = null;

                // Both variables hold column indices taken from whole hours, despite their names.
                // With StartHour 6, a time of 9:00 to 13:00 gives columns 3 and 7.
                int fromMinute = times[0].FromTime.Hour - StartHour;
                int toMinute = times[0].ToTime.Value.Hour - StartHour;
                Employee currentEmployee = CurrentEmployees[m_SelectedCells.First.Value.Y];

                // Editing is refused when the selection covers more than one attendance time.
                if (times.Count > 1)
                {
                    MessageBoxEx.Show("Sie können nicht mehrere Anwesenheitszeiten bearbeiten!", "Mehrere Anwesenheitszeiten",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_SelectedCells.Clear();
                    RecreateEverything();
                    return;
                }
                

                // Editing is allowed for users with the vacation right for this employee, or for
                // the employee's own record.
                if (Lohn24.Instance.CurrentUser.HasRightVacation(currentEmployee.ID)
                    || Lohn24.Instance.CurrentUser.IsSamePersID(currentEmployee.ID))
                {
                    ad = new AttendanceDialog(times[0], CurrentEmployees[m_SelectedCells.First.Value.Y], false);
                    ad.ShowDialog();
                }
                else
                {
                    MessageBoxEx.Show("Sie haben nicht die Berechtigung diese Anwesenheitszeit zu bearbeiten.\n" +
                        "Bitte wenden Sie sich an einen Vorgesetzten mit mehr Rechten im Lohn24!", Lanravan.Lohn24.Properties.Resources.IDS_RIGHTS_ERROR, MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    m_SelectedCells.Clear();
                    RecreateEverything();
                    return;
                }
                // Goes on only when the dialog produced a time and its active control does not
                // carry the caption &Abbrechen.
                if (ad.AttTime != null && ad.ActiveControl.Text != "&Abbrechen")
                {
                    int empIndex = m_SelectedCells.First.Value.Y;
                    m_SelectedCells.Clear();

                    // The old columns are selected with the third argument true, so the values
                    // other than CellValueAttendance can be stripped from them.
                    for (int cellnr = fromMinute; cellnr < toMinute; cellnr++)
                    {
                        SelectCell(cellnr, empIndex,true);
                    }

                    foreach (Cell c in m_SelectedCells)
                    {
                        c.RemoveValuesExcept(typeof(CellValueAttendance));
                    }
                    m_SelectedCells.Clear();

                    // The old range is selected a second time and then cleared; the effect of this
                    // pass lies inside SelectCell.
                    for (int cellnr = fromMinute; cellnr < toMinute; cellnr++)
                    {
                        SelectCell(cellnr, empIndex, true);
                    }
                    m_SelectedCells.Clear();

                    //-- We have to select all the previous cells and the new cell
                    //-- because we don't want to lose the attendance before the first selected attendance
                    
                    int newToMinute = ad.AttTime.ToTime.Value.Hour - StartHour;

                    // A partial last hour still takes its column. For example, 9:15 to 13:30 with
                    // StartHour 7 ends at column 6, which becomes 7, so columns 2 to 6 get marked.
                    if (ad.AttTime.ToTime.Value.Minute > 0)
                        newToMinute++;

                    for (int cellnr = ad.AttTime.FromTime.Hour - StartHour; cellnr < newToMinute; cellnr++)
                    {
                        SelectCell(cellnr, empIndex,true);
                    }

                    // Marks the newly selected columns for the edited time, then the tail clears
                    // the selection and rebuilds the grid.
                    AddCellValueToSelection(new CellValueAttendanceTime());
                }

                m_SelectedCells.Clear();
                RecreateEverything();
            }
        }

        /// <summary>
        /// Marks the selection with a range of 0 to 1080; 1080 is three quarters of the 1440 used
        /// as the end in the absent handlers below.
        /// </summary>
        private void menuItemAttendanceThreeQuarter_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueAttendance(0, 1080));
        }

        /// <summary>
        /// Uses 720, half of 1440, for the half-day variant.
        /// </summary>
        private void menuItemAttendanceHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueAttendance(0, 720));
        }

        /// <summary>
        /// Uses 360, a quarter of 1440, for the quarter variant.
        /// </summary>
        private void menuItemAttendanceQuarter_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueAttendance(0, 360));
        }

        /// <summary>
        /// Marks the employee as absent. In Day mode, any selected attendance times are deleted;
        /// otherwise an empty attendance range of 0 to 0 is written to the selection.
        /// </summary>
        private void menuItemAbsent_Click(object sender, EventArgs e)
        {
            if (DateMode == DateModes.Day)
            {
                List<AttendanceTime> times = GetSelectedAttendanceTime();
                if (times.Count > 0)
                {
                    // The employee row is read before the selection is cleared, because the loop
                    // below rebuilds the selection.
                    int empIndex = m_SelectedCells.First.Value.Y;
                    m_SelectedCells.Clear();
                    foreach (AttendanceTime att in times)
                    {
                        // Deletes the stored attendance time through Lohn24 first; the cell values
                        // are removed only after the loop.
                        Lohn24.Instance.RemoveAttendanceTime(CurrentEmployees[empIndex], att);

                        // The column range rounds a partial last hour up. For example, 8:00 to
                        // 12:45 with StartHour 6 gives columns 2 to 6.
                        int toMinutes = att.ToTime.Value.Hour - StartHour;
                        if (att.ToTime.Value.Minute > 0)
                            toMinutes++;

                        // select all affected cells for later repaint
                        for (int cellnr = att.FromTime.Hour - StartHour;
                            cellnr < toMinutes; cellnr++)
                        {
                            SelectCell(cellnr, empIndex,false);
                        }
                    }

                    foreach(Cell c in m_SelectedCells)
                    {
                        // Only the attendance-time values are stripped from the affected cells;
                        // other values stay.
                        c.RemoveValue(typeof(CellValueAttendanceTime));
                    }
                    RecreateEverything();
                }
                else
                    AddCellValueToSelection(new CellValueAttendance(0,0));
            }
            else
                AddCellValueToSelection(new CellValueAttendance(0,0));
        }

        /// <summary>
        /// Adds a short absence within a day through AddDayAbsenceTimeDialog, using the selected
        /// hour columns as the default span.
        /// </summary>
        private void menuItemDayAbsenceTime_Click(object sender, EventArgs e)
        {
            // A short absence is refused on days that already hold a vacation or a planned
            // vacation.
            foreach (Absence a in CurrentEmployees[m_SelectedCells.First.Value.Y].GetAbsences(Date))
            {
                if (a.Type == AbsenceType.Vacation || a.Type == AbsenceType.VacationPlanned)
                {
                    MessageBoxEx.Show("Sie können kein 'kurzfristige Abwesenheit' hinzufügen ",
                        "Eintrag nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The selection turns into times the same way as for attendance, including the 23:59
            // end when the span reaches hour 24.
            int fromHour = m_SelectedCells.First.Value.X + StartHour;
            int toHour = m_SelectedCells.Last.Value.X + 1 + StartHour;
            int toMinute = 0;
            if (toHour == 24)
            {
                toHour = 23;
                toMinute = 59;
            }

            DateTime from = new DateTime(Date.Year, Date.Month, Date.Day, fromHour, 0, 0);
            DateTime to = new DateTime(Date.Year, Date.Month, Date.Day, toHour, toMinute, 0);
            
            Form ad = new AddDayAbsenceTimeDialog(Date, from, to,
                CurrentEmployees[m_SelectedCells.First.Value.Y]);
            ad.ShowDialog();

            // The cells are marked and rebuilt only when the dialog reports OK.
            if (ad.DialogResult == DialogResult.OK)
            {
                AddCellValueToSelection(new CellValueDayAbsenceTime());
                RecreateEverything();
            }
        
        }

        /// <summary>
        /// Deletes the short absences covered by the selection, then strips their cell values and
        /// rebuilds the grid.
        /// </summary>
        private void menuItemDayAbsenceTimeRemove_Click(object sender, EventArgs e)
        {
            List<DayAbsenceInfo> times = GetSelectedDayAbsenceInfo();
            if (times.Count > 0)
            {
                int empIndex = m_SelectedCells.First.Value.Y;
                m_SelectedCells.Clear();
                foreach (DayAbsenceInfo dai in times)
                {
                    // Each entry is removed through Lohn24 before its columns are selected for
                    // repainting.
                    Lohn24.Instance.RemoveDayAbsenceInfo(CurrentEmployees[empIndex], dai);

                    // A partial last hour takes its column here too, so an entry ending at 14:20
                    // keeps column 14 minus StartHour, plus one.
                    int toMinutes = dai.To.Hour - StartHour;
                    if (dai.To.Minute > 0)
                        toMinutes++;

                    // select all affected cells for later repaint
                    for (int cellnr = dai.From.Hour - StartHour;
                        cellnr < toMinutes; cellnr++)
                    {
                        SelectCell(cellnr, empIndex,false);
                    }
                }

                foreach (Cell c in m_SelectedCells)
                {
                    c.RemoveValue(typeof(CellValueDayAbsenceTime));
                }
                RecreateEverything();
            }
        }

        /// <summary>
        /// The absent variants mark only the tail of the 1440 range. For example, 1080 to 1440
        /// leaves the first three quarters as attendance.
        /// </summary>
        private void menuItemAbsentThreeQuarter_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueAttendance(1080, 1440));
        }

        private void menuItemAbsentHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueAttendance(720, 1440));
        }

        private void menuItemAbsentQuarter_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueAttendance(360, 1440));
        }

        private void menuItemIllness_Click(object sender, EventArgs e)
        {
            // While the Full submenu item is visible, a plain click on the parent item does
            // nothing, so the user picks a variant from the submenu.
            if (!menuItemIllnessFull.Visible)
                AddCellValueToSelection(new CellValueIllness());
        }

        /// <summary>
        /// A double click marks a full illness no matter whether the submenu is shown.
        /// </summary>
        private void menuItemIllness_DoubleClick(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueIllness());
        }

        private void menuItemIllnessFull_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueIllness());
        }

        private void menuItemIllnessFirstHalf_Click(object sender, EventArgs e)
        {
            // The halves split the range at 720: 0 to 720 is the first half and 720 to 1440 is the
            // second.
            AddCellValueToSelection(new CellValueIllness(0, 720));
        }

        private void menuItemIllnessSecondHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueIllness(720, 1440));
        }

        private void menuItemVacation_Click(object sender, EventArgs e)
        {
            // Works like the illness parent item but rebuilds the grid afterwards, as every
            // vacation variant does.
            if (!menuItemVacationFull.Visible)
            {
                AddCellValueToSelection(new CellValueVacation());
                RecreateEverything();
            }
        }

        private void menuItemVacation_DoubleClick(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacation());
            RecreateEverything();
        }

        private void menuItemVacationFull_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacation());
            RecreateEverything();
        }

        private void menuItemVacationFirstHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacation(0, 720));
            RecreateEverything();
        }

        private void menuItemVacationSecondHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacation(720, 1440));
            RecreateEverything();
        }

        private void menuItemVacationPlanned_Click(object sender, EventArgs e)
        {
            // Acts only while its Full submenu item is hidden.
            if (!menuItemVacationPlannedFull.Visible)
                AddCellValueToSelection(new CellValueVacationPlanned());

        }

        private void menuItemVacationPlanned_DoubleClick(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacationPlanned());
        }

        private void menuItemVacationPlannedFull_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacationPlanned());
        }

        private void menuItemVacationPlannedFirstHalf_Click(object sender, System.EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacationPlanned(0, 720));
        }

        private void menuItemVacationPlannedSecondHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueVacationPlanned(720, 1440));
        }

        private void menuItemCustom_Click(object sender, EventArgs e)
        {
            // Acts only while its Full submenu item is hidden.
            if (!menuItemCustomFull.Visible)
                AddCellValueToSelection(new CellValueCustom());
        }
        /// <summary>
        /// Marks vocational school. Outside Day mode it marks whole cells; in Day mode it stores
        /// the selected hour span as tick values.
        /// </summary>
        private void menuItemProfessionalSchool_Click(object sender, EventArgs e)
        {
            if (DateMode != DateModes.Day)
            {
                AddCellValueToSelection(new CellValueProfessionalSchool());
                return;
            }


            int fromHour = m_SelectedCells.First.Value.X + StartHour;
            int toHour = m_SelectedCells.Last.Value.X + 1 + StartHour;
            // Unlike the attendance handlers, an end hour of 24 becomes 23:00, not 23:59.
            if (toHour == 24)
            {
                toHour = 23;
            }

            DateTime from = new DateTime(Date.Year, Date.Month, Date.Day, fromHour, 0, 0);
            DateTime to = new DateTime(Date.Year, Date.Month, Date.Day, toHour, 0, 0);

            // The span is passed as DateTime ticks. For example, columns 1 to 3 with StartHour 7
            // give 8:00 to 11:00 on Date.
            AddCellValueToSelection(new CellValueProfessionalSchool(from.Ticks, to.Ticks));


            m_SelectedCells.Clear();

            RecreateEverything();
        }
        private void menuItemCustomFull_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueCustom());
        }

        private void menuItemCustomFirstHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueCustom(0, 720));
        }

        /// <summary>
        /// Applies the custom absence type stored in the clicked menu item's Tag. Outside Day mode
        /// it then opens the memo editor for the resulting absence.
        /// </summary>
        private void menuItemCustomAbsenceNote_Click(object sender, EventArgs e)
        {
            if (m_SelectedCells.Count == 0 || m_SelectedCells.First == null)
                return;

            // Cell and row are read before AddCellValueToSelection is called.
            int cellIndex = m_SelectedCells.First.Value.X;
            int empIndex = m_SelectedCells.First.Value.Y;

            CustomAbsence ci = (CustomAbsence)((ToolStripMenuItem)sender).Tag;
            // The color, title and absence state all come from the CustomAbsence in the Tag.
            AddCellValueToSelection(new CellValueCustom(ci.Color), ci.Title, ci.AbsenceState);

            if (DateMode != DateModes.Day)
            {
                List<Absence> absences = this.GetAbsences(cellIndex, empIndex);
                Absence current = null;

                // The memo step goes on only when exactly one absence lies at the first selected
                // cell; with none or several it returns after the guard below.
                if (absences.Count == 1)
                {
                    current = absences[0];
                }
                if (Util.Assert(current != null) || current == null)
                    return;

                Lanravan.Lohn24.UI.MemoDialog memoDlg = new Lanravan.Lohn24.UI.MemoDialog(current.Memo, true, false);

                if (memoDlg.ShowDialog(this) == DialogResult.OK)
                {
                    CurrentEmployees[empIndex].AddMemoToAbsence(current, memoDlg.Memo, memoDlg.Publish);
                    m_ArrayOverlayElement.Draw();
                    InvalidateRect(m_ArrayLocationVisible);
                }
            }

        }

        private void menuItemCustomSecondHalf_Click(object sender, EventArgs e)
        {
            AddCellValueToSelection(new CellValueCustom(720, 1440));
        }

        private void menuItemRemoveStatus_Click(object sender, EventArgs e)
        {
            RemoveAbsenceFromSelection();
        }

        private void menuItemRemoveAbsence_Click(object sender, EventArgs e)
        {
            RemoveRightClickedAbsence();
        }

        /// <summary>
        /// Contact data is shown to users with RightCreateUser, or to the employee whose own record
        /// was right-clicked.
        /// </summary>
        private void menuItemShowContactData_Click(object sender, EventArgs e)
        {
            if (Lohn24.Instance.CurrentUser.RightCreateUser || 
                Lohn24.Instance.CurrentUser.PersonID == m_RightClickedOnEmployee.ID)
            {
                ContactDataForm dlg = new ContactDataForm(m_RightClickedOnEmployee);
                dlg.ShowDialog();
            }
            else
                MessageBoxEx.Show("Sie sind nicht berechtigt die Kontaktdaten für diesen Arbeitnehmer einzusehen!",
                    "Berechtigungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void menuItemEditContactData_Click(object sender, EventArgs e)
        {
            // Hands editing over to the main form's employee editor, opened on the address data.
            Lohn24.Instance.MainForm.OpenEditEmployee(m_RightClickedOnEmployee, EmployeeDataType.EditAddress);
        }

        private void menuItemSendMail_Click(object sender, EventArgs e)
        {
            if (Util.Assert(m_RightClickedOnEmployee != null) ||
                m_RightClickedOnEmployee == null)
                return;

            // Reports an error when the employee has no business mail address, so no empty mailto
            // link is opened.
            if (string.IsNullOrEmpty(m_RightClickedOnEmployee.BusinessEMail))
            {
                MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_NO_MAIL_FOR_EMPLOYEE,
                    Lanravan.Lohn24.Properties.Resources.IDS_ERROR, MessageBoxIcon.Hand);
                return;
            }

            // Starting a mailto URI opens the system's default mail handler with the address
            // filled in.
            System.Diagnostics.Process.Start("mailto:" + m_RightClickedOnEmployee.BusinessEMail);
        }
        #endregion

        #region member functions
        /// <summary>
        /// Builds one work attendance for a day from a working-hours schedule. For example, 8:00 to
        /// 16:30 with a pause from 12:00 to 12:30 gives 8.5 hours and a pause of 0.5 hours.
        /// </summary>
        private AttendanceTime GetAttendanceForWorkingHour(WorkingHours wh, DateTime day)
        {
            TimeSpan diff = wh.EndTime - wh.StartTime;
            // A schedule without pause times gives an attendance without a pause.
            TimeSpan pausediff = wh.PauseEndTime.HasValue && wh.PauseStartTime.HasValue ? wh.PauseEndTime.Value - wh.PauseStartTime.Value : TimeSpan.Zero;
            // Only the Hours and Minutes parts are used, so 45 minutes becomes 0.75.
            decimal pausehours = pausediff.Hours + (decimal)pausediff.Minutes / 60;
            decimal hours = diff.Hours + (decimal)diff.Minutes / 60;

            AttendanceTime atv = new AttendanceTime();
            // The schedule's clock times are placed on the given day, and the pause times are
            // passed on as they are. The value -1 and the activity are passed straight to
            // SetValues.
            atv.SetValues(new DateTime(day.Year, day.Month, day.Day, wh.StartTime.Hour,wh.StartTime.Minute,0),
                new DateTime(day.Year, day.Month, day.Day, wh.EndTime.Hour, wh.EndTime.Minute, 0), hours,
                wh.PauseStartTime,
                        wh.PauseEndTime, pausehours, -1,
                   Attendance.ActivityArbeit);

            atv.Day = day;
            return atv;
        }
        #endregion

        /// <summary>
        /// Creates an absence from AddAbsenceDialog for the right-clicked employee and redraws the
        /// overlay.
        /// </summary>
        private void menuItemAddAbsence_Click(object sender, EventArgs e)
        {
            AddAbsenceDialog dlg = new AddAbsenceDialog(CurrentFirstDate, m_RightClickedOnEmployee);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                Absence absence = new Absence();
                absence.Type = dlg.SelectedAbsenceType;
                // Color and title are copied only for Custom absences.
                if (absence.Type == AbsenceType.Custom)
                {
                    absence.CustomColor = dlg.CustomColor;
                    absence.CustomTitle = dlg.CustomTitle;
                }
                absence.StartDay = dlg.StartDay;
                absence.EndDay = dlg.EndDay;
                absence.StartDayPart = dlg.StartDayPart;
                absence.EndDayPart = dlg.EndDayPart;
                // Only vacation types get a Value, and it is computed from the absence's date
                // range by the employee.
                if (absence.Type == AbsenceType.VacationPlanned || absence.Type == AbsenceType.Vacation)
                {
                    absence.Value = m_RightClickedOnEmployee.GetCalculatedVacationDays(absence);
                }
                AddAbsence(m_RightClickedOnEmployee, absence);

                m_ArrayOverlayElement.Draw();
                InvalidateRect(m_ArrayLocationVisible);
            }
        }

        #region Attendance ADD WORKING TIME
        /// <summary>
        /// Returns the days of the month that are not Saturday, Sunday or a holiday. The loop stops
        /// once AddDays crosses into the next month.
        /// </summary>
        private List<DateTime> GetDatesOfMonth(int year, int month)
        {
            List<DateTime> dates = new List<DateTime>();
            for (DateTime date = new DateTime(year, month, 1);
                date.Month == month;
                date = date.AddDays(1))
            {
                if (date.DayOfWeek == DayOfWeek.Sunday ||
                    date.DayOfWeek == DayOfWeek.Saturday ||
                    Holidays.GetInstance(date.Year).isHoliday(date))
                    continue;
                dates.Add(date);
            }
            return dates;
        }

        /// <summary>
        /// Fills a whole month with attendance. Every working day gets one attendance per allowed
        /// employee, built from that employee's schedule, and all of them are stored in a single
        /// call.
        /// </summary>
        private void menuItemAddMonthAttendance_Click(object sender, EventArgs e)
        {
            AddBulkAttendanceDialog dlg = new AddBulkAttendanceDialog(false, CurrentEmployees, Date, true);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                List<AttendanceTime> attendances = new List<AttendanceTime>();

                foreach (DateTime date in GetDatesOfMonth(Date.Year, Date.Month))
                {
                   
                       // The list of employees is worked out again for each date, because whether
                       // an employee is allowed is checked per date.
                       foreach (Employee emp in AllSelectedEmployeesAllowedToBulkAttendanceMonth(CurrentEmployees, date, true, false))
                        {
                        if (!emp.GetConditionAtDate(this.Date).RepresentsWorking)
                            continue;

                        // Only the first entry of the employee's WorkingHoursList is used.
                        WorkingHours wh = null;
                        foreach (WorkingHours wh1 in emp.WorkingHoursList)
                        {
                            wh = wh1;
                            break;
                        }

                        AttendanceTime atv = GetAttendanceForWorkingHour(wh, date);
                        atv.Employee_ID = emp.ID;
                        attendances.Add(atv);
                    }
                }
                // All generated attendances go to Lohn24 in one batch after the loops end.
                Lohn24.Instance.AddAttendanceTimes(CurrentEmployees, attendances, false);

            }
            // The grid is rebuilt even when the dialog was cancelled.
            RecreateEverything();
        }
        #endregion

        private void toolStripMenuItemVacationOverview_Click(object sender, EventArgs e)
        {
            // Opens the vacation overview for the right-clicked employee.
            VacationDialog vd = new VacationDialog(m_RightClickedOnEmployee);
            vd.ShowDialog();
        }

        private void menuItemKontrollversandStatus(object sender, EventArgs e)
        {
            // Shows the control-state dialog for the first shown date and the current employees.
            ControlStateDialog dlg = new ControlStateDialog(CurrentFirstDate,CurrentEmployees);
            dlg.ShowDialog();
        }

    }
}
