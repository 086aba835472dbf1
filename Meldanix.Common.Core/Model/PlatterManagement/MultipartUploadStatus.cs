/*
 * Multipart upload states numbered 0 to 3, with Complete at 0.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum MultipartUploadStatus {
        Complete = 0,
        InProgress = 1,
        Unknown = 2,
        Orphaned = 3
    }
}
