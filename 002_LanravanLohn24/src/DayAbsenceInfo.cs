using System;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// A short absence of an employee within one day (DayAbs) from From to To, with a text. ID is
    /// -1 until the info is stored. The absence lists of the reports use the same object for an
    /// absence's range (From, To and the day parts).
    /// </summary>
    public class DayAbsenceInfo
    {
        public int ID = -1;
        public int EmployeeID;
        public DateTime DayAbs;
        public DateTime From;
        public DateTime To;
        public string Info;
        public decimal StartDayPart;
        public decimal EndDayPart = decimal.One;

        /// <summary>
        /// The texts to draw the info with, longest first.
        /// </summary>
        public string[] Description
        {
            get
            {
                string times = From.ToShortTimeString() + " - " + To.ToShortTimeString();
                return new string[] { "Abwesend (" + Info + ") " + times, times, "AB" };
            }
        }
    }
}
