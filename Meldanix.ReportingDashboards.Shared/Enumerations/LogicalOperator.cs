/*
 * Comparison operators. StartsWith aliases BeginsWith (14), and LogicalEqual and Equals alias
 * Equal (7), so ToString may give either name.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum LogicalOperator {
        GreaterThan = 0,
        GreaterThanEquals = 1,
        LessThan = 2,
        LessThanEquals = 3,
        NotEqualTo = 4,
        IsNull = 5,
        IsNotNull = 6,
        Equal = 7,
        GreaterThanOrEqual = 8,
        LessThanOrEqual = 9,
        NotEqual = 10,
        In = 11,
        NotIn = 12,
        Contains = 13,
        BeginsWith = 14,
        EndsWith = 15,
        /// <summary>Another name of BeginsWith ("abc%").</summary>
        StartsWith = BeginsWith,
        /// <summary>Another name of Equal.</summary>
        LogicalEqual = Equal,
        /// <summary>Another name of Equal.</summary>
        Equals = Equal,
        /// <summary>
        /// GreaterThan, not None, is 0, so a default-initialized operator means GreaterThan.
        /// </summary>
        None = 16,
    }
}
