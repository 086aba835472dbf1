using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.ObjectStorage.Data;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using System;

namespace Meldanix.PlatterManagement.Core.Services
{
    /// <summary>
    /// Decides whether an open multipart upload in object storage can be treated as abandoned.
    /// </summary>
    internal class MultipartUploadOrphanChecker : IMultipartUploadOrphanChecker
    {
        private IObjectStorageDataAccess _s3DataAccess;
        private IReplicationDataAccess _replicationDataAccess;
        public MultipartUploadOrphanChecker(IPMSessionContext context)
        {
            _s3DataAccess = context.Factory.GetObjectStorageDataAccess();
            _replicationDataAccess = context.Factory.GetCloudReplicationDataAccess();
        }

        public MultipartUploadStatus GetMultipartUploadStatus(MultipartUploadData mpuData)
        {
            // This method is a fairly quick method to determine if a multi-part upload in-progress is truly complete.
            // The current replication cloud service (as of this commit) leaves the multi-upload open on the s3 store, but without the cloud replication job record we can't
            // compute the s3Key, which has all of the necessary information.  So instead we need to know if the file related to the mpu is actively in the uploading state,
            // or if the file no longer exists in the file store (deleted or replication job deleted).
            long dgNum = 0, volumeNum = 0;

            // first, see if the key is in the right form for us to make any inferences.
            if (S3Key.ExtractDGAndVolumeNum(mpuData.Key, out dgNum, out volumeNum))
            {
                // The order of the checks matters: a missing file object means nothing will finish
                // the upload, and an active upload job means it is still wanted, both before
                // falling back to age.
                string relativeFilePath = S3Key.MakeRelativePathFromKey(mpuData.Key);

                // no file object, most likely replication failed and file marked deleted
                if (_s3DataAccess.GetFileObject(dgNum, volumeNum, relativeFilePath) is null) { return MultipartUploadStatus.Complete; }

                // look for a replication job in the file step.  We can trust this because we know the expire date between the mpu and
                // the replication job were created in tandem, so dates magically align. It is a little risky, not as risky as taking what the docs say
                // that date is ~7 days in the past, but there's always the off chance a new multi-part upload begins on a out of progress file with a very
                // recent created date (an admin changed content of that file recently for instance)
                if (_replicationDataAccess.GetJobByFileAndActionType(dgNum, volumeNum, relativeFilePath, CloudFileActionType.UploadFile) is object) { return MultipartUploadStatus.InProgress; }

                // lastly, likely scenario the mpu is created on the cloud file still in the uploading state, but also could be abandoned by another pm instance, give 24 hours for
                // mpu to finish.  128GB volume * 200 concurrent volume uploads/replications. But since I had to pull a number out of thin air
                // and we regularly abort this stuff, it doesn't really have to be super scientific.  Replications within a day are a topic for support after all
                if ((mpuData.Initiated.ToUniversalTime().AddDays(1) > DateTime.UtcNow)) { return MultipartUploadStatus.InProgress; }

                // the key was structured right, so we can say with confidence no replication job and replication is old enough for that
                // kind of delay, so mpu is likely left overs from a direct user upload, or a replication didn't clean it up properly otherwise
                return MultipartUploadStatus.Complete;
            }

            // If the key isn't in the right form, we can't keep it.  It wasn't us, go find the user
            return MultipartUploadStatus.Unknown;
        }
    }
}
