using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// The cell array of the attendance control: one row per employee (group header rows stay
    /// empty) and one column per hour (day view, followed by a status column) or per day (week and
    /// month view). It holds the cells, paints them, and turns mouse actions into hover, selection
    /// and the cell panel.
    /// </summary>
    public class ArrayElement : AttendanceControlElement
    {
        #region Fields

        private const int STATUS_COLUMN_WIDTH = 30;
        private static readonly Color m_GroupRowColor = Color.FromArgb(236, 255, 236);
        private static readonly Color m_NowMarkerColor = Color.Red;

        private Cell[,] m_Cells = new Cell[0, 0];

        // Start cell of a selection drawn with the left button; null while no drag runs.
        private Point? m_DragStart;
        // Cells of the last selection made with the mouse, so that a right click into it keeps the
        // whole selection for the cell panel.
        private List<Point> m_LastSelection = new List<Point>();

        #endregion Fields

        #region Constructor

        public ArrayElement(AttendanceControl owner, DrawMode drawMode)
        {
            m_Owner = owner;
            m_DrawMode = drawMode;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Cells[column, employee index]. In day view the last column is the status column.
        /// </summary>
        public Cell[,] Cells
        {
            get { return m_Cells; }
        }

        #endregion Properties

        #region Create and draw

        public override void Create(Rectangle rect, int leftOffset, int cellWidth, int cellHeight)
        {
            base.Create(rect, leftOffset, cellWidth, cellHeight);

            int columns = m_Owner.GetColumnCount();
            int employees = m_Owner.CurrentEmployees.Count;
            bool dayMode = m_Owner.DateMode == AttendanceControl.DateModes.Day;

            m_Cells = new Cell[columns, employees];
            m_DragStart = null;
            m_LastSelection.Clear();
            for (int y = 0; y < employees; y++)
            {
                int top = GetRowOfEmployee(y) * m_CellHeight;
                for (int x = 0; x < columns; x++)
                {
                    Rectangle location = new Rectangle(m_LeftOffset + x * m_CellWidth, top, m_CellWidth, m_CellHeight);
                    if (!dayMode)
                    {
                        m_Cells[x, y] = new DayCell(m_Owner, location, x, y);
                        FillDayValues(m_Cells[x, y], m_Owner.CurrentEmployees[y], m_Owner.CurrentFirstDate.AddDays(x));
                    }
                    else if (x < columns - 1)
                    {
                        m_Cells[x, y] = new HourCell(m_Owner, location, x, y);
                        FillHourValues(m_Cells[x, y], m_Owner.CurrentEmployees[y], m_Owner.Date.Date, m_Owner.StartHour + x);
                    }
                    else
                    {
                        location.Width = STATUS_COLUMN_WIDTH;
                        m_Cells[x, y] = new ImageCell(m_Owner, location, x, y, m_Owner.CurrentEmployees[y]);
                    }
                }
            }
        }

        /// <summary>
        /// A day cell shows the day's attendance times and short absences, as minutes of the day.
        /// </summary>
        private static void FillDayValues(Cell cell, Employee employee, DateTime day)
        {
            foreach (AttendanceTime time in employee.GetAttendanceTimeForDay(day))
            {
                cell.AddValue(new CellValueAttendanceTime(MinuteOfDay(time.FromTime, day), MinuteOfDay(time.ToTime.Value, day), time.Activity));
            }
            foreach (DayAbsenceInfo info in employee.GetDayAbsenceInfo(day))
            {
                cell.AddValue(new CellValueDayAbsenceTime(MinuteOfDay(info.From, day), MinuteOfDay(info.To, day)));
            }
        }

        /// <summary>
        /// An hour cell shows the part of the day's short absences within its hour, on the cell's
        /// scale of 1440 for the whole hour (the hour cell draws the attendance times itself).
        /// </summary>
        private static void FillHourValues(Cell cell, Employee employee, DateTime day, int hour)
        {
            foreach (DayAbsenceInfo info in employee.GetDayAbsenceInfo(day))
            {
                int from = Math.Max(0, MinuteOfDay(info.From, day) - hour * 60);
                int to = Math.Min(60, MinuteOfDay(info.To, day) - hour * 60);
                if (to > from)
                    cell.AddValue(new CellValueDayAbsenceTime(from * 24, to * 24));
            }
        }

        private static int MinuteOfDay(DateTime time, DateTime day)
        {
            return Math.Max(0, Math.Min(CellValue.Granularity, (int)(time - day).TotalMinutes));
        }

        public override void Draw()
        {
            if (m_Graphics == null)
                return;

            m_Graphics.Clear(m_BackColor);

            // Group header rows get a band across the whole array.
            if (m_DrawMode != DrawMode.PrintBlackWhite)
            {
                using (Brush groupBrush = new SolidBrush(m_GroupRowColor))
                {
                    foreach (int row in m_Owner.GroupIndex)
                    {
                        m_Graphics.FillRectangle(groupBrush, 0, row * m_CellHeight, m_Location.Width, m_CellHeight);
                    }
                }
            }

            foreach (Cell cell in m_Cells)
            {
                cell.Paint(m_Graphics, m_DrawMode);
            }

            DrawNowMarker();
        }

        /// <summary>
        /// On screen a red line marks the current time: in day view at the quarter hour of today,
        /// in week and month view through the column of today.
        /// </summary>
        private void DrawNowMarker()
        {
            if (m_DrawMode != DrawMode.Screen || m_Cells.GetLength(1) == 0)
                return;

            DateTime now = DateTime.Now;
            int x;
            if (m_Owner.DateMode == AttendanceControl.DateModes.Day)
            {
                if (m_Owner.Date.Date != now.Date || now.Hour < m_Owner.StartHour || now.Hour > m_Owner.EndHour)
                    return;
                double hours = now.Hour - m_Owner.StartHour + (now.Minute / 15) * 15 / 60.0;
                x = m_LeftOffset + (int)(hours * m_CellWidth);
            }
            else
            {
                int column = (now.Date - m_Owner.CurrentFirstDate).Days;
                if (column < 0 || column >= m_Cells.GetLength(0))
                    return;
                x = m_LeftOffset + column * m_CellWidth + m_CellWidth / 2;
            }
            using (Pen pen = new Pen(m_NowMarkerColor))
            {
                m_Graphics.DrawLine(pen, x, 0, x, m_Location.Height);
            }
        }

        /// <summary>
        /// Paints one cell again. Coordinates outside the array paint nothing.
        /// </summary>
        public void DrawCell(int x, int y)
        {
            if (m_Graphics == null || x < 0 || y < 0 || x >= m_Cells.GetLength(0) || y >= m_Cells.GetLength(1))
                return;
            m_Cells[x, y].Paint(m_Graphics, m_DrawMode);
        }

        /// <summary>
        /// Paints a cell of the row that carries the row border.
        /// </summary>
        public void BorderCell(int x, int y)
        {
            DrawCell(x, y);
        }

        /// <summary>
        /// Paints again every cell that holds a value of the given type, e.g. after its colour was
        /// changed.
        /// </summary>
        public void RedrawCellsWithValueType(Type cellValueType)
        {
            foreach (Cell cell in m_Cells)
            {
                if (cell.Values == null)
                    continue;
                foreach (CellValue value in cell.Values)
                {
                    if (value.GetType() == cellValueType)
                    {
                        DrawCell(cell.X, cell.Y);
                        break;
                    }
                }
            }
        }

        #endregion Create and draw

        #region Hit testing

        /// <summary>
        /// The cell under a point of the array bitmap, or null over the left offset, a group
        /// header row or below the last row.
        /// </summary>
        private Cell GetCellAt(Point p)
        {
            if (p.X < m_LeftOffset || p.Y < 0 || m_CellWidth <= 0 || m_CellHeight <= 0)
                return null;
            int y = GetEmployeeOfRow(p.Y / m_CellHeight);
            if (y < 0 || y >= m_Cells.GetLength(1))
                return null;
            int x = Math.Min((p.X - m_LeftOffset) / m_CellWidth, m_Cells.GetLength(0) - 1);
            Cell cell = m_Cells[x, y];
            return cell.Location.Contains(p) ? cell : null;
        }

        /// <summary>
        /// Selects the cells of the rectangle between two cells. They are added from the bottom
        /// right to the top left, so that the first selected cell is the top left one and the last
        /// the bottom right one, as the menu handlers read the range.
        /// </summary>
        private Rectangle SelectRange(Point from, Point to)
        {
            Rectangle rect = m_Owner.UnselectAllCells(false);
            for (int y = Math.Max(from.Y, to.Y); y >= Math.Min(from.Y, to.Y); y--)
            {
                for (int x = Math.Max(from.X, to.X); x >= Math.Min(from.X, to.X); x--)
                {
                    rect = Util.UnionNonEmptyRect(rect, m_Owner.SelectCell(x, y, false));
                }
            }
            return rect;
        }

        private string GetCellToolTip(Cell cell)
        {
            Employee employee = m_Owner.CurrentEmployees[cell.Y];
            DateTime day = m_Owner.DateMode == AttendanceControl.DateModes.Day ? m_Owner.Date : m_Owner.CurrentFirstDate.AddDays(cell.X);
            StringBuilder text = new StringBuilder();
            if (cell is ImageCell)
                return ((ImageCell)cell).toolTipText ?? "";

            List<Absence> absences = employee.GetAbsences(day);
            if (absences != null && !(MandantOptions.HideAbsence && !Lohn24.Instance.CurrentUser.IsSamePersID(employee.ID)
                && !Lohn24.Instance.CurrentUser.RightCreateUser && !Lohn24.Instance.CurrentUser.HasRightVacation(employee.ID)))
            {
                foreach (Absence absence in absences)
                {
                    text.AppendLine(absence.Descriptions[0]);
                }
            }
            foreach (AttendanceTime time in employee.GetAttendanceTimeForDay(day))
            {
                text.AppendLine(time.Description[0]);
            }
            foreach (DayAbsenceInfo info in employee.GetDayAbsenceInfo(day))
            {
                text.AppendLine(info.Description[0]);
            }
            return text.ToString().TrimEnd();
        }

        #endregion Hit testing

        #region Mouse

        public bool MouseDown(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            Cell cell = GetCellAt(e.Location);
            if (cell == null)
                return false;

            Point point = new Point(cell.X, cell.Y);
            if (e.Button == MouseButtons.Left)
            {
                // With Shift the selection runs from the first cell of the last selection.
                Point anchor = point;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift && m_LastSelection.Count > 0)
                    anchor = m_LastSelection[0];
                rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, SelectRange(anchor, point));
                m_DragStart = anchor;
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click into the last selection keeps it for the panel, elsewhere it
                // selects the clicked cell.
                if (m_LastSelection.Contains(point))
                {
                    Rectangle rect = m_Owner.UnselectAllCells(false);
                    for (int i = m_LastSelection.Count - 1; i >= 0; i--)
                        rect = Util.UnionNonEmptyRect(rect, m_Owner.SelectCell(m_LastSelection[i].X, m_LastSelection[i].Y, false));
                    rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, rect);
                }
                else
                {
                    rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, SelectRange(point, point));
                }
            }
            return false;
        }

        public bool MouseMove(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            m_ToolTipText = "";
            Cell cell = GetCellAt(e.Location);

            if (m_DragStart != null && e.Button == MouseButtons.Left)
            {
                if (cell != null)
                    rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, SelectRange(m_DragStart.Value, new Point(cell.X, cell.Y)));
                return false;
            }

            if (cell == null)
                return false;

            if (m_Owner.LastMouseOverCell != cell)
            {
                if (m_Owner.LastMouseOverCell != null)
                    m_Owner.ClearLastMouseOverCell();
                cell.AddStatus(Cell.Status.MouseOver);
                m_Owner.LastMouseOverCell = cell;
                DrawCell(cell.X, cell.Y);
                rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, m_Owner.GetCellLocation(cell));
            }
            if (Lohn24.UserOptions.ShowTooltips)
                m_ToolTipText = GetCellToolTip(cell);
            return false;
        }

        public bool MouseUp(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (m_DragStart == null)
                    return false;
                m_DragStart = null;
                m_LastSelection.Clear();
                foreach (Cell selected in m_Owner.SelectedCells)
                    m_LastSelection.Add(new Point(selected.X, selected.Y));
                return false;
            }

            if (e.Button == MouseButtons.Right && GetCellAt(e.Location) != null && m_Owner.CellsAreSelected())
            {
                m_Owner.ShowContextMenuCell();
                m_Owner.HandledSolvoNiaShow = true;
            }
            return false;
        }

        #endregion Mouse
    }
}
