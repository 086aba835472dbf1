using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AmUtility {
        public static object GetNextOccurrenceDate(object arg1, object arg2, out object arg3) { throw new NotImplementedException(); }
        /// <summary>The PDF font names, built once by the first caller and kept for the process.</summary>
        public static Meldanix.Types.ElementList PdfFontList { get; set; }
        /// <summary>
        /// The meeting's date followed by its name, as meeting pickers list meetings.
        /// </summary>
        public static string GetFormattedMeetingDateAndName(string meetingName, DateTime meetingTime) {
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", meetingTime.ToShortDateString(), meetingName);
        }
    }
}
