using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AmUtility {
        public static object GetNextOccurrenceDate(object arg1, object arg2, out object arg3) { throw new NotImplementedException(); }
        public static object PdfFontList { get; set; }
        public static object GetFormattedMeetingDateAndName(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}
