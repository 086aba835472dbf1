/*
 * Two operators, And (0) and Or (1); AND is another name for And.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum BinaryOperator {
        And = 0,
        Or = 1,
        AND = And,
    }
}
