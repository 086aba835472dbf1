/*
 * History flags; only None, with value 0, is named here.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum HistoryFlag {
        None = 0,
    }
}
