using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// The employee column left of the array: one row per employee with salary number and name,
    /// and a header row for each group when the list is sorted by department or employee type.
    /// Rows are counted with the group header rows, like the array's rows on screen.
    /// </summary>
    public class EmployeeElement : AttendanceControlElement
    {
        #region Fields

        private static readonly Color m_RowBackColor = Color.FromArgb(239, 243, 231);
        private static readonly Color m_HighlightBackColor = Color.FromArgb(189, 207, 222);
        private static readonly Color m_GroupBackColor = Color.FromArgb(236, 255, 236);
        private static readonly Color m_BorderColor = Color.FromArgb(189, 207, 222);

        private List<Employee> m_CurrentEmployees = new List<Employee>();
        private Comparer<Employee> m_CurrentEmployeeComparer = new EmployeeNameComparer();
        private readonly List<Employee> m_SelectedEmployees = new List<Employee>();
        private readonly List<int> m_HighlightedRows = new List<int>();
        private int m_EmployeeIndexWithBorder = -1;

        #endregion Fields

        #region Constructor

        public EmployeeElement(AttendanceControl owner, DrawMode drawMode)
        {
            m_Owner = owner;
            m_DrawMode = drawMode;
        }

        #endregion Constructor

        #region Properties

        public List<Employee> CurrentEmployees
        {
            get { return m_CurrentEmployees; }
            set
            {
                m_CurrentEmployees = value ?? new List<Employee>();
                // Selections of employees that are no longer shown are dropped.
                m_SelectedEmployees.RemoveAll(emp => !m_CurrentEmployees.Contains(emp));
            }
        }

        public Comparer<Employee> CurrentEmployeeComparer
        {
            get { return m_CurrentEmployeeComparer; }
            set { m_CurrentEmployeeComparer = value; }
        }

        /// <summary>
        /// Employees chosen by a click into the employee column.
        /// </summary>
        public List<Employee> SelectedEmployees
        {
            get { return m_SelectedEmployees; }
        }

        /// <summary>
        /// Row (group header rows counted) that gets the row border, as the array row under it.
        /// </summary>
        public int EmployeeIndexWithBorder
        {
            set { m_EmployeeIndexWithBorder = value; }
        }

        #endregion Properties

        #region Highlighting

        /// <summary>
        /// Highlights only the given row; true when that changed anything.
        /// </summary>
        public bool SetHighlightedEmployee(int row)
        {
            if (m_HighlightedRows.Count == 1 && m_HighlightedRows[0] == row)
                return false;
            m_HighlightedRows.Clear();
            m_HighlightedRows.Add(row);
            Draw();
            return true;
        }

        public bool SetHighlightedEmployees(List<int> rows)
        {
            if (rows == null)
                return ClearHighlightedEmployees();
            if (rows.Count == m_HighlightedRows.Count && rows.TrueForAll(m_HighlightedRows.Contains))
                return false;
            m_HighlightedRows.Clear();
            m_HighlightedRows.AddRange(rows);
            Draw();
            return true;
        }

        public bool ClearHighlightedEmployees()
        {
            if (m_HighlightedRows.Count == 0 && m_SelectedEmployees.Count == 0 && m_EmployeeIndexWithBorder < 0)
                return false;
            m_HighlightedRows.Clear();
            m_SelectedEmployees.Clear();
            m_EmployeeIndexWithBorder = -1;
            Draw();
            return true;
        }

        /// <summary>
        /// The first highlighted row, or -1 when none is highlighted.
        /// </summary>
        public int GetFirstHighlightedEmployee()
        {
            int first = -1;
            foreach (int row in m_HighlightedRows)
            {
                if (first < 0 || row < first)
                    first = row;
            }
            return first;
        }

        #endregion Highlighting

        #region Draw

        private int RowCount
        {
            get { return m_CurrentEmployees.Count + m_Owner.GroupIndex.Count; }
        }

        /// <summary>
        /// Text of a group header row: the department or the employee type of the first employee
        /// below it.
        /// </summary>
        private string GetGroupText(int row)
        {
            int index = GetEmployeeOfRow(row + 1);
            if (index < 0 || index >= m_CurrentEmployees.Count)
                return "";
            Employee employee = m_CurrentEmployees[index];
            if (m_CurrentEmployeeComparer is EmployeeTypeComparer || m_CurrentEmployeeComparer is EmployeeTypeSalaryNumberComparer)
                return employee.Type.StatusDescription ?? employee.Type.Status;
            return string.IsNullOrEmpty(employee.Department) ? "(ohne Abteilung)" : employee.Department;
        }

        public override void Draw()
        {
            if (m_Graphics == null)
                return;

            bool blackWhite = m_DrawMode == DrawMode.PrintBlackWhite;
            m_Graphics.Clear(m_BackColor);
            StringFormat near = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
            StringFormat far = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Far, FormatFlags = StringFormatFlags.NoWrap };
            Color textColor = blackWhite ? Color.Black : m_Owner.ForeColor;

            for (int row = 0; row < RowCount; row++)
            {
                Rectangle rowRect = new Rectangle(0, row * m_CellHeight, m_Location.Width, m_CellHeight);
                int index = GetEmployeeOfRow(row);
                if (index < 0)
                {
                    // Group header row.
                    if (!blackWhite)
                        m_Graphics.FillRectangle(new SolidBrush(m_GroupBackColor), rowRect);
                    Rectangle textRect = rowRect;
                    textRect.Inflate(-4, 0);
                    m_Graphics.DrawString(GetGroupText(row), m_Owner.FontBold, new SolidBrush(textColor), textRect, near);
                    continue;
                }

                Employee employee = m_CurrentEmployees[index];
                bool highlighted = m_DrawMode == DrawMode.Screen && (m_HighlightedRows.Contains(row) || m_SelectedEmployees.Contains(employee));
                Color back = blackWhite ? Color.White : (highlighted ? m_HighlightBackColor : m_RowBackColor);
                m_Graphics.FillRectangle(new SolidBrush(back), rowRect);
                if (blackWhite)
                    m_Graphics.DrawRectangle(Pens.Black, rowRect.X, rowRect.Y, rowRect.Width - 1, rowRect.Height - 1);
                else
                    m_Graphics.DrawRectangle(Pens.White, rowRect);

                // Salary number on the right, name in the space left of it.
                Rectangle numberRect = new Rectangle(rowRect.Right - 60, rowRect.Top, 56, rowRect.Height);
                Rectangle nameRect = new Rectangle(rowRect.Left + 4, rowRect.Top, numberRect.Left - rowRect.Left - 6, rowRect.Height);
                Font nameFont = employee.IsFreeEmployee ? new Font(m_Owner.Font, FontStyle.Italic) : m_Owner.Font;
                m_Graphics.DrawString(employee.Name, nameFont, new SolidBrush(textColor), nameRect, near);
                m_Graphics.DrawString(employee.SalaryNumber, m_Owner.Font, new SolidBrush(blackWhite ? Color.Black : Color.Gray), numberRect, far);

                if (m_DrawMode == DrawMode.Screen && row == m_EmployeeIndexWithBorder)
                {
                    using (Pen pen = new Pen(m_BorderColor, 2.0F))
                    {
                        m_Graphics.DrawLine(pen, rowRect.Left, rowRect.Top + 2, rowRect.Right, rowRect.Top + 2);
                        m_Graphics.DrawLine(pen, rowRect.Left, rowRect.Bottom - 2, rowRect.Right, rowRect.Bottom - 2);
                    }
                }
            }
        }

        #endregion Draw

        #region Mouse

        private int GetRowAt(Point p)
        {
            if (p.X < 0 || p.X >= m_Location.Width || p.Y < 0 || m_CellHeight <= 0)
                return -1;
            int row = p.Y / m_CellHeight;
            return row < RowCount ? row : -1;
        }

        public bool MouseMove(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            m_ToolTipText = "";
            int row = GetRowAt(e.Location);
            int index = GetEmployeeOfRow(row);
            if (index >= 0 && Lohn24.UserOptions.ShowTooltips)
            {
                Employee employee = m_CurrentEmployees[index];
                m_ToolTipText = "[" + employee.SalaryNumber + "] " + employee.Name
                    + (string.IsNullOrEmpty(employee.Department) ? "" : "\n" + employee.Department);
            }
            return false;
        }

        /// <summary>
        /// A left click selects the employee and the whole row of the array; Ctrl adds the
        /// employee to the chosen ones. A right click selects an employee not chosen yet, so the
        /// employee panel is about the clicked one.
        /// </summary>
        public bool MouseDown(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            int row = GetRowAt(e.Location);
            int index = GetEmployeeOfRow(row);
            if (index < 0 || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right))
                return false;

            Employee employee = m_CurrentEmployees[index];
            if (e.Button == MouseButtons.Right && m_SelectedEmployees.Contains(employee))
                return false;
            if (e.Button == MouseButtons.Right || (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                m_SelectedEmployees.Clear();
                m_Owner.SelectFullRow(row, false);
            }
            if (!m_SelectedEmployees.Contains(employee))
                m_SelectedEmployees.Add(employee);
            else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                m_SelectedEmployees.Remove(employee);
            Draw();
            return true;
        }

        /// <summary>
        /// A right click on an employee opens the employee panel for that employee.
        /// </summary>
        public bool MouseUp(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            int index = GetEmployeeOfRow(GetRowAt(e.Location));
            if (index < 0 || e.Button != MouseButtons.Right)
                return false;
            m_Owner.ShowContextMenuEmployee(index, Cursor.Position);
            m_Owner.HandledSolvoNiaShow = true;
            return false;
        }

        /// <summary>
        /// True when the double click hit an employee row; the array then leaves it alone.
        /// </summary>
        public bool DoubleClickMouse(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
        {
            return GetEmployeeOfRow(GetRowAt(e.Location)) >= 0;
        }

        #endregion Mouse
    }
}
