/*
 * Describes what one attendance-grid cell holds: a span within a day in minutes (0 to 1440), an
 * activity label, a colour and an absence type. Each subclass stands for one kind of entry. Except
 * for the attendance classes, colours live in static fields, so setting Color on one instance
 * recolours every instance of that class. The custom colour's StaticColor setter also stores the
 * colour in the user options and saves them.
 */
using System;
using System.Drawing;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    public abstract class CellValue
    {
        /// <summary>
        /// Minutes per day, 24 * 60 = 1440, the upper bound for From and To.
        /// </summary>
        public const int Granularity = 24 * 60;

        // start and end as values between 0 and 24h * 60 = 1440
        public long From;

        /// <summary>
        /// By default a cell covers the whole day, from 0 to 1440 minutes.
        /// </summary>
        public long To = 24 * 60;

        public string activity = "Arbeit";

        // member funcs
        protected CellValue()
        {
        }

        protected CellValue(long from, long to)
        {
            From = from;
            To = to;
        }

        public abstract Color Color { get; set; }

        // gets the type of absence
        public abstract AbsenceType AbsenceType { get; }
    }

    public class CellValueAttendanceTime : CellValueAttendance
    {
        public bool Delete = false;

        public override Color Color
        {
            get
            {
                // A cell marked Delete shows the inherited per-instance attendance colour;
                // otherwise it uses a fixed half-transparent colour (alpha 160). The setter
                // ignores any value.
                if (this.Delete)
                    return base.Color;
                else
                    return Color.FromArgb(160, 168, 168, 213);
            }
            set
            {
            }
        }

        public override AbsenceType AbsenceType => AbsenceType.Custom;

        public static Color StaticColor
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        protected static Color m_Color = Color.FromArgb(160, 168, 168, 213);

        public CellValueAttendanceTime()
        {
        }

        public CellValueAttendanceTime(string activity)
        {
            this.activity = activity;
        }

        public CellValueAttendanceTime(int from, int to, string activity) : base(from, to)
        {
            this.activity = activity;
        }
    }

    public class CellValueAttendance : CellValue
    {
        /// <summary>
        /// Unlike the other cell types, plain attendance keeps its colour per instance.
        /// </summary>
        protected Color dc = Color.FromArgb(208, 240, 206);

        public CellValueAttendance()
        {
        }

        public CellValueAttendance(string activity)
        {
            this.activity = activity;
        }

        public CellValueAttendance(int from, int to) : base(from, to)
        {
        }

        public override AbsenceType AbsenceType
        {
            get
            {
                // Reading the absence type of plain attendance fails Util.Assert and then falls
                // back to Custom.
                Util.Assert(false);
                return AbsenceType.Custom;
            }
        }

        public override Color Color
        {
            get { return dc; }
            set { dc = value; }
        }

        public static Color StaticColor
        {
            get { return Color.FromArgb(208, 240, 206); }
        }
    }

    public class CellValueVacation : CellValue
    {
        public CellValueVacation()
        {
        }

        public CellValueVacation(int from, int to) : base(from, to)
        {
        }

        public override AbsenceType AbsenceType => AbsenceType.Vacation;

        /// <summary>
        /// The setter writes the static field, so assigning Color on one vacation cell changes the
        /// colour of every vacation cell.
        /// </summary>
        public override Color Color
        {
            get { return StaticColor; }
            set { m_Color = value; }
        }

        public static Color StaticColor
        {
            get { return m_Color; }
        }

        protected static Color m_Color = Color.FromArgb(247, 216, 110);
    }

    public class CellValueProfessionalSchool : CellValue
    {
        public CellValueProfessionalSchool()
        {
        }

        public CellValueProfessionalSchool(long from, long to) : base(from, to)
        {
        }

        public override AbsenceType AbsenceType => AbsenceType.ProfessionalSchool;

        public override Color Color
        {
            get { return StaticColor; }
            // As with vacation cells, the setter changes the shared colour of every
            // professional-school cell, including CellValueProfessionalSchoolTime.
            set { m_Color = value; }
        }

        public static Color StaticColor
        {
            get { return m_Color; }
        }

        protected static Color m_Color = Color.FromArgb(48, 108, 242);
    }

    public class CellValueProfessionalSchoolTime : CellValueProfessionalSchool
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public CellValueProfessionalSchoolTime(DateTime StartTime, DateTime EndTime)
        {
            this.StartTime = StartTime;
            this.EndTime = EndTime;
        }
    }

    public class CellValueIllness : CellValue
    {
        public CellValueIllness()
        {
        }

        public CellValueIllness(int from, int to) : base(from, to)
        {
        }

        public override AbsenceType AbsenceType => AbsenceType.Illness;

        public override Color Color
        {
            get { return StaticColor; }
            set { m_Color = value; }
        }

        public static Color StaticColor
        {
            get { return m_Color; }
        }

        protected static Color m_Color = Color.FromArgb(255, 217, 217);
    }

    public class CellValueVacationPlanned : CellValue
    {
        public CellValueVacationPlanned()
        {
        }

        public CellValueVacationPlanned(int from, int to) : base(from, to)
        {
        }

        public override AbsenceType AbsenceType => AbsenceType.VacationPlanned;

        public override Color Color
        {
            get { return StaticColor; }
            set { m_Color = value; }
        }

        public static Color StaticColor
        {
            get { return m_Color; }
        }

        protected static Color m_Color = Color.FromArgb(237, 243, 254);
    }

    public class CellValueCustom : CellValue
    {
        /// <summary>
        /// Both fields are filled from the user options when the type is first used; m_DefaultColor
        /// changes only through StaticColor.
        /// </summary>
        protected static Color m_DefaultColor = Lohn24.UserOptions.CellValueCustomColor;
        protected static Color m_Color = Lohn24.UserOptions.CellValueCustomColor;

        public CellValueCustom()
        {
        }

        public CellValueCustom(Color color)
        {
            // Passing a colour here changes the shared colour of every CellValueCustom, not only
            // this one.
            m_Color = color;
        }

        public CellValueCustom(int from, int to) : base(from, to)
        {
        }

        public CellValueCustom(int from, int to, Color color) : base(from, to)
        {
            m_Color = color;
        }

        public override AbsenceType AbsenceType => AbsenceType.Custom;

        public override Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public static Color StaticColor
        {
            get { return m_DefaultColor; }
            set
            {
                // The new default is saved to the user options first, then both the current and
                // the default static colour are updated.
                Lohn24.UserOptions.CellValueCustomColor = value;
                Lohn24.UserOptions.Save();
                m_Color = value;
                m_DefaultColor = value;
            }
        }
    }

    public class CellValueDayAbsenceTime : CellValueCustom
    {
        /// <summary>
        /// This static field hides CellValueCustom.m_Color, so day-absence colours are kept apart
        /// from custom cells.
        /// </summary>
        protected static Color m_Color = Color.FromArgb(170, 200, 208);

        public CellValueDayAbsenceTime()
        {
        }

        public CellValueDayAbsenceTime(Color color)
        {
            // The assignment goes to this class's own m_Color, so custom cells keep their colour.
            m_Color = color;
        }

        public CellValueDayAbsenceTime(int from, int to) : base(from, to)
        {
        }

        public CellValueDayAbsenceTime(int from, int to, Color color) : base(from, to)
        {
            m_Color = color;
        }

        public override AbsenceType AbsenceType => AbsenceType.Custom;

        public override Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Unlike CellValueCustom.StaticColor, setting this colour changes it only in memory and
        /// does not save it to the user options.
        /// </summary>
        public static Color StaticColor
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
