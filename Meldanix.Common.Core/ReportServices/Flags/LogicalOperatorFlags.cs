using System;

namespace Meldanix.Common.Core.ReportServices.Flags {
    /// <summary>The logical operators a report input offers to the user.</summary>
    [Flags]
    public enum LogicalOperatorFlags {
        None = 0,
        ComparisonOnly = 0x1,
        ComparisonOperators = 0x2,
        Contains = 0x4,
        StartsWith = 0x8,
        EndsWith = 0x10,
        All = ComparisonOnly | ComparisonOperators | Contains | StartsWith | EndsWith,
    }
}
