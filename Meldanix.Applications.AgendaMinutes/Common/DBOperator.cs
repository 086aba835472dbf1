/*
 * Comparison operators for query conditions, numbered 0 to 3 in this order.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DBOperator {
        Equal = 0,
        GreaterThan = 1,
        NotEqual = 2,
        GreaterThanOrEqual = 3,
    }
}
