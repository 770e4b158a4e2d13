/*
 * Paints the column header and follows the column under the mouse. Draw walks every column the
 * owner reports and picks band colours and texts by view, weekday, holiday, current time and hover
 * column. It also stores the holiday name of the hovered column in m_HoverToolTip. MouseMove works
 * out the hovered column from the pointer and draws again only when it changes, then offers the
 * stored name as the tooltip while the pointer is over the bands. The tooltip therefore shows what
 * the last Draw found. Clicks do nothing here.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// The column header above the array. Day view: the hours in the upper band and their quarter
    /// hours in the lower one, then the status column. Week and month view: the weekdays above and
    /// the day numbers below, weekends and holidays set off. The current hour, quarter or day and
    /// the column under the mouse are highlighted.
    /// </summary>
    public class ArrayHeaderElement : AttendanceControlElement
    {
        #region Fields

        private static readonly Color m_HeaderBackColor = Color.FromArgb(189, 207, 222);
        private static readonly Color m_SubHeaderBackColor = Color.FromArgb(236, 255, 236);
        private static readonly Color m_FreeDayBackColor = Color.FromArgb(212, 208, 200);
        private static readonly Color m_CurrentBackColor = Color.FromArgb(255, 204, 0);
        private static readonly Color m_HoverBackColor = Color.White;

        /// <summary>
        /// The two heights stack: each column is m_HeaderHeight + m_SubHeaderHeight tall, with the
        /// lower band starting at m_HeaderHeight.
        /// </summary>
        private readonly int m_HeaderHeight;
        private readonly int m_SubHeaderHeight;
        // Column under the mouse, -1 when the mouse is outside the columns, and its tooltip.
        private int m_HoverColumn = -1;
        /// <summary>
        /// Written by Draw for the hovered column and read by MouseMove; it stays empty unless that
        /// column is a holiday.
        /// </summary>
        private string m_HoverToolTip = "";

        #endregion Fields

        #region Constructor

        public ArrayHeaderElement(AttendanceControl owner, DrawMode drawMode, int headerHeight, int subHeaderHeight)
        {
            m_Owner = owner;
            m_DrawMode = drawMode;
            m_HeaderHeight = headerHeight;
            m_SubHeaderHeight = subHeaderHeight;
        }

        #endregion Constructor

        #region Draw

        /// <summary>
        /// Asked from the owner on every use, so the header follows changes of view without being
        /// created again.
        /// </summary>
        private int ColumnCount
        {
            get { return m_Owner.GetColumnCount(); }
        }

        private bool IsDayMode
        {
            get { return m_Owner.DateMode == AttendanceControl.DateModes.Day; }
        }

        public override void Draw()
        {
            if (m_Graphics == null)
                return;

            bool blackWhite = m_DrawMode == DrawMode.PrintBlackWhite;
            m_Graphics.Clear(m_BackColor);
            StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap };
            Brush textBrush = new SolidBrush(blackWhite ? Color.Black : m_Owner.ForeColor);
            Pen linePen = new Pen(blackWhite ? Color.Black : Color.White);
            DateTime now = DateTime.Now;
            // Reset first, so that a tooltip from a previously hovered holiday does not survive a
            // redraw.
            m_HoverToolTip = "";

            for (int x = 0; x < ColumnCount; x++)
            {
                Rectangle column = new Rectangle(m_LeftOffset + x * m_CellWidth, 0, m_CellWidth, m_HeaderHeight + m_SubHeaderHeight);
                Rectangle upper = new Rectangle(column.X, 0, column.Width, m_HeaderHeight);
                Rectangle lower = new Rectangle(column.X, m_HeaderHeight, column.Width, m_SubHeaderHeight);
                Color upperBack = m_HeaderBackColor;
                Color lowerBack = m_SubHeaderBackColor;
                string upperText;
                string toolTip = null;

                // In day view the last column is the status column, 30 pixels wide like the
                // array's status column.
                if (IsDayMode && x == ColumnCount - 1)
                {
                    // Status column: narrower, no time.
                    upper.Width = lower.Width = 30;
                    upperText = "St.";
                }
                else if (IsDayMode)
                {
                    // With StartHour 7, column 2 is labelled "09:00".
                    int hour = m_Owner.StartHour + x;
                    upperText = hour.ToString("00") + ":00";
                    // The current hour is coloured only when the shown day is today.
                    if (m_Owner.Date.Date == now.Date && hour == m_Owner.CurrentHighlightedHour)
                        upperBack = m_CurrentBackColor;
                }
                else
                {
                    DateTime day = m_Owner.CurrentFirstDate.AddDays(x);
                    upperText = day.ToString("ddd", CultureInfo.CurrentCulture).Substring(0, 2);
                    Holidays holidays = Holidays.GetInstance(day.Year);
                    // Saturdays, Sundays and holidays get a grey lower band; a holiday also gives
                    // the column its name as tooltip.
                    if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday || holidays.isHoliday(day))
                        lowerBack = m_FreeDayBackColor;
                    if (holidays.isHoliday(day))
                        toolTip = holidays.GetHolidayName(day);
                    if (day == m_Owner.CurrentHighlightedDay)
                        upperBack = lowerBack = m_CurrentBackColor;
                }
                // Hover is applied after the current-time colour, so on screen the hovered
                // column's upper band is white even on the current hour or day.
                if (m_DrawMode == DrawMode.Screen && x == m_HoverColumn)
                    upperBack = m_HoverBackColor;

                // Black-and-white printing skips all fills and keeps only the black lines and
                // text.
                if (!blackWhite)
                {
                    m_Graphics.FillRectangle(new SolidBrush(upperBack), upper);
                    m_Graphics.FillRectangle(new SolidBrush(lowerBack), lower);
                }
                // Width and height minus one keep the outline inside the band, so neighbouring
                // columns do not paint over each other.
                m_Graphics.DrawRectangle(linePen, upper.X, upper.Y, upper.Width - 1, upper.Height - 1);
                m_Graphics.DrawRectangle(linePen, lower.X, lower.Y, lower.Width - 1, lower.Height - 1);
                // The full text and its first two characters are offered as candidates, so a
                // narrow column can show "09" for "09:00".
                string fitting = Util.GetFirstFittingString(m_Graphics, m_Owner.Font, upper.Width, new[] { upperText, upperText.Substring(0, Math.Min(2, upperText.Length)) });
                m_Graphics.DrawString(fitting, m_Owner.Font, textBrush, upper, center);

                // Only hour columns get quarter marks; the status column's lower band stays empty,
                // and in week and month view it shows the day number.
                if (IsDayMode && x < ColumnCount - 1)
                    DrawQuarters(lower, m_Owner.StartHour + x, now, blackWhite);
                else if (!IsDayMode)
                    m_Graphics.DrawString(m_Owner.CurrentFirstDate.AddDays(x).Day.ToString(), m_Owner.Font, textBrush, lower, center);

                if (x == m_HoverColumn && toolTip != null)
                    m_HoverToolTip = toolTip;
            }
            textBrush.Dispose();
            linePen.Dispose();
        }

        /// <summary>
        /// Splits the lower band of an hour into its four quarters; the running quarter of today is
        /// filled.
        /// </summary>
        private void DrawQuarters(Rectangle lower, int hour, DateTime now, bool blackWhite)
        {
            // With a band 40 wide the quarters start at X, X+10, X+20 and X+30. At 10:37 today, 37
            // / 15 = 2 fills the third quarter of the 10:00 column.
            for (int quarter = 0; quarter < 4; quarter++)
            {
                Rectangle part = new Rectangle(lower.X + quarter * lower.Width / 4, lower.Y, lower.Width / 4, lower.Height);
                if (!blackWhite && m_DrawMode == DrawMode.Screen && m_Owner.Date.Date == now.Date && hour == now.Hour && quarter == now.Minute / 15)
                    m_Graphics.FillRectangle(new SolidBrush(m_CurrentBackColor), part);
                // Quarter 0 gets no line because the band outline already borders it; the other
                // marks run from half height down.
                if (quarter > 0)
                    m_Graphics.DrawLine(blackWhite ? Pens.Black : Pens.White, part.X, part.Y + part.Height / 2, part.X, part.Bottom);
            }
        }

        #endregion Draw

        #region Mouse

        /// <summary>
        /// Follows the column under the mouse, over the header as over the array below it (the
        /// header shares the array's horizontal position). True when the highlighted column
        /// changed and the header was drawn again.
        /// </summary>
        public bool MouseMove(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            int column = -1;
            // With m_LeftOffset 100 and m_CellWidth 40, X = 185 gives (185 − 100) / 40 = column 2.
            // A result past the last column gives −1.
            if (e.Y >= 0 && e.X >= m_LeftOffset && m_CellWidth > 0)
            {
                column = (e.X - m_LeftOffset) / m_CellWidth;
                if (column >= ColumnCount)
                    column = -1;
            }
            bool changed = column != m_HoverColumn;
            // Drawing again only on a change keeps plain mouse moves cheap. rectToInvalidate is
            // left untouched, so the true result tells the caller to repaint.
            if (changed)
            {
                m_HoverColumn = column;
                Draw();
            }
            // The hovered column also follows the pointer over the array, but its tooltip is
            // offered only within the two header bands.
            m_ToolTipText = e.Y >= 0 && e.Y < m_HeaderHeight + m_SubHeaderHeight ? m_HoverToolTip : "";
            return changed;
        }

        /// <summary>
        /// The header takes no action on clicks and never asks for a repaint.
        /// </summary>
        public bool MouseDown(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            return false;
        }

        public bool MouseUp(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            return false;
        }

        #endregion Mouse
    }
}
