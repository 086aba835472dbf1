using System;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Options that allow certain full text search capabilites to be turned off.
    /// </summary>
    [Flags]
    public enum DisableFullTextSearchOptions : int
    {
        /// <summary>
        /// The no.
        /// </summary>
        No = 0,
        /// <summary>
        /// The yes.
        /// </summary>
        Yes = 0x1    // 1
    }
}
