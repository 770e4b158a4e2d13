/*
 * Draws the strip of the attendance control that shows the owner's date, along with a calendar
 * square, back and forward arrows and three boxes for day, week and month view. It also handles
 * the mouse over that strip. Create lays out every button rectangle from the element's rectangle.
 * It must run before Draw or any mouse handler, otherwise all rectangles are empty and no hit test
 * succeeds. Draw paints onto a surface whose origin is the element's top-left corner, so each
 * button helper shifts its rectangle by the element's position. The mouse handlers track hover on
 * the mode boxes, set cursor and tooltip, and raise the click events.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	using EventArgs = System.EventArgs;
	public class DateElement : AttendanceControlElement
	{
		#region Fields
		/// <summary>
		/// Side length in pixels of the T, W and M boxes; Create steps them 22 pixels apart, so the
		/// last box ends 7 pixels before the element's right edge.
		/// </summary>
		private const int DATE_MODE_BOX_SIZE = 20;
		private readonly Color m_BoxBackColor = Color.FromArgb(236, 255, 236);
		private readonly Color m_BoxBorderColor = Color.FromArgb(189, 207, 222);
		private readonly Color m_BoxColor = Color.FromArgb(189, 207, 222);
		private readonly Color m_BoxHoverBackColor = Color.White;
		private readonly Color m_BoxSelectedBackColor = Color.FromArgb(189, 207, 222);
		private readonly Color m_BoxSelectedBorderColor = Color.FromArgb(189, 207, 222);
		private readonly Color m_BoxSelectedTextColor = Color.FromArgb(236, 255, 236);
		private readonly Color m_BoxTextColor = Color.FromArgb(189, 207, 222);
		private readonly Color m_DateBackColor = Color.FromArgb(236, 255, 236);
		/// <summary>
		/// Button rectangles live in the owner's client coordinates, the same space as m_Location
		/// and the mouse positions tested against them.
		/// </summary>
		protected Rectangle m_ButtonCalendarLocation;
		protected Rectangle m_ButtonDLocation;
		/// <summary>
		/// Hover state is kept only for the three mode boxes; the arrows and calendar square change
		/// only cursor and tooltip.
		/// </summary>
		protected ButtonState m_ButtonDState;
		protected Rectangle m_ButtonMLocation;
		protected ButtonState m_ButtonMState;
		protected Rectangle m_ButtonNextLocation;
		protected Rectangle m_ButtonPreviousLocation;
		protected Rectangle m_ButtonWLocation;
		protected ButtonState m_ButtonWState;
		#endregion Fields

		#region Enums

		/// <summary>
		/// Only Normal and Hover are assigned in this class; the selected look of a mode box is
		/// taken from the owner's DateMode instead.
		/// </summary>
		public enum ButtonState
		{
			Normal = 0,
			Hover = 1,
			Selected = 2
		}

		#endregion Enums

		#region Events

		public event EventHandler ButtonDClicked;

		public event EventHandler ButtonWClicked;

		public event EventHandler ButtonMClicked;

		public event EventHandler ButtonPreviousClicked;

		public event EventHandler ButtonNextClicked;

		public event EventHandler ShowCalendar;

		#endregion Events

		#region Methods

		/// <summary>
		/// Only stores owner and draw mode; no button rectangle exists until Create runs.
		/// </summary>
		public DateElement(AttendanceControl owner, DrawMode drawMode)
		{
			m_DrawMode = drawMode;
			m_Owner = owner;
		}

		/// <summary>
		/// Draws an outline plus a grid of one-pixel dots 3 pixels apart, starting 2 pixels in and
		/// stopping before the 28th dot. For a 20 by 20 square each row fits x = 2, 5, ..., 17 (6
		/// dots), so 4 full rows plus 3 dots of a fifth give 27 dots.
		/// </summary>
		protected void DrawCalendarButton()
		{
			var r=m_ButtonCalendarLocation;
			// Shift from owner coordinates onto the element's own drawing surface.
			r.Offset(-m_Location.Left, -m_Location.Top);
			m_Graphics.DrawRectangle(new Pen(m_BoxColor), r);
			int counter = 0;
			for (int y = 2; y < r.Height; y += 3)
			{
				for (int x = 2; x < r.Width; x += 3)
				{
					counter += 1;
					if (counter == 28)
					{
						break;
					}
					m_Graphics.DrawRectangle(new Pen(m_BoxColor), new Rectangle(r.Left + x, r.Top + y, 1, 1));
				}
				if (counter == 28)
				{
					break;
				}
			}
		}

		protected void DrawBackButton()
		{
			var r = m_ButtonPreviousLocation;
			r.Offset(-m_Location.Left, -m_Location.Top);
			// Left-pointing triangle: tip 6 pixels from the left at mid height, base 6 pixels from
			// the right and 2 pixels from top and bottom. The y values use only the height, which
			// works because the arrow shares the element's top edge, so r.Top is 0 after the
			// shift.
			Point[] points = { new Point(r.Left + 6, r.Height / 2), new Point(r.Right - 6, 2), new Point(r.Right - 6, r.Height - 2) };
			// The gradient runs down the vertical base, lightened at the top and darkened at the
			// bottom.
			var brush = new LinearGradientBrush(points[1], points[2], Util.LightenColor(m_BoxColor), Util.DarkenColor(m_BoxColor));
			m_Graphics.FillPolygon(brush, points);
			brush.Dispose();
		}

		protected void DrawForwardButton()
		{
			var r = m_ButtonNextLocation;
			r.Offset(-m_Location.Left, -m_Location.Top);
			// Mirror of the back arrow: base 6 pixels from the left, tip 6 pixels from the right
			// at mid height; the gradient runs from the lower base corner to the tip.
			Point[] points = { new Point(r.Left + 6, 2), new Point(r.Left + 6, r.Height - 2), new Point(r.Right - 6, r.Height / 2) };
			var brush = new LinearGradientBrush(points[1], points[2], Util.LightenColor(m_BoxColor), Util.DarkenColor(m_BoxColor));
			m_Graphics.FillPolygon(brush, points);
			brush.Dispose();
		}

		protected void DrawButtonD()
		{
			var r = m_ButtonDLocation;
			r.Offset(-m_Location.Left, -m_Location.Top);
			// Hover wins over selection, so the current mode's box shows the hover look while the
			// pointer is on it; otherwise the selected colours are used when the owner's DateMode
			// is Day.
			if (m_ButtonDState == ButtonState.Hover)
			{
				m_Graphics.FillRectangle(new SolidBrush(m_BoxHoverBackColor), r);
				m_Graphics.DrawRectangle(new Pen(m_BoxBorderColor), r);
				Util.DrawCenteredString(m_Graphics, "T", m_Owner.FontBold, m_BoxTextColor, r);
			}
			else
			{
				if (m_Owner.DateMode == AttendanceControl.DateModes.Day)
				{
					m_Graphics.FillRectangle(new SolidBrush(m_BoxSelectedBackColor), r);
					m_Graphics.DrawRectangle(new Pen(m_BoxSelectedBorderColor), r);
					Util.DrawCenteredString(m_Graphics, "T", m_Owner.FontBold, m_BoxSelectedTextColor, r);
				}
				else
				{
					m_Graphics.FillRectangle(new SolidBrush(m_BoxBackColor), r);
					m_Graphics.DrawRectangle(new Pen(m_BoxBorderColor), r);
					Util.DrawCenteredString(m_Graphics, "T", m_Owner.FontBold, m_BoxTextColor, r);
				}
			}
		}

		/// <summary>
		/// Same three-way choice as DrawButtonD, for W and the Week mode.
		/// </summary>
		protected void DrawButtonW()
		{
			var r = m_ButtonWLocation;
			r.Offset(-m_Location.Left, -m_Location.Top);
			if (m_ButtonWState == ButtonState.Hover)
			{
				m_Graphics.FillRectangle(new SolidBrush(m_BoxHoverBackColor), r);
				m_Graphics.DrawRectangle(new Pen(m_BoxBorderColor), r);
				Util.DrawCenteredString(m_Graphics, "W", m_Owner.FontBold, m_BoxTextColor, r);
			}
			else
			{
				if (m_Owner.DateMode == AttendanceControl.DateModes.Week)
				{
					m_Graphics.FillRectangle(new SolidBrush(m_BoxSelectedBackColor), r);
					m_Graphics.DrawRectangle(new Pen(m_BoxSelectedBorderColor), r);
					Util.DrawCenteredString(m_Graphics, "W", m_Owner.FontBold, m_BoxSelectedTextColor, r);
				}
				else
				{
					m_Graphics.FillRectangle(new SolidBrush(m_BoxBackColor), r);
					m_Graphics.DrawRectangle(new Pen(m_BoxBorderColor), r);
					Util.DrawCenteredString(m_Graphics, "W", m_Owner.FontBold, m_BoxTextColor, r);
				}
			}
		}

		/// <summary>
		/// Same three-way choice as DrawButtonD, for M and the Month mode.
		/// </summary>
		protected void DrawButtonM()
		{
			var r = m_ButtonMLocation;
			r.Offset(-m_Location.Left, -m_Location.Top);
			if (m_ButtonMState == ButtonState.Hover)
			{
				m_Graphics.FillRectangle(new SolidBrush(m_BoxHoverBackColor), r);
				m_Graphics.DrawRectangle(new Pen(m_BoxBorderColor), r);
				Util.DrawCenteredString(m_Graphics, "M", m_Owner.FontBold, m_BoxTextColor, r);
			}
			else
			{
				if (m_Owner.DateMode == AttendanceControl.DateModes.Month)
				{
					m_Graphics.FillRectangle(new SolidBrush(m_BoxSelectedBackColor), r);
					m_Graphics.DrawRectangle(new Pen(m_BoxSelectedBorderColor), r);
					Util.DrawCenteredString(m_Graphics, "M", m_Owner.FontBold, m_BoxSelectedTextColor, r);
				}
				else
				{
					m_Graphics.FillRectangle(new SolidBrush(m_BoxBackColor), r);
					m_Graphics.DrawRectangle(new Pen(m_BoxBorderColor), r);
					Util.DrawCenteredString(m_Graphics, "M", m_Owner.FontBold, m_BoxTextColor, r);
				}
			}
		}

		/// <summary>
		/// Returns true only when the hover state changes, on entering or leaving, so a box is
		/// repainted once per transition rather than on every move. While the pointer stays inside,
		/// tooltip and hand cursor are set again each time.
		/// </summary>
		private bool CheckMouseOverButton(Point mouseLocation, Rectangle buttonRect, ref ButtonState buttonState, string toolTipText)
		{
			if (buttonRect.Contains(mouseLocation))
			{
				m_ToolTipText = toolTipText;
				Cursor.Current = Cursors.Hand;
				if (buttonState != ButtonState.Hover)
				{
					buttonState = ButtonState.Hover;
					return true;
				}
			}
			else
			{
				if (buttonState == ButtonState.Hover)
				{
					buttonState = ButtonState.Normal;
					return true;
				}
			}
			return false;
		}

		public bool MouseMove(object sender, MouseEventArgs e, ref Rectangle rectToInvalidate)
		{
			// Cleared first so a move over no button ends with an empty tooltip; each matching
			// check below overwrites it.
			m_ToolTipText = "";
			// Moves outside the element return at once without touching the hover states.
			if (!m_Location.Contains(e.Location))
			{
				return false;
			}
			// A changed box is redrawn on the element surface and its rectangle merged into
			// rectToInvalidate, so the caller can invalidate one area covering every box that
			// changed.
			if (CheckMouseOverButton(e.Location, m_ButtonDLocation, ref m_ButtonDState, "Tagesansicht [T]"))
			{
				DrawButtonD();
				rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, m_ButtonDLocation);
			}
			if (CheckMouseOverButton(e.Location, m_ButtonWLocation, ref m_ButtonWState, "Wochenansicht [W]"))
			{
				DrawButtonW();
				rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, m_ButtonWLocation);
			}
			if (CheckMouseOverButton(e.Location, m_ButtonMLocation, ref m_ButtonMState, "Monatsansicht [M]"))
			{
				DrawButtonM();
				rectToInvalidate = Util.UnionNonEmptyRect(rectToInvalidate, m_ButtonMLocation);
			}
			// Calendar square and arrows have no hover look; they only switch cursor and tooltip.
			if (m_ButtonCalendarLocation.Contains(e.Location))
			{
				Cursor.Current = Cursors.Hand;
				m_ToolTipText = "Kalender öffnen [Strg-K]";
			}
			if (m_ButtonPreviousLocation.Contains(e.Location))
			{
				Cursor.Current = Cursors.Hand;
				m_ToolTipText = "Zum Vormonat wechseln [Strg-Links]";
			}
			if (m_ButtonNextLocation.Contains(e.Location))
			{
				Cursor.Current = Cursors.Hand;
				m_ToolTipText = "Zum nächsten Monat wechseln [Strg-Rechts]";
			}

			// Returns false on every path; repaint needs are reported only through
			// rectToInvalidate.
			return false;
		}

		/// <summary>
		/// Ignores the event arguments, reads the cursor position, draws the border of the row
		/// under it and returns true in every case.
		/// </summary>
		public bool MouseDown(object sender, EventArgs e)
		{
			Point p = m_Owner.PointToClient(Cursor.Position);
			m_Owner.DrawRowBorder(m_Graphics, m_Owner.GetCellIndexFromPosition(p).Y);
			return true;
		}

		/// <summary>
		/// Checks run mode boxes, back, forward, then the whole element. A click anywhere else in
		/// the element, including the calendar square and the date text, raises ShowCalendar.
		/// Returns true whenever the click lands in the element, even with no handler attached, and
		/// false otherwise.
		/// </summary>
		public bool MouseClick(object sender, EventArgs e)
		{
			// Cursor.Position is in screen coordinates; converting to owner client coordinates
			// matches the space of the button rectangles.
			Point p = m_Owner.PointToClient(Cursor.Position);
			if (m_ButtonDLocation.Contains(p))
			{
				if (ButtonDClicked != null)
				{
					ButtonDClicked(this, EventArgs.Empty);
				}
				return true;
			}
			else
			{
				if (m_ButtonWLocation.Contains(p))
				{
					if (ButtonWClicked != null)
					{
						ButtonWClicked(this, EventArgs.Empty);
					}
					return true;
				}
				else
				{
					if (m_ButtonMLocation.Contains(p))
					{
						if (ButtonMClicked != null)
						{
							ButtonMClicked(this, EventArgs.Empty);
						}
						return true;
					}
					else
					{
						if (m_ButtonPreviousLocation.Contains(p))
						{
							if (ButtonPreviousClicked != null)
							{
								ButtonPreviousClicked(this, EventArgs.Empty);
							}
							return true;
						}
						else
						{
							if (m_ButtonNextLocation.Contains(p))
							{
								if (ButtonNextClicked != null)
								{
									ButtonNextClicked(this, EventArgs.Empty);
								}
								return true;
							}
							else
							{
								if (m_Location.Contains(p))
								{
									if (ShowCalendar != null)
									{
										ShowCalendar(this, EventArgs.Empty);
									}
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The calendar square sits at the left edge with side Height - 1, and the back arrow has
		/// the same size 3 pixels to its right. The forward arrow is placed 4 box steps plus 5
		/// pixels left of the right edge. With Left 0, Right 500 and Height 21: calendar x 0, back
		/// x 23, forward x 407, then T at 429, W at 451 and M at 473, each 20 wide.
		/// </summary>
		public override void Create(Rectangle rect, int leftOffset, int cellWidth, int cellHeight)
		{
			base.Create(rect, leftOffset, cellWidth, cellHeight);
			m_ButtonCalendarLocation = new Rectangle(
				m_Location.Left,
				m_Location.Top,
				m_Location.Height - 1,
				m_Location.Height - 1
				);
			m_ButtonPreviousLocation = m_ButtonCalendarLocation;
			m_ButtonPreviousLocation.Offset(m_ButtonCalendarLocation.Width + 3, 0);
			// Copying first keeps the back arrow's top, width and height; only X is replaced.
			m_ButtonNextLocation = m_ButtonPreviousLocation;
			m_ButtonNextLocation.X = (m_Location.Right - ((DATE_MODE_BOX_SIZE + 2) * 4) - (5 * 1));
			m_ButtonDLocation = new Rectangle(
				m_Location.Right - ((DATE_MODE_BOX_SIZE + 2) * 3) - (5 * 1),
				m_Location.Top,
				DATE_MODE_BOX_SIZE,
				DATE_MODE_BOX_SIZE
				);
			m_ButtonWLocation = new Rectangle(
				m_Location.Right - ((DATE_MODE_BOX_SIZE + 2) * 2) - (5 * 1),
				m_Location.Top,
				DATE_MODE_BOX_SIZE,
				DATE_MODE_BOX_SIZE
				);
			m_ButtonMLocation = new Rectangle(
				m_Location.Right - ((DATE_MODE_BOX_SIZE + 2) * 1) - (5 * 1),
				m_Location.Top,
				DATE_MODE_BOX_SIZE,
				DATE_MODE_BOX_SIZE
				);
		}

		/// <summary>
		/// Only Screen mode draws buttons. PrintBlackWhite gets a white background, black frame and
		/// black text; other modes get the date background colour and the owner's fore colour.
		/// </summary>
		public override void Draw()
		{
			if (m_DrawMode == DrawMode.PrintBlackWhite)
			{
				m_Graphics.Clear(Color.White);
				m_Graphics.DrawRectangle(new Pen(Color.Black), 0, 0, m_Location.Width - 1, m_Location.Height - 1);
			}
			else
			{
				m_Graphics.Clear(m_DateBackColor);
			}

			if (m_DrawMode == DrawMode.Screen)
			{
				DrawCalendarButton();
				DrawBackButton();
				DrawForwardButton();
			}
			string sDate;
			// Month and day names in these formats follow the current culture.
			switch (m_Owner.DateMode)
			{
				case AttendanceControl.DateModes.Week:
					// Weeks start on Monday, and week 1 is the first week with at least four days
					// in the year; the year shown comes from CurrentFirstDate, not Date.
					int week = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(m_Owner.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
					sDate = "KW " + week.ToString() + " - " + m_Owner.CurrentFirstDate.ToString("yyy");
					break;
				case AttendanceControl.DateModes.Month:
					sDate = m_Owner.Date.ToString("MMMM yyy");
					break;
				default:
					sDate = m_Owner.Date.ToString("ddd, d. MMMM yyy");
					break;
			}
			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.Alignment = StringAlignment.Center;
			Rectangle dateRect;
			// On screen the text is centred in the gap between the back and forward arrows, in
			// element-relative coordinates; for print the whole element area is used.
			if (m_DrawMode == DrawMode.Screen)
			{
				// With the layout from Create's example, this rectangle starts at x 43 and is 364
				// pixels wide.
				dateRect = new Rectangle(
					m_ButtonPreviousLocation.Right - m_Location.Left,
					0,
					m_ButtonNextLocation.Left - m_ButtonPreviousLocation.Right,
					m_Location.Height
					);
			}
			else
			{
				dateRect = new Rectangle(0, 0, m_Location.Width, m_Location.Height);
			}
			m_Graphics.DrawString(
				sDate,
				m_Owner.Font,
				new SolidBrush(m_DrawMode == DrawMode.PrintBlackWhite ? Color.Black : m_Owner.ForeColor),
				dateRect,
				stringFormat
				);
			if (m_DrawMode == DrawMode.Screen)
			{
				DrawButtonD();
				DrawButtonW();
				DrawButtonM();
			}
		}

		#endregion Methods
	}
}
