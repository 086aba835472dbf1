using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AmUtility {
        /// <summary>
        /// The date and time of the series' next meeting after <paramref name="current"/>. A
        /// monthly or yearly step onto a day the month does not have falls on the month's last day
        /// instead, and <paramref name="validationIssues"/> says so; otherwise it is empty.
        /// </summary>
        public static DateTime GetNextOccurrenceDate(DateTime current, Model.MeetingSeries series, out string validationIssues) {
            validationIssues = string.Empty;
            int interval = Math.Max(1, series.Interval);
            DateTime next;
            switch (series.Recurrence) {
                case Model.MeetingRecurrence.Daily:
                    return current.AddDays(interval);
                case Model.MeetingRecurrence.Monthly:
                    next = current.AddMonths(interval);
                    break;
                case Model.MeetingRecurrence.Yearly:
                    next = current.AddYears(interval);
                    break;
                default:
                    return current.AddDays(7 * interval);
            }
            if (next.Day != current.Day) {
                validationIssues = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "{0:MMMM yyyy} has no day {1}; the meeting falls on {0:d}.", next, current.Day);
            }
            return next;
        }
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
