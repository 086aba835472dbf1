/*
 * Search criteria offered on public access: text, meeting types, date range.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum PublicAccessSearchOption {
        SearchText = 0,
        MeetingTypes = 1,
        DateRange = 2,
    }
}
