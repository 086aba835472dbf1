using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.ObjectStorage.Data;

namespace Meldanix.PlatterManagement.Core.Services
{
    /// <summary>
    /// Decides whether a multipart upload still belongs to active work or has been left orphaned
    /// and can be treated that way.
    /// </summary>
    internal interface IMultipartUploadOrphanChecker
    {
        /// <summary>
        /// Checks the status of a multipart upload to verify if the MPU is orphaned or not.
        /// </summary>
        MultipartUploadStatus GetMultipartUploadStatus(MultipartUploadData mpuData);
    }
}
