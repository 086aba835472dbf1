using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.StorageImpl.DDS;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// The caches shared by all sessions on one data source (PMFactory keeps one per data source).
    /// </summary>
    internal class PlatterManagementDataCache : IPlatterManagementDataCache
    {
        public AccessCache AccessCache { get; } = new AccessCache();

        public MountCache MountCache { get; } = new MountCache();

        public S3ConfigCache S3ConfigCache { get; } = new CoreS3ConfigCache();

        public DDSServerManager.DDSServerMap DDSServerMap { get; } = new DDSServerManager.DDSServerMap();
    }
}
