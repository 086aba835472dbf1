/*
 * How public access meeting results are arranged: tabbed or upcoming separately.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum PublicAccessMeetingResultType {
        Tabbed = 0,
        UpcomingSeperate = 1,
    }
}
