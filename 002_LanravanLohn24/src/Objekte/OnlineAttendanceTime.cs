/*
 * Holds one attendance record whose start and end are text stamps, parsed on demand into DateTime
 * values, with a blank end meaning the record is still open.
 */
using System;

namespace Lanravan.Lohn24.Objekte {
    public class OnlineAttendanceTime {

        public Int32 customer { get; set; }
        public Int32 mandnr { get; set; }
        public String persnr { get; set; }
        public String taetigkeit { get; set; }
        public String beginn { get; set; }
        public DateTime? beginnDT { 
            get {
                // Any layout other than the exact pattern makes ParseExact throw.
                return DateTime.ParseExact(beginn, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
            } 
        }
        public String ende { get; set; }
        public DateTime? endeDT {
            get {
                // A blank end reads as the current local time; HasNoEndTime checks the same
                // condition.
                if (String.IsNullOrWhiteSpace(ende)) {
                    return DateTime.Now;
                }
                return DateTime.ParseExact(ende, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
            } 
        }
        public Boolean HasNoEndTime { get {
                return String.IsNullOrWhiteSpace(ende);
            } 
        }
        public String auftrag { get; set; }
        public String notiz { get; set; }

    }
}
