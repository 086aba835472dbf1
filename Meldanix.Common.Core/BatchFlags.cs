using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Single bits of a scan batch's batchflags column (value chosen here: the stored bit is not
    /// known).
    /// </summary>
    [Flags]
    public enum BatchFlags : long
    {
        None = 0,
        QARescanIncomplete = 1,
    }
}
