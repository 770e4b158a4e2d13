using System;
using System.Drawing;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// Base of the parts the attendance control is built of (date box, employee column, array
    /// header, array and its overlay). Each part draws into a bitmap of its own size; the control
    /// copies the visible pieces of the bitmaps onto its drawing surface. m_Location is where the
    /// part sits: in control coordinates for the date box, in bitmap coordinates (origin 0,0) for
    /// the scrolled parts.
    /// </summary>
    public abstract class AttendanceControlElement : IDisposable
    {
        /// <summary>
        /// Screen draws with hover, selection and buttons; the print modes draw for paper, in
        /// colour or in black and white. Normal is the name some cells use for the screen.
        /// </summary>
        public enum DrawMode
        {
            Screen = 0,
            Print = 1,
            PrintBlackWhite = 2,
            Normal = Screen
        }

        protected AttendanceControl m_Owner;
        protected DrawMode m_DrawMode;
        protected Rectangle m_Location;
        protected Bitmap m_Bitmap;
        protected Graphics m_Graphics;
        protected int m_LeftOffset;
        protected int m_CellWidth;
        protected int m_CellHeight;
        // The overlay is laid over the array with white as the transparent colour, so the parts
        // start from a white background.
        protected Color m_BackColor = Color.White;
        protected string m_ToolTipText = "";

        /// <summary>
        /// The client options, reachable by their type's name as the parts use them.
        /// </summary>
        protected static MandantOptions MandantOptions
        {
            get { return Lohn24.MandantOptions; }
        }

        /// <summary>
        /// Takes the part's place and the cell measures, and makes a new bitmap of the place's
        /// size (at least one pixel each way, so an empty list still has a bitmap).
        /// </summary>
        public virtual void Create(Rectangle rect, int leftOffset, int cellWidth, int cellHeight)
        {
            m_Location = rect;
            m_LeftOffset = leftOffset;
            m_CellWidth = cellWidth;
            m_CellHeight = cellHeight;

            Util.DisposeNullIt(ref m_Graphics);
            Util.DisposeNullIt(ref m_Bitmap);
            m_Bitmap = new Bitmap(Math.Max(1, rect.Width), Math.Max(1, rect.Height));
            m_Graphics = Graphics.FromImage(m_Bitmap);
            m_Graphics.Clear(m_BackColor);
        }

        public abstract void Draw();

        public Bitmap Bitmap
        {
            get { return m_Bitmap; }
        }

        public Rectangle Location
        {
            get { return m_Location; }
        }

        public string ToolTipText
        {
            get { return m_ToolTipText; }
        }

        /// <summary>
        /// Row of the array (group header rows counted) that shows the employee with the given
        /// index in the owner's current employees.
        /// </summary>
        protected int GetRowOfEmployee(int employeeIndex)
        {
            int row = employeeIndex;
            foreach (int groupRow in m_Owner.GroupIndex)
            {
                if (groupRow <= row)
                    row++;
            }
            return row;
        }

        /// <summary>
        /// Index in the owner's current employees of the employee shown in the given row, or -1
        /// for a group header row or a row outside the list.
        /// </summary>
        protected int GetEmployeeOfRow(int row)
        {
            if (row < 0)
                return -1;
            int groupsAbove = 0;
            foreach (int groupRow in m_Owner.GroupIndex)
            {
                if (groupRow == row)
                    return -1;
                if (groupRow < row)
                    groupsAbove++;
            }
            int index = row - groupsAbove;
            return index < m_Owner.CurrentEmployees.Count ? index : -1;
        }

        public virtual void Dispose()
        {
            Util.DisposeNullIt(ref m_Graphics);
            Util.DisposeNullIt(ref m_Bitmap);
        }
    }
}
