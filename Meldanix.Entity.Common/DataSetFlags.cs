using System;

namespace Meldanix.Entity.Common
{
    /// <summary>
    /// The flags column of an entity data set, read as a whole.
    /// </summary>
    [Flags]
    public enum DataSetFlags : long
    {
        None = 0
    }
}
