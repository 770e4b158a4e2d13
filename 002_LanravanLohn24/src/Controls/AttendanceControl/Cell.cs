/*
 * Each instance is one cell of the attendance grid: one day column (X) for one employee row (Y).
 * The cell keeps a list of attendance values and a set of status flags. Paint draws it in layers:
 * the background, then the values with the owner's absences for that day, then a hatch if the
 * owner reports the cell inactive, then the selection and highlight frames, then the border. Each
 * value or absence is drawn as a horizontal bar. Its position and width come from its From/To
 * minutes scaled onto the cell width, where 1440 minutes span the full width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	/// <summary>
	/// Anwesenheitszelle (nicht livebar)
	/// </summary>
	public abstract class Cell
	{
        #region CellColors

        /// <summary>
        /// Default palette. The virtual My* properties return these values so that subclasses can
        /// override the colors per cell type, and the static properties expose them to other code.
        /// </summary>
        private static readonly Color nomalBackColor = Color.FromArgb(239, 243, 231);
        private static readonly Color nomalBorderColor = Color.White;
        private static readonly Color mouseOverBackColor = Color.FromArgb(230, 235, 225);
        private static readonly Color selectedBorderColor = Color.FromArgb(189, 207, 222);

        public static Color NomalBackColor
        {
            get
            {
                return nomalBackColor;
            }
        }

        protected virtual Color MyNomalBackColor
        {
            get
            {
                return NomalBackColor;
            }
        }

        protected virtual Color MyNomalBorderColor
        {
            get
            {
                return nomalBorderColor;
            }
        }

        protected virtual Color MyMouseOverBackColor
        {
            get
            {
                return mouseOverBackColor;
            }
        }

        public static Color MySelectedBorderColor
        {
            get
            {
                return selectedBorderColor;
            }
        }

        #endregion


		/// <summary>
		/// These are bit flags, so a cell can carry several states at once. The composite members
		/// are only unions of the single bits.
		/// </summary>
		[Flags]
		public enum Status
		{
			Normal = 0,
			MouseOver = 0x1,
			MouseDown = 0x2,
			Selected = 0x4,
			SelectedAndOver = Selected | MouseOver,
			Highlighted = 0x08,
			SelectedAndHighlighted = Selected | Highlighted,
			BorderHighlighted = 0x40,
		}

		/// <summary>
		/// Combination of Status flags, changed through AddStatus/RemoveStatus. Paint and the Draw
		/// methods read it to choose between hover colors and gradients and to decide whether to
		/// draw frames.
		/// </summary>
		public Status CurrentStatus;
		/// <summary>
		/// Pixel rectangle of the cell. All value bars are placed proportionally inside its width.
		/// </summary>
		public Rectangle Location;
		/// <summary>
		/// X is added as days to the owner's CurrentFirstDate to get the cell's date, and Y indexes
		/// the owner's CurrentEmployees.
		/// </summary>
		public readonly int X;
		public readonly int Y;

		protected readonly AttendanceControl m_Owner;
		/// <summary>
		/// Decides whether the cell's own attendance values are drawn before the owner's absences
		/// (so absences paint over them) or after them.
		/// </summary>
		protected readonly bool DrawAttendanceFirst;

		public bool HasAbsence;

		/// <summary>
		/// Stays null until the first SetValue, AddValue or ToggleValue call. Every reader checks
		/// for null first.
		/// </summary>
		public List<CellValue> Values;

		protected Cell(AttendanceControl owner, Rectangle location, int x, int y, bool drawAttendanceFirst)
		{
			m_Owner = owner;
			Location = location;
			X = x; Y = y;
			DrawAttendanceFirst = drawAttendanceFirst;
		}

		public bool HasStatus(Status value)
		{
			// True only when every bit of value is set. For example, SelectedAndOver requires both
			// Selected and MouseOver.
			return (CurrentStatus & value) == value;
		}

		public void AddStatus(Status value)
		{
			CurrentStatus = CurrentStatus | value;
		}

		public void RemoveStatus(Status value)
		{
			CurrentStatus = CurrentStatus & ~value;
		}


		public virtual void Paint(Graphics g, AttendanceControlElement.DrawMode drawMode)
		{
			Rectangle location = Location;
			// This one-pixel-shorter copy is used for the selection frame and the second border.
			// The fills below still use the full Location.
			location.Height--;

			#region Hintergrund
			// Black-and-white printing ignores hover state and draws a white fill with a black
			// outline instead of the colored backgrounds.
			if (drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite)
			{
				Brush background = new SolidBrush(Color.White);
				g.FillRectangle(background, Location);

				g.DrawRectangle(new Pen(Color.Black), Location.X, Location.Y, Location.Width - 1, Location.Height - 1);
			}
			else if (HasStatus(Status.MouseOver) || HasStatus(Status.Highlighted))
			{
				Brush background = new SolidBrush(MyMouseOverBackColor);
				g.FillRectangle(background, Location);
			}
			else
			{
				Brush background = new SolidBrush(NomalBackColor);
				g.FillRectangle(background, Location);
			}
			#endregion
			#region Werte darstellen
			DrawValues(g, drawMode);
			#endregion
			#region Zelle deaktivieren
			// The hatch is drawn after the values so that inactive cells appear struck through
			// over their bars.
			if (!m_Owner.IsCellActive(X, Y, false))
			{
				Brush disable = new HatchBrush(HatchStyle.BackwardDiagonal,
					drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite ? Color.Black : Color.Gray, Color.Transparent);
				g.FillRectangle(disable, Location);
			}
			#endregion
			#region ausgewählt darstellen
			// The frame is inset by 2 pixels and shrunk by 3 so that the 2-pixel pen stays inside
			// the cell. With a 40x20 cell the frame is 37x16 at offset (2,2).
			if (HasStatus(Status.Selected))
			{
				Rectangle location2 = location;
				location2.X += 2;
				location2.Y += 2;
				location2.Height -= 3;
				location2.Width -= 3;
				Pen selectedPen = new Pen(MySelectedBorderColor, 2.0F);
				g.DrawRectangle(selectedPen, location2);
			}
			if (HasStatus(Status.BorderHighlighted))
			{
				Rectangle location2 = location;
				location2.X += 2;
				location2.Y += 2;
				location2.Height -= 3;
				location2.Width -= 3;
				Pen selectedPen = new Pen(MySelectedBorderColor, 2.0F);

                // These lines reach 50 pixels past both sides of the cell, so they run into the
                // neighboring cells and form a highlighted row band.
                g.DrawLine(selectedPen, new PointF(location2.Left - 50, location2.Top), new PointF(location2.Right + 50, location2.Top));
                g.DrawLine(selectedPen, new PointF(location2.Left - 50, location2.Bottom), new PointF(location2.Right + 50, location2.Bottom));
			}
			#endregion
            //XDC5-6026 Anpassung Anwesenheitskontrolle
            if (drawMode != AttendanceControlElement.DrawMode.PrintBlackWhite)
            {
                // The border is drawn around both the full rectangle and the shortened one, which
                // gives a two-pixel bottom edge. Printing in black and white skips it because that
                // mode already drew a black outline.
                g.DrawRectangle(new Pen(MyNomalBorderColor), Location);
                g.DrawRectangle(new Pen(MyNomalBorderColor), location);
            }
		}

		protected virtual void DrawValues(Graphics g, AttendanceControlElement.DrawMode drawMode)
		{
			// First pass, used when attendance should sit underneath the absences.
			if (DrawAttendanceFirst && Values != null)
			{
				foreach (CellValue value in Values)
				{
					if (value is CellValueAttendanceTime)
					{
						DrawValueAttendanceTime(g, value, drawMode);
					}
					else if (value is CellValueAttendance)
					{
						DrawValue(g, value, drawMode);
					}
					else if (value is CellValueDayAbsenceTime)
					{
						DrawValue(g, value, drawMode);
					}
					else if (value is CellValueProfessionalSchool)
					{
						DrawValue(g, value, drawMode);
					}
				}
			}

			// The owner's absences for this employee and day are turned into temporary CellValue
			// objects here. They are drawn, but never stored in Values.
			List<Absence> absences = m_Owner.GetAbsences(X, Y);

			if (absences != null)
			{
				foreach (Absence absence in absences)
				{
					// Minutes since midnight. A multi-day absence covers 0 to 1440 on its middle
					// days and is only trimmed on its first and last day.
					int from = 0;
					if (absence.StartDay == m_Owner.CurrentFirstDate.AddDays(X))
					{
						if ((absence.Type == AbsenceType.Illness) && absence.FirstDayAtWorkIllness)
						{
							//bei Teilstundenwerten : Erster Tag
							//Verbindung zum Dauerdialog kann aufgrund Runden nicht hergestellt werden
							//Wert fix "halber Tag"
							from = 720;
						}
						else
						{
							//XDC5-4663 : anwesenheitskontrolle - Runden
							from = (int)(absence.StartDayPart * 1440);
						}
					}

					// For example, an EndDayPart of 0.5 on the final day gives 720, so the bar
					// stops at mid-cell.
					int to = 1440;
					if (absence.EndDay == m_Owner.CurrentFirstDate.AddDays(X))
					{
						//XDC5-4663 : anwesenheitskontrolle - 	Runden
						to = (int)(absence.EndDayPart * 1440);
					}

					switch (absence.Type)
					{
						case AbsenceType.Illness:
							DrawValue(g, new CellValueIllness(from, to), drawMode);
							break;
						case AbsenceType.Vacation:
							DrawValue(g, new CellValueVacation(from, to), drawMode);
							break;
						case AbsenceType.VacationPlanned:
							DrawValue(g, new CellValueVacationPlanned(from, to), drawMode);
							break;
						case AbsenceType.Custom:
							DrawValue(g, new CellValueCustom(from, to, absence.Color), drawMode);
							break;
						case AbsenceType.ProfessionalSchool:
							DrawValue(g, new CellValueProfessionalSchool(from, to), drawMode);
							break;
						default:
							Util.Assert(false);
							break;
					}
				}
			}

			if (!DrawAttendanceFirst && Values != null)
			{
				foreach (CellValue value in Values)
				{
					if (value is CellValueAttendanceTime)
					{
						DrawValueAttendanceTime(g, value, drawMode);
					}
					else if (value is CellValueAttendance)
					{
						DrawValue(g, value, drawMode);
					}
					else if (value is CellValueDayAbsenceTime)
					{
						DrawValue(g, value, drawMode);
					}
				}
			}
		}

		/// <summary>
		/// Die Zeiten draufmachen
		/// </summary>
		protected virtual void DrawValueAttendanceTime(Graphics g, CellValue cv, AttendanceControlElement.DrawMode drawMode)
		{
			// Transparent values are skipped entirely, without drawing anything.
			if (cv.Color == Color.Transparent)
			{
				return;
			}

            //XDC5-4376 Erweiterungen Anwesenheitskontrolle
			int from = (int)cv.From;
			int to = (int)cv.To;

			Rectangle location = new Rectangle();
			// For example, with a Location.Width of 48, From 360 and To 720: the bar starts 12
			// pixels in and is 13 pixels wide. The +1 keeps short spans visible. Inflate(-1,-1)
			// then trims one pixel from every side.
			location.X = Location.X + (int)((from / 1440.0) * Location.Width);
			location.Y = Location.Y;
			location.Width = (int)(((to - from) / 1440.0) * Location.Width) + 1;
			location.Height = Location.Height;
			// The bar is moved up one pixel here. The print and hover branches move it back down
			// before filling.
			location.Y--;
			location.Inflate(-1, -1);

			Brush brush;

			//XDC3-3681 (Anwesenheit werden nicht ausgedruckt)
			if (drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite)
			{
				brush = new SolidBrush(Color.Black);
                // In print mode the bar is a solid black block, one pixel taller, so that it shows
                // without color.
                location.Y += 1;
                location.Height += 1;

				g.FillRectangle(brush, location);
				brush.Dispose();
			}
            else
            {
                // When absences are hidden for this client and the current user is neither the
                // employee, nor a user creator, nor someone with vacation rights for the employee,
                // the value's real color is replaced by a neutral gray.
                Color color = cv.Color;

                //XDC5-2036 : MA mit versteckten Abwesenheiten sehen ggf. Arbeitszeiten definierter Urlaubsantrag-Zeitbereich
                if (Lohn24.MandantOptions.HideAbsence && !Lohn24.Instance.CurrentUser.IsSamePersID(m_Owner.CurrentEmployees[Y].ID) && !Lohn24.Instance.CurrentUser.RightCreateUser && !Lohn24.Instance.CurrentUser.HasRightVacation(m_Owner.CurrentEmployees[Y].ID))
                {
                    color = Color.FromArgb(212, 208, 200);
                }

                Color firstColor;
                Color secondColor;

                //XDC4-3004 Rendering der gesamten Ansicht im Browser ineffizient
                //XDC5-4376 Erweiterungen Anwesenheitskontrolle
                if (HasStatus(Status.MouseOver) || HasStatus(Status.Highlighted))
                {
                    // On hover or highlight a flat fill is used. A dark color is lightened twice
                    // and a light color is darkened twice, so the bar contrasts with its normal
                    // look.
                    brush = new SolidBrush((Util.IsColorDark(color)) ? Util.LightenColor(Util.LightenColor(color)) : Util.DarkenColor(Util.DarkenColor(color)));
                    if (location.Width > 0)
                    {
                        location.Y += 1;
                        g.FillRectangle(brush, location);
                    }
                    brush.Dispose();
                }
                else
                {
                    // The gradient end colors depend on brightness. Very light colors (above 0.9)
                    // get a doubly darkened partner, very dark colors (below 0.1) a four-times
                    // lightened one, and everything else spreads one step each way.
                    if (color.GetBrightness() > 0.9)
                    {
                        firstColor = Util.DarkenColor(Util.DarkenColor(color));
                        secondColor = color;
                    }
                    else if (color.GetBrightness() < 0.1)
                    {
                        firstColor = color;
                        secondColor = Util.LightenColor(Util.LightenColor(Util.LightenColor(Util.LightenColor(color))));
                    }
                    else
                    {
                        firstColor = Util.DarkenColor(color);
                        secondColor = Util.LightenColor(color);
                    }

                    if (location.Width > 0)
                    {
                        // The bar is filled as two mirrored vertical gradients, top half first to
                        // second color and bottom half back again, so the bar looks raised in the
                        // middle.
                        RectangleF rect =
                           new RectangleF(location.Left, location.Top, location.Width, location.Height);
                        rect.Height /= 2;
                        brush = new LinearGradientBrush(rect, firstColor, secondColor, LinearGradientMode.Vertical);
                        g.FillRectangle(brush, rect);
                        rect.Y += rect.Height;
                        // The extra pixel covers the gap left when an odd height is halved.
                        rect.Height += 1;

                        brush.Dispose();
                        brush = new LinearGradientBrush(rect, secondColor, firstColor, LinearGradientMode.Vertical);
                        g.FillRectangle(brush, rect);

                        brush.Dispose();
                    }
                }
            }
        }

		protected virtual void DrawValue(Graphics g, CellValue cv, AttendanceControlElement.DrawMode drawMode)
		{
			if (cv.Color == Color.Transparent)
			{
				return;
			}
			bool drawUpper;
			// Attendance bars are dropped for employees marked WeekOff. The check sits inside the
			// loop, so it only takes effect when the employee has at least one WorkingHours entry.
			if (cv is CellValueAttendance)
			{
				foreach (WorkingHours value in m_Owner.CurrentEmployees[Y].WorkingHoursList)
				{
					if (m_Owner.CurrentEmployees[Y].WeekOff) //XDC5-6027 Error during drawing AWK
					{
						return;
					}
				}
			}

			drawUpper = false;
			// For illness and vacation values, drawUpper is set when the employee has no work due
			// on the cell's date. In day mode that date is CurrentFirstDate itself rather than
			// CurrentFirstDate plus X.
			if (cv is CellValueIllness || cv is CellValueVacation || cv is CellValueVacationPlanned)
			{
				//XDC3-3651 Krank/Urlaub-Rahmen : halbe Feiertage 
				if (m_Owner.DateMode == AttendanceControl.DateModes.Day)
				{
					drawUpper = !m_Owner.CurrentEmployees[Y].HasToWork(m_Owner.CurrentFirstDate);
				}
				else
				{
					drawUpper = !m_Owner.CurrentEmployees[Y].HasToWork(m_Owner.CurrentFirstDate.AddDays(X));
				}
			}

			Rectangle location = new Rectangle();
			location.X = Location.X + (int)((cv.From / 1440.0) * Location.Width);
			location.Y = Location.Y;
			location.Width = (int)(((cv.To - cv.From) / 1440.0) * Location.Width) + 1;
			location.Height = Location.Height;
			// The bar is halved and pushed down by the remainder, so it fills the lower part. With
			// a height of 21 the bar is 10 high and starts 11 pixels lower.
			if (drawUpper)
			{
				location.Height /= 2;
				location.Y += Location.Height - location.Height;
			}
			location.Inflate(-1, -1);

			//Dauerausfall Feiertage ganztags
			if (location.Width == 0 && cv is CellValueDayAbsenceTime)
			{
				// A zero-width day absence is widened to 1 pixel so that it still leaves a visible
				// mark.
				location.Width = 1;
			}
			location.Y--;

			Brush brush;

			//XDC3-3681 AWK, Urlaube auf weißen hintergrund bringen (ohne Farben xD || Farben)
			if (drawMode == AttendanceControlElement.DrawMode.PrintBlackWhite)
			{
				brush = new SolidBrush(Color.Black);
				location.Y += 1;
				location.Height += 1;

				g.FillRectangle(brush, location);
				brush.Dispose();
			}
            else
            {
                // Attendance values keep their color. Only absence-like values are grayed for
                // users who may not see them.
                Color color = cv.Color;

                //XDC5-2036 MA mit versteckten Abwesenheiten sehen ggf. Arbeitszeiten definierter Urlaubsantrag-Zeitbereich
                if (!(cv is CellValueAttendance) && Lohn24.MandantOptions.HideAbsence && !Lohn24.Instance.CurrentUser.IsSamePersID(m_Owner.CurrentEmployees[Y].ID) && !Lohn24.Instance.CurrentUser.RightCreateUser && !Lohn24.Instance.CurrentUser.HasRightVacation(m_Owner.CurrentEmployees[Y].ID))
                {
                    color = Color.FromArgb(212, 208, 200);
                }

                Color firstColor;
                Color secondColor;

                //XDC4-3004 Rendering der gesamten Ansicht im Browser ineffizient
                if (HasStatus(Status.MouseOver) || HasStatus(Status.Highlighted)) 
                {
                    brush = new SolidBrush((Util.IsColorDark(color)) ? Util.LightenColor(Util.LightenColor(color)) : Util.DarkenColor(Util.DarkenColor(color)));
                    location.Y += 1;
                    g.FillRectangle(brush, location);
                    brush.Dispose();
                }
                else
                {
                    if (color.GetBrightness() > 0.9)
                    {
                        firstColor = Util.DarkenColor(Util.DarkenColor(color));
                        secondColor = color;
                    }
                    else if (color.GetBrightness() < 0.1)
                    {
                        firstColor = color;
                        secondColor = Util.LightenColor(Util.LightenColor(Util.LightenColor(Util.LightenColor(color))));
                    }
                    else
                    {
                        firstColor = Util.DarkenColor(color);
                        secondColor = Util.LightenColor(color);
                    }
                    // Nothing is drawn when rounding leaves no width. This check comes after the
                    // colors are chosen, and only the gradient branch has it.
                    if (location.Width <= 0)
                    {
                        return;
                    }
                    RectangleF rect =
                        new RectangleF(location.Left, location.Top, location.Width, location.Height);
                    rect.Height /= 2;
                    brush = new LinearGradientBrush(rect, firstColor, secondColor, LinearGradientMode.Vertical);
                    g.FillRectangle(brush, rect);
                    rect.Y += rect.Height;
                    rect.Height += 1;

                    brush.Dispose();
                    brush = new LinearGradientBrush(rect, secondColor, firstColor, LinearGradientMode.Vertical);
                    g.FillRectangle(brush, rect);
                    brush.Dispose();
                }
            }
        }

		/// <summary>
		/// Returns the first value whose runtime type matches exactly (subclasses do not match) and
		/// whose span is not empty. Values with From equal to To are treated as absent here, just
		/// as in HasValue.
		/// </summary>
		public CellValue GetFirstValue(Type value)
		{
			if (Values == null)
			{
				return null;
			}
			foreach (CellValue cv in Values)
			{
				if (cv.GetType() == value && cv.From != cv.To)
				{
					return cv;
				}
			}

			return null;
		}

		public bool HasValue(Type value)
		{
			if (Values == null)
			{
				return false;
			}
			foreach (CellValue cv in Values)
			{
				if (cv.GetType() == value
                    && cv.From != cv.To) //XDC5-2912 : 0-minütige Abwesenheit nicht anzeigen
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Replacing works differently by kind. An attendance value replaces only the first
		/// existing value of its exact type. An attendance time value removes everything except
		/// other attendance time values. Any other value removes everything except
		/// CellValueAttendance entries. The new value is always appended last.
		/// </summary>
		public void SetValue(CellValue value)
		{
            if (value is CellValueAttendance)
			{
				// Clear other states
				RemoveValue(value.GetType());
			}
            else if (value is CellValueAttendanceTime)
            {
                RemoveValuesExcept(typeof(CellValueAttendanceTime));
            }
            else
			{
				// Clear all values except attendance values
				RemoveValuesExcept(typeof(CellValueAttendance));

			}

			if (Values == null)
			{
				Values = new List<CellValue>();
			}
			Values.Add(value);
		}

		/// <summary>
		/// Same-type values whose start or end falls inside the new range are merged into the new
		/// value, which is changed in place. For example, an existing 480–720 plus a new 600–900
		/// leaves a single 480–900.
		/// </summary>
		public void AddValue(CellValue value)
		{
			if (Values == null)
			{
				Values = new List<CellValue>();
			}
			List<CellValue> removing = new List<CellValue>();

			foreach (CellValue cv in Values)
			{
				if (cv.GetType() == value.GetType())
				{
					if ((cv.From >= value.From && cv.From <= value.To)
						|| (cv.To >= value.From && cv.To <= value.To))
					{
						value.From = Math.Min(cv.From, value.From);
						value.To = Math.Max(cv.To, value.To);
						removing.Add(cv);
					}
				}
			}

			foreach (CellValue cv in removing)
			{
				Values.Remove(cv);
			}

			Values.Add(value);
		}

		/// <summary>
		/// When a value with the same type and exactly the same range exists, it is removed.
		/// Otherwise the first value of that type is replaced through AddValue, which may then
		/// merge with further overlapping values of the same type.
		/// </summary>
		public void ToggleValue(CellValue value)
		{
			if (Values == null)
			{
				Values = new List<CellValue>();
			}

			foreach (CellValue cv in Values)
			{
				if (cv.GetType() == value.GetType()
                    && cv.From == value.From
					&& cv.To == value.To)
				{
					Values.Remove(cv);
					return;
				}
			}

			RemoveValue(value.GetType());
			AddValue(value);
		}

		/// <summary>
		/// Removes only the first exact-type match. Returning right away also ends the enumeration
		/// before the list has changed underneath it.
		/// </summary>
		public void RemoveValue(Type value)
		{
			if (Values != null)
			{
				foreach (CellValue cv in Values)
				{
					if (cv.GetType() == value)
					{
						Values.Remove(cv);
						return;
					}
				}
			}
		}

		public void RemoveValuesExcept(Type value)
		{
			if (Values != null)
			{
				// The matches are collected first and removed afterwards, because changing Values
				// while enumerating it would throw.
				List<CellValue> all = new List<CellValue>(Values.Count);
				foreach (CellValue cv in Values)
				{
					if (cv.GetType() != value)
					{
						all.Add(cv);
					}
				}
				foreach (CellValue cv in all)
				{
					if (cv.GetType() != value)
					{
						Values.Remove(cv);
					}
				}
			}
		}
	}
}
