/*
 * Groups the shared caches as read-only properties: the access, mount and S3 configuration caches,
 * plus the DDS server map.
 */
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.StorageImpl.DDS;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;

namespace Meldanix.PlatterManagement.Core
{
    internal interface IPlatterManagementDataCache
    {
        AccessCache AccessCache { get; }
        MountCache MountCache { get;  }
        S3ConfigCache S3ConfigCache { get; }
        DDSServerManager.DDSServerMap DDSServerMap { get; }
    }
}
