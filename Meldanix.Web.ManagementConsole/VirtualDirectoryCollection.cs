using System.Collections;
using System.DirectoryServices;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Represents a collection of virtual directories.
    /// Access this class through the VirtualDirectories property of the WebApplication class instance.
    /// e.g. ServerManager.Sites["", 0].Applications["", 0].VirtualDirectories
    /// </summary>
    public sealed class VirtualDirectoryCollection : CollectionBase<VirtualDirectory>
    {
        private string _siteName;
        private long _siteId;
        private string _appName;

        /// <summary>
        /// Site and application identity are kept here so that the directories in this collection
        /// belong to one application of one site.
        /// </summary>
        internal VirtualDirectoryCollection(
            ServerManager serverManager,
            string siteName,
            long siteId,
            string appName)
            : base(serverManager)
        {
            _appName = appName;
            _siteName = siteName;
            _siteId = siteId;
        }

        /// <summary>
        /// Add is internal, so only this library can fill the collection.
        /// </summary>
        internal override void Add(VirtualDirectory value)
        {
            base.Add(value);
        }
    }
}
