/*
 * Reads S3 buckets and providers and manages FileObject records identified by disk group, logical
 * platter and file path. It also deletes the encryption key, upload-cache and bad-file entries
 * tied to a FileObject, and reports per-bucket disk group statistics.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IObjectStorageDataAccess
    {
        S3Bucket GetBucket(long s3bucketnum);
        S3Bucket GetBucketForPlatter(PhysicalPlatter platter);
        IEnumerable<S3Bucket> GetBucketsForProvider(long providerNum);
        S3Provider GetProvider(long s3providernum);
        IEnumerable<S3Provider> GetProviders();

        FileObject InsertFileObject(long diskgroupnum, long logicalplatternum, string filepath, long filesize, bool shouldSetDateStored);
        FileObject GetFileObject(long diskgroupnum, long logicalplatternum, string filepath);
        void DeleteFileObject(FileObject fileObject);

        bool DeleteEncryptionKey(FileObject fileObject);
        bool DeleteUploadCacheEntry(FileObject fileObject);
        bool DeleteBadFileEntry(FileObject fileObject);

        IEnumerable<S3DiskGroupModel> GetS3DiskGroupsForBucketWithStats(long bucketNum);
        /// <summary>
        /// Returns how many references a FileObject has, which a caller can check before
        /// DeleteFileObject.
        /// </summary>
        long FileObjectReferenceCount(FileObject fileObject);
        bool FileExistsInUploadCache(FileObject fileObject);
        /// <summary>
        /// Takes the raw identifying numbers and path plus a file size, rather than a FileObject.
        /// </summary>
        void FinalizeFileObject(long diskGroupNum, long logicalPlatterNum, string filePath, long fileSize);
    }
}
