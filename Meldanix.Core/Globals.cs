using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// This class defines global variables/constants/etc. and is shared by .Net C# and VC++
    /// Objects in Core Dir
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// This method is used to get the current cache instance for the data source
        /// given its name.
        /// </summary>
        /// <param name="dataSourceName"> the name of the data source </param>
        /// <returns> the cache instance for the data source </returns>
        public static ServerCache GetCache(string dataSourceName)
        {
            // Forwards to DataSource.GetCache so callers here need no direct reference to
            // DataSource.
            return DataSource.GetCache(dataSourceName);
        }
    }
}
