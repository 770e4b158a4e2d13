/*
 * Holds one day's working time with an optional pause, stored as DateTime values on a fixed date
 * so only the clock time counts. The string setters parse "HH:mm" text into these fields and the
 * getters format it back. GetCorrectedPause clips the pause to a given working span, and CompareTo
 * orders entries by weekday, then start, then end.
 */
using System;

namespace Lanravan.Lohn24
{
    public class WorkingHours : IComparable
    {
        public DateTime EndTime;
        public int ID;
        public DateTime StartTime;
        public DayOfWeek Weekday;
        public bool IsDefault;
        public DateTime? PauseStartTime;
        public DateTime? PauseEndTime;

        /// <summary>
        /// A pause exists only when both ends are set and neither is at 00:00, so 00:00–00:30
        /// counts as no pause.
        /// </summary>
        public bool HasPause
        {
            get
            {
                if (PauseStartTime == null)
                    return false;
                if ((PauseStartTime.Value.Hour == 0) && (PauseStartTime.Value.Minute == 0))
                    return false;
                if (PauseEndTime == null)
                    return false;
                if ((PauseEndTime.Value.Hour == 0) && (PauseEndTime.Value.Minute == 0))
                    return false;
                return true;
            }
        }

        public void SetStartTimeString(string value, bool pause = false)
        {
            // Hours come from the first two characters and minutes from the fourth and fifth,
            // skipping the separator: "07:30" gives 7:30 on 1 Jan 2000. Text shorter than five
            // characters makes Substring throw, and the working time is parsed with no empty
            // check.
            if(!pause)
                StartTime = new DateTime(2000, 1, 1, System.Convert.ToInt32(value.Substring(0, 2)), System.Convert.ToInt32(value.Substring(3, 2)), 0);
            else
            {
                // For the pause, empty text or a lone ":" (surrounding spaces ignored) sets the
                // value to null instead of parsing it.
                if(!String.IsNullOrEmpty(value) && value.Trim() != ":")
                    PauseStartTime = new DateTime(2000, 1, 1, System.Convert.ToInt32(value.Substring(0, 2)), System.Convert.ToInt32(value.Substring(3, 2)), 0);
                else
                    PauseStartTime = null;
            }
        }

        public void SetEndTimeString(string value, bool pause = false)
        {
            if(!pause)
                EndTime = new DateTime(2000, 1, 1, System.Convert.ToInt32(value.Substring(0, 2)), System.Convert.ToInt32(value.Substring(3, 2)), 0);
            else
            {
                if (!String.IsNullOrEmpty(value) && value.Trim() != ":")
                    PauseEndTime = new DateTime(2000, 1, 1, System.Convert.ToInt32(value.Substring(0, 2)), System.Convert.ToInt32(value.Substring(3, 2)), 0);
                else
                    PauseEndTime = null;
            }
        }

        public string GetStartTimeString(bool pause = false)
        {
            if (!pause)
                return StartTime.ToString("HH:mm");
            else
            {
                // Uses HasPause, so a pause that lacks its end or has either end at 00:00 reads as
                // "00:00".
                if(HasPause)
                    return PauseStartTime.Value.ToString("HH:mm");
                else
                    return "00:00";
            }
        }

        public string GetEndTimeString(bool pause = false)
        {
            if (!pause)
                return EndTime.ToString("HH:mm");
            else
            {
                // Only PauseEndTime is checked here, so an end time is returned even when HasPause
                // is false.
                if(PauseEndTime != null)
                    return PauseEndTime.Value.ToString("HH:mm");
                else
                    return "00:00";
            }
        }

        /// <summary>
        /// For internal use only!!
        /// </summary>
        public override string ToString()
        {
            string o;
            switch (Weekday)
            {
                case DayOfWeek.Monday:
                    o = Properties.Resources.IDS_MONDAY; break;
                case DayOfWeek.Tuesday:
                    o = Properties.Resources.IDS_TUESDAY; break;
                case DayOfWeek.Wednesday:
                    o = Properties.Resources.IDS_WEDNESDAY; break;
                case DayOfWeek.Thursday:
                    o = Properties.Resources.IDS_THURSDAY; break;
                case DayOfWeek.Friday:
                    o = Properties.Resources.IDS_FRIDAY; break;
                case DayOfWeek.Saturday:
                    o = Properties.Resources.IDS_SATURDAY; break;
                default:
                    o = Properties.Resources.IDS_SUNDAY; break;
            }
            return (o + ":").PadRight(20) + "\t" + StartTime.ToString("HH:mm") + " - " + EndTime.ToString("HH:mm");
        }

        /// <summary>
        /// Holt die Korrigierte Zeit der Ihm vorliegenden Pause
        /// Die StartTime/Endzeit der Pause kann je nach übergebenen Parameter auf denen der Arbeitszeit gekürzt werden
        /// </summary>
        /// <param name="startArbeit">Startzeit der Arbeitzeit (Pause wird ggf auf diesen Zeit !=null gekürzt)</param>
        /// <param name="endeArbeit">Endzeit der Arbeitzeit (Pause wird ggf auf diesen Zeit !=null gekürzt)</param>
        public DateTime?[] GetCorrectedPause(DateTime startArbeit, DateTime endeArbeit)
        {
            // Starts from the stored pause. Both pause values must be set, because .Value on a
            // null one throws InvalidOperationException. When none of the cases below match, for
            // example a pause that starts before the work span and ends after it, the stored pause
            // is returned unchanged.
            var Times = new DateTime?[]{PauseStartTime , PauseEndTime};

            DateTime? correctedStart = null;
            DateTime? correctedEnd = null;

            // No overlap: the pause ends at or before the start of work, or work ends at or before
            // the pause starts. Both entries become null.
            if (Util.CompareTime(PauseEndTime.Value, startArbeit) <= 0 || Util.CompareTime(endeArbeit, PauseStartTime.Value) <= 0)
            {
                Times[0] = null;
                Times[1] = null;
                return Times;
            }
            // The pause starts inside the work span but runs past its end, so it is cut at the end
            // of work. With work 08:00–12:00 and a pause of 11:30–12:30, the result is 11:30–12:00
            // on startArbeit's date, with seconds dropped.
            if (Util.CompareTime(PauseStartTime.Value, startArbeit) >= 0 && Util.CompareTime(PauseStartTime.Value, endeArbeit) < 0 && Util.CompareTime(PauseEndTime.Value, endeArbeit) > 0)
            {
                correctedStart = new DateTime(startArbeit.Year, startArbeit.Month, startArbeit.Day, PauseStartTime.Value.Hour, PauseStartTime.Value.Minute, 0);
                correctedEnd = new DateTime(startArbeit.Year, startArbeit.Month, startArbeit.Day, endeArbeit.Hour, endeArbeit.Minute, 0);
            }
            // The pause starts before work and ends inside it, so it is cut at the start of work:
            // with work 08:00–12:00 and a pause of 07:30–08:30, the result is 08:00–08:30.
            if (Util.CompareTime(PauseStartTime.Value, startArbeit) < 0 && Util.CompareTime(PauseEndTime.Value, startArbeit) > 0 && Util.CompareTime(PauseEndTime.Value, endeArbeit) < 0)
            {
                correctedStart = new DateTime(startArbeit.Year, startArbeit.Month, startArbeit.Day, startArbeit.Hour, startArbeit.Minute, 0);
                correctedEnd = new DateTime(startArbeit.Year, startArbeit.Month, startArbeit.Day, PauseEndTime.Value.Hour, PauseEndTime.Value.Minute, 0);
            }

            // A pause fully inside the work span keeps its times, seconds included, but moves to
            // startArbeit's date. This case and the two above exclude each other, so at most one
            // of them applies.
            if (Util.CompareTime(PauseStartTime.Value, startArbeit) >= 0 && Util.CompareTime(PauseEndTime.Value, endeArbeit) <= 0)
            {
                correctedStart = new DateTime(startArbeit.Year, startArbeit.Month, startArbeit.Day, PauseStartTime.Value.Hour, PauseStartTime.Value.Minute, PauseStartTime.Value.Second);
                correctedEnd = new DateTime(startArbeit.Year, startArbeit.Month, startArbeit.Day, PauseEndTime.Value.Hour, PauseEndTime.Value.Minute, PauseEndTime.Value.Second);
            }

            if (correctedStart.HasValue && correctedEnd.HasValue)
            {
                Times[0] = correctedStart;
                Times[1] = correctedEnd;
            }

            return Times;
        }

        #region IComparable Member

        public int CompareTo(object obj)
        {
            // Null or another type returns 1. Otherwise the weekday rank from Util.MyWeekdayToInt
            // decides first, then StartTime, then EndTime, each compared as a full DateTime value.
            if (obj == null || !(obj is WorkingHours)) return 1;
            WorkingHours other = (WorkingHours)obj;
            if (!Weekday.Equals(other.Weekday))
                return Util.MyWeekdayToInt(Weekday).CompareTo(Util.MyWeekdayToInt(other.Weekday));
            if (!StartTime.Equals(other.StartTime))
                return StartTime.CompareTo(other.StartTime);
            return EndTime.CompareTo(other.EndTime);
        }

        #endregion
    }
}
