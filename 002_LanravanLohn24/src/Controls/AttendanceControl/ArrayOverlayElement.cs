/*
 * Draws the overlay layer of the attendance grid: holiday names, non-working employment
 * conditions, absences with their marker icons, and birthday cakes, all on top of the cells. Draw
 * clears the surface, writes holiday names down their columns, then walks every grid row
 * (employees plus group header rows) and hands each one to the day-mode or multi-day-mode row
 * method. Both row methods map the grid row back to an employee index, check the absence
 * visibility rule, turn dates or clock times into fractional column positions, and build
 * rectangles from the inherited m_LeftOffset, m_CellWidth and m_CellHeight. All drawing goes to
 * the inherited m_Graphics, and m_DrawMode switches colours for black-and-white printing.
 */
using Lanravan.Lohn24.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    public class ArrayOverlayElement : AttendanceControlElement
    {
        // Konstruktor
        public ArrayOverlayElement(AttendanceControl owner, DrawMode drawMode)
        {
            // The draw mode stored here decides colours throughout: in PrintBlackWhite the
            // background is black and labels are white, and the green document markers and memo
            // pencils are not drawn.
            m_DrawMode = drawMode;
            m_Owner = owner;
        }

        // Zeichnet die übergebene Abwesenheit
        protected void DrawAbsence(Absence absence, Rectangle rectToDraw)
        {
            // Fehlzeit zeichnen (Urlaub, Krankheit, Fortbildung)
            string stringToDraw = Util.GetFirstFittingString(m_Graphics, m_Owner.Font, rectToDraw.Width, absence.Descriptions);

            // Text is black on light absence colours and switches to a light colour when
            // Util.IsColorDark reports the absence colour as dark; in PrintBlackWhite it is always
            // white, whatever the absence colour.
            Color textColor = Color.Black;
            if (Util.IsColorDark(absence.Color))
                textColor = Color.FromArgb(254, 255, 255);
            Util.DrawCenteredString(m_Graphics, stringToDraw, m_Owner.Font, m_DrawMode == DrawMode.PrintBlackWhite ? Color.White : textColor, rectToDraw);
        }

        /// <summary>
        /// Centres the text that Util.GetFirstFittingString picks from the array for the rectangle
        /// width, always in black (white in PrintBlackWhite); the day mode uses it for
        /// DayAbsenceInfo descriptions.
        /// </summary>
        protected void DrawCenterDescription(string[] text, Rectangle rectToDraw)
        {
            // Beschreibungen zeichnen
            string stringToDraw = Util.GetFirstFittingString(m_Graphics, m_Owner.Font, rectToDraw.Width, text);

            Color textColor = Color.Black;

            Util.DrawCenteredString(m_Graphics, stringToDraw, m_Owner.Font, m_DrawMode == DrawMode.PrintBlackWhite ? Color.White : textColor, rectToDraw);
        }

        // Zeichnet die übergebene Arbeitsbedingung
        private void DrawCondition(int y, Employee.Condition condition, DateTime? dateEnd)
        {
            // Only non-working conditions get a labelled band, so a row shows nothing for ordinary
            // working periods.
            if (condition.RepresentsWorking)
                return;

            // Startzeit
            TimeSpan offsetStartTime = condition.Date.Date - m_Owner.CurrentFirstDate;
            // The start column is the day offset from the first shown date, clamped at 0; a
            // condition that began four days before CurrentFirstDate gives an offset of -4 and
            // starts at column 0.
            int from = offsetStartTime.Days < 0 ? 0 : offsetStartTime.Days; // erste Spalte

            // Endzeit
            int to = m_Owner.GetColumnCount(); // erste Spalte hinter der letztes Spalte
            if (m_Owner.DateMode == AttendanceControl.DateModes.Week)
                to--; // erste Spalte hinter der letzten Spalte

            // The end date is the next condition's date, so its column is not covered: with
            // CurrentFirstDate on the 1st and dateEnd on the 10th, to is 9 and the band covers
            // columns from to 8. Offsets past the column count are clamped to it.
            if (dateEnd != null)
            {
                offsetStartTime = dateEnd.Value.Date - m_Owner.CurrentFirstDate;
                to = offsetStartTime.Days > m_Owner.GetColumnCount() ? m_Owner.GetColumnCount() : offsetStartTime.Days; // erste Spalte hinter der letzten Spalte
            }

            Rectangle rectToDraw = new Rectangle(m_LeftOffset + from * m_CellWidth, y * m_CellHeight, (to - from) * m_CellWidth, m_CellHeight);
            string toDrawText = condition.Name;

            // Clipping keeps the repeated labels inside the band; it must be undone by ResetClip
            // at the end, or every later drawing call would be clipped to this rectangle.
            m_Graphics.Clip = new Region(rectToDraw);
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            SolidBrush brush = new SolidBrush(m_DrawMode == DrawMode.PrintBlackWhite ? Color.FromArgb(1, 0, 0) : Color.Gray);
            SolidBrush brushBackground = new SolidBrush(m_DrawMode == DrawMode.PrintBlackWhite ? Color.White : Cell.NomalBackColor);

            // zeichne Beschriftung
            Rectangle toDrawInfoRect = rectToDraw;
            // Each label repeat is advanced by the measured text width plus 40 pixels, leaving a
            // gap between copies.
            int versatzInfoText = (int)m_Graphics.MeasureString(toDrawText, m_Owner.Font).Width + 40;
            toDrawInfoRect.X += 2;

            // Each pass draws the text four times in the background colour at the diagonal
            // one-pixel offsets (-1,-1), (+1,+1), (+1,-1) and (-1,+1), which gives a halo, and
            // then the text itself back at (0,0). Passes repeat to the right edge of the band.
            while (toDrawInfoRect.X < rectToDraw.Right)
            {
                toDrawInfoRect.Offset(-1, -1);
                m_Graphics.DrawString(toDrawText, m_Owner.Font, brushBackground, toDrawInfoRect, sf);
                toDrawInfoRect.Offset(2, 2);
                m_Graphics.DrawString(toDrawText, m_Owner.Font, brushBackground, toDrawInfoRect, sf);
                toDrawInfoRect.Offset(0, -2);
                m_Graphics.DrawString(toDrawText, m_Owner.Font, brushBackground, toDrawInfoRect, sf);
                toDrawInfoRect.Offset(-2, 2);
                m_Graphics.DrawString(toDrawText, m_Owner.Font, brushBackground, toDrawInfoRect, sf);
                toDrawInfoRect.Offset(1, -1);
                m_Graphics.DrawString(toDrawText, m_Owner.Font, brush, toDrawInfoRect, sf);
                toDrawInfoRect.X += versatzInfoText;
            }

            m_Graphics.ResetClip();
        }

        // Methode zum Zeichnen der Zeile im Mehrere-Tage-Modus
        private void DrawMultipleDaysModeRow(int y)
        {
            // Anzahl der GroupHeaderItems vor y zählen
            int headerCount = 0;
            // y counts grid rows including group headers, whose indices are listed in GroupIndex.
            // Headers before y are counted, and a header row itself draws nothing; with GroupIndex
            // {0, 5} and y = 7, headerCount is 2 and the employee index becomes 5.
            foreach (int i in m_Owner.GroupIndex)
            {
                if (i < y)
                    headerCount++;

                if (i == y)
                    return;
            }
            // From here y indexes CurrentEmployees, while pixel rows use y + headerCount to get
            // back to the grid row.
            y -= headerCount; // Alle GroupHeaderItems sind leer, darum entsprechende Anzahl der Zeilen überspringen

            // --------------------------------------------------------------------------------
            // prüfen ob User Abschnitte sehen darf
            // --------------------------------------------------------------------------------
            if (MandantOptions.HideAbsence && !Lohn24.Instance.CurrentUser.IsSamePersID(m_Owner.CurrentEmployees[y].ID) && !Lohn24.Instance.CurrentUser.RightCreateUser && !Lohn24.Instance.CurrentUser.HasRightVacation(m_Owner.CurrentEmployees[y].ID))
                return;

            // Zeitraum zeichnen
            LinkedList<Employee.Condition> collCond = m_Owner.CurrentEmployees[y].Conditions;
            // Each condition is drawn from its own date up to the date of its successor in list
            // order. prevCondition holds the latest condition dated on or before CurrentLastDate,
            // so conditions whose successor starts before the shown period are replaced without
            // being drawn.
            Employee.Condition prevCondition = null;
            if (collCond != null)
            {
                foreach (Employee.Condition tempCond in collCond)
                {
                    if (prevCondition != null)
                    {
                        if (tempCond.Date >= m_Owner.CurrentFirstDate)
                        {
                            // zeichnen
                            DrawCondition(y + headerCount, prevCondition, tempCond.Date);
                            // Once a successor starts after the shown period, the band drawn above
                            // already reaches the row end, so prevCondition is cleared to stop a
                            // second, open-ended band.
                            if (tempCond.Date > m_Owner.CurrentLastDate)
                            {
                                prevCondition = null;
                                break;
                            }
                        }
                    }

                    if (tempCond.Date <= m_Owner.CurrentLastDate)
                        prevCondition = tempCond;
                }
            }
            // The last remaining condition has no successor in range and is drawn open-ended to
            // the end of the row.
            if (prevCondition != null)
            {
                DrawCondition(y + headerCount, prevCondition, null);
            }

            // alle Abwesenheiten durchlaufen und prüfen ob diese für die aktuelle Woche zu zeichnen ist
            foreach (KeyValuePair<DateTime, Absence> mapEntry in m_Owner.CurrentEmployees[y].AbsenceList)
            {
                Absence attAbs = mapEntry.Value;
                // An absence is shown when it starts in the period, ends in it, or spans the whole
                // period.
                if ((attAbs.StartDay.Date >= m_Owner.CurrentFirstDate && attAbs.StartDay.Date <= m_Owner.CurrentLastDate) ||
                (attAbs.EndDay.Date >= m_Owner.CurrentFirstDate && attAbs.EndDay.Date <= m_Owner.CurrentLastDate) ||
                (attAbs.StartDay.Date <= m_Owner.CurrentFirstDate && attAbs.EndDay.Date >= m_Owner.CurrentLastDate))
                {
                    TimeSpan offsetStartTime = attAbs.StartDay.Date - m_Owner.CurrentFirstDate;
                    // Columns are fractional days: an absence starting on the third shown day with
                    // StartDayPart 0.5 gives 2 + 0.5 = 2.5, so the bar begins mid-column. Starts
                    // before the period are clamped to column 0.
                    double from = attAbs.StartDay.Date < m_Owner.CurrentFirstDate ? 0 : offsetStartTime.TotalDays + decimal.ToDouble(attAbs.StartDayPart); // erste Spalte
                    offsetStartTime = attAbs.EndDay.Date - m_Owner.CurrentFirstDate;
                    // The end is the end day's offset plus EndDayPart, so an end on the fifth
                    // shown day with EndDayPart 1 gives 4 + 1 = 5, covering that whole column;
                    // absences running past the period end at the column count.
                    double to = attAbs.EndDay.Date >= m_Owner.CurrentLastDate.AddDays(1) ? m_Owner.GetColumnCount() : offsetStartTime.TotalDays + decimal.ToDouble(attAbs.EndDayPart); // erste Spalte

                    // Fractional positions are turned into pixels by truncating to int after
                    // multiplying by the cell width.
                    Rectangle toDrawRect = new Rectangle(m_LeftOffset + (int)(from * m_CellWidth), (y + headerCount) * m_CellHeight, (int)((to - from) * m_CellWidth), m_CellHeight);
                    if (m_DrawMode != DrawMode.PrintBlackWhite && attAbs.HasDocuments)
                    {
                        int yVersatz = (y + headerCount) * m_CellHeight;
                        // The green line runs from mid-height down the left side, along the cell
                        // bottom and up the right side, forming an open bracket under the bar.
                        // Since the rectangle height equals m_CellHeight, Height plus yVersatz is
                        // the row's bottom edge.
                        m_Graphics.DrawLines(new Pen(Color.Green, 2), new Point[]
                        {
                            new Point(toDrawRect.Left + 2, toDrawRect.Height / 2 + yVersatz),
                            new Point(toDrawRect.Left + 2, toDrawRect.Height + yVersatz),
                            new Point(toDrawRect.Right - 1, toDrawRect.Height + yVersatz),
                            new Point(toDrawRect.Right - 1, toDrawRect.Height / 2 + yVersatz)
                        });

                        // kein Dokumenten-Symbol bei OfficeID 69999 zeigen
                        if (Lohn24.Instance.Mandant.OfficeID != 69999)
                        {
                            // The 16x16 document icon sits 20 pixels in from the bar's right end
                            // and is centred vertically in the row.
                            Rectangle docPos = new Rectangle(toDrawRect.Right - 20, (y + headerCount) * m_CellHeight + (m_CellHeight - 16) / 2, 16, 16);
                            m_Graphics.DrawImage(Resources.DocumentList, docPos, 0, 0, 16, 16, GraphicsUnit.Pixel);
                        }
                    }

                    // Anzeigen eines Fragezeichens, wenn bei einem Urlaub 4 oder mehr Tage ohne Dokumente genommen wurden
                    if (attAbs.Type == AbsenceType.Vacation &&
                        !attAbs.HasDocuments &&
                        m_Owner.CurrentEmployees[y].GetCalculatedVacationDays(attAbs) >= 4)
                    {
                        // The question mark sits at the bar's left end, in the bold font.
                        Rectangle qPos = new Rectangle(toDrawRect.Left + 2, (y + headerCount) * m_CellHeight + (m_CellHeight - 16) / 2, 16, 16);
                        StringFormat sf = new StringFormat();
                        sf.LineAlignment = StringAlignment.Center;
                        SolidBrush brush = new SolidBrush(m_DrawMode == DrawMode.PrintBlackWhite ? Color.FromArgb(1, 0, 0) : Color.Green);
                        m_Graphics.DrawString("?", m_Owner.FontBold, brush, qPos, sf);
                    }

                    //Anzeigen wenn Memo erfasst wurde
                    if (m_DrawMode != DrawMode.PrintBlackWhite && !string.IsNullOrEmpty(attAbs.Memo))
                    {
                        // The pencil normally takes the document icon's spot; when documents exist
                        // it moves 20 pixels further left, and if that would start left of the bar
                        // it goes back to the right end, overlapping the document icon.
                        Rectangle memoPos = new Rectangle(toDrawRect.Right - 20, (y + headerCount) * m_CellHeight + (m_CellHeight - 16) / 2, 16, 16);
                        if (attAbs.HasDocuments) // wenn schon Dokumenten symbol, diese nach links verschieben
                            memoPos = new Rectangle(toDrawRect.Right - 40, (y + headerCount) * m_CellHeight + (m_CellHeight - 16) / 2, 16, 16);
                        if (memoPos.Left < toDrawRect.Left) // wenn zu klein, dann wieder ganz rechts anzeigen
                            memoPos = new Rectangle(toDrawRect.Right - 20, (y + headerCount) * m_CellHeight + (m_CellHeight - 16) / 2, 16, 16);

                        m_Graphics.DrawImage(Resources.PencilNoShadow, memoPos, 0, 0, 16, 16, GraphicsUnit.Pixel);
                    }

                    // The absence text is drawn after the markers, so it lies on top of them.
                    DrawAbsence(attAbs, toDrawRect);
                }
            }

            // zeichnet das Geburtstagssymbol
            if (m_DrawMode != DrawMode.PrintBlackWhite && Lohn24.Instance.CurrentUser.RightViewBirthdays)
            {
                // Birthdays are skipped in day mode.
                if (m_Owner.CurrentEmployees[y].DateOfBirth != null && m_Owner.DateMode != AttendanceControl.DateModes.Day)
                {
                    // The birthday is moved into the year of CurrentFirstDate; AddYears turns 29
                    // February into 28 February in a non-leap year.
                    int yearDifference = m_Owner.CurrentFirstDate.Year - m_Owner.CurrentEmployees[y].DateOfBirth.Value.Year;
                    DateTime dateToCheckBirthday = m_Owner.CurrentEmployees[y].DateOfBirth.Value.AddYears(yearDifference).Date;

                    if (dateToCheckBirthday >= m_Owner.CurrentFirstDate && dateToCheckBirthday <= m_Owner.CurrentLastDate)
                    {
                        // The cake is centred in the column of that day: with a 40-pixel cell, its
                        // left edge is 12 pixels into the column.
                        int dayDifference = (dateToCheckBirthday - m_Owner.CurrentFirstDate).Days;
                        Rectangle rect = new Rectangle(m_LeftOffset + dayDifference * m_CellWidth + ((m_CellWidth - 16) / 2), (y + headerCount) * m_CellHeight + (m_CellHeight - 16) / 2, 16, 16);
                        m_Graphics.DrawImage(Resources.BirthdayCake, rect, 0, 0, 16, 16, GraphicsUnit.Pixel);
                    }
                }
            }
        }

        // Methode zum Zeichnen der Zeile im Tag-Modus
        private void DrawDayModeRow(int y)
        {
            // Anzahl der GroupHeaderItems vor y zählen
            int headerCount = 0;
            // Same header counting as in the multi-day mode: header rows return, and y becomes an
            // employee index.
            foreach (int i in m_Owner.GroupIndex)
            {
                if (i < y)
                    headerCount++;

                if (i == y)
                    return;
            }
            y -= headerCount; // Alle GroupHeaderItems sind leer, darum entsprechende Anzahl der Zeilen überspringen

            // --------------------------------------------------------------------------------
            // prüfen ob User Abschnitte sehen darf
            // --------------------------------------------------------------------------------
            if (MandantOptions.HideAbsence && !Lohn24.Instance.CurrentUser.IsSamePersID(m_Owner.CurrentEmployees[y].ID) && !Lohn24.Instance.CurrentUser.RightCreateUser && !Lohn24.Instance.CurrentUser.HasRightVacation(m_Owner.CurrentEmployees[y].ID))
                return;

            // prüfe, ob es tagesweise Abschnitte gibt
            foreach (DayAbsenceInfo info in m_Owner.CurrentEmployees[y].GetDayAbsenceInfo(m_Owner.Date))
            {
                // Clock times become fractional hours, e.g. 13:30 gives 13.5; after StartHour is
                // subtracted, each column is one hour, so with StartHour 6 that is column 7.5.
                double from = info.From.Hour;
                from += info.From.Minute <= 0 ? 0 : info.From.Minute / (double)60;
                double to = info.To.Hour;
                to += info.To.Minute <= 0 ? 0 : info.To.Minute / (double)60;

                from -= m_Owner.StartHour;
                to -= m_Owner.StartHour;

                Rectangle toDrawDP = new Rectangle(m_LeftOffset + (int)(from * m_CellWidth), (y + headerCount) * m_CellHeight, (int)((to - from) * m_CellWidth), m_CellHeight);
                DrawCenterDescription(info.Description, toDrawDP);
            }

            // alle Abwesenheiten durchlaufen und prüfen ob diese für die aktuelle Woche zu zeichnen ist
            foreach (KeyValuePair<DateTime, Absence> mapEntry in m_Owner.CurrentEmployees[y].AbsenceList)
            {
                Absence attAbs = mapEntry.Value;
                if ((attAbs.StartDay.Date >= m_Owner.CurrentFirstDate && attAbs.StartDay.Date <= m_Owner.CurrentLastDate) ||
                (attAbs.EndDay.Date >= m_Owner.CurrentFirstDate && attAbs.EndDay.Date <= m_Owner.CurrentLastDate) ||
                (attAbs.StartDay.Date <= m_Owner.CurrentFirstDate && attAbs.EndDay.Date >= m_Owner.CurrentLastDate))
                {
                    // Day parts are fractions of a day. An absence whose StartDay equals the shown
                    // date and is flagged FirstDayAtWorkIllness starts at half a day, which is
                    // hour 12 below.
                    decimal startday = attAbs.StartDayPart;
                    if (attAbs.StartDay == m_Owner.CurrentFirstDate && attAbs.FirstDayAtWorkIllness)
                        startday = (decimal)0.5;

                    // An absence that began on an earlier day starts at hour 0; otherwise the
                    // start hour is StartDayPart times 24.
                    double from = attAbs.StartDay.Date < m_Owner.CurrentFirstDate ? 0 : decimal.ToDouble(startday * 24); // erste Spalte

                    // An absence continuing past the shown day runs to the last hour column;
                    // otherwise the end hour is EndDayPart times 24, e.g. 0.5 gives 12.
                    double to = attAbs.EndDay.Date >= m_Owner.CurrentLastDate.AddDays(1) ? m_Owner.GetColumnCount() - 1 : decimal.ToDouble(attAbs.EndDayPart * 24); // erste Spalte

                    // Professional school uses the clock hours of StartDay and EndDay; equal hours
                    // mean the whole day, drawn from hour 0 to the last column.
                    if (attAbs.Type == AbsenceType.ProfessionalSchool)
                    {
                        from = attAbs.StartDay.Hour == attAbs.EndDay.Hour ? 0 : attAbs.StartDay.Hour;
                        to = attAbs.StartDay.Hour == attAbs.EndDay.Hour ? m_Owner.GetColumnCount() - 1 : attAbs.EndDay.Hour;
                    }

                    // hole mir die Arbeitszeit zum ersten Tag
                    Employee employee = m_Owner.CurrentEmployees[y];
                    // The bar is clamped into the working hours of the shown weekday: with working
                    // hours 7:15 to 16:00, a start of 0 becomes 7.25 and an end of 24 becomes 16.
                    WorkingHours workingHour = employee.WorkingHoursList.FirstOrDefault(w => w.Weekday == m_Owner.CurrentFirstDate.DayOfWeek);
                    if (workingHour != null)
                    {
                        if (from < workingHour.StartTime.Hour)
                            from = workingHour.StartTime.Hour + (workingHour.StartTime.Minute > 0 ? workingHour.StartTime.Minute / (double)60 : 0);

                        if (to > workingHour.EndTime.Hour)
                            to = workingHour.EndTime.Hour + (workingHour.EndTime.Minute > 0 ? workingHour.EndTime.Minute / (double)60 : 0);
                    }

                    // pause berücksiditgen
                    if (workingHour != null && workingHour.HasPause)
                    {
                        // zeit aus stempel
                        LinkedList<AttendanceTime> collAtt = employee.GetAttendanceTimeForDay(m_Owner.CurrentFirstDate);
                        // The bar fills the part of the working day not covered by time stamps. A
                        // stamp starting exactly at pause end ends the bar at pause start, and a
                        // later start ends it at the stamp's start. A stamp ending exactly at
                        // pause start begins the bar at pause end, and an earlier end begins it at
                        // the stamp's end. Later stamps overwrite earlier ones, and ToTime,
                        // PauseStartTime and PauseEndTime are read through .Value.
                        foreach (AttendanceTime att in collAtt)
                        {
                            if (Util.CompareTime(att.FromTime, workingHour.PauseEndTime.Value) == 0)
                                to = workingHour.PauseStartTime.Value.Hour + (workingHour.PauseStartTime.Value.Minute > 0 ? workingHour.PauseStartTime.Value.Minute / (double)60 : 0);
                            if (Util.CompareTime(att.FromTime, workingHour.PauseEndTime.Value) > 0)
                                to = att.FromTime.Hour + (att.FromTime.Minute > 0 ? att.FromTime.Minute / (double)60 : 0);
                            if (Util.CompareTime(att.ToTime.Value, workingHour.PauseStartTime.Value) == 0)
                                from = workingHour.PauseEndTime.Value.Hour + (workingHour.PauseEndTime.Value.Minute > 0 ? workingHour.PauseEndTime.Value.Minute / (double)60 : 0);
                            if (Util.CompareTime(att.ToTime.Value, workingHour.PauseStartTime.Value) < 0)
                                from = att.ToTime.Value.Hour + (att.ToTime.Value.Minute > 0 ? att.ToTime.Value.Minute / (double)60 : 0);
                        }
                    }
                    if (workingHour != null && !workingHour.HasPause)
                    {
                        LinkedList<AttendanceTime> collAtt = employee.GetAttendanceTimeForDay(m_Owner.CurrentFirstDate);
                        // Without a pause, a stamp cuts a half-day absence: an absence ending
                        // early (EndDayPart below 1) ends where the stamp starts, and one starting
                        // late (StartDayPart above 0) begins where the stamp ends.
                        foreach (AttendanceTime att in collAtt)
                        {
                            if (attAbs.EndDayPart < 1)
                                to = att.FromTime.Hour + (att.FromTime.Minute > 0 ? att.FromTime.Minute / (double)60 : 0);
                            if (attAbs.StartDayPart > 0)
                                from = att.ToTime.Value.Hour + (att.ToTime.Value.Minute > 0 ? att.ToTime.Value.Minute / (double)60 : 0);
                        }
                        // With no stamps, the split point is the middle of the working time, with
                        // hours and minutes halved separately: from 8:00 to 16:30 the span is
                        // 8h30, giving 4 + 8 = 12 hours and 15 minutes, so 12.25.
                        if (collAtt.Count == 0)
                        {
                            TimeSpan timeBetween = workingHour.EndTime - workingHour.StartTime;
                            int hours = timeBetween.Hours / 2 + workingHour.StartTime.Hour;
                            int minutes = timeBetween.Minutes != 0 ? timeBetween.Minutes / 2 : 0;
                            if (attAbs.EndDayPart < 1)
                                to = hours + (minutes > 0 ? minutes / (double)60 : 0);
                            if (attAbs.StartDayPart > 0)
                                from = hours + (minutes > 0 ? minutes / (double)60 : 0);
                        }
                    }

                    from -= m_Owner.StartHour;
                    to -= m_Owner.StartHour;

                    Rectangle toDrawRect = new Rectangle(m_LeftOffset + (int)(from * m_CellWidth), (y + headerCount) * m_CellHeight, (int)((to - from) * m_CellWidth), m_CellHeight);

                    //Grüner Strich wenn Dokumente vorhanden sind
                    if (m_DrawMode != DrawMode.PrintBlackWhite && attAbs.HasDocuments)
                    {
                        int yVersatz = (y + headerCount) * m_CellHeight;
                        m_Graphics.DrawLines(new Pen(Color.Green, 2), new Point[]
                        {
                            new Point(toDrawRect.Left + 2, toDrawRect.Height / 2 + yVersatz),
                            new Point(toDrawRect.Left + 2, toDrawRect.Height + yVersatz),
                            new Point(toDrawRect.Right - 1, toDrawRect.Height + yVersatz),
                            new Point(toDrawRect.Right - 1, toDrawRect.Height / 2 + yVersatz)
                        });
                    }

                    // Anzeigen eines Fragezeichens, wenn bei einem Urlaub 4 oder mehr Tage ohne Dokumente genommen wurden
                    if (attAbs.Type == AbsenceType.Vacation &&
                        !attAbs.HasDocuments &&
                        m_Owner.CurrentEmployees[y].GetCalculatedVacationDays(attAbs) >= 4 &&
                        m_Owner.CurrentEmployees[y].HasToWork(m_Owner.CurrentFirstDate))
                    {
                        Rectangle qPos = new Rectangle(toDrawRect.Left + 2, (y + headerCount) * m_CellHeight + (m_CellHeight - 16) / 2, 16, 16);
                        StringFormat sf = new StringFormat();
                        sf.LineAlignment = StringAlignment.Center;
                        SolidBrush brush = new SolidBrush(m_DrawMode == DrawMode.PrintBlackWhite ? Color.FromArgb(1, 0, 0) : Color.Green);
                        m_Graphics.DrawString("?", m_Owner.FontBold, brush, qPos, sf);
                    }

                    DrawAbsence(attAbs, toDrawRect);
                }
            }
        }

        // Zeichnet alle Zeilen
        public override void Draw()
        {
            // Nothing is drawn until a Graphics object has been assigned.
            if (m_Graphics == null)
                return;

            // In PrintBlackWhite the surface is black, which is why labels elsewhere switch to
            // white.
            m_Graphics.Clear(m_DrawMode == DrawMode.PrintBlackWhite ? Color.Black : m_BackColor);

            // Feiertage im DateMode WeekMode und MonthMode anzeigen
            if (m_Owner.DateMode != AttendanceControl.DateModes.Day)
            {
                for (int x = 0; x < m_Owner.GetColumnCount(); x++)
                {
                    DateTime drawDate = m_Owner.CurrentFirstDate.AddDays(x);
                    if (Holidays.GetInstance(drawDate.Year).isHoliday(drawDate))
                    {
                        String holiday = Holidays.GetInstance(drawDate.Year).GetHolidayName(drawDate);
                        // Holiday names are written vertically down the column.
                        StringFormat sf = new StringFormat(StringFormatFlags.DirectionVertical);
                        sf.LineAlignment = StringAlignment.Center;
                        SolidBrush brush = new SolidBrush(m_DrawMode == DrawMode.PrintBlackWhite ? Color.Black : Color.Gray);
                        Rectangle drawInfoRect = new Rectangle();
                        drawInfoRect.X = m_LeftOffset + x * m_CellWidth;
                        drawInfoRect.Width = m_CellWidth;
                        // The rectangle height is the text length plus 40 pixels, so the loop
                        // below repeats the name down the full height of m_Location, starting 2
                        // pixels from the top.
                        drawInfoRect.Height = (int)m_Graphics.MeasureString(holiday, m_Owner.Font).Width + 40;

                        // temporäre Variable um den bottom-Wert der Location zu überprüfen
                        int isBelow = 2;

                        while (isBelow < m_Location.Height)
                        {
                            drawInfoRect.Y = isBelow;
                            m_Graphics.DrawString(holiday, m_Owner.Font, brush, drawInfoRect, sf);
                            isBelow += drawInfoRect.Height;
                        }
                    }
                }
            }

            // The row count includes group header rows, which each row method recognises through
            // GroupIndex and leaves empty.
            for (int iRow = 0; iRow < m_Owner.CurrentEmployees.Count + m_Owner.GroupIndex.Count; iRow++)
            {
                if (m_Owner.DateMode == AttendanceControl.DateModes.Day)
                {
                    DrawDayModeRow(iRow);
                }
                else
                {
                    DrawMultipleDaysModeRow(iRow);
                }
            }
        }
    }
}
