/*
 * Joins between query conditions; None, valued 2, joins nothing.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DBConnector {
        And = 0,
        Or = 1,
        None = 2,
    }
}
