/*
 * Serves object-storage administration requests. It reads buckets, providers and disk groups
 * through data-access objects from the session context's factory, asks a bucket's object store for
 * its multipart uploads and parts, and passes analysis-job requests to the S3 analysis data
 * access. Methods that talk to the store first look up the bucket, check it through Guard, resolve
 * its provider, open a store for that provider and dispose the store when done. Results go back as
 * Element or ElementList values taken from each model object's BackingElement. Store failures,
 * whether thrown or reported through an unsuccessful result, are rethrown as
 * PlatterManagementException naming the key, upload ID or bucket. The two upload-listing methods
 * return at most 1000 entries and set an out flag when more matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Localization;
using Meldanix.ObjectStorage;
using Meldanix.ObjectStorage.Data;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Services;
using Meldanix.Types;
using Meldanix.Public;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.PlatterManagement.Core.Services
{
    /// <summary>
    /// Implements IS3Service over a session context. The context is its only state, so each call
    /// gets fresh data-access objects from the context's factory.
    /// </summary>
    class S3Service : IS3Service
    {
        /// <summary>
        /// Source of the factory, the logger and the data-source time. It is set once, by the
        /// constructor.
        /// </summary>
        private IPMSessionContext _context;

        internal S3Service(IPMSessionContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Aborts a multipart upload only when the orphan checker reports it as Orphaned. An upload
        /// that cannot be found returns quietly, and one that is not orphaned throws.
        /// </summary>
        public void AbortOrphanedMultipartUpload(long bucketNum, string key, string uploadID)
        {
            Guard.StringIsNotNullOrEmpty(key, "Key");
            Guard.StringIsNotNullOrEmpty(uploadID, "UploadID");
            IObjectStorageDataAccess objectStorageDao = _context.Factory.GetObjectStorageDataAccess();
            // The bucket is checked before its ProviderNum is read, so the provider lookup and
            // store opening need a found bucket.
            S3Bucket s3Bucket = objectStorageDao.GetBucket(bucketNum);
            Guard.VerifyArgumentNotNull(s3Bucket, "Bucket");
            S3Provider s3Provider = objectStorageDao.GetProvider(s3Bucket.ProviderNum);

            // The using block disposes the store even when one of the exceptions below leaves the
            // method.
            using (var store = _context.Factory.S3Storage.GetObjectStore(_context, s3Provider))
            {
                IOStoreMultipartUploader uploader = store.GetBucket(s3Bucket.Name).GetMultipartUploader();

                // Every path through the try either returns, throws or assigns this, so the
                // IsSuccess check after the try never reads it unassigned.
                ObjectStoreResult result = null;
                try
                {
                    // Routes messages from the object-store layer into the session logger.
                    IOStoreLogger logger = new LoggingAdapter(_context.Logger);
                    ObjectStoreResult<MultipartUploadData> multipartUploadFindResult = uploader.FindMultipartUploadForKey(key, logger);
                    if (multipartUploadFindResult.IsSuccess)
                    {
                        // A successful lookup with no result, or only another key's upload under this key as
                        // prefix, means no upload exists for the key.
                        // That case is logged and returns normally, without an error.
                        if (multipartUploadFindResult.Result == null || multipartUploadFindResult.Result.Key != key)
                        {
                            _context.Logger.LogMessage($"Could not find multipart upload {key} ({uploadID})");
                            return;
                        }

                        // Whether an upload counts as orphaned is decided by the checker from the
                        // found upload's data, not here.
                        IMultipartUploadOrphanChecker orphanChecker = _context.Factory.GetMultipartUploadOrphanChecker();
                        if (MultipartUploadStatus.Orphaned != orphanChecker.GetMultipartUploadStatus(multipartUploadFindResult.Result))
                        {
                            _context.Logger.LogMessage($"Cannot abort unorphaned multipart upload {key} ({uploadID})");
                            // This throw is inside the try, so the catch below logs it and
                            // rethrows it with the "Failed to abort" prefix and this text as the
                            // message tail.
                            throw new PlatterManagementException("The specified multipart upload could not be aborted because it was not orphaned");
                        }

                        result = uploader.AbortMultipartUpload(key, uploadID, logger);
                    }
                    else
                    {
                        // A failed lookup becomes the result, so the check after the try reports
                        // the lookup's ErrorStr.
                        result = multipartUploadFindResult;
                    }
                }
                catch(Exception e)
                {
                    _context.Logger.LogError(e);
                    throw new PlatterManagementException($"Failed to abort multipart upload {key} ({uploadID}): {e.Message}");
                }
                
                // Turns an unsuccessful lookup or abort into an exception carrying the store's
                // error text.
                if (!result.IsSuccess)
                {
                    throw new PlatterManagementException($"Failed to abort multipart upload {key} ({uploadID}): {result.ErrorStr}");
                }
            }
        }

        /// <summary>
        /// Returns the bucket with its provider's name and with object counts and sizes added up
        /// from its disk groups, plus one element per disk group.
        /// </summary>
        public void GetBucketDetails(long bucketNum, out Element bucketDetails, out ElementList diskGroups)
        {
            IObjectStorageDataAccess objectStorageDao = _context.Factory.GetObjectStorageDataAccess();
            S3Bucket s3Bucket = objectStorageDao.GetBucket(bucketNum);
            Guard.VerifyArgumentNotNull(s3Bucket, "Bucket");
            S3Provider s3Provider = objectStorageDao.GetProvider(s3Bucket.ProviderNum);
            S3BucketModel bucketModel = new S3BucketModel
            {
                BucketNum = s3Bucket.Num,
                Name = s3Bucket.Name,
                ProviderName = s3Provider.Name
            };

            // The element is handed out before the loop below adds the disk-group totals through
            // the same model object.
            bucketDetails = bucketModel.BackingElement;

            diskGroups = new ElementList();

            IEnumerable<S3DiskGroupModel> databaseDiskGroups = objectStorageDao.GetS3DiskGroupsForBucketWithStats(s3Bucket.Num);
            // Each disk group's stats are added onto the bucket model: two disk groups holding 10
            // and 5 objects raise Objects by 15.
            foreach (S3DiskGroupModel dg in databaseDiskGroups)
            {
                bucketModel.Objects += dg.Objects;
                bucketModel.TotalSize += dg.TotalSize;
                diskGroups.Add(dg.BackingElement);
            }
        }

        /// <summary>
        /// Lists a bucket's multipart uploads started within a whole-day range, each with its
        /// orphan status, capped at 1000.
        /// </summary>
        public void GetBucketMultipartUploads(long bucketNum, DateTime initiatedRangeStart, DateTime initiatedRangeEnd, out ElementList multipartUploads, out bool entryLimitReached)
        {
            // Truncating the start to midnight and moving the end to the next midnight covers
            // whole days. A start of day 3 at 14:00 and an end of day 5 at 09:00 become day 3
            // 00:00 to day 6 00:00, which the filter below tests with >= and <.
            initiatedRangeStart = initiatedRangeStart.Date;
            //Move to the next day if date check is not max
            if (initiatedRangeEnd < DateTime.MaxValue.AddDays(-1))  //Guard against rollover
            {
                // Adding a day to a value within a day of DateTime.MaxValue would throw
                // ArgumentOutOfRangeException, so such ends are left as they are. This includes
                // DateTime.MaxValue itself, used as an open end.
                initiatedRangeEnd = initiatedRangeEnd.AddDays(1).Date;
            }

            IObjectStorageDataAccess objectStorageDao = _context.Factory.GetObjectStorageDataAccess();
            S3Bucket s3Bucket = objectStorageDao.GetBucket(bucketNum);
            Guard.VerifyArgumentNotNull(s3Bucket, "Bucket");
            S3Provider s3Provider = objectStorageDao.GetProvider(s3Bucket.ProviderNum);
            _context.Factory.GetCloudReplicationDataAccess();
            using (var store = _context.Factory.S3Storage.GetObjectStore(_context, s3Provider))
            {
                IOStoreMultipartUploader uploader = store.GetBucket(s3Bucket.Name).GetMultipartUploader();

                ObjectStoreResult<List<MultipartUploadData>> result = null;
                try
                {
                    IOStoreLogger logger = new LoggingAdapter(_context.Logger);
                    // Fetches every upload in the bucket. The date filter is applied in memory
                    // afterwards.
                    result = uploader.ListAllMultipartUploads(logger);
                }
                catch (Exception e)
                {
                    _context.Logger.LogError(e);
                    throw new PlatterManagementException($"Failed to retrieve multipart upload information for bucket {s3Bucket.Name}: {e.Message}");
                }

                if (!result.IsSuccess)
                {
                    throw new PlatterManagementException($"Failed to retrieve multipart upload information for bucket {s3Bucket.Name}: {result.ErrorStr}");
                }

                IMultipartUploadOrphanChecker orphanChecker = _context.Factory.GetMultipartUploadOrphanChecker();
               
                // The query is lazy: filtering, model building and the orphan checks run only when
                // it is enumerated below.
                IEnumerable<Element> result2 =  result.Result
                    .Where(mpu => mpu.Initiated >= initiatedRangeStart && mpu.Initiated < initiatedRangeEnd)
                    .Select(mpu => new S3MultipartUploadModel()
                    {
                        Key = mpu.Key,
                        UploadID = mpu.UploadId,
                        Owner = mpu.Owner,
                        Initiator = mpu.Initiator,
                        Initiated = mpu.Initiated,
                        Status = orphanChecker.GetMultipartUploadStatus(mpu),
                    }.BackingElement);

                // More than 1000 matches sets the flag, and only the first 1000 elements are
                // returned. Count() and Take() each enumerate the query, so the checker runs on
                // each pass.
                entryLimitReached = result2.Count() > 1000;
                multipartUploads = new ElementList();
                multipartUploads.AddRange(result2.Take(1000));
            }
        }

        /// <summary>
        /// Lists a provider's buckets with number and name only. Provider name and stats are not
        /// filled in.
        /// </summary>
        public void GetBucketsByProvider(long providerNum, out ElementList buckets)
        {
            IEnumerable<S3Bucket> s3Buckets = _context.Factory.GetObjectStorageDataAccess().GetBucketsForProvider(providerNum);
            buckets = new ElementList();
            foreach (S3Bucket s3Bucket in s3Buckets)
            {
                buckets.Add(new S3BucketModel{
                    BucketNum = s3Bucket.Num,
                    Name = s3Bucket.Name
                }.BackingElement);
            }
        }

        /// <summary>
        /// Lists queued PutFile jobs, optionally limited to one disk group and to a whole-day
        /// queued-time range, and returns at most 1000.
        /// </summary>
        public void GetPendingUploads(long diskGroupNum, DateTime timeQueuedRangeStart, DateTime timeQueuedRangeEnd, out ElementList pendingUploads, out bool entryLimitReached)
        {
            // The start and end are brought to whole days the same way as in
            // GetBucketMultipartUploads, with the same guard for ends near DateTime.MaxValue.
            timeQueuedRangeStart = timeQueuedRangeStart.Date;
            //Move to the next day if date check is not max
            if(timeQueuedRangeEnd < DateTime.MaxValue.AddDays(-1))  //Guard against rollover
            {
                timeQueuedRangeEnd = timeQueuedRangeEnd.AddDays(1).Date;
            }

            // A disk group number of 0 means every disk group.
            bool diskGroupFilter = diskGroupNum != 0;
            // The time filter is off only when the truncated start equals BelviZaEmptyTime.Value
            // and the end is DateTime.MaxValue. A MaxValue end skips the adjustment above, so it
            // still compares equal here.
            bool timeFilter = timeQueuedRangeStart != BelviZaEmptyTime.Value ||
                              timeQueuedRangeEnd != DateTime.MaxValue;

            IReplicationDataAccess dao = _context.Factory.GetCloudReplicationDataAccess();
            IEnumerable<System.Tuple<CloudFileActionQueue, string>> jobs = null;

            // Each of the four filter combinations calls its own data-access query.
            if(diskGroupFilter)
            {
                if(timeFilter)
                {
                    jobs = dao.GetJobsByTypeDiskGroupAndTimeQueued(CloudFileActionType.PutFile, diskGroupNum, timeQueuedRangeStart, timeQueuedRangeEnd);
                }
                else
                {
                    jobs = dao.GetJobsByTypeAndDiskGroup(CloudFileActionType.PutFile, diskGroupNum);
                }
            }
            else
            {
                if(timeFilter)
                {
                    jobs = dao.GetJobsByTypeAndTimeQueued(CloudFileActionType.PutFile, timeQueuedRangeStart, timeQueuedRangeEnd);
                }
                else
                {
                    jobs = dao.GetJobsByType(CloudFileActionType.PutFile);
                }
            }
            
            pendingUploads = new ElementList();
            var count = 0;
            entryLimitReached = false;
            // Item2 of each tuple holds the disk group name shown with the job.
            foreach(System.Tuple<CloudFileActionQueue, string> job in jobs)
            {
                // The check runs before each add. The flag is therefore set only when a 1001st job
                // exists, and exactly 1000 jobs leave it false.
                if(count >= 1000)
                {
                    entryLimitReached = true;
                    break;
                }
                pendingUploads.Add(new S3PendingUploadModel()
                {
                    DiskGroupName = job.Item2,
                    DiskGroupNum = job.Item1.DiskGroupNum,
                    FilePath = job.Item1.FilePath,
                    TimeQueued = job.Item1.TimeQueued,
                    LastFailedAttempt = job.Item1.LastFailedAttempt
                }.BackingElement);
                count++;
            }
        }

        /// <summary>
        /// Lists every provider with its number, name and address URL.
        /// </summary>
        public void GetProviders(out ElementList providers)
        {
            IEnumerable<S3Provider> s3Providers = _context.Factory.GetObjectStorageDataAccess().GetProviders();
            providers = new ElementList();
            foreach (S3Provider provider in s3Providers)
            {
                providers.Add(new S3ProviderModel()
                {
                    ProviderNum = provider.Num,
                    ProviderName = provider.Name,
                    URL = provider.AddressUrl
                }.BackingElement);
            }
        }
        
        /// <summary>
        /// Lists the parts of one multipart upload in ascending part number.
        /// </summary>
        public void GetUploadParts(long bucketNum, string key, string uploadID, out ElementList uploadParts)
        {
            Guard.StringIsNotNullOrEmpty(uploadID, "Key");
            Guard.StringIsNotNullOrEmpty(uploadID, "UploadID");
            IObjectStorageDataAccess objectStorageDao = _context.Factory.GetObjectStorageDataAccess();
            S3Bucket s3Bucket = objectStorageDao.GetBucket(bucketNum);
            Guard.VerifyArgumentNotNull(s3Bucket, "Bucket");
            S3Provider s3Provider = objectStorageDao.GetProvider(s3Bucket.ProviderNum);

            // This store is disposed in the finally block below, which gives the same effect as
            // the using blocks in the other store methods.
            var store = _context.Factory.S3Storage.GetObjectStore(_context, s3Provider);
            try
            {
                IOStoreMultipartUploader uploader = store.GetBucket(s3Bucket.Name).GetMultipartUploader();

                ObjectStoreResult<List<UploadedPartData>> result = null;
                try
                {
                    IOStoreLogger logger = new LoggingAdapter(_context.Logger);
                    result = uploader.ListAllParts(key, uploadID, logger);
                }
                catch (Exception e)
                {
                    _context.Logger.LogError(e);
                    throw new PlatterManagementException($"Failed to retrieve part information for multipart upload {key} ({uploadID}): {e.Message}");
                }

                // An unsuccessful listing is rethrown with the store's error text, as with the
                // other store calls.
                if (!result.IsSuccess)
                {
                    throw new PlatterManagementException($"Failed to retrieve part information for multipart upload {key} ({uploadID}): {result.ErrorStr}");
                }

                List<UploadedPartData> uploadedPartData = result.Result;

                uploadParts = new ElementList();
                // Parts are sorted by PartNumber. Trim('"') removes quote characters at both ends
                // of each ETag, so "abc" in quotes becomes abc, and an unquoted ETag passes
                // through unchanged.
                uploadParts.AddRange(
                    uploadedPartData
                        .OrderBy(part => part.PartNumber)
                        .Select(part => new S3UploadPartModel()
                        {
                            PartNum = part.PartNumber,
                            ETag = part.ETag.Trim('"'),
                            LastModified = part.LastModified,
                            Size = part.Size,
                        }.BackingElement)
                );
            }
            finally
            {
                if(store != null)
                {
                    store.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Returns the name and number of each disk group for which IsS3() holds.
        /// </summary>
        public void GetS3DiskGroups(out ElementList diskGroups)
        {
            var databaseDiskGroups = _context.Factory.GetDiskgroupDataAccess().GetDiskgroups();
            diskGroups = new ElementList();
            diskGroups.AddRange(
                databaseDiskGroups.Where(dg => dg.IsS3())
                                  .Select(dg => new DiskGroupModel
                                                {
                                                   DiskGroupName = dg.Name,
                                                   DiskGroupNumber = dg.ID
                                                }.BackingElement)
            );
        }
        
        /// <summary>
        /// Uses the same IsS3() selection and adds each disk group's oldest and newest stored-file
        /// dates. That is one analysis query per disk group, and either date may be null.
        /// </summary>
        public void GetS3DiskGroupsForAnalysis(out ElementList diskGroups)
        {
            diskGroups = new ElementList();
            var databaseDiskGroups = _context.Factory.GetDiskgroupDataAccess().GetDiskgroups();
            IS3AnalysisDataAccess s3AnalysisDao = _context.Factory.GetS3AnalysisDataAccess();
            foreach(Diskgroup dg in databaseDiskGroups.Where(dg => dg.IsS3()))
            {
                (DateTime? oldestFile, DateTime? newestFile) = s3AnalysisDao.GetMinAndMaxDateStoredByDiskGroup(dg.ID);
                diskGroups.Add(new S3DiskGroupModel
                {
                    DiskGroupName = dg.Name,
                    DiskGroupNumber = dg.ID,
                    NewestFile = newestFile,
                    OldestFile = oldestFile
                }.BackingElement);
            }
        }
        
        /// <summary>
        /// Queues a Pending analysis job, first replacing empty dates. A start at or before
        /// BelviZaEmptyTime.Value moves to one day after it, and an end at or before it becomes the
        /// context's data-source time.
        /// </summary>
        public void QueueS3AnalysisJob(long diskgroupnum, DateTime startDate, DateTime endDate, S3AnalysisType analysisType)
        {
            startDate = (startDate <= BelviZaEmptyTime.Value) ? BelviZaEmptyTime.Value.AddDays(1) : startDate;
            endDate = (endDate <= BelviZaEmptyTime.Value) ? _context.GetDataSourceTime() : endDate;
            S3AnalysisJob job = new S3AnalysisJob
            {
                DiskGroupNum = diskgroupnum,
                StartCriteria = startDate,
                EndCriteria = endDate,
                AnalysisType = analysisType,
                ProcessingStatus = S3AnalysisJobProcessingStatus.Pending
            };
            IS3AnalysisDataAccess s3AnalysisDao = _context.Factory.GetS3AnalysisDataAccess();
            s3AnalysisDao.QueueS3AnalysisJob(job);
        }

        /// <summary>
        /// The data access returns the filtered entries together with the real count of matches,
        /// which may differ from the number of entries returned.
        /// </summary>
        public void GetHistoryEntries(S3AnalysisHistoryFilterModel parameters, out ElementList historyEntries, out long historyEntriesRealCount)
        {
            (historyEntries, historyEntriesRealCount) = _context.Factory.GetS3AnalysisDataAccess().GetHistoryEntriesMatchingFilter(parameters);
        }

        /// <summary>
        /// Active jobs come back from the data access, filtered by disk group, status and date,
        /// together with their real count.
        /// </summary>
        public void GetActiveAnalysisJobs(long diskGroupNum, S3AnalysisJobProcessingStatus status, DateTime dateAnalyzed, out ElementList result, out long realCount)
        {
            (result, realCount) = _context.Factory.GetS3AnalysisDataAccess().GetAllActiveJobs(diskGroupNum, status, dateAnalyzed);
        }
        
        /// <summary>
        /// Builds the state of a job from the active job table or, failing that, from its history
        /// entry. A job number found in neither throws ArgumentException.
        /// </summary>
        public void GetAnalysisJobProcessingState(long jobNum, out Element jobState)
        {
            IS3AnalysisDataAccess s3AnalysisDao = _context.Factory.GetS3AnalysisDataAccess();
            S3AnalysisJob s3AnalysisJob = s3AnalysisDao.GetS3AnalysisJobByJobNum(jobNum);
            if(s3AnalysisJob != null)
            {
                List<S3AnalysisChunkStatus> chunkStatuses = s3AnalysisDao.GetChunksStatusesForJob(jobNum);
                // Progress comes from the job's chunk statuses: 4 chunks with 3 of them Completed
                // give TotalChunks 4 and CompletedChunks 3.
                jobState = new S3AnalysisJobProcessingStateModel()
                {
                    JobNumber = s3AnalysisJob.JobNum,
                    Status = s3AnalysisJob.ProcessingStatus,
                    JobStarted = s3AnalysisJob.JobStarted,
                    LastActivity = s3AnalysisJob.LastActivity,
                    LastError = s3AnalysisJob.LastError,
                    TotalChunks = chunkStatuses.Count(),
                    CompletedChunks = chunkStatuses.Where(x => x == S3AnalysisChunkStatus.Completed).Count()
                }.BackingElement;
            }
            else
            {
                // A job with no active row is looked up in history, where finished jobs are
                // recorded.
                S3AnalysisJobHistory s3AnalysisJobHistory = s3AnalysisDao.GetHistoryEntryForJobNum(jobNum);
                if(s3AnalysisJobHistory != null)
                {
                    // History entries are reported as Complete, with JobEnded as LastActivity.
                    // Chunk counts and LastError are not set.
                    jobState = new S3AnalysisJobProcessingStateModel()
                    {
                        JobNumber = s3AnalysisJobHistory.JobNum,
                        Status = S3AnalysisJobProcessingStatus.Complete,
                        JobStarted = s3AnalysisJobHistory.JobStarted,
                        LastActivity = s3AnalysisJobHistory.JobEnded
                    }.BackingElement;
                }
                else
                {
                    throw new ArgumentException(Strings.GetString("STR_S3DGANALYSIS_JOBNOTEXIST", jobNum));
                }
            }
        }

        /// <summary>
        /// Bad files of the given error type within the date range are returned by the data access,
        /// along with their real count.
        /// </summary>
        public void GetFilesToRepair(long diskGroupNum, S3BadFileType errorType, DateTime fromDate, DateTime toDate, out ElementList results, out long realCount)
        {
            (results, realCount) = _context.Factory.GetS3AnalysisDataAccess().GetFilesToRepair(diskGroupNum, errorType, fromDate, toDate);
        }

        /// <summary>
        /// The data access receives a callback that turns a repairing user's number into a display
        /// name. A user with no info gives null instead of throwing.
        /// </summary>
        public void GetFilesRepaired(long diskGroupNum, S3BadFileType errorType, DateTime fromDate, DateTime toDate, out ElementList results, out long realCount)
        {
            IUserInfoProvider userInfoProvider = _context.Factory.GetUserInfoProvider();
            (results, realCount) = _context.Factory.GetS3AnalysisDataAccess().GetFilesRepaired(diskGroupNum, errorType, fromDate, toDate, userNum => userInfoProvider.GetUserInfoByUserNum(userNum)?.DisplayName);
        }

        /// <summary>
        /// Wraps each itemnum linked to the file in its own model element.
        /// </summary>
        public void GetItemnumsForFile(long fileNum, out ElementList itemnums)
        {
            List<long> itemnumNumbers = _context.Factory.GetS3AnalysisDataAccess().GetItemnumsForFile(fileNum);
            itemnums = new ElementList();
            itemnums.AddRange(
                itemnumNumbers
                    .Select(x => new ItemnumModel { ItemNum = x }.BackingElement)
            );
        }
        
        /// <summary>
        /// The data access decides whether the jobs were cancelled, and its answer is returned
        /// unchanged.
        /// </summary>
        public void CancelS3AnalysisJobs(IEnumerable<long> jobNums, out bool cancelled)
        {
            IS3AnalysisDataAccess s3AnalysisDao = _context.Factory.GetS3AnalysisDataAccess();
            cancelled = s3AnalysisDao.CancelJobs(jobNums);
        }

        /// <summary>
        /// Requeuing is done entirely by the data access.
        /// </summary>
        public void RequeueS3AnalysisJobs(IEnumerable<long> jobNums)
        {
            IS3AnalysisDataAccess s3AnalysisDao = _context.Factory.GetS3AnalysisDataAccess();
            s3AnalysisDao.RequeueJobs(jobNums);
        }

        /// <summary>
        /// Marks the file repaired, then writes one transaction-log entry per itemnum linked to it.
        /// A file with no itemnums is marked but produces no log entries.
        /// </summary>
        public void MarkBadS3FileRepaired(long fileNum, long userNum)
        {
            IS3AnalysisDataAccess s3AnalysisDao = _context.Factory.GetS3AnalysisDataAccess();
            s3AnalysisDao.MarkBadS3FileRepaired(fileNum, userNum);
            // The itemnums are read after marking, so the log entries reflect the links at that
            // point.
            var itemnums = s3AnalysisDao.GetItemnumsForFile(fileNum);
            ITransactionLogLogger txnLogLogger = _context.Factory.GetTransactionLogLogger();
            foreach(long itemnum in itemnums)
            {
                txnLogLogger.LogS3FileRepaired(itemnum, fileNum, userNum);
            }
        }
    }
}
