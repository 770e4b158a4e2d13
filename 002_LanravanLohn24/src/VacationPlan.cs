/*
 * Pairs a weekday with a number of vacation days, formats the pair as a display line and orders
 * plans by weekday through Util.MyWeekdayToInt.
 */
using System;

namespace Lanravan.Lohn24
{
    public class VacationPlan : IComparable
    {
        public int ID;
        public DayOfWeek Weekday;
        public Decimal VacationDays;

        /// <summary>
        /// For internal use only!!
        /// </summary>
        public override string ToString()
        {
            string o;
            switch (Weekday)
            {
                case DayOfWeek.Monday: o = Properties.Resources.IDS_MONDAY; break;
                case DayOfWeek.Tuesday: o = Properties.Resources.IDS_TUESDAY; break;
                case DayOfWeek.Wednesday: o = Properties.Resources.IDS_WEDNESDAY; break;
                case DayOfWeek.Thursday: o = Properties.Resources.IDS_THURSDAY; break;
                case DayOfWeek.Friday: o = Properties.Resources.IDS_FRIDAY; break;
                case DayOfWeek.Saturday: o = Properties.Resources.IDS_SATURDAY; break;
                default: o = Properties.Resources.IDS_SUNDAY; break;
            }
            // The day name and a colon are padded to 20 characters, followed by a tab and the days
            // with two decimals, so 1.5 becomes "1.50" with the current culture's separator.
            return (o + ":").PadRight(20) + "\tUrlaubstage: " + VacationDays.ToString("0.00");
        }

        #region IComparable Member

        public int CompareTo(object obj)
        {
            // Null or an object of another type compares as smaller, so this plan sorts after it.
            if (obj == null || !(obj is VacationPlan)) return 1;
            VacationPlan other = (VacationPlan)obj;
            return Util.MyWeekdayToInt(this.Weekday).CompareTo(Util.MyWeekdayToInt(other.Weekday));
        }

        #endregion
    }
}
