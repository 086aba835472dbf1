/*
 * Defines bit flags for a column row, with one group for comparison operators and one for how
 * conditions join. A single long value can hold a choice from each group.
 */
namespace Meldanix.ReportingDashboards.Enumerations
{
    using System;

    /// <summary>
    /// Flags used for rptdataproviderxcol table.
    /// </summary>
    [Flags]
    public enum DataProviderxColFlags
    {
        /// <summary>
        /// 7999 is 8191 (bits 0 to 12) minus 64 and 128, so it covers every LogicOperator bit and
        /// neither BinaryOperator bit.
        /// </summary>
        ResetLogicOperator = 7999,
        LogicOperator_EqualTo = 1,
        LogicOperator_NotEqualTo = 1 << 1,
        LogicOperator_LessThan = 1 << 2,
        LogicOperator_LessThanOrEqualTo = 1 << 3,
        LogicOperator_GreaterThan = 1 << 4,
        LogicOperator_GreaterThanOrEqualTo = 1 << 5,

        LogicOperator_In = 1 << 8,
        LogicOperator_NotIn = 1 << 9,
        LogicOperator_Contains = 1 << 10,
        LogicOperator_BeginsWith = 1 << 11,
        LogicOperator_EndsWith = 1 << 12,

        /// <summary>
        /// This value equals 192, the two BinaryOperator bits below.
        /// </summary>
        ResetBinaryOperator = (1 << 6) | (1 << 7),
        BinaryOperator_And = 1 << 6,
        BinaryOperator_Or = 1 << 7
    }
}
