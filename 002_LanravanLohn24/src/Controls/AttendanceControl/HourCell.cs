/*
 * Paints one hour cell of an employee row in the attendance grid. The column index plus the
 * owner's start hour gives the clock hour, and the row index selects the employee whose target
 * working time, attendance entries and absences are drawn as bars inside the cell. DrawValues
 * calls DrawValuesNew, which draws in three passes (target-time bar, then attendance segments,
 * then absences), so later passes paint over earlier ones. Horizontal positions use a 0..1440
 * scale where 1440 is the full cell width, so minute m of the hour maps to m * 24. In Normal mode,
 * an open quick entry for today is stretched to the current quarter hour through cloned entries,
 * and the stored entries stay unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;
namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// One cell per employee row and hour column. X is the column offset from the owner's start
    /// hour, and Y indexes m_Owner.CurrentEmployees.
    /// </summary>
    public class HourCell : Cell
    {
        /// <summary>
        /// Colors shared by all hour cells. The first three are handed to the base class through
        /// the overriding properties at the end of the class, and the marker color fills the
        /// quick-entry edge strips.
        /// </summary>
        private static readonly Color nomalBackColor = Color.FromArgb(239, 243, 231);
        private static readonly Color nomalBorderColor = Color.White;
        private static readonly Color mouseOverBackColor = Color.FromArgb(230, 235, 225);
        private static readonly Color selectedBorderColor = Color.FromArgb(189, 207, 222);
        private static readonly Color m_QuickEntryMarkerColor = Color.FromArgb(120, 81, 169);

        /// <summary>
        /// x and y are stored by the base as X and Y, which DrawValuesNew turns into the clock hour
        /// and the employee index.
        /// </summary>
        public HourCell(AttendanceControl owner, Rectangle location, int x, int y)
            : base(owner, location, x, y, true)
        {
        }

        /// <summary>
        /// Fills one target-time bar. Black-and-white printing gets a flat black fill, hover or
        /// highlight gets a flat shade two steps away from col, and otherwise col is drawn as a
        /// two-band vertical gradient.
        /// </summary>
        private void DrawRectangle(Rectangle targetRect, Color col, AttendanceControlElement.DrawMode drawMode, Graphics g)
        {
            if (drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite)
            {
                // For printing, the bar is moved down one pixel and made one pixel taller, which
                // undoes the caller's upward shift.
                Brush b = new SolidBrush(Color.Black);
                targetRect.Y++;
                targetRect.Height++;
                g.FillRectangle(b, targetRect);
                b.Dispose();
            }
            else
            {
                if (this.HasStatus(Status.MouseOver) || HasStatus(Status.Highlighted))
                {
                    // Dark colors are lightened twice and light colors darkened twice, so the
                    // hover shade always contrasts with the base color.
                    Brush b = new SolidBrush(Util.IsColorDark(col) ? Util.LightenColor(Util.LightenColor(col)) : Util.DarkenColor(Util.DarkenColor(col)));
                    targetRect.Y++;
                    g.FillRectangle(b, targetRect);
                    b.Dispose();
                }
                else
                {
                    Color c1, c2;
                    // Near-white colors (brightness above 0.9) cannot be lightened further, so col
                    // is the bright middle and a twice-darkened copy is the edge. Near-black
                    // colors (below 0.1) are the edge and get a four-times-lightened middle. All
                    // other colors go one step darker and one step lighter around col.
                    if (col.GetBrightness() > 0.9)
                    {
                        c1 = Util.DarkenColor(Util.DarkenColor(col));
                        c2 = col;
                    }
                    else if (col.GetBrightness() < 0.1)
                    {
                        c1 = col;
                        c2 = Util.LightenColor(Util.LightenColor(Util.LightenColor(Util.LightenColor(col))));
                    }
                    else
                    {
                        c1 = Util.DarkenColor(col);
                        c2 = Util.LightenColor(col);
                    }
                    // The rectangle is split into a top half fading c1 to c2 and a bottom half
                    // fading c2 to c1, which gives a raised band. The bottom half grows by one
                    // pixel to cover the gap left by float halving, for example height 18 gives 9
                    // + 10.
                    RectangleF rect;
                    rect = new RectangleF(targetRect.Left, targetRect.Top, targetRect.Width, targetRect.Height);
                    rect.Height /= 2;
                    Brush b = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
                    g.FillRectangle(b, rect);
                    rect.Y += rect.Height;
                    rect.Height++;
                    b.Dispose();
                    b = new LinearGradientBrush(rect, c2, c1, LinearGradientMode.Vertical);
                    g.FillRectangle(b, rect);
                    b.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws a 3-pixel strip at the left or right inner edge of an attendance segment. It
        /// starts one pixel below the segment's top to match the segment's own downward shift when
        /// filled.
        /// </summary>
        private void DrawQuickEntryMarker(Graphics g, Rectangle attendanceRect, bool atRightEdge)
        {
            // For the right edge, the strip ends exactly at the segment's right border.
            int x = atRightEdge ? attendanceRect.Right - 3 : attendanceRect.Left;
            Rectangle markerRect = new Rectangle(x, attendanceRect.Top + 1, 3, attendanceRect.Height);
            using (Brush markerBrush = new SolidBrush(m_QuickEntryMarkerColor))
            {
                g.FillRectangle(markerBrush, markerRect);
            }
        }

        /// <summary>
        /// Returns the end time shown for an entry. Only an open quick entry (QuickEntry set,
        /// DayEnded not set) on today's date in Normal mode is extended to now. Every other entry
        /// keeps its stored ToTime.
        /// </summary>
        private DateTime GetDisplayToTime(AttendanceTime time, AttendanceControlElement.DrawMode drawMode)
        {
            // The cast requires ToTime to be set; a null ToTime throws here.
            DateTime toTime = (DateTime)time.ToTime;
            if (drawMode != AttendanceControlElement.DrawMode.Normal)
            {
                return toTime;
            }
            if (!(time.QuickEntry && !time.DayEnded))
            {
                return toTime;
            }

            DateTime now = DateTime.Now;
            // Both the displayed date and the entry's own day must be today, so past days and
            // other dates never grow.
            if (m_Owner.Date.Date != now.Date || time.Day.Date != now.Date)
            {
                return toTime;
            }

            // Now is floored to the quarter hour. For example, 14:37 becomes 14:30, and a stored
            // end of 09:00 is then shown as 14:30.
            DateTime rounded = now.Date.AddHours(now.Hour)
                .AddMinutes((now.Minute / 15) * 15);
            // An entry whose stored end is already past the rounded now keeps that end, so the
            // display never shortens an entry.
            DateTime result = rounded > toTime ? rounded : toTime;
            // If the result lands on a later calendar day than the stored end, it is clamped to
            // 23:59:59 of the stored end's day.
            if (result.Date > toTime.Date)
            {
                result = toTime.Date.AddDays(1).AddSeconds(-1);
            }
            return result;
        }

        /// <summary>
        /// Builds the entries to draw for one hour. Entries whose displayed end lies beyond their
        /// stored end are swapped for clones carrying the extended end. A clone is added only if
        /// the hour lies between the start hour and the extended end hour, inclusive.
        /// </summary>
        private List<AttendanceTime> GetDisplayAttendanceTimeList(int hour, AttendanceControlElement.DrawMode drawMode)
        {
            // Base list for the hour from the employee, used unchanged in print modes and when no
            // entry is extended.
            List<AttendanceTime> attendanceTimeList = m_Owner.CurrentEmployees[Y].GetAttendanceTimeList(m_Owner.Date, hour);
            if (drawMode != AttendanceControlElement.DrawMode.Normal)
            {
                return attendanceTimeList;
            }

            // Scans the whole day, not just this hour, because an open entry that ended earlier in
            // the day may now reach into this hour through its extension.
            LinkedList<AttendanceTime> dayList = m_Owner.CurrentEmployees[Y].GetAttendanceTimeForDay(m_Owner.Date);
            if (dayList == null)
            {
                return attendanceTimeList;
            }

            List<AttendanceTime> result = null;
            foreach (AttendanceTime time in dayList)
            {
                DateTime toTime = GetDisplayToTime(time, drawMode);
                // Entries not extended are left alone, and the copy of the list is made lazily on
                // the first extended entry.
                if (toTime <= time.ToTime)
                {
                    continue;
                }
                if (result == null)
                {
                    result = new List<AttendanceTime>(attendanceTimeList);
                }
                // The original is removed even when the hour lies outside the extended range, so
                // it never appears alongside or instead of its clone.
                result.Remove(time);
                // Inclusive bounds. For example, an entry from 08:10 extended to 14:30 is added
                // for hours 8 through 14.
                if (hour < time.FromTime.Hour || hour > toTime.Hour)
                {
                    continue;
                }
                result.Add(CloneForDisplay(time, toTime));
            }
            // When nothing was extended, the employee's own list object is returned.
            return result ?? attendanceTimeList;
        }

        /// <summary>
        /// Copies every listed field into a new AttendanceTime with the given end, so display
        /// extension never writes into the employee's stored entries.
        /// </summary>
        private AttendanceTime CloneForDisplay(AttendanceTime src, DateTime toTime)
        {
            return new AttendanceTime()
            {
                ID = src.ID,
                Employee_ID = src.Employee_ID,
                Day = src.Day,
                FromTime = src.FromTime,
                ToTime = toTime,
                Hour = src.Hour,
                FromTimePause = src.FromTimePause,
                ToTimePause = src.ToTimePause,
                LunchHour = src.LunchHour,
                Transfered = src.Transfered,
                Message = src.Message,
                Printed = src.Printed,
                Activity = src.Activity,
                CreatedBy = src.CreatedBy,
                CreatedAt = src.CreatedAt,
                PCName = src.PCName,
                QuickEntry = src.QuickEntry,
                DayEnded = src.DayEnded,
                LastChangedBy = src.LastChangedBy
            };
        }

        /// <summary>
        /// Draws one attendance segment, optionally split by a pause. DrawValuesNew passes the
        /// after-pause segment as targetRect2 and the pause rectangle as rectPause. The after-pause
        /// part is drawn only when a pause exists, and any part with zero width is skipped.
        /// </summary>
        private void DrawRectangleAttendanceTime(Rectangle targetRect, Rectangle targetRect2, Rectangle rectPause, Color col, Color colPause, AttendanceControlElement.DrawMode drawMode, Graphics g, string activity)
        {
            if (drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite)
            {
                Brush b = new SolidBrush(Color.Black);
                targetRect.Y++;
                targetRect.Height++;
                g.FillRectangle(b, targetRect);
                b.Dispose();
            }
            else
            {
                // With the tenant option HideAbsence, a viewer who is not this employee, lacks the
                // create-user right and lacks vacation rights for this employee sees both bar and
                // pause in one fixed grey, hiding the color coding.
                if (Lohn24.MandantOptions.HideAbsence)
                {
                    if (!(Lohn24.Instance.CurrentUser.IsSamePersID(m_Owner.CurrentEmployees[this.Y].ID)
                            || Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightVacation(m_Owner.CurrentEmployees[this.Y].ID)))
                    {
                        col = System.Drawing.Color.FromArgb(0xd4, 0xd0, 200);
                        colPause = System.Drawing.Color.FromArgb(0xd4, 0xd0, 200);
                    }
                }
                if (HasStatus(Status.MouseOver) || this.HasStatus(Status.Highlighted))
                {
                    Brush b = new SolidBrush(Util.IsColorDark(col) ? Util.LightenColor(Util.LightenColor(col)) : Util.DarkenColor(Util.DarkenColor(col)));
                    if (targetRect.Width > 0)
                    {
                        targetRect.Y++;
                        g.FillRectangle(b, targetRect);
                    }
                    // The pause area is filled flat with colPause; DrawValuesNew passes the normal
                    // cell background, so the pause shows as a gap.
                    if (rectPause.Width > 0)
                    {
                        Brush b2 = new SolidBrush(colPause);
                        rectPause.Y++;
                        g.FillRectangle(b2, rectPause);
                        b2.Dispose();
                        if (targetRect2.Width > 0)
                        {
                            targetRect2.Y++;
                            g.FillRectangle(b, targetRect2);
                        }
                    }
                    b.Dispose();
                }
                else
                {
                    Color c1, c2;
                    if (col.GetBrightness() > 0.9)
                    {
                        c1 = Util.DarkenColor(Util.DarkenColor(col));
                        c2 = col;
                    }
                    else if (col.GetBrightness() < 0.1)
                    {
                        c1 = col;
                        c2 = Util.LightenColor(Util.LightenColor(Util.LightenColor(Util.LightenColor(col))));
                    }
                    else
                    {
                        c1 = Util.DarkenColor(col);
                        c2 = Util.LightenColor(col);
                    }
                    if (targetRect.Width > 0)
                    {
                        RectangleF rect;
                        rect = new RectangleF(targetRect.Left, targetRect.Top, targetRect.Width, targetRect.Height);
                        rect.Height /= 2;
                        Brush b = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
                        g.FillRectangle(b, rect);
                        rect.Y += rect.Height;
                        rect.Height++;
                        b.Dispose();
                        b = new LinearGradientBrush(rect, c2, c1, LinearGradientMode.Vertical);
                        g.FillRectangle(b, rect);
                        b.Dispose();
                    }
                    if (rectPause.Width > 0)
                    {
                        Brush b2 = new SolidBrush(colPause);
                        // In the gradient branch the pause is made one pixel taller instead of
                        // shifted down, unlike the hover branch above.
                        rectPause.Height++;
                        g.FillRectangle(b2, rectPause);
                        b2.Dispose();
                        if (targetRect2.Width > 0)
                        {
                            RectangleF rect;
                            rect = new RectangleF(targetRect2.Left, targetRect2.Top, targetRect2.Width, targetRect2.Height);
                            rect.Height /= 2;
                            Brush b = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
                            g.FillRectangle(b, rect);
                            rect.Y += rect.Height;
                            rect.Height++;
                            b.Dispose();
                            b = new LinearGradientBrush(rect, c2, c1, LinearGradientMode.Vertical);
                            g.FillRectangle(b, rect);
                            b.Dispose();
                        }
                    }
                }
            }

            // Home-office entries get a diagonal hatch over the whole cell rectangle, not just the
            // segment, in every draw mode. The hatch is black for black-and-white printing and
            // grey otherwise.
            if (activity == Attendance.ActivityHomeOffice)
            {
                HatchBrush hb = new HatchBrush(HatchStyle.BackwardDiagonal, drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite ? Color.Black : Color.Gray, Color.Transparent);
                g.FillRectangle(hb, Location);
            }
        }

        /// <summary>
        /// Same three fill styles as DrawRectangle, with the HideAbsence grey masking applied to
        /// the absence color before filling.
        /// </summary>
        private void DrawRectangleAbsence(Rectangle targetRect, Color col, AttendanceControlElement.DrawMode drawMode, Graphics g)
        {
            if (drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite)
            {
                Brush b = new SolidBrush(Color.Black);
                targetRect.Y++;
                targetRect.Height++;
                g.FillRectangle(b, targetRect);
                b.Dispose();
            }
            else
            {
                if (Lohn24.MandantOptions.HideAbsence)
                {
                    if (!(Lohn24.Instance.CurrentUser.IsSamePersID(m_Owner.CurrentEmployees[this.Y].ID)
                            || Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightVacation(m_Owner.CurrentEmployees[this.Y].ID)))
                    {
                        col = System.Drawing.Color.FromArgb(0xd4, 0xd0, 200);
                    }
                }
                if (HasStatus(Status.MouseOver) || HasStatus(Status.Highlighted))
                {
                    Brush b = new SolidBrush(Util.IsColorDark(col) ? Util.LightenColor(Util.LightenColor(col)) : Util.DarkenColor(Util.DarkenColor(col)));
                    targetRect.Y++;
                    g.FillRectangle(b, targetRect);
                    b.Dispose();
                }
                else
                {
                    Color c1, c2;
                    if (col.GetBrightness() > 0.9)
                    {
                        c1 = Util.DarkenColor(Util.DarkenColor(col));
                        c2 = col;
                    }
                    else if (col.GetBrightness() < 0.1)
                    {
                        c1 = col;
                        c2 = Util.LightenColor(Util.LightenColor(Util.LightenColor(Util.LightenColor(col))));
                    }
                    else
                    {
                        c1 = Util.DarkenColor(col);
                        c2 = Util.LightenColor(col);
                    }
                    RectangleF rect;
                    rect = new RectangleF(targetRect.Left, targetRect.Top, targetRect.Width, targetRect.Height);
                    rect.Height /= 2;
                    Brush b = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
                    g.FillRectangle(b, rect);
                    rect.Y += rect.Height;
                    rect.Height++;
                    b.Dispose();
                    b = new LinearGradientBrush(rect, c2, c1, LinearGradientMode.Vertical);
                    g.FillRectangle(b, rect);
                    b.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the target-time bar, the attendance segments and the absences for this cell, in
        /// that order. HasAbsence is reset first and set again only when an absence bar with a
        /// nonzero end is painted. The absence pass can return early, which ends the whole method.
        /// </summary>
        protected void DrawValuesNew(Graphics g, AttendanceControlElement.DrawMode drawMode)
        {
            // Clock hour of this cell. For example, column 3 with StartHour 6 is hour 9.
            int hour = X + m_Owner.StartHour;
            HasAbsence = false;

            List<Absence> absenceLists = new List<Absence>();
            absenceLists = m_Owner.CurrentEmployees[Y].GetAbsences(m_Owner.CurrentFirstDate);
            // Target working hours are looked up by the weekday of CurrentFirstDate. The first
            // match is used, and null means the employee has no target time that day.
            WorkingHours workingHour = m_Owner.CurrentEmployees[Y].WorkingHoursList.Where(w => w.Weekday == m_Owner.CurrentFirstDate.DayOfWeek).FirstOrDefault();

            // Kein Sollzeit-Balken bei 0-0 Sollzeit (z.B. bei Freizeitausgleich)
            if (workingHour != null && workingHour.StartTime == workingHour.EndTime)
                workingHour = null;

            // Use display-adjusted list so the timer is visible in Normal mode
            List<AttendanceTime> attendanceTimeList = GetDisplayAttendanceTimeList(hour, drawMode);

            // In a week marked off, a cell with no absence and no attendance stays empty, skipping
            // even the target-time bar.
            if (workingHour != null && m_Owner.CurrentEmployees[Y].WeekOff && absenceLists.Count <= 0 && attendanceTimeList.Count == 0)
            {
                return;
            }

            if (workingHour != null)
            {
                // A target time covers the hours from the start hour through the hour of the last
                // minute before the end. For example, 08:00–16:00 covers hours 8 to 15, and
                // 08:00–16:30 covers 8 to 16.
                if (!m_Owner.CurrentEmployees[Y].WeekOff && hour >= workingHour.StartTime.Hour && hour <= workingHour.EndTime.AddMinutes(-1).Hour)
                {
                    CellValueAttendance cellValueAttendance = new CellValueAttendance(0, 24 * 60);
                    Rectangle targetRect = new Rectangle();
                    cellValueAttendance.From = 0;
                    cellValueAttendance.To = 24 * 60;
                    if (workingHour != null)
                    {
                        // In the start hour the bar begins at the start minute. For example, 07:30
                        // in hour 7 gives 0.5 * 1440 = 720, which is half the cell.
                        if (workingHour.StartTime.Hour == hour)
                        {
                            double t = workingHour.StartTime.Hour - hour;
                            t += (workingHour.StartTime.Minute > 0 ? workingHour.StartTime.Minute / 60.0 : 0);
                            t *= 24 * 60;
                            cellValueAttendance.From = (int)t;
                        }
                        // In the end hour the bar ends at the end minute. For example, 16:30 in
                        // hour 16 gives 720, while 16:00 ends in hour 15 with 16 - 15 = 1, so 1440
                        // is the full cell.
                        if (workingHour.EndTime.AddMinutes(-1).Hour == hour)
                        {
                            double t = workingHour.EndTime.Hour - hour;
                            t += (workingHour.EndTime.Minute > 0 ? workingHour.EndTime.Minute / 60.0 : 0);
                            t *= 24 * 60;
                            cellValueAttendance.To = (int)t;
                        }
                    }
                    // Set when the target bar must not be painted because attendance or a half-day
                    // absence already accounts for this part of the hour.
                    bool isDoNotPaint = false;

                    foreach (var absence in absenceLists)
                    {
                        // An absence's day parts are fractions of a day, turned into hours by
                        // multiplying by 24. It overlaps this hour unless it starts at or after
                        // hour + 1 or ends before hour. For example, StartDayPart 0.5 begins at 12
                        // and overlaps hours from 12 on.
                        if (!((absence.StartDayPart * 24) >= hour + 1 || (absence.EndDayPart * 24) < hour))
                        {
                            if (hour >= workingHour.StartTime.Hour && hour <= workingHour.EndTime.AddMinutes(-1).Hour)
                            {
                                var atts = m_Owner.CurrentEmployees[Y].GetAttendanceTimeForDay(m_Owner.CurrentFirstDate);
                                // With a morning-only absence (ends before the day's end) and
                                // attendance that day, the bar is suppressed in the target pause's
                                // start hour. With an afternoon absence (starts after 0), it is
                                // suppressed in the last hour before the pause ends.
                                if (absence.EndDayPart < 1 && (atts != null && atts.Count > 0))
                                {
                                    if (workingHour.PauseStartTime.HasValue && hour == workingHour.PauseStartTime.Value.Hour)
                                    {
                                        isDoNotPaint = true;
                                    }
                                }
                                if (absence.StartDayPart > 0 && (atts != null && atts.Count > 0))
                                {
                                    if (workingHour.PauseEndTime.HasValue && hour == workingHour.PauseEndTime.Value.AddMinutes(-1).Hour)
                                    {
                                        isDoNotPaint = true;
                                    }
                                }
                            }
                        }
                    }
                    // Only a single attendance entry trims the bar. With several entries, the
                    // target bar is drawn as computed and the segments paint over it.
                    if (attendanceTimeList.Count == 1)
                    {
                        AttendanceTime attTime = attendanceTimeList.FirstOrDefault();
                        // Hours from the entry's start hour up to, but excluding, its end hour are
                        // covered by the attendance segment, so no target bar is drawn there.
                        if (hour >= attTime.FromTime.Hour && hour < attTime.ToTime.Value.Hour)
                            isDoNotPaint = true;

                        // When the target time has a pause and absences exist, the bar is also
                        // suppressed if the attendance ends at the pause start or begins at the
                        // pause end. Otherwise the edge hours are trimmed below.
                        if (workingHour.HasPause && absenceLists != null && absenceLists.Count > 0)
                        {
                            if (Util.CompareTime(workingHour.PauseStartTime.Value, attTime.ToTime.Value) == 0 || Util.CompareTime(workingHour.PauseEndTime.Value, attTime.FromTime) == 0)
                            {
                                isDoNotPaint = true;
                            }
                        }
                        else
                        {
                            // In the attendance's start hour, the bar shows only the part before
                            // the attendance begins. For example, a start at 08:15 gives To = 360,
                            // the first quarter of the cell. Painting is switched back on for this
                            // hour.
                            if (attTime.FromTime.Hour == hour)
                            {
                                double t = attTime.FromTime.Hour - hour;
                                t += (attTime.FromTime.Minute > 0 ? attTime.FromTime.Minute / 60.0 : 0);
                                t *= 24 * 60;
                                cellValueAttendance.To = (int)t;
                                isDoNotPaint = false;
                            }
                            // In the attendance's last hour, the bar shows only the part after the
                            // attendance ends, starting at its end minute.
                            if (attTime.ToTime.Value.AddMinutes(-1).Hour == hour)
                            {
                                double t = attTime.ToTime.Value.Hour - hour;
                                t += (attTime.ToTime.Value.Minute > 0 ? attTime.ToTime.Value.Minute / 60.0 : 0);
                                t *= 24 * 60;
                                cellValueAttendance.From = (int)t;
                                isDoNotPaint = false;
                            }
                        }
                    }

                    // Maps the 0..1440 range onto the cell. The extra pixel of width closes gaps
                    // between adjacent cells. Inflate(-1, -1) and Y-- together keep the top edge
                    // and take two pixels off the height and one off the net width.
                    targetRect.X = Location.X + (int)((double)cellValueAttendance.From / (24 * 60) * Location.Width);
                    targetRect.Y = Location.Y;
                    targetRect.Width = (int)(((double)cellValueAttendance.To - (double)cellValueAttendance.From) / (24 * 60) * Location.Width) + 1;
                    targetRect.Height = Location.Height;
                    targetRect.Inflate(-1, -1);
                    targetRect.Y--;
                    if(!isDoNotPaint)
                        this.DrawRectangle(targetRect, cellValueAttendance.Color, drawMode, g);
                }
            }

            // Each entry that reaches into this hour gets one segment. The range check uses the
            // last minute before the end, so an entry ending at exactly 12:00 is not drawn in hour
            // 12.
            foreach (AttendanceTime values in attendanceTimeList)
            {
                if (hour >= values.FromTime.Hour && hour <= values.ToTime.Value.AddMinutes(-1).Hour)
                {
                    // Every segment in this cell takes the activity of the first entry in the
                    // list, which decides the home-office hatch.
                    CellValueAttendanceTime cellValueAttendanceTime = new CellValueAttendanceTime(0, 24 * 60, attendanceTimeList.First().Activity);
                    Rectangle targetRect = new Rectangle();
                    Rectangle targetRect2 = new Rectangle();
                    Rectangle rectAfterPause = new Rectangle();
                    Color colNomalBackColor = Cell.NomalBackColor;
                    cellValueAttendanceTime.From = 0;
                    cellValueAttendanceTime.To = 24 * 60;
                    // Partial start and end offsets are applied only when the employee has a
                    // target time. Without one, every touched hour is filled across the full cell.
                    if (workingHour != null)
                    {
                        if (values != null)
                        {
                            if (values.FromTime.Hour == hour)
                            {
                                double t = values.FromTime.Hour - hour;
                                t += (values.FromTime.Minute > 0 ? values.FromTime.Minute / 60.0 : 0);
                                t *= 24 * 60;
                                cellValueAttendanceTime.From = (int)t;
                            }
                            // In the end hour the segment stops at the end minute. For example,
                            // 12:45 gives 0.75 * 1440 = 1080.
                            if (values.ToTime.Value.Hour == hour)
                            {
                                double t = values.ToTime.Value.Hour - hour;
                                t += (values.ToTime.Value.Minute > 0 ? values.ToTime.Value.Minute / 60.0 : 0);
                                t *= 24 * 60;
                                cellValueAttendanceTime.To = (int)t;
                            }
                        }

                        // For a single entry next to a half-day absence, the segment edge snaps to
                        // the target pause: an afternoon absence ends the segment at the pause
                        // start, and a morning absence starts it at the pause end, in the hour
                        // where that pause boundary falls.
                        if (attendanceTimeList.Count == 1 && workingHour.HasPause && workingHour.PauseEndTime.HasValue && values !=null)
                        {
                            foreach (var absence in absenceLists)
                            {
                                if (absence.StartDayPart > 0)
                                {
                                    if (Util.CompareTime(workingHour.PauseStartTime.Value, values.ToTime.Value) == 0)
                                    {
                                        if (workingHour.PauseStartTime.Value.Hour == hour)
                                        {
                                            double t = workingHour.PauseStartTime.Value.Hour - hour;
                                            t += (workingHour.PauseStartTime.Value.Minute > 0 ? workingHour.PauseStartTime.Value.Minute / 60.0 : 0);
                                            t *= 24 * 60;
                                            cellValueAttendanceTime.To = (int)t;
                                        }
                                    }
                                }

                                if (absence.EndDayPart < 1)
                                {
                                    if (Util.CompareTime(workingHour.PauseEndTime.Value, values.FromTime) == 0)
                                    {
                                        if (workingHour.PauseEndTime.Value.Hour == hour)
                                        {
                                            double t = workingHour.PauseEndTime.Value.Hour - hour;
                                            t += (workingHour.PauseEndTime.Value.Minute > 0 ? workingHour.PauseEndTime.Value.Minute / 60.0 : 0);
                                            t *= 24 * 60;
                                            cellValueAttendanceTime.From = (int)t;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    int attFrom1 = (int)cellValueAttendanceTime.From;
                    int attTo1 = (int)cellValueAttendanceTime.To;
                    // The entry's own pause splits the segment when there is a single entry and
                    // the pause starts in, ends in or spans this hour.
                    if (attendanceTimeList.Count == 1 && values.FromTimePause != null && values.ToTimePause != null
                        && (values.FromTimePause.Value.Hour == hour || values.ToTimePause.Value.Hour == hour
                            || (values.ToTimePause.Value.Hour > hour && values.FromTimePause.Value.Hour < hour)))
                    {
                        int t1, t2;
                        t1 = 0;
                        t2 = 24 * 60;

                        if (values.FromTimePause.Value.Hour == hour)
                        {
                            // Minutes times 24 lands on the same 0..1440 scale. For example, 12:15
                            // gives 360.
                            t1 = values.FromTimePause.Value.Minute * 24;
                        }
                        if (values.ToTimePause.Value.Hour == hour)
                        {
                            t2 = values.ToTimePause.Value.Minute * 24;
                        }
                        // The pause rectangle gets two extra pixels of width before shrinking, so
                        // after Inflate it is as wide as the unrounded pause span.
                        targetRect2.X = Location.X + (int)((double)t1 / (24 * 60) * Location.Width);
                        targetRect2.Y = Location.Y;
                        targetRect2.Width = (int)(((double)t2 - (double)t1) / (24 * 60) * Location.Width) + 2;
                        targetRect2.Height = Location.Height;
                        targetRect2.Inflate(-1, -1);
                        targetRect2.Y--;
                    }

                    targetRect.X = Location.X + (int)((double)attFrom1 / (24 * 60) * Location.Width);
                    targetRect.Y = Location.Y;
                    targetRect.Width = (int)(((double)attTo1 - (double)attFrom1) / (24 * 60) * Location.Width) + 1;
                    targetRect.Height = Location.Height;
                    targetRect.Inflate(-1, -1);
                    targetRect.Y--;
                    // The segment is cut around the pause. Example with a cell 60 pixels wide at
                    // Location.X = L, a full-hour entry and a pause from 12:15 to 12:45: the pause
                    // is drawn at L+16 with width 30, the part before it runs from L+1 with width
                    // 15, and the part after runs from L+46 with width 14.
                    if (targetRect2.Width > 0)
                    {
                        rectAfterPause = targetRect;
                        rectAfterPause.X = targetRect2.X + targetRect2.Width;
                        rectAfterPause.Width = targetRect.Width - (targetRect2.X - targetRect.X) - targetRect2.Width;
                        targetRect.Width = targetRect2.X - targetRect.X;
                    }
                    // Argument order matches DrawRectangleAttendanceTime: after-pause part second,
                    // pause third, filled with the normal cell background.
                    DrawRectangleAttendanceTime(targetRect, rectAfterPause, targetRect2, cellValueAttendanceTime.Color, colNomalBackColor, drawMode, g, cellValueAttendanceTime.activity);

                    // A quick entry gets a start marker at the left edge of its first hour, and a
                    // closed day gets an end marker at the right edge of the last hour. The end
                    // marker uses the after-pause part when one exists. Neither marker is drawn
                    // for black-and-white printing.
                    if (values.QuickEntry && values.FromTime.Hour == hour)
                    {
                        if (drawMode != AttendanceControlElement.DrawMode.PrintBlackWhite)
                        {
                            DrawQuickEntryMarker(g, targetRect, false);
                        }
                    }
                    if (values.DayEnded && values.ToTime.Value.AddMinutes(-1).Hour == hour)
                    {
                        if (drawMode != AttendanceControlElement.DrawMode.PrintBlackWhite)
                        {
                            Rectangle endRect = rectAfterPause.Width > 0 ? rectAfterPause : targetRect;
                            DrawQuickEntryMarker(g, endRect, true);
                        }
                    }
                }
            }

            // Absences are drawn last, so they cover target and attendance bars. Nothing is drawn
            // here without a target time for the day.
            if (absenceLists != null && absenceLists.Count > 0)
            {
                foreach (Absence absence in absenceLists)
                {
                    int tf = 0, tt = 0;
                    if (workingHour != null)
                    {
                        // Outside the target hours the method returns, which also skips every
                        // remaining absence for this cell.
                        if (!(hour >= workingHour.StartTime.Hour && hour <= workingHour.EndTime.AddMinutes(-1).Hour))
                            return;
                        // A professional-school absence with clock hours at both start and end is
                        // limited to hours from its start hour up to, but excluding, its end hour.
                        // Other hours return here as well.
                        if (absence.Type == AbsenceType.ProfessionalSchool)
                        {
                            if ((hour >= absence.EndDay.Hour && absence.EndDay.Hour != 0 && absence.StartDay.Hour != 0) || hour < absence.StartDay.Hour && absence.EndDay.Hour != 0 && absence.StartDay.Hour != 0)
                                return;
                        }
                        // Attendance for the displayed date decides where a half-day absence
                        // begins or ends. These cases apply only when the day has no attendance or
                        // exactly one entry. With more entries, tf and tt stay 0.
                        LinkedList<AttendanceTime> dayAttendances = m_Owner.CurrentEmployees[Y].GetAttendanceTimeForDay(m_Owner.Date);
                        List<AttendanceTime> tmpAttList = dayAttendances != null ? dayAttendances.ToList() : new List<AttendanceTime>();

                        TimeSpan worktime = workingHour.EndTime - workingHour.StartTime;
                        // Midpoint hour used when there is no attendance. For example, 08:00–16:00
                        // gives 8 + 8 / 2 = 12. Only whole hours of the duration count.
                        int halfStartHour = (worktime.Hours / 2) + workingHour.StartTime.Hour;

                        Rectangle targetRect = new Rectangle();
                        if (tmpAttList.Count == 1)
                        {
                            AttendanceTime att = tmpAttList.First();

                            // absence starts at this cell's date, but only part of work start
                            if (absence.StartDay.Date == m_Owner.Date.Date && absence.StartDayPart > 0)
                            {
                                // Afternoon absence with one attendance entry. If the entry has
                                // its own pause, the absence fills from the pause end onward,
                                // starting at the pause-end minute in that hour.
                                if (att.HasPause)
                                {
                                    if (att.ToTimePause.Value.Hour == hour)
                                    {
                                        if (att.ToTimePause.Value.Minute > 0)
                                        {
                                            tf = (int)((double)att.ToTimePause.Value.Minute / 60 * 24 * 60);
                                        }
                                        tt = (24 * 60);
                                    }
                                    else if (att.ToTimePause.Value.Hour < hour)
                                        tt = (24 * 60);
                                }
                                else
                                {
                                    // if absence part of day starts after pause
                                    if (workingHour.HasPause && Util.CompareTime(att.ToTime.Value, workingHour.PauseStartTime.Value) == 0)
                                    {
                                        if (workingHour.PauseEndTime.Value.Hour == hour)
                                        {
                                            if (workingHour.PauseEndTime.Value.Minute > 0)
                                            {
                                                tf = (int)((double)workingHour.PauseEndTime.Value.Minute / 60 * 24 * 60);
                                            }
                                            tt = (24 * 60);
                                        }
                                        else if (hour >= workingHour.PauseEndTime.Value.Hour && hour <= workingHour.EndTime.AddMinutes(-1).Hour)
                                        {
                                            if(workingHour.EndTime.Hour == hour && workingHour.EndTime.Minute > 0)
                                                tt = (int)((double)workingHour.EndTime.Minute / 60 * 24 * 60);
                                            else
                                                tt = (24 * 60);
                                        }
                                    }
                                    else if (hour >= att.ToTime.Value.Hour)
                                    {
                                        // Without any pause, the absence starts where the
                                        // attendance ends. For example, an end at 12:30 gives tf =
                                        // 720 in hour 12 and full cells afterwards.
                                        if (hour == att.ToTime.Value.Hour)
                                        {
                                            if (att.ToTime.Value.Minute > 0)
                                            {
                                                tf = (int)((double)att.ToTime.Value.Minute / 60 * 24 * 60);
                                            }
                                        }
                                        tt = (24 * 60);
                                    }
                                }
                            }


                            // Morning absence on its last day with one attendance entry: the
                            // absence is drawn in hours before the attendance, or before the
                            // relevant pause, so the two do not overlap.
                            if (absence.EndDay.Date == m_Owner.Date.Date && absence.EndDayPart < 1)
                            {
                                if (att.HasPause)
                                {
                                    if (att.FromTimePause.Value.Hour == hour)
                                    {
                                        if (att.FromTimePause.Value.Minute > 0)
                                        {
                                            tf = (int)((double)att.FromTimePause.Value.Minute / 60 * 24 * 60);
                                        }
                                        tt = (24 * 60);
                                    }
                                    else if (att.FromTimePause.Value.Hour > hour)
                                        tt = (24 * 60);
                                }
                                else if (workingHour.HasPause && Util.CompareTime(att.FromTime, workingHour.PauseEndTime.Value) == 0)
                                {
                                    // When the attendance starts at the target pause end, the
                                    // absence fills the target hours before the pause. In the
                                    // pause-start hour it ends at that minute, with tt = minute /
                                    // 60 * 1440.
                                    if (workingHour.PauseStartTime.Value.Hour == hour)
                                    {
                                        if (workingHour.PauseStartTime.Value.Minute > 0)
                                        {
                                            tt = (int)((double)workingHour.PauseStartTime.Value.Minute / 60 * 24 * 60);
                                        }
                                    }
                                    else if (hour >= workingHour.StartTime.Hour && hour <= workingHour.PauseStartTime.Value.AddMinutes(-1).Hour)
                                    {
                                        if (workingHour.PauseStartTime.Value.Hour == hour && workingHour.PauseStartTime.Value.Minute > 0)
                                        {
                                            tt = (int)((double)workingHour.PauseStartTime.Value.Minute / 60 * 24 * 60);
                                        }
                                        else
                                        {
                                            tt = (24 * 60);
                                        }
                                    }
                                }
                                else
                                {
                                    // Otherwise the absence fills every hour before the
                                    // attendance's start hour and, in that hour, stops at the
                                    // start minute. For example, 13:15 gives tt = 360.
                                    if (hour <= att.FromTime.Hour)
                                    {
                                        if (hour == att.FromTime.Hour)
                                        {
                                            if (att.FromTime.Minute > 0)
                                            {
                                                tt = (int)((double)att.FromTime.Minute / 60 * 24 * 60);
                                            }
                                        }
                                        else
                                            tt = (24 * 60);
                                    }
                                }
                            }
                        }
                        else if (tmpAttList.Count == 0)
                        {
                            // With no attendance, an afternoon absence starts at the midpoint
                            // hour. There it begins at StartDayPart of the cell, so 0.5 gives tf =
                            // 720 and a half-filled cell, and later hours are filled completely.
                            if (absence.StartDay.Date == m_Owner.Date.Date && absence.StartDayPart > 0)
                            {
                                if (hour >= halfStartHour)
                                {
                                    if (hour == halfStartHour)
                                    {
                                        tf = (int)(absence.StartDayPart * 24 * 60);
                                    }
                                    tt = (24 * 60);
                                }
                            }
                            else if (absence.EndDay.Date == m_Owner.Date.Date && absence.EndDayPart < 1)
                            {
                                // A morning absence without attendance fills hours before the
                                // midpoint hour and ends inside it at EndDayPart of the cell
                                // width.
                                if (hour <= halfStartHour)
                                {
                                    if (hour == halfStartHour)
                                    {
                                        tt = (int)(absence.EndDayPart * 24 * 60);
                                    }
                                    else if (hour < halfStartHour)
                                    {
                                        tt = (24 * 60);
                                    }
                                }
                            }
                            else
                            {
                                // Full-day or multi-day absences fill the target hours, trimmed to
                                // the start minute in the start hour and the end minute in the end
                                // hour.
                                if (hour == workingHour.StartTime.Hour)
                                {
                                    if (workingHour.StartTime.Minute > 0)
                                    {
                                        tf = (int)((double)workingHour.StartTime.Minute / 60 * 24 * 60);
                                    }
                                }
                                tt = (24 * 60);
                                if (hour == workingHour.EndTime.Hour)
                                {
                                    if (workingHour.EndTime.Minute > 0)
                                    {
                                        tt = (int)((double)workingHour.EndTime.Minute / 60 * 24 * 60);
                                    }
                                }
                            }
                        }
                        // Same mapping and one-pixel inset as the other bars.
                        targetRect.X = Location.X + (int)((double)tf / (24 * 60) * Location.Width);
                        targetRect.Y = Location.Y;
                        targetRect.Width = (int)(((double)tt - (double)tf) / (24 * 60) * Location.Width) + 1;
                        targetRect.Height = Location.Height;
                        targetRect.Inflate(-1, -1);
                        targetRect.Y--;

                        if (targetRect.Width != 0)
                        {
                            // Only a bar with a nonzero end marks the cell as having an absence.
                            if (tt != 0)
                            {
                                HasAbsence = true;
                            }
                            // Each absence type has its fixed color from a CellValue class, except
                            // Custom, which uses the absence's own color. Types not listed here
                            // are not drawn.
                            switch (absence.Type)
                            {
                                case AbsenceType.Illness:
                                    DrawRectangleAbsence(targetRect, new CellValueIllness().Color, drawMode, g);
                                    break;
                                case AbsenceType.Vacation:
                                    DrawRectangleAbsence(targetRect, new CellValueVacation().Color, drawMode, g);
                                    break;
                                case AbsenceType.VacationPlanned:
                                    DrawRectangleAbsence(targetRect, new CellValueVacationPlanned().Color, drawMode, g);
                                    break;
                                case AbsenceType.Custom:
                                    DrawRectangleAbsence(targetRect, absence.Color, drawMode, g);
                                    break;
                                case AbsenceType.ProfessionalSchool:
                                    DrawRectangleAbsence(targetRect, new CellValueProfessionalSchool().Color, drawMode, g);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the bar layout first, then the base cell's day-absence values on top. Other value
        /// kinds in Values are ignored here.
        /// </summary>
        protected override void DrawValues(Graphics g, AttendanceControlElement.DrawMode drawMode)
        {
            DrawValuesNew(g, drawMode);
            if (this.Values != null)
            {
                foreach (CellValue cellValue in this.Values)
                {
                    if (cellValue is CellValueDayAbsenceTime)
                    {
                        this.DrawValue(g, cellValue, drawMode);
                    }
                }
            }
        }

        /// <summary>
        /// These overrides give the base cell this class's static background, border and hover
        /// colors.
        /// </summary>
        protected override Color MyNomalBackColor
        {
            get { return HourCell.nomalBackColor; }
        }
        protected override Color MyNomalBorderColor
        {
            get { return HourCell.nomalBorderColor; }
        }
        protected override Color MyMouseOverBackColor
        {
            get { return HourCell.mouseOverBackColor; }
        }
    }
}
