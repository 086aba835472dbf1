/*
 * Checks disk group migration requests and passes them on to data access objects and a job
 * producer, all taken from the session context's factory. Results come back as element lists or
 * out-parameter flags. A FIPS flag is read once in the constructor and feeds
 * IsValidDestinationDiskGroup, which both QueueMigrationJob and GetValidDestinationDiskGroups use,
 * so the groups offered as destinations and the groups accepted as destinations follow one rule.
 * The two listing methods cap their entry limit at 1000 and use entryLimitReached to report that
 * further rows existed. Most job and failed-file methods reject non-positive numbers with
 * ArgumentException before touching data access.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Data;
using Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Services;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.PlatterManagement.Core.Services
{
    internal class DGMigrationService : IDGMigrationService
    {
        private IPMSessionContext _context;
        /// <summary>
        /// Fixed at construction, so a change to the encryption suite in system properties is not
        /// seen by an instance that already exists.
        /// </summary>
        private bool _fipsEnabled;
        internal DGMigrationService(IPMSessionContext context)
        {
            _context = context;
            ISystemPropertiesPM systemProperties = _context.Factory.GetSystemProperties();
            // True only for the FipsApproved suite; under any other suite, encrypted groups of
            // every kind pass the destination check.
            _fipsEnabled = (systemProperties.CryptoConfigEncryptionSuite == Common.Core.EncryptionSuite.FipsApproved);
        }
        public void GetAllDocumentTypes(out ElementList docTypes)
        {
            List<DocumentTypeModel> allDocTypesModels = _context.Factory.GetDGMigrationDataAccess().GetAllDocumentTypes();
            docTypes = new ElementList();
            // Sorted by DocumentTypeName here, so callers get name order whatever order data
            // access returns.
            docTypes.AddRange(allDocTypesModels.OrderBy(m => m.DocumentTypeName).Select(m => m.BackingElement));
        }
        /// <summary>
        /// Runs all argument checks first, then one database lookup of the destination, and only
        /// then hands the request to the job producer. The three constraint lists must not be null,
        /// because Enumerable.Any throws ArgumentNullException on a null source.
        /// </summary>
        public void QueueMigrationJob(List<DiskGroupModel> diskGroups, List<DocumentTypeModel> documentTypes, List<DateRangeModel> documentDateRanges, DiskGroupModel destinationDiskGroup,
            DGMJobFlags flags, long processAbortThreshold, long fileAbortThreshold, CancellationToken cancellationToken, out DGMigratorJobQueueResult result)
        {
            Guard.VerifyArgumentNotNull(destinationDiskGroup, nameof(destinationDiskGroup));
            if (processAbortThreshold < 0)
            {
                throw new ArgumentException("Invalid process abort threshold.");
            }
            if (fileAbortThreshold < 0)
            {
                throw new ArgumentException("Invalid file abort threshold.");
            }

            // At least one constraint list must be non-empty: all three empty throws, while a
            // single date range with no disk groups or document types is enough.
            if (diskGroups.Any() == false && documentTypes.Any() == false && documentDateRanges.Any() == false)
            {
                throw new ArgumentException("You must specify at least one valid constraint.");
            }
            // Source and destination are compared by DiskGroupNumber only, so a model with another
            // name but the same number still counts as a clash.
            if (diskGroups.Any(dg => dg.DiskGroupNumber == destinationDiskGroup.DiskGroupNumber))
            {
                throw new ArgumentException("The list of Disk Group constraints must not contain the destination Disk Group");
            }
            // Only the .Date parts are compared, so a range that starts late on one day and ends
            // early that same day passes, while an end on an earlier day than the start throws.
            if (documentDateRanges.Any(range => range.StartDate.Date > range.EndDate.Date))
            {
                throw new ArgumentException("Invalid Document Date range constraint");
            }

            // The destination is looked up again by number so that validity is judged on the
            // stored disk group and not on the caller's model.
            Diskgroup destDG = _context.Factory.GetDiskgroupDataAccess().GetDiskgroup(destinationDiskGroup.DiskGroupNumber);
            if (destDG is null || IsValidDestinationDiskGroup(destDG) == false)
            {
                throw new ArgumentException("Invalid Destination Disk Group");
            }
            // The cancellation token is only passed on; the result comes entirely from the
            // producer.
            IDGMigrationJobProducer jobProducer = _context.Factory.DGMigration.GetJobProducer();
            result = jobProducer.QueueJob(diskGroups, documentTypes, documentDateRanges, destinationDiskGroup, flags, processAbortThreshold,
                fileAbortThreshold, cancellationToken);
        }

        public void GetMigrationJobs(
            long? destinationDiskGroup,
            long? status,
            long? entryLimit,
            out ElementList migrationJobs,
            out bool entryLimitReached)
        {
            // Null, negative or over-1000 limits become 1000. A limit of 0 is kept, so the loop
            // stops before the first row and sets entryLimitReached whenever any job matches.
            if ((entryLimit is null || entryLimit < 0 || entryLimit > 1000))
            {
                entryLimit = 1000;
            }
            DGMJobStatus? jobStatus = null;
            if (status != null)
            {
                if (Enum.IsDefined(typeof(DGMJobStatus), status))
                {
                    jobStatus = (DGMJobStatus)status;
                }
                else
                {
                    throw new ArgumentException("Invalid Disk Group Migration Job Status");
                }
            }

            // Read on every call, unlike the FIPS flag.
            bool useRealName = _context.Factory.GetSystemProperties().UseRealName;
            entryLimitReached = false;
            migrationJobs = new ElementList();
            foreach ((DGMigratorJob migrationJob, string userName, string userRealName) in _context.Factory.GetDGMigrationDataAccess().GetMigrationJobs(destinationDiskGroup, jobStatus))
            {
                // The limit is checked before each add, so entryLimitReached is set only when at
                // least one row exists beyond the limit. With a limit of 5 and exactly 5 jobs it
                // stays false; with 6 jobs it becomes true.
                if (migrationJobs.Count >= entryLimit)
                {
                    entryLimitReached = true;
                    break;
                }
                // The real name is used only when the UseRealName property is on and that name is
                // not empty; otherwise the login name is shown.
                migrationJobs.Add(new DGMigratorJobModel()
                {
                    JobNum = migrationJob.JobNum,
                    UserNum = migrationJob.UserNum,
                    UserName = useRealName && userRealName.IsNotNullOrEmpty() ? userRealName : userName,
                    Description = migrationJob.Description,
                    DestinationDGNum = migrationJob.DestinationDGNum,
                    ProcessAbortThreshold = migrationJob.ProcessAbortThreshold,
                    FileAbortThreshold = migrationJob.FileAbortThreshold,
                    Status = migrationJob.Status,
                    Created = migrationJob.Created,
                    LastProcessed = migrationJob.LastProcessed,
                    Flags = migrationJob.Flags
                }.BackingElement);
            }
        }

        /// <summary>
        /// Item1 is the queued file count and Item2 the failed file count. The job's existence is
        /// not checked, so an unknown positive number yields whatever counts data access returns.
        /// </summary>
        public void GetMigrationJobProgress(long migrationJobNum, out Tuple<long, long> jobProgress)
        {
            if (migrationJobNum <= 0)
            {
                throw new ArgumentException("Invalid Disk Group Migration Job Number");
            }
            IDGMigrationDataAccess dgMigrationDataAccess = _context.Factory.GetDGMigrationDataAccess();
            long queuedFileCount = dgMigrationDataAccess.GetQueuedFilesCountForJob(migrationJobNum);
            long failedFileCount = dgMigrationDataAccess.GetFailedFilesCountForJob(migrationJobNum);
            jobProgress = new Tuple<long, long>(queuedFileCount, failedFileCount);
        }

        public void GetFailedFiles(long? sourceDiskGroupNum, long? destinationDiskGroupNum, long? volumeRangeStart, long? volumeRangeEnd, long? entryLimit,
            out ElementList failedFiles, out bool entryLimitReached)
        {
            if ((entryLimit is null || entryLimit < 0 || entryLimit > 1000))
            {
                entryLimit = 1000;
            }
            // A missing or non-positive start becomes 1 and a missing or non-positive end becomes
            // long.MaxValue, so both null gives the range 1..long.MaxValue. An end below the start
            // is passed on unchanged.
            if (volumeRangeStart is null || volumeRangeStart <= 0)
            {
                volumeRangeStart = 1;
            }
            if (volumeRangeEnd is null || volumeRangeEnd <= 0)
            {
                volumeRangeEnd = long.MaxValue;
            }

            entryLimitReached = false;
            failedFiles = new ElementList();
            foreach ((DGMFailedFile failedFile, long destDGNum) in _context.Factory.GetDGMigrationDataAccess().GetFailedFiles(sourceDiskGroupNum,
                destinationDiskGroupNum, volumeRangeStart, volumeRangeEnd))
            {
                // Same rule as in GetMigrationJobs: the flag means at least one failed file was
                // left out.
                if (failedFiles.Count >= entryLimit)
                {
                    entryLimitReached = true;
                    break;
                }
                failedFiles.Add(new DGMFailedFileModel
                {
                    FailedFileNum = failedFile.FailedFileNum,
                    DGMigrationJobNum = failedFile.DGMJobNum,
                    SourceDGNum = failedFile.DiskGroupNum,
                    DestDGNum = destDGNum,
                    LogicalPlatterNum = failedFile.LogicalPlatterNum,
                    FilePath = failedFile.FilePath,
                    FailureType = failedFile.FailureType,
                    FailureCount = failedFile.FailureCount,
                    ErrorDescription = failedFile.ErrorDescription,
                    Status = failedFile.Status
                }.BackingElement);
            }
        }

        /// <summary>
        /// Both the requested status and the job's current status must be Active or Paused. A
        /// missing job or a job in any other state returns false instead of throwing.
        /// </summary>
        public void PauseResumeMigrationJob(long migrationJobNum, long migrationJobStatus, out bool result)
        {
            if (migrationJobNum <= 0)
            {
                throw new ArgumentException("Invalid Disk Group Migration Job Number");
            }
            if (!Enum.IsDefined(typeof(DGMJobStatus), migrationJobStatus))
            {
                throw new ArgumentException("Invalid Disk Group Migration Job Status");
            }
            DGMJobStatus jobStatus = (DGMJobStatus)migrationJobStatus;
            // A defined status other than Active or Paused is rejected with the same message as an
            // undefined one.
            if (jobStatus != DGMJobStatus.Active && jobStatus != DGMJobStatus.Paused)
            {
                throw new ArgumentException("Invalid Disk Group Migration Job Status");
            }

            IDGMigrationDataAccess dgMigrationDataAccess = _context.Factory.GetDGMigrationDataAccess();
            DGMigratorJob migrationJob = dgMigrationDataAccess.GetMigrationJob(migrationJobNum);
            if (migrationJob is null)
            {
                result = false;
                return;
            }
            if (migrationJob.Status != DGMJobStatus.Active && migrationJob.Status != DGMJobStatus.Paused)
            {
                result = false;
                return;
            }
            // Setting a job to the status it already has is not filtered out here; the result is
            // whatever the update returns.
            result = dgMigrationDataAccess.UpdateMigrationJobStatus(migrationJobNum, jobStatus);
        }

        public void DeleteMigrationJob(long migrationJobNum, out bool result)
        {
            if (migrationJobNum <= 0)
            {
                throw new ArgumentException("Invalid Disk Group Migration Job Number");
            }
            IDGMigrationDataAccess dgMigrationDataAccess = _context.Factory.GetDGMigrationDataAccess();
            // The job's existence and status are not checked here; the returned flag comes only
            // from the data access call.
            result = dgMigrationDataAccess.SetMigrationJobStatusDeletedAndDeleteQueuedFailedFiles(migrationJobNum);
        }

        public void RequeueFailedFile(long failedFileNum, out bool requeued)
        {
            if (failedFileNum <= 0)
            {
                throw new ArgumentException("Invalid Disk Group Migration Failed File Number");
            }
            IDGMigrationDataAccess dgMigrationDataAccess = _context.Factory.GetDGMigrationDataAccess();
            requeued = dgMigrationDataAccess.RequeueFailedFile(failedFileNum);
        }

        public void RequeueAllFailedFiles(long migrationJobNum, out bool requeued)
        {
            IDGMigrationDataAccess dgMigrationDataAccess = _context.Factory.GetDGMigrationDataAccess();
            DGMigratorJob migrationJob = dgMigrationDataAccess.GetMigrationJob(migrationJobNum);
            // A missing job gives null, which differs from Failed, so both an unknown number and a
            // job that has not failed throw. There is no separate check for a non-positive number.
            if (migrationJob?.Status != DGMJobStatus.Failed)
            {
                throw new ArgumentException("Invalid Disk Group Migration Job Number");
            }
            requeued = dgMigrationDataAccess.RequeueAllFailedFilesForJob(migrationJobNum);
        }

        public void GetValidDestinationDiskGroups(out ElementList validDestinationDiskGroups)
        {
            DiskgroupList diskGroups = _context.Factory.GetDiskgroupDataAccess().GetDiskgroups();
            validDestinationDiskGroups = new ElementList();
            // Uses the same filter as QueueMigrationJob, so every group listed here is also
            // accepted as a destination. Only the number and name are filled in.
            validDestinationDiskGroups.AddRange(diskGroups.Where(IsValidDestinationDiskGroup).Select(dg =>
                new DiskGroupModel()
                {
                    DiskGroupNumber = dg.ID,
                    DiskGroupName = dg.Name
                }.BackingElement));
        }

        public void RemoveFileFromQueue(long failedFileNum, out bool removed)
        {

            if (failedFileNum <= 0)
            {
                throw new ArgumentException("Invalid Disk Group Migration Failed File Number");
            }
            IDGMigrationDataAccess dgMigrationDataAccess = _context.Factory.GetDGMigrationDataAccess();
            DGMFailedFile failedFile = dgMigrationDataAccess.GetFailedFile(failedFileNum);

            // A missing failed file reports false.
            if (failedFile is null)
            {
                removed = false;
                return;
            }
            // A file in the Processing state reports true without calling the data access layer.
            if (failedFile.Status == DGMFailedFileStatus.Processing)
            {
                removed = true;
                return;
            }
            dgMigrationDataAccess.DeleteQueuedFileAndSetNotQueued(failedFile);

            removed = true;
        }

        public void DeleteFailedFile(long failedFileNum)
        {
            if (failedFileNum <= 0)
            {
                throw new ArgumentException("Invalid Disk Group Migration Failed File Number");
            }
            IDGMigrationDataAccess dgMigrationDataAccess = _context.Factory.GetDGMigrationDataAccess();
            // Returns nothing, so the caller learns of a failure only through exceptions from data
            // access.
            dgMigrationDataAccess.DeleteFailedFile(failedFileNum);
        }

        /// <summary>
        /// A group must be normal. When FIPS is on, it must also be unencrypted or use
        /// FIPS-approved encryption. For example, an encrypted non-FIPS group passes with FIPS off
        /// and fails with FIPS on, and a group that is not normal always fails.
        /// </summary>
        private bool IsValidDestinationDiskGroup(Diskgroup dg)
        {
            return dg.IsNormal() && (_fipsEnabled == false || dg.IsEncrypted() == false || dg.IsFIPSApprovedEncryption);
        }
    }
}
