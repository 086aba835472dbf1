/*
 * Converts between DateTime and a 14-digit yyyyMMddHHmmss string, reading fixed positions 0-3
 * year, 4-5 month, 6-7 day, 8-9 hour, 10-11 minute and 12-13 second.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using System;
    
    public class ArchiveLinkUtility {
        
        public ArchiveLinkUtility() {
        }
        
        public static DateTime DateTimeFromSAPDateString(string dateString) {
            // A string shorter than 14 characters makes Substring throw, and non-digit text makes
            // Convert.ToInt32 throw.
            return new DateTime(Convert.ToInt32(dateString.Substring(0, 4)), Convert.ToInt32(dateString.Substring(4, 2)), Convert.ToInt32(dateString.Substring(6, 2)), Convert.ToInt32(dateString.Substring(8, 2)), Convert.ToInt32(dateString.Substring(10, 2)), Convert.ToInt32(dateString.Substring(12, 2)));
        }
        
        public static string SAPDateFromDateTime(DateTime dateTime) {
            return string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}", dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
        }
    }
}
