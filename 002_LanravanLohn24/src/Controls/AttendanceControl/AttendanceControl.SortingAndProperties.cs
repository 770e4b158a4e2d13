/*
 * Handles the attendance grid's search box, its sort and filter menu items, screen layout,
 * off-screen drawing and public state properties. CreateDrawingSurface calls ArrangeElements to
 * size the date, employee, header, array and overlay elements for the whole grid and to place the
 * scrollbars. It then allocates a back-buffer bitmap and calls DrawAllNew, which has each element
 * render and then has ComposeVisibleArea copy the scrolled, visible parts of their bitmaps into
 * the buffer. OnPaint only copies that buffer to the screen. Every row is 25 pixels high, and the
 * row count includes the group header rows that GroupIndex reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Lanravan.Lohn24.UI.SolvoNia;
using Lanravan.Lohn24.Controls.AttendanceControl;
using System.ComponentModel;
using Lanravan.Lohn24;


namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;
    public sealed partial class AttendanceControl : UserControl, SolvoNiaable
    {

        /// <summary>
        /// Selects the first employee in the current sorted order whose name contains the text,
        /// ignoring case, or whose salary number starts with it, then stops looking. An empty
        /// search text gives IndexOf a result of 0, so it matches the first employee whenever the
        /// list is not empty.
        /// </summary>
        private void toolStripTextBoxSearch_TextChanged(object sender, EventArgs e)
        {
            bool found = false;
            for (int i = 0; i < m_CurrentEmployees.Count; i++)
            {
                // Example: "mei" matches "Meier" through the name test; "10" matches salary number
                // "1023" but not "2100", because the salary test only checks the prefix.
                if ((m_CurrentEmployees[i].Name.IndexOf(toolStripTextBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) > -1)
                    || m_CurrentEmployees[i].SalaryNumber.StartsWith(toolStripTextBoxSearch.Text))
                {
                    found = true;
                    SelectFullRow(i, true);
                    break;
                }
            }
            // The box colours show the result: white on black after a match, or white on salmon
            // with a system beep when no employee matches, including when the list is empty.
            if (found)
            {
                toolStripTextBoxSearch.BackColor = Color.White;
                toolStripTextBoxSearch.ForeColor = Color.Black;
                return;
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
                toolStripTextBoxSearch.BackColor = Color.Salmon;
                toolStripTextBoxSearch.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Each sort item sets the comparer and stores a mode number in the user options, then
        /// saves them. The numbers are 0 name, 1 salary number, 2 department, 3 department then
        /// salary number, 4 employee type, 5 employee type then salary number.
        /// </summary>
        private void toolStripMenuItemSortByName_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeNameComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 0;
            Lohn24.Instance.SaveUserOptions();
        }

        private void toolStripMenuItemSortBySalarayNumber_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeSalaryNumberComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 1;
            Lohn24.Instance.SaveUserOptions();
        }

        private void toolStripMenuItemSortByDepartment_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeDepartmentComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 2;
            Lohn24.Instance.SaveUserOptions();
        }

        /// <summary>
        /// Uses the same comparer and mode number as the Department item.
        /// </summary>
        private void toolStripMenuItemSortByDepartmentName_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeDepartmentComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 2;
            Lohn24.Instance.SaveUserOptions();
        }

        private void toolStripMenuItemSortByDepartmentSalaryNumber_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeDepartmentSalaryNumberComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 3;
            Lohn24.Instance.SaveUserOptions();
        }

        private void toolStripMenuItemSortByEmployeeType_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeTypeComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 4;
            Lohn24.Instance.SaveUserOptions();
        }

        /// <summary>
        /// Uses the same comparer and mode number as the Employee Type item.
        /// </summary>
        private void toolStripMenuItemSortByEmployeeTypeName_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeTypeComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 4;
            Lohn24.Instance.SaveUserOptions();
        }

        private void toolStripMenuItemSortByEmployeeTypeSalaryNumber_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeTypeSalaryNumberComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 5;
            Lohn24.Instance.SaveUserOptions();
        }

        /// <summary>
        /// Flips the option for filtering out employees who are not active, saves it, and rebuilds
        /// the control so the new setting takes effect.
        /// </summary>
        private void toolStripMenuItemSortByNotAktiv_Click(object sender, EventArgs e)
        {
            Lohn24.UserOptions.AttendanceFilteredNotAktive = !Lohn24.UserOptions.AttendanceFilteredNotAktive;
            Lohn24.Instance.SaveUserOptions();
            this.RecreateEverything();
        }
        /// <summary>
        /// The NoSave handlers make the same comparer and mode changes as the items above but skip
        /// SaveUserOptions. The new mode stays in memory until something else saves the options.
        /// </summary>
        private void toolStripMenuItemSortByNameNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeNameComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 0;
        }
        private void toolStripMenuItemSortBySalarayNumberNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeSalaryNumberComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 1;
        }

        private void toolStripMenuItemSortByDepartmentNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeDepartmentComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 2;
        }

        private void toolStripMenuItemSortByDepartmentNameNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeDepartmentComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 2;
        }

        private void toolStripMenuItemSortByDepartmentSalaryNumberNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeDepartmentSalaryNumberComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 3;
        }

        private void toolStripMenuItemSortByEmployeeTypeNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeTypeComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 4;
        }

        private void toolStripMenuItemSortByEmployeeTypeNameNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeTypeComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 4;
        }

        private void toolStripMenuItemSortByEmployeeTypeSalaryNumberNoSave_Click(object sender, EventArgs e)
        {
            this.CurrentEmployeeComparer = new EmployeeTypeSalaryNumberComparer();
            Lohn24.UserOptions.LastUsedAttendanceSortingMode = 5;
        }

        /// <summary>
        /// Flips the not-active filter and rebuilds, without saving the options.
        /// </summary>
        private void toolStripMenuItemSortByNotAktivNoSave_Click(object sender, EventArgs e)
        {
            Lohn24.UserOptions.AttendanceFilteredNotAktive = !Lohn24.UserOptions.AttendanceFilteredNotAktive;
            this.RecreateEverything();
        }

        /// <summary>
        /// Rebuilds the back buffer at the current client size. Both the buffer and its Graphics
        /// are disposed first, so a control smaller than 20 pixels in either direction keeps no
        /// buffer. Then DrawAllNew and ComposeVisibleArea do nothing, and OnPaint draws nothing.
        /// </summary>
        private void CreateDrawingSurface()
        {
            ArrangeElements();

	        // The Graphics draws onto the bitmap, so it is released before the bitmap it wraps.
	        Util.DisposeNullIt(ref m_Graphics);

	        Util.DisposeNullIt(ref m_DrawingSurface);

	        // Layout has already run by this point, so the element rectangles are current even
	        // when no buffer is created.
	        if (this.ClientRectangle.Width < 20 || this.ClientRectangle.Height < 20) return;

	        // Create new drawing surface
	        m_DrawingSurface = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
	        // Create associated Graphics object
	        m_Graphics = Graphics.FromImage(m_DrawingSurface);
	        // Selection and hover state are cleared because their cells belong to the layout that
	        // was just replaced.
	        m_SelectedCells = new LinkedList<Cell>();
	        m_LastMouseOverCell = null;
	        DrawAllNew();
        }

        /// <summary> Arranges the elements </summary>
        /// <remarks>In this method the sizes and the locations of all instances of AttendanceElement are calculated.
        /// Also the scrollbars are visibility states are set.
        /// </remarks>
        private void ArrangeElements()
        {
            // The left column runs from the left padding to LEFT_OF_ARRAY_AREA and is
            // HEADER_HEIGHT tall. It is the date element's area, and its width is also used for
            // the employee column.
            Rectangle rect = new Rectangle(this.Padding.Left, this.Padding.Top, AttendanceControl.LEFT_OF_ARRAY_AREA - this.Padding.Left, AttendanceControl.HEADER_HEIGHT);
            
            //Check Scrollbars visibility
            this.horizontalScrollBar.SuspendLayout();
            // Both bars are hidden first because SetScrollbars only ever shows them, so each
            // layout starts from a state with no scrollbars.
            this.verticalScrollBar.SuspendLayout();
            this.horizontalScrollBar.Visible = false;
            this.verticalScrollBar.Visible = false;

            // Two passes are needed because each bar takes space from the other direction. For
            // example, content that fits the width with no vertical bar no longer fits once the
            // first pass shows the vertical bar, and the second pass then shows the horizontal
            // bar. The vertical test in SetScrollbars reads m_ArrayHeaderLocationVisible from the
            // previous layout, because that field is assigned further down.
            CalculateCellDimension();
            SetScrollbars();
            CalculateCellDimension();
            SetScrollbars();

            this.horizontalScrollBar.ResumeLayout();
            this.verticalScrollBar.ResumeLayout();

            CalculateCellDimension();
            
            // In Day mode one column is dropped and 30 pixels are added instead. With 25 columns
            // reported, the width is 24 * m_CellWidth + 30 + m_LeftOffset.
            int columns = GetColumnCount();            
            int lenx = 0;
            
            if (this.DateMode == DateModes.Day)
            {
                lenx = 30;
                columns--;
            }
            
            // The content height counts employees plus group header rows at 25 pixels each. For
            // example, 10 employees in 3 departments sorted by department give 13 rows, or 325
            // pixels.
            Rectangle rectEmployee   = new Rectangle(0, 0, rect.Width, (this.m_CurrentEmployees.Count + this.GroupIndex.Count) * 25);
            Rectangle rectArrayHeader = new Rectangle(0, 0, m_CellWidth * columns + lenx + m_LeftOffset, 36);
            Rectangle rectArray      = new Rectangle(0, 0, m_CellWidth * columns + lenx + m_LeftOffset, (this.m_CurrentEmployees.Count + this.GroupIndex.Count) * 25);

            // These visible rectangles are the on-screen destinations used by ComposeVisibleArea.
            // The header strip is 36 pixels high, right of LEFT_OF_ARRAY_AREA, and narrowed by a
            // visible vertical bar. The array area fills the space below it down to Parent.Bottom
            // - 133, minus a visible horizontal bar. The employee column covers the same vertical
            // span.
            m_ArrayHeaderLocationVisible = new Rectangle(LEFT_OF_ARRAY_AREA,this.Padding.Top,this.ClientRectangle.Width  - Padding.Right- LEFT_OF_ARRAY_AREA - (this.verticalScrollBar.Visible  ?this.verticalScrollBar.Width  :0), 36);
            m_ArrayLocationVisible = new Rectangle(LEFT_OF_ARRAY_AREA, m_ArrayHeaderLocationVisible.Bottom, m_ArrayHeaderLocationVisible.Width, this.Parent.Bottom-133-m_ArrayHeaderLocationVisible.Bottom - (this.horizontalScrollBar.Visible   ?this.horizontalScrollBar.Height :0));
            m_EmployeesLocationVisible   = new Rectangle(Padding.Left, m_ArrayHeaderLocationVisible.Bottom, rect.Width, m_ArrayLocationVisible.Height);

            // The elements get content rectangles sized to the whole unscrolled grid, and
            // scrolling is applied only when their bitmaps are copied. The overlay gets the same
            // rectangle as the array, so the two bitmaps line up pixel for pixel.
            m_DateElement.Create(rect, m_LeftOffset, m_CellWidth, 25);
            m_EmployeeElement.Create(rectEmployee, m_LeftOffset, m_CellWidth, 25);
            m_ArrayHeaderElement.Create(rectArrayHeader, m_LeftOffset, m_CellWidth, 25);
            m_ArrayElement.Create(rectArray, m_LeftOffset, m_CellWidth, 25);
            m_ArrayOverlayElement.Create(rectArray, m_LeftOffset, m_CellWidth, 25);
        }

        /// <summary> Sets the scrollbars. </summary>
        private void SetScrollbars()
        {
            int columns = GetColumnCount();
            if (this.DateMode == DateModes.Day)
                columns--;
            
            // Every layout pass resets both scroll positions to the top-left.
            horizontalScrollBar.Value = 0;
            verticalScrollBar.Value = 0;

            // Horizontal Scroll Bar
            int width = ClientRectangle.Width - Padding.Right - LEFT_OF_ARRAY_AREA - (verticalScrollBar.Visible ? verticalScrollBar.Width : 0);
            // The horizontal bar appears only when the grid is wider than the space available.
            // Maximum is the content width and LargeChange is the visible width, so a WinForms bar
            // lets the user reach values from 0 to Maximum - LargeChange + 1. For example, content
            // 1000 pixels wide in a 600-pixel area allows values 0 to 401.
            if ((width > 0) && (columns * m_CellWidth + m_LeftOffset > width))
            {
                {
                    horizontalScrollBar.Visible = true;
                    horizontalScrollBar.Top = Parent.Bottom - 133 - horizontalScrollBar.Height;
                    horizontalScrollBar.Left = AttendanceControl.LEFT_OF_ARRAY_AREA;
                    horizontalScrollBar.Width = ClientRectangle.Width - Padding.Right - LEFT_OF_ARRAY_AREA - (verticalScrollBar.Visible ? verticalScrollBar.Width : 0);
                    horizontalScrollBar.Maximum = m_CellWidth * columns + m_LeftOffset;
                    horizontalScrollBar.LargeChange = width;
                    horizontalScrollBar.SmallChange = width / 10;
                }
            }

            // Vertical Scroll Bar
            int height = Parent.Bottom - 133 - m_ArrayHeaderLocationVisible.Bottom - (horizontalScrollBar.Visible ? horizontalScrollBar.Height : 0);
            // The vertical bar follows the same rule for height. For example, 40 rows are 1000
            // pixels; in a 400-pixel area the bar appears with Maximum 1000 and LargeChange 400.
            if ((height > 0) && ((m_CurrentEmployees.Count + GroupIndex.Count) * 25 > height))
            {
                {
                    verticalScrollBar.Visible = true;
                    verticalScrollBar.Top = m_ArrayHeaderLocationVisible.Bottom + 1;
                    verticalScrollBar.Left = ClientRectangle.Right - verticalScrollBar.Width - Padding.Right;
                    verticalScrollBar.Height = height;
                    verticalScrollBar.Maximum = (m_CurrentEmployees.Count + GroupIndex.Count) * 25;
                    verticalScrollBar.LargeChange = height;
                    verticalScrollBar.SmallChange = height / 10;
                }
            }
        }

        /// <summary>
        /// Clears the buffer, lets each element render in order, copies the visible parts into the
        /// buffer and requests a repaint. Without a buffer it does nothing.
        /// </summary>
        private void DrawAllNew()
        {
            if (m_Graphics == null)
                return;
            m_Graphics.Clear(this.BackColor);

            m_DateElement.Draw();
            m_EmployeeElement.Draw();
            m_ArrayHeaderElement.Draw();
            m_ArrayElement.Draw();
            m_ArrayOverlayElement.Draw();

            ComposeVisibleArea();
            Invalidate();

            return;
        }

        /// <summary>
        /// With no rectangle the whole visible area is composed.
        /// </summary>
        private void ComposeVisibleArea()
        {
            ComposeVisibleArea(Rectangle.Empty, false);
        }

        /// <summary>
        /// With a rectangle only that region is recomposed. An empty rectangle makes the
        /// three-argument overload return at once.
        /// </summary>
        private void ComposeVisibleArea(Rectangle rect)
        {
            ComposeVisibleArea(rect, true);
        }

        /// <summary>
        /// Copies the parts in a fixed order: array then overlay, date element, header, employee
        /// column, and finally background fills. The fills overwrite whatever the earlier parts
        /// drew under the padding and the empty space. In partial mode a part is drawn only if its
        /// destination intersects the rectangle.
        /// </summary>
        private void ComposeVisibleArea(Rectangle rect, bool composeRectOnly)
        {
            if (m_Graphics == null || (composeRectOnly && rect == Rectangle.Empty)) return;

            if (m_ArrayElement.Bitmap != null)
            {
                // Uses:
                // - m_ArrayElement.Bitmap
                // - m_ArrayLocationVisible
                // - verticalScrollBar.Value
                // - horizontalScrollBar.Value
                if (!composeRectOnly || m_ArrayLocationVisible.IntersectsWith(rect))
                {
                    // White is made transparent so the overlay is drawn over the array and the
                    // array shows through wherever the overlay is white.
                    System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes();
                    imageAttr.SetColorKey(Color.White, Color.White);
                    // The clip keeps a requested rectangle that reaches beyond the grid from
                    // painting array pixels over the header or the employee column.
                    m_Graphics.Clip = new Region(m_ArrayLocationVisible);
                    if (composeRectOnly)
                    {
                        // Screen coordinates become array-bitmap coordinates by subtracting the
                        // visible area's origin and adding the scroll offsets. For example, a
                        // rectangle 50 pixels right of the area's left edge with a horizontal
                        // value of 200 reads from x = 250 in the bitmap.
                        m_Graphics.DrawImage(m_ArrayElement.Bitmap, rect,
                                            new Rectangle(rect.X - m_ArrayLocationVisible.X + horizontalScrollBar.Value,
                                                          rect.Y - m_ArrayLocationVisible.Y + verticalScrollBar.Value,
                                                          rect.Width, rect.Height), GraphicsUnit.Pixel);
                        m_Graphics.DrawImage(m_ArrayOverlayElement.Bitmap, rect,
                                            rect.X - m_ArrayLocationVisible.X + horizontalScrollBar.Value,
                                            rect.Y - m_ArrayLocationVisible.Y + verticalScrollBar.Value,
                                            rect.Width, rect.Height, GraphicsUnit.Pixel, imageAttr);
                    }
                    else
                    {
                        m_Graphics.DrawImage(m_ArrayElement.Bitmap, m_ArrayLocationVisible,
                                             new Rectangle(horizontalScrollBar.Value, verticalScrollBar.Value,
                                                           m_ArrayLocationVisible.Width, m_ArrayLocationVisible.Height),
                                             GraphicsUnit.Pixel);
                        m_Graphics.DrawImage(m_ArrayOverlayElement.Bitmap, m_ArrayLocationVisible,
                                            horizontalScrollBar.Value, verticalScrollBar.Value,
                                            m_ArrayLocationVisible.Width, m_ArrayLocationVisible.Height,
                                            GraphicsUnit.Pixel, imageAttr);
                    }
                    m_Graphics.ResetClip();
                }
            }

            if (m_DateElement.Bitmap != null)
            {
                // Uses: m_DateElement.Bitmap, m_DateElement.Location
                if (!composeRectOnly || m_DateElement.Location.IntersectsWith(rect))
                    m_Graphics.DrawImage(m_DateElement.Bitmap, m_DateElement.Location, 0, 0, m_DateElement.Bitmap.Width,
                                        m_DateElement.Bitmap.Height, GraphicsUnit.Pixel);
            }

            if (m_ArrayHeaderElement.Bitmap != null)
            {
                // Uses: m_ArrayHeaderElement.Bitmap, m_ArrayHeaderLocationVisible, horizontalScrollBar.Value
                if (!composeRectOnly || m_ArrayHeaderLocationVisible.IntersectsWith(rect))
                    m_Graphics.DrawImage(m_ArrayHeaderElement.Bitmap, m_ArrayHeaderLocationVisible,new Rectangle(horizontalScrollBar.Value, 0,m_ArrayHeaderLocationVisible.Width, m_ArrayHeaderLocationVisible.Height),GraphicsUnit.Pixel);
            }

            if (m_EmployeeElement.Bitmap != null)
            {
                // The employee column scrolls only vertically, so its source x stays at 0.
                if (!composeRectOnly || m_EmployeesLocationVisible.IntersectsWith(rect))
                    m_Graphics.DrawImage(m_EmployeeElement.Bitmap, m_EmployeesLocationVisible, new Rectangle(0, verticalScrollBar.Value, m_EmployeesLocationVisible.Width, m_EmployeesLocationVisible.Height), GraphicsUnit.Pixel);
            }

            // When the rows are shorter than the visible array, the space below the last row is
            // filled with the background colour down to Parent.Bottom - 133. For example, 4 rows
            // fill from 100 pixels below the array's top.
            if ((this.m_CurrentEmployees.Count + GroupIndex.Count) * 25 < m_ArrayLocationVisible.Height)
            {
                this.m_Graphics.FillRectangle(new SolidBrush(this.BackColor), 0, (this.m_CurrentEmployees.Count + GroupIndex.Count) * 25 + m_ArrayLocationVisible.Top, this.ClientRectangle.Width, this.Parent.Bottom-133 - (this.m_CurrentEmployees.Count + GroupIndex.Count) * 25 - m_ArrayLocationVisible.Top);
            }
            // Fills the gap between the date element and the employee column, then the four
            // padding strips around the client area.
            m_Graphics.FillRectangle(new SolidBrush(BackColor), 0, m_DateElement.Location.Bottom, LEFT_OF_ARRAY_AREA, m_EmployeesLocationVisible.Top - m_DateElement.Location.Bottom);
            m_Graphics.FillRectangle(new SolidBrush(BackColor), 0, 0, ClientRectangle.Width, Padding.Top);
            m_Graphics.FillRectangle(new SolidBrush(BackColor), 0, 0, Padding.Left, ClientRectangle.Height);
            m_Graphics.FillRectangle(new SolidBrush(BackColor), 0, ClientRectangle.Height - Padding.Bottom, ClientRectangle.Width, Padding.Bottom);
            m_Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle.Width - Padding.Right, 0, Padding.Right, ClientRectangle.Height);
        }

        /// <summary>
        /// Recomposes only the given region in the buffer and invalidates just that region, so a
        /// small change does not redraw the whole grid.
        /// </summary>
        private void InvalidateRect(Rectangle rect)
        {
            if (rect == Rectangle.Empty) return;
            ComposeVisibleArea(rect);
            Invalidate(rect);
        }

        /// <summary>
        /// Draws three 20x20 swatches 23 pixels apart and vertically centred in the target: full,
        /// left half and right half, followed by a bold white label. Inside each 1-pixel border the
        /// fill area is 19x19, so each half is 9 pixels wide. The right half starts 11 pixels into
        /// the third swatch, and the label begins 5 pixels after its right edge.
        /// </summary>
        private void DrawAbsenceHalfEditButtons(Graphics g, Rectangle targetRect, Color color, string text)
        {
            int y = targetRect.Y + (targetRect.Height - 20) / 2;

            Rectangle buttonOrigin = new Rectangle(targetRect.X, y, 20, 20);

            Rectangle buttonLeft = buttonOrigin;
            buttonLeft.Offset(23, 0);

            Rectangle buttonRight = buttonLeft;
            buttonRight.Offset(23, 0);

            g.DrawRectangle(new Pen(Color.Black, 1), buttonOrigin);
            g.DrawRectangle(new Pen(Color.Black, 1), buttonLeft);
            g.DrawRectangle(new Pen(Color.Black, 1), buttonRight);

            buttonOrigin.Offset(1, 1);
            buttonOrigin.Width--;
            buttonOrigin.Height--;
            g.FillRectangle(new SolidBrush(color), buttonOrigin);

            buttonLeft.Offset(1, 1);
            buttonLeft.Width--;
            buttonLeft.Height--;
            buttonLeft.Width = buttonLeft.Width / 2;
            g.FillRectangle(new SolidBrush(color), buttonLeft);

            buttonRight.Offset(1, 1);
            buttonRight.Width--;
            buttonRight.Height--;
            // Moves the fill to the right edge before halving the width. In the third swatch, 19 -
            // 9 = 10 gives a start at its inner left plus 10.
            buttonRight.X = buttonRight.Right - (buttonRight.Width / 2);
            buttonRight.Width = buttonRight.Width / 2;
            g.FillRectangle(new SolidBrush(color), buttonRight);

            SizeF sizef = g.MeasureString(text, this.FontBold);

            g.DrawString(text, this.FontBold, new SolidBrush(Color.White), buttonRight.Right + 5, targetRect.Y + (targetRect.Height - sizef.Height) / 2);
        }

        /// <summary>
        /// These overloads fill in the control's own Font and ForeColor for whichever argument the
        /// caller leaves out.
        /// </summary>
        public void DrawCenteredString(Graphics g, string str, Rectangle rect)
        {
            Util.DrawCenteredString(g, str, this.Font, this.ForeColor, rect);
        }

        public void DrawCenteredString(Graphics g, string str, System.Drawing.Color color, Rectangle rect)
        {
            Util.DrawCenteredString(g, str, this.Font, color, rect);
        }

        public void DrawCenteredString(Graphics g, string str, Font font, Rectangle rect)
        {
            Util.DrawCenteredString(g, str, font, this.ForeColor, rect);
        }



        #region Overrides

        /// <summary>
        /// The background erase is skipped so that no background is painted just before the back
        /// buffer is copied over the client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Copies the whole buffer, unscaled, to the top-left corner on every paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (m_DrawingSurface != null && Height>0 && Width>0)
                pe.Graphics.DrawImage(m_DrawingSurface, 0, 0, m_DrawingSurface.Width, m_DrawingSurface.Height);
            base.OnPaint(pe);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a picture of the current selection from the array bitmap with a 2-pixel border.
        /// If MovingImage already exists it returns without rebuilding it, so that image must be
        /// cleared before a new one is made. The selection rectangle is moved from control
        /// coordinates into bitmap coordinates using the visible area's origin and the scroll
        /// offsets.
        /// </summary>
        public void DrawMovingBitmap()
        {
            Rectangle r;

            if (MovingImage != null)
                return;

            r = this.GetSelectionRectangle();

            Util.Assert(r != Rectangle.Empty);

            r.Offset(-m_ArrayLocationVisible.X, -m_ArrayLocationVisible.Y);
            r.Offset(this.horizontalScrollBar.Value, this.verticalScrollBar.Value);

            MovingImage = new Bitmap(r.Width, r.Height);
            Graphics g = Graphics.FromImage(MovingImage);
            g.DrawImage(m_ArrayElement.Bitmap, new Rectangle(0, 0, r.Width, r.Height), r, GraphicsUnit.Pixel);

            Pen pen = new Pen(m_MovingRectangleBorderColor, 2);
            // The rectangle is inset by 1 and shrunk by 3, so the 2-pixel pen stays inside the
            // bitmap.
            g.DrawRectangle(pen, new Rectangle(1, 1, r.Width - 3, r.Height - 3));
            Util.DisposeNullIt(ref pen);

            Util.DisposeNullIt(ref g);
        }
        #endregion
        #region Public Properties

        public Cell LastMouseOverCell { get { return m_LastMouseOverCell; } set { m_LastMouseOverCell = value; } }

        public LinkedList<Cell> SelectedCells { get { return m_SelectedCells; } }

        /// <summary>
        /// A different list is sorted in place with the current comparer and then handed to the
        /// employee element. Assigning the same list again does nothing, so that list is not
        /// re-sorted.
        /// </summary>
        public List<Employee> CurrentEmployees
        {
            get { return m_CurrentEmployees; }
            private set
            {
                if (value != m_CurrentEmployees)
                {
                    m_CurrentEmployees = value;
                    m_CurrentEmployees.SortEmployee(CurrentEmployeeComparer);
                    m_EmployeeElement.CurrentEmployees = value;
                }
            }
        }

        /// <summary>
        /// Lists the display-row positions of group headers, rebuilt on every call. Groups exist
        /// only for the department and employee-type comparers; for other comparers the list is
        /// empty. Each new group adds a header row before its first employee. For departments A, A,
        /// B the result is [0, 3]: header at 0, employees at rows 1 and 2, header at 3, employee at
        /// row 4.
        /// </summary>
        public List<int> GroupIndex
        {
            get
            {
                List<int> indexes = new List<int>();
                string StartWith = null;
                int c = 0;

                foreach (Employee e in this.m_CurrentEmployees)
                {
                    if ((this.CurrentEmployeeComparer is EmployeeDepartmentComparer) || (this.CurrentEmployeeComparer is EmployeeDepartmentSalaryNumberComparer))
                    {
                        // sortiert nach Department
                        if (c == 0 || string.Compare(e.Department, StartWith) != 0)
                        {
                            StartWith = e.Department;
                            indexes.Add(c);
                            c++;
                        }
                    }
                    if ((this.CurrentEmployeeComparer is EmployeeTypeComparer) || (this.CurrentEmployeeComparer is EmployeeTypeSalaryNumberComparer))
                    {
                        // sortiert nach EmployeeStatus
                        if (e.Type.Status.CompareTo(StartWith) != 0)
                        {
                            StartWith = e.Type.Status;
                            indexes.Add(c);
                            c++;
                        }
                    }
                    c++;
                }
                return indexes;
            }
        }

        public int CurrentHighlightedHour { get { return m_CurrentHighlightedHour; } }

        public DateTime CurrentHighlightedDay { get { return m_CurrentHighlightedDay; } }

        public int StartHour { get { return m_StartHour; } }

        public int EndHour { get { return m_EndHour; } }

        public DayOfWeek StartWeekDay { get { return m_StartWeekDay; } }

        public DayOfWeek EndWeekDay { get { return m_EndWeekDay; } }

        public int StartWeekDayInt { get { return Util.MyWeekdayToInt(m_StartWeekDay); } }

        public int EndWeekDayInt { get { return Util.MyWeekdayToInt(m_EndWeekDay); } }

        /// <summary>
        /// Returns an employee only when the first and last selected cells share the same Y, and
        /// uses that Y directly as an index into CurrentEmployees. An empty or missing selection
        /// returns null.
        /// </summary>
        public Employee CurrentSelectedCellEmployee
        {
            get
            {
                if (this.SelectedCells != null && SelectedCells.Count > 0)
                {
                    if (this.SelectedCells.First.Value.Y != this.SelectedCells.Last.Value.Y)
                    {
                        return null;
                    }
                    return CurrentEmployees[this.SelectedCells.First.Value.Y];
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// The inequality test sees the incoming value with its time of day, while only the date
        /// part is stored. The application's current month is updated and the first shown date
        /// recomputed. A rebuild is skipped while loading. DateChanged fires after the wait cursor
        /// has been released.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Date
        {
            get { return m_CurrentDate; }
            set
            {
                if (m_CurrentDate != value)
                {
                    using (new WaitCursor())
                    {
                        this.m_CurrentDate = value.Date;
                        Lohn24.Instance.SetCurrentMonth(value.Year, this.m_CurrentDate.Month);
                        UpdateCurrentFirstDate();
                        if (!isLoading)
                            RecreateEverything();
                    }
                    if (this.DateChanged != null)
                        this.DateChanged(this, EventArgs.Empty);
                }
            }
        }


        public DateTime CurrentFirstDate
        {
            get { return m_CurrentFirstDate.Date; }
        }

        /// <summary>
        /// In Day mode the range is the current date alone. Otherwise it ends GetColumnCount() - 1
        /// days after the first date; for example, 7 columns starting on the 3rd end on the 9th.
        /// </summary>
        public DateTime CurrentLastDate
        {
            get
            {
                if (DateMode == DateModes.Day)
                    return m_CurrentDate.Date;
                else
                {
                    return this.m_CurrentFirstDate.AddDays(this.GetColumnCount() - 1);
                }
            }
        }

        /// <summary>
        /// The new mode is stored before Date is set, so the first-date calculation run by the Date
        /// setter already uses it. The first date is then recomputed and the control rebuilt again,
        /// so this also happens when the date itself did not change.
        /// </summary>
        public DateModes DateMode
        {
            get { return Lohn24.UserOptions.LastUsedDateMode; }
            set
            {
                if (Lohn24.UserOptions.LastUsedDateMode != value)
                {
                    Lohn24.UserOptions.LastUsedDateMode = value;
                    Lohn24.UserOptions.Save();
                    this.Date = DateTime.Now;
                    UpdateCurrentFirstDate();
                    RecreateEverything();

                    if (this.DateModeChanged != null)
                        this.DateModeChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The comparer lives in the employee element, and only its type is compared, so assigning
        /// a new instance of the same type has no effect. The menu check marks are updated even
        /// while loading. The Department and Employee Type parent items are checked for both of
        /// their variants.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Comparer<Employee> CurrentEmployeeComparer
        {
            get { return m_EmployeeElement.CurrentEmployeeComparer; }
            set
            {
                if (m_EmployeeElement.CurrentEmployeeComparer.GetType() != value.GetType())
                {
                    m_EmployeeElement.CurrentEmployeeComparer = value;
                    if (!this.isLoading)
                        RecreateEverything();
                    this.toolStripMenuItemSortByName.Checked = value is EmployeeNameComparer;
                    this.toolStripMenuItemSortBySalarayNumber.Checked = value is EmployeeSalaryNumberComparer;
                    this.toolStripMenuItemSortByDepartment.Checked = (value is EmployeeDepartmentComparer) || (value is EmployeeDepartmentSalaryNumberComparer);
                    this.toolStripMenuItemSortByDepartmentName.Checked = value is EmployeeDepartmentComparer;
                    this.toolStripMenuItemSortByDepartmentSalaryNumber.Checked = value is EmployeeDepartmentSalaryNumberComparer;
                    this.toolStripMenuItemSortByEmployeeType.Checked = (value is EmployeeTypeComparer) || (value is EmployeeTypeSalaryNumberComparer);
                    this.toolStripMenuItemSortByEmployeeTypeName.Checked = value is EmployeeTypeComparer;
                    this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Checked = value is EmployeeTypeSalaryNumberComparer;
                }
            }
        }

        #endregion

        /// <summary>
        /// Day mode keeps the current date. Month mode uses the first day of the month. Week mode
        /// steps back by the weekday number and forward by the start weekday number; for example, a
        /// current date mapped to 3 with a start weekday mapped to 1 gives a first date two days
        /// earlier.
        /// </summary>
        private void UpdateCurrentFirstDate()
        {
            m_CurrentFirstDate = m_CurrentDate;
            switch (DateMode)
            {
                case DateModes.Week:
                    int intWeekday = Util.MyWeekdayToInt(m_CurrentDate.DayOfWeek);
                    m_CurrentFirstDate = m_CurrentDate.AddDays(-1 * intWeekday + this.StartWeekDayInt);
                    break;
                case DateModes.Month:
                    m_CurrentFirstDate = new DateTime(m_CurrentDate.Year, m_CurrentDate.Month, 1);
                    break;
            }
        }
    }
}
