using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Serves disk group settings through the access provider's per-group access object; any
    /// caching or refresh happens there.
    /// </summary>
    internal class DiskGroupConfigCache : IDiskGroupConfigCache
    {
        private IPMSessionContext _context;

        internal DiskGroupConfigCache( IPMSessionContext context )
        {
            _context = context;
        }

        /// <summary>
        /// Return a Diskgroup from cache, possibly returns an updated version if one is available
        /// </summary>
        public Diskgroup GetDiskGroup( long diskGroupNum )
        {
            // Every call goes through the provider, so a changed disk group may be returned if the
            // provider has picked up a newer copy.
            return _context.Factory.GetAccessProvider().GetDiskGroupAccess( diskGroupNum ).DiskGroup;
        }
    }
}
