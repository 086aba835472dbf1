using Meldanix.Types;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.DataAccess;

namespace Meldanix.PlatterManagement.Services
{
    /// <summary>
    /// Lists disk groups, either all of them or only those that are not cloud-bucket (S3) groups.
    /// </summary>
    public interface IPlatterManagementService
    {
        void GetDiskGroups(out ElementList diskGroups);

        /// <summary>
        /// Gets all normal FileServer disk groups, not FileStore/S3.
        /// </summary>
        void GetNonS3DiskGroups(out ElementList diskGroups);
    }
}
