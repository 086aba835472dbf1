using System;

namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The comparison operator of a date or value comparison; Not negates it.
    /// </summary>
    [Flags]
    public enum ComparisonOperatorFlag : long
    {
        EqualTo = 0x1,
        LessThan = 0x2,
        GreaterThan = 0x4,
        Empty = 0x8,
        NotNull = 0x10,
        Within = 0x20,
        Not = 0x40,
        Before = LessThan,
        After = GreaterThan,
        LessThanOrEqualTo = 0x3,
        GreaterThanOrEqualTo = 0x5,
        NotEqualTo = 0x41,
        Greater = GreaterThan,
        More = GreaterThan,
        AtLeastPeriod = 0x80,
        AtMostPeriod = 0x100,
        LessThanPeriod = 0x200,
        GreaterThanPeriod = 0x400,
    }
}
