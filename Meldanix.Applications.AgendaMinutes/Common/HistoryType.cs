/*
 * Declares no named values, so any value is a cast integer, defaulting to 0.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum HistoryType {
    }
}
