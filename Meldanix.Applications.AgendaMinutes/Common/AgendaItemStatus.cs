/*
 * Agenda item status with a single value, ReadOnly, stored as 0.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AgendaItemStatus {
        ReadOnly = 0,
    }
}
