using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Applications.DICOM.Data;
using Meldanix.Localization;
using System;

namespace Meldanix.Core.Applications.DICOM
{
    /// <summary>
    /// Represents a thumbnail retrieval job.
    /// </summary>
    public class DICOMThumbnailRetrievalJob : CoreDataObjectContainerSessionBased<Schema.rrjob>, ILockable
    {
        /// <summary>
        /// The job used to retrieve an unloaded thumbnail.
        /// </summary>
        public const long JOB_TYPE = 32;

        /// <summary>
        /// Indicates the status of a job.
        /// </summary>
        public enum DICOMThumbnailRetrievalJobStatus : long
        {
            /// <summary>
            /// Pending is the default status of a new job.
            /// </summary>
            Pending = 0,
            /// <summary>
            /// In process is the status once it has been dispatched for fulfillment.
            /// </summary>
            InProcess = 1,
            /// <summary>
            /// Standard error is the status when a non-fatal error occurs during processing.
            /// </summary>
            StandardError = 2,
            /// <summary>
            /// Fatal error is the status when a fatal error occurs during processing.
            /// </summary>
            FatalError = 3,
            NotStarted = 4,
        }

        #region Constants
        /// <summary>
        /// HasExpired compares whole fractional days, so a job aged 180.5 days counts as expired
        /// and one aged exactly 180 days does not.
        /// </summary>
        private static readonly TimeSpan ExpirationAgeInDays = TimeSpan.FromDays(180);
        /// <summary>
        /// Error jobs are offered again only when their error time is older than now minus this
        /// value, which is 300 seconds.
        /// </summary>
        private static readonly TimeSpan ErrorRetryMinAgeInSeconds = TimeSpan.FromSeconds(300);
        #endregion

        /// <summary>
        /// Needed for Meldanix.Data construct.
        /// </summary>
        [Obsolete("Meldanix.Data requires a parameterless constructor", true)]
        public DICOMThumbnailRetrievalJob() { }

        #region Public Properties

        /// <summary>
        ///	Gets the ID of the job.
        /// </summary>
        public long ID
        {
            get { return dataObject.jobnum; }
        }

        /// <summary>
        ///	Gets the type of the job.
        /// </summary>
        public long Type
        {
            get { return dataObject.jobtype; }
        }

        /// <summary>
        ///	Gets the date created of the job.
        /// </summary>
        public DateTime DateCreated
        {
            // DateCreated is read from daterequested. Age and expiry are measured from this value.
            get { return dataObject.daterequested; }
        }

        /// <summary>
        ///	Gets the date in error of the job.
        /// </summary>
        public DateTime DateInError
        {
            // The datecompleted column holds the time the job last went into error. SetStatus
            // clears it for statuses that are not errors.
            get { return dataObject.datecompleted; }
            private set { dataObject.datecompleted = value; }
        }

        /// <summary>
        ///	Gets the device id of the job.
        /// </summary>
        public string DeviceID
        {
            get { return dataObject.jobdescription; }
        }

        /// <summary>
        ///	Gets the study instance uid of the job.
        /// </summary>
        public string StudyInstanceUID
        {
            get { return dataObject.jobdescription2; }
        }

        /// <summary>
        ///	Gets the placeholder document id of the job.
        /// </summary>
        public long PlaceholderDocumentID
        {
            get { return dataObject.filetypenum; }
        }

        /// <summary>
        ///	Gets the status of the job.
        /// </summary>
        public DICOMThumbnailRetrievalJobStatus Status
        {
            get { return (DICOMThumbnailRetrievalJobStatus)dataObject.procstat; }
            private set { dataObject.procstat = (long)value; }
        }

        /// <summary>
        ///	Gets the scheduled task id of the job.
        /// </summary>
        public long ScheduledTaskID
        {
            get { return dataObject.jobqueuenum; }
        }

        /// <summary>
        ///	Gets the scheduled task process id of the job.
        /// </summary>
        public long ScheduledTaskProcessID
        {
            get { return dataObject.jobqueuenum2; }
        }

        /// <summary>
        ///	Gets the Vendor Neutral Archive id of the job.
        /// </summary>
        public long VendorNeutralArchiveID
        {
            get { return dataObject.stmtdelivinfonum; }
        }
        #endregion

        #region ILockable

        /// <inheritdoc/>
        public long LockKeyID
        {
            get { return ID; }
        }

        /// <inheritdoc/>
        public LockType LockType
        {
            get { return LockType.DICOMThumbnailRetrievalJob; }
        }

        /// <inheritdoc/>
        public DateTime LockTime
        {
            get
            {
                // Without a held lock, the current data source time is reported, so the value
                // changes on every read.
                if (CurrentLock != null)
                {
                    return CurrentLock.LockTime;
                }
                else
                {
                    return DataSource.GetDataSourceTime(Session.DataSourceName);
                }
            }
        }

        /// <inheritdoc/>
        public bool LockAcquired { get; private set; }

        /// <inheritdoc/>
        public string LockDescription
        {
            get
            {
                // if lock cannot be acquired and there is a current lock.
                if (!LockAcquired && CurrentLock != null)
                {
                    // provide information about the user holding the lock.
                    UserInfo lockUserInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(CurrentLock.UserID);
                    return Strings.GetString("STR_RC_DICOM_THUMBNAIL_JOBISLOCKED_BYUSER",
                                             lockUserInfo.DisplayName);
                }
                // in all other cases.
                return string.Empty;
            }
        }

        /// <inheritdoc/>
        public LockableItem CurrentLock { get; private set; }

        /// <inheritdoc/>
        public void ReleaseLock()
        {
            // Unlock the job.
            new LockManager(Session).TryUnlock(new LockableItem(Session, this));

            // The local state is cleared whatever TryUnlock returns, so this instance always
            // treats itself as unlocked afterwards.
            LockAcquired = false;
            CurrentLock = null;
        }

        /// <inheritdoc/>
        public bool TryLock()
        {
            // Lock the job.
            LockManager lockManager = new LockManager(Session);
            LockableItem obj;
            // When the lock is not acquired, CurrentLock holds whatever the lock manager returned
            // through obj, and LockDescription uses that to name the holder.
            LockAcquired = lockManager.TryLock(new LockableItem(Session, this), out obj);
            CurrentLock = obj;
            return LockAcquired;
        }
        #endregion

        #region private methods

        /// <summary>
        ///	checks whether an operation is allowed.
        /// </summary>
        private void CheckOperationIsAllowed()
        {
            // Both SetStatus and Delete require a persisted job and a lock held by this instance.
            // Otherwise they throw before touching the database.
            if (IsNew)
            {
                throw new InvalidOperationException(
                    "Cannot be a new job. Must have been created before.");
            }
            if (!LockAcquired)
            {
                throw new InvalidOperationException("Job is not locked.");
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        ///	Sets the status of the job.
        /// </summary>
        /// <param name="newStatus">	new job status. </param>
        public void SetStatus(DICOMThumbnailRetrievalJobStatus newStatus)
        {
            CheckOperationIsAllowed();

            // do not modify anything if status did not change
            if (Status == newStatus)
            {
                return;
            }

            // set status
            DICOMThumbnailRetrievalJobDataAccess jobDataAccess = new DICOMThumbnailRetrievalJobDataAccess(Session);

            // The error time stamped here is what GetNextJob compares against to hold error jobs
            // back for the retry delay.
            if (newStatus == DICOMThumbnailRetrievalJobStatus.StandardError ||
                newStatus == DICOMThumbnailRetrievalJobStatus.FatalError)
            {
                // Set last time the job was in error so it doesn't get booted.
                var currentTime = DataSource.GetDataSourceTime(Session.DataSourceName);
                DateInError = currentTime;
            }
            else
            {
                // For statuses that are not errors, the empty time marker is stored instead of a
                // real date.
                DateInError = BelviZaEmptyTime.Value;
            }

            Status = newStatus;
            // Status and DateInError are both set on the data object first and then written in a
            // single update.
            jobDataAccess.Update(this);
        }

        /// <summary>
        ///	Deletes the job.
        /// </summary>
        public void Delete()
        {
            CheckOperationIsAllowed();
            new DICOMThumbnailRetrievalJobDataAccess(Session).Delete(this);
        }

        /// <summary>
        ///	Gets the age of the job.
        /// </summary>
        public TimeSpan GetAge()
        {
            // Uses the data source clock, so the age is not affected by skew in the local clock.
            return DataSource.GetDataSourceTime(Session.DataSourceName).Subtract(DateCreated);
        }

        /// <summary>
        ///	Determines whether this instance has expired.
        /// </summary>
        public bool HasExpired()
        {
            return GetAge().TotalDays > ExpirationAgeInDays.TotalDays;
        }

        #endregion Public Methods

        #region static methods

        /// <summary>
        ///	Gets the next dicom job.
        /// </summary>
        /// <param name="session">	The session. </param>
        public static DICOMThumbnailRetrievalJob GetNextJob(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            DICOMThumbnailRetrievalJob dicomJob = null;

            DICOMThumbnailRetrievalJobDataAccess dao = new DICOMThumbnailRetrievalJobDataAccess(session);

            // Check for an InProgress or Pending job
            dicomJob = dao.GetNextJobInProcessOrPending();

            if (dicomJob == null)
            {
                // Check for Error job

                // All the process returning this job have at least
                // a 5 minutes delay before returning an error job for processing.
                DateTime queryDate = DataSource.GetDataSourceTime(session.DataSourceName).Subtract(ErrorRetryMinAgeInSeconds);
                dicomJob = dao.GetNextJobInError(queryDate);
            }

            return dicomJob;
        }
        #endregion
    }
}
