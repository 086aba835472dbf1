using System;

namespace Meldanix.PlatterManagement
{
    [Flags]
    public enum LocalCloudCacheFlags
    {
        /// <summary>
        /// Flags placeholder
        /// </summary>
        None = 0
    }
}
