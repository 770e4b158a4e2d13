/*
 * Builds the list of public holidays for one year from per-client selection flags and exposes
 * lookups by date. The private constructor checks SelectedHolidays index by index, in the same
 * order as the AvailableHolidays members. It adds fixed-date holidays first, then the Easter-based
 * ones and a late-November Wednesday, and finally the client's custom holidays. GetInstance caches
 * a single instance for the most recently requested year; Reset drops it, so changed options or
 * custom holidays are not seen until then or until a different year is requested. Lookups match on
 * the date part only and return the first entry for that day.
 */
using System;
using System.Collections.Generic;


using System.Text;
namespace Lanravan.Lohn24
{
    /// <summary>
    /// One holiday date with a display name, a flag telling fixed calendar dates apart from movable
    /// ones, and an attribution factor.
    /// </summary>
    public class Holiday : IComparable<Holiday>
    {
        private DateTime m_Date;
        private bool m_IsFix;
        /// <summary>
        /// Defaults to 1, so holidays built with the three-argument constructor keep this value.
        /// </summary>
        private decimal m_Attribution = 1;
        private String m_Name;


        

        /// <summary>
        /// Delegates to the three-argument constructor first, then overwrites the default
        /// attribution of 1.
        /// </summary>
        public Holiday(bool isFix, DateTime date, string name, decimal attribution)
            : this(isFix, date, name)
        {
            Attribution = attribution;
        }
        public Holiday(bool isFix, DateTime date, string name)
        {
            IsFix = isFix;
            Date = date;
            Name = name;
        }

        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public DateTime Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }
        public bool IsFix
        {
            get { return m_IsFix; }
            set { m_IsFix = value; }
        }

        public decimal Attribution
        {
            get { return m_Attribution; }
            set { m_Attribution = value; }
        }

        /// <summary>
        /// Orders by calendar day only, so two holidays on the same day compare as equal whatever
        /// their time of day; a null argument throws.
        /// </summary>
        public int CompareTo(Holiday other)
        {
            return this.m_Date.Date.CompareTo(other.m_Date.Date);
        }
    }

    /// <summary>
    /// Holiday list for one year, reached through GetInstance.
    /// </summary>
    public class Holidays
    {
        /// <summary>
        /// The single cached instance, replaced whenever a different year is requested.
        /// </summary>
        private static Holidays m_Instance;
        /// <summary>
        /// Kept in insertion order (fixed, then Easter-based, then custom), not sorted by date.
        /// </summary>
        private readonly List<Holiday> m_Holiday;
        private int m_Year;

        /// <summary>
        /// The member order is significant: each member's position is the index the constructor
        /// reads in SelectedHolidays, and the member name forms part of the resource key for the
        /// display name.
        /// </summary>
        public enum AvailableHolidays
        {
            Neujahr,
            HeiligeDreiKoenige,
            TagDerArbeit,
            AugsburgerFriedensfest,
            MariaeHimmelfahrt,
            TagDerEinheit,
            Reformationstag,
            Allerheiligen,
            Weihnachtstag1,
            Weihnachtstag2,
            Ostersonntag,
            Gruendonnerstag,
            Karfreitag,
            Ostermontag,
            ChristiHimmelfahrt,
            Pfingstsonntag,
            Pfingstmontag,
            Fronleichnam,
            BussUndBettag
        }

        /// <summary>
        /// Each of the 17 rows holds 19 flags, the same count as AvailableHolidays has members.
        /// </summary>
        public static readonly bool[][] StateHolidays = new bool[][]{
            new bool[]{true, true, true, false, false, true, false, true, true, true, true, false, true, true, true, true, true, true, false},
            new bool[]{true, true, true, false, false, true, false, true, true, true, true, false, true, true, true, true, true, true, false},
            new bool[]{true, false, true, false, false, true, false, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, true, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, false, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, false, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, false, false, true, true, true, false, true, true, true, true, true, true, false},
            new bool[]{true, false, true, false, false, true, true, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, false, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, false, true, true, true, true, false, true, true, true, true, true, true, false},
            new bool[]{true, false, true, false, false, true, false, true, true, true, true, false, true, true, true, true, true, true, false},
            new bool[]{true, false, true, false, true, true, false, true, true, true, true, false, true, true, true, true, true, true, false},
            new bool[]{true, false, true, false, false, true, true, false, true, true, true, false, true, true, true, true, true, false, true},
            new bool[]{true, true, true, false, false, true, true, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, false, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, true, false, true, true, true, false, true, true, true, true, true, false, false},
            new bool[]{true, false, true, false, false, true, false, false, true, true, true, false, true, true, true, true, true, false, false}
        };

        private Holidays(int year)
        {
            // The year must be stored before GetOsterSonntag is called further down, because that
            // method reads m_Year.
            CurrentYear = year;

            m_Holiday = new List<Holiday>();
            // Each flag index equals the ordinal of the matching AvailableHolidays member. The
            // display name comes from the resource key "AvailableHolidays" plus the member name,
            // e.g. "AvailableHolidaysNeujahr".
            if (Lohn24.MandantOptions.SelectedHolidays[0]) //Neujahr
                m_Holiday.Add(new Holiday(true, new DateTime(year, 1, 1), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Neujahr.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[1]) //Heilige Drei Könige
                m_Holiday.Add(new Holiday(true, new DateTime(year, 1, 6), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.HeiligeDreiKoenige.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[2]) //Tag der Arbeit
                m_Holiday.Add(new Holiday(true, new DateTime(year, 5, 1), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.TagDerArbeit.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[3]) //Augsburger Friedensfest
                m_Holiday.Add(new Holiday(true, new DateTime(year, 8, 8), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.AugsburgerFriedensfest.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[4]) //Mariä Himmelfahrt
                m_Holiday.Add(new Holiday(true, new DateTime(year, 8, 15), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.MariaeHimmelfahrt.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[5]) //Tag der Deutschen Einheit
                m_Holiday.Add(new Holiday(true, new DateTime(year, 10, 3), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.TagDerEinheit.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[6]) //Reformationstag
                m_Holiday.Add(new Holiday(true, new DateTime(year, 10, 31), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Reformationstag.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[7]) //Allerheiligen
                m_Holiday.Add(new Holiday(true, new DateTime(year, 11, 1), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Allerheiligen.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[8]) //erster Weihnachtsfeiertag
                m_Holiday.Add(new Holiday(true, new DateTime(year, 12, 25), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Weihnachtstag1.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[9]) //zweiter Weihnachtsfeiertag
                m_Holiday.Add(new Holiday(true, new DateTime(year, 12, 26), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Weihnachtstag2.ToString())));



            // Easter Sunday is computed once and used as the anchor for every movable feast below,
            // even when Easter Sunday itself is not selected.
            DateTime oss = GetOsterSonntag();
            if (Lohn24.MandantOptions.SelectedHolidays[10]) //Ostersonntag
                m_Holiday.Add(new Holiday(false, oss, Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Ostersonntag.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[11]) //Gründonnerstag
                m_Holiday.Add(new Holiday(false, oss.AddDays(-3), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Gruendonnerstag.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[12]) //Karfreitag
                m_Holiday.Add(new Holiday(false, oss.AddDays(-2), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Karfreitag.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[13]) //Ostermontag
                m_Holiday.Add(new Holiday(false, oss.AddDays(1), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Ostermontag.ToString())));
            // Offsets from Easter Sunday are in days. For 2024, Easter is March 31, so +39 gives
            // May 9, +49 and +50 give May 19 and 20, and +60 gives May 30.
            if (Lohn24.MandantOptions.SelectedHolidays[14]) //Christi Himmelfahrt
                m_Holiday.Add(new Holiday(false, oss.AddDays(39), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.ChristiHimmelfahrt.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[15]) //Pfingstsonntag
                m_Holiday.Add(new Holiday(false, oss.AddDays(49), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Pfingstsonntag.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[16]) //Pfingstmontag
                m_Holiday.Add(new Holiday(false, oss.AddDays(50), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Pfingstmontag.ToString())));
            if (Lohn24.MandantOptions.SelectedHolidays[17]) //Fronleichnam
                m_Holiday.Add(new Holiday(false, oss.AddDays(60), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.Fronleichnam.ToString())));
            // November 23 serves as the reference day for the Wednesday computed below.
            DateTime bub = new DateTime(year, 11, 23);
            // Steps back to the last Wednesday strictly before November 23, so the result always
            // falls between November 16 and 22. For 2024, November 23 is a Saturday (6): (6+3)%7 =
            // 2, so it goes back 3 days to November 20. If the 23rd is itself a Wednesday (3),
            // (3+3)%7 = 6 and the result is November 16.
            if (Lohn24.MandantOptions.SelectedHolidays[18]) //Buß und Bettag
                m_Holiday.Add(new Holiday(false, bub.AddDays(-1 - (((int)bub.DayOfWeek + 3) % 7)), Lohn24.ResManager.GetString("AvailableHolidays" + Holidays.AvailableHolidays.BussUndBettag.ToString())));


            // Custom holidays are appended after the built-in ones without any check for
            // duplicates. When one falls on the same day as a built-in holiday, the date lookups
            // below find the built-in entry first.
            m_Holiday.AddRange(Lohn24.Instance.GetCustomHolidays());

        }

        public int CurrentYear
        {
            get
            {
                return m_Year;
            }
            set
            {
                m_Year = value;
            }
        }

        /// <summary>
        /// Builds a new list on every access, filtered by IsFix = false; custom holidays fall on
        /// either side according to their own flag.
        /// </summary>
        public List<Holiday> VariableHolidays
        {
            get
            {
                return m_Holiday.FindAll(delegate(Holiday f)
                {
                    return !f.IsFix;
                });
            }
        }
        public List<Holiday> FixHolidays
        {
            get
            {
                return m_Holiday.FindAll(delegate(Holiday f)
                {
                    return f.IsFix;
                });
            }
        }

        /// <summary>
        /// Only one year is cached, so alternating requests between two years rebuild the list each
        /// time and re-read the client options and custom holidays.
        /// </summary>
        public static Holidays GetInstance(int year)
        {
            if (m_Instance == null || year != m_Instance.CurrentYear)
            {
                m_Instance = new Holidays(year);
                return m_Instance;
            }
            else
                return m_Instance;
        }

        /// <summary>
        /// Forces the next GetInstance call to rebuild, for example after the holiday selection or
        /// custom holidays change.
        /// </summary>
        public static void Reset()
        {
            m_Instance = null;
        }

        /// <summary>
        /// Compares date parts only, so any time of day on a holiday date counts as a match.
        /// </summary>
        public bool isHoliday(DateTime value)
        {
            return m_Holiday.Find(delegate(Holiday f) { return f.Date.Date == value.Date; }) != null;
        }

        public Holiday GetHoliday(DateTime value)
        {
            return m_Holiday.Find(delegate(Holiday f) { return f.Date.Date == value.Date; });
        }

        /// <summary>
        /// Returns null, not an empty string, when the date is no holiday.
        /// </summary>
        public String GetHolidayName(DateTime value)
        {
            Holiday h = GetHoliday(value);
            if (h == null) return null;
            return h.Name;
        }

        /// <summary>
        /// Computes Gregorian Easter Sunday for m_Year using integer arithmetic. For 2024: ganzJ =
        /// 10, gesamt = 20, E = 214 % 30 = 4, J = 4, UG = 2521 % 7 = 1, OG = 3, M = 3 + 43/44 = 3,
        /// O = 3 + 28 = 31, giving March 31. Once OG reaches 4, M becomes 4 and O = OG - 3, which
        /// moves the date into April.
        /// </summary>
        private DateTime GetOsterSonntag()
        {
            int ganzJ, gesamt;
            int M, O, J, E, OG, UG;

            ganzJ = m_Year % 19;
            gesamt = m_Year / 100;
            E = (gesamt - gesamt / 4 - (8 * gesamt + 13) / 25 + 19 * ganzJ + 15) % 30;
            J = E - E / 28 * (1 - 29 / (E + 1) * ((21 - ganzJ) / 11));
            UG = (m_Year + m_Year / 4 + J + 2 - gesamt + gesamt / 4) % 7;
            OG = J - UG;
            M = 3 + (OG + 40) / 44;
            O = OG + 28 - 31 * (M / 4);
            return new DateTime(m_Year, M, O);
        }
    }
}
