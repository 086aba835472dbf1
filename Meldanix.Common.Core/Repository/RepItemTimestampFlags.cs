using System;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// Why an item's timestamp is being written.
    /// </summary>
    [Flags]
    public enum RepItemTimestampFlags
    {
        None = 0,
        ModifyItem = 1,
        FromOBDoctor = 2,
    }
}
