/*
 * Roles a platter management server can combine as bit flags.
 */
using System;

namespace Meldanix.PlatterManagement
{
    [Flags]
    public enum PlatterManagementServerFlags
    {
        None = 0,
        Replicator = 1,
        Downloader = 2,
        CacheCleanup = 4
    }
}
