using System;
using Meldanix.Types;

namespace Meldanix.Core.Statement
{
    /// <summary>
    /// Statement Type Flag values as they are in the statementtype Table
    /// </summary>
    [Flags]
    internal enum StatementTypeFlags : ulong
    {
        /// <summary>
        /// 128 is bit 7 and 2048 is bit 11. A cast from the stored column keeps any unnamed bits,
        /// so test with a mask.
        /// </summary>
        EnableDistribution = 128,
        SeparateJobsForPrintingAndArchiving = 2048
    }
}
