/*
 * Draws the status mark of one employee cell in the attendance grid and sets the text kept in
 * toolTipText. Paint chooses the mark from the owner's DateMode and date and from the employee's
 * absences, attendance entries and work duty. The value-drawing overrides are empty, so the cell
 * shows only this mark.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	public class ImageCell : Cell
	{
		/// <summary>
		/// Set by Paint. It stays null until the first paint that sets it, and keeps its last value
		/// when Paint returns without drawing an icon.
		/// </summary>
		public string toolTipText = null;

		Employee employee;
		
		public ImageCell(AttendanceControl owner, Rectangle location, int x, int y, Employee emp)
			: base(owner,location,x,y, false) 
		{ 
			employee = emp;
		}
		
		/// <summary>
		/// Order of checks: first a white fill. In Day mode, a free employee gets the text "FM". A
		/// vacation or illness absence on a day with no attendance entries counts as paid. The cell
		/// stays blank for a day with no duty, no entries and no paid absence, and for an inactive
		/// employee. No entries without a paid absence gets the entry-needed icon. Everything else
		/// gets the done icon, including every mode other than Day. Example: Day mode, ill, no
		/// entries gives a paid absence and so the done icon.
		/// </summary>
		public override void Paint(Graphics g, AttendanceControlElement.DrawMode drawMode) 
		{
			g.FillRectangle(new SolidBrush(Color.White),Location);

            if (employee.IsFreeEmployee && m_Owner.DateMode == AttendanceControl.DateModes.Day)
            {
                Font font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
                Brush brush = new SolidBrush(Color.FromArgb(255, 171, 171));
                g.DrawString("FM", font, brush, Location.X + 5, Location.Y + 5);
                return;
            }
            else if (m_Owner.DateMode == AttendanceControl.DateModes.Day)
            {
                bool absenceIsPaid = false;
                foreach (var absence in employee.GetAbsences(m_Owner.Date))
                {
                    if (absence.Type == AbsenceType.Vacation || absence.Type == AbsenceType.Illness)
                    {
                        if (employee.GetAttendanceTimeForDay(m_Owner.Date).Count <= 0)
                        {
                            absenceIsPaid = true;
                        }
                    }
                }
                if (!absenceIsPaid && !employee.HasToWork(m_Owner.Date) && employee.GetAttendanceTimeForDay(m_Owner.Date).Count <= 0)
                {
                    return;
                }
                if (employee.TypeCategory == Employee.EmployeeTypeCategory.NotActive)
                {
                    return;
                }

                if (employee.GetAttendanceTimeForDay(m_Owner.Date).Count <= 0 && !absenceIsPaid)
                {
                    g.DrawImage(employee.IsMindLohnPflichtig ? Lanravan.Lohn24.Properties.Resources.EmployeeMinLohnStatusNMinPflicht : Lanravan.Lohn24.Properties.Resources.EmployeeMinLohnStatusN,
                                    Location.X + 5, Location.Y + 5, 15, 15);
                    toolTipText = employee.IsMindLohnPflichtig ? "Mindestlohn Stundeneintrag notwendig" : "Stundeneintrag notwendig";
                    return;
                }
            }
				g.DrawImage(employee.IsMindLohnPflichtig ? Lanravan.Lohn24.Properties.Resources.EmployeeMinLohnStatusYMinPflicht : Lanravan.Lohn24.Properties.Resources.EmployeeMinLohnStatusY,
								Location.X + 5, Location.Y + 5, 15, 15);
				toolTipText = "";
		}

        /// <summary>
        /// Empty overrides: this cell draws no values.
        /// </summary>
        protected override void DrawValue(Graphics g, CellValue cv, AttendanceControlElement.DrawMode drawMode)
        {
        }
        protected override void DrawValues(Graphics g, AttendanceControlElement.DrawMode drawMode)
        {
        }

        
	}
}
