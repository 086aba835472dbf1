/*
 * An argument kind: InputParameter, FromControlID, Literal or NumericLiteral, numbered 0 to 3.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum MacroArgumentType {
        InputParameter = 0,
        FromControlID = 1,
        Literal = 2,
        NumericLiteral = 3,
    }
}
