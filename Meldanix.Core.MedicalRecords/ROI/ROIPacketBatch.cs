using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Text;

using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Core.MedicalRecords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary> Denotes a queued batch in which the PDF packet of a request is generated </summary>
    public class ROIPacketBatch : CoreDataObjectContainerSessionBased<roipacketbatch>, ILockable
    {
        #region Access Properties

        /// <summary> ID of the batch. </summary>
        public long ID
        {
            get { return dataObject.roipacketbatchnum; }
            set { dataObject.roipacketbatchnum = value; }
        }

        /// <summary> ID of the request to which the batch belongs. </summary>
        public long RequestID
        {
            get { return dataObject.roirequestnum; }
            set { dataObject.roirequestnum = value; }
        }

        /// <summary> Status of the batch. </summary>
        public ROIPacketStatus Status
        {
            get { return (ROIPacketStatus)dataObject.status; }
            set { dataObject.status = (long)value; }
        }

        /// <summary> Status of the batch. </summary>
        [Obsolete("Use 'Status' property instead", true)]
        public ROIPacketStatus BatchStatus
        {
            // Marked obsolete with error set to true, so any code still using it fails to compile.
            // The batchstatus column is separate from status.
            get { return (ROIPacketStatus)dataObject.batchstatus; }
            set { dataObject.batchstatus = (long)value; }
        }

        /// <summary> Priority at which the batch should be processed. A lower number indicates that it should be processed earlier than other batches with the same Status. </summary>
        public PacketBatchPriority Priority
        {
            // A lower number is processed earlier among batches with the same Status.
            get { return (PacketBatchPriority)dataObject.priority; }
            set { dataObject.priority = (long)value; }
        }

        /// <summary> User ID under which the batch was created / should be processed </summary>
        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary> Date the batch was created </summary>
        public DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }
        #endregion

        #region ILockable Members
        public long LockKeyID
        {
            get { return ID; }
        }

        public LockType LockType
        {
            get { return LockType.ROI_PACKET_BATCH; }
        }

        public DateTime LockTime
        {
            // This is the time of each read, not the time the lock was taken, so two reads return
            // different values.
            get { return DateTime.Now; }
        }

        public bool LockAcquired { get; private set; }

        public string LockDescription
        {
            get
            {
                // The text is built only when another holder owns the lock. When this object owns
                // the lock, or when no lock has been tried, it is empty.
                if (!LockAcquired && CurrentLock != null)
                {
                    UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(CurrentLock.UserID);
                    return Strings.GetString("STR_RC_ROIPACKET_ISREADONLY_BYUSER", userInfo.DisplayName);
                }
                return string.Empty;
            }
        }

        public LockableItem CurrentLock { get; private set; }

        #endregion

        #region Construction

        /// <summary> Creates ROIPacketBatch object </summary>
        public ROIPacketBatch()
            : base()
        { }

        /// <summary> Creates ROIPacketBatch object </summary>
        public ROIPacketBatch(Session session, long requestID)
            : this()
        {
            // These are the starting values every new batch needs; Initiate rejects a batch whose
            // Status is anything other than WAITING.
            Session = session;             
            RequestID = requestID;
            Status = ROIPacketStatus.WAITING;
            Priority = PacketBatchPriority.NORMAL;
            UserID = session.User.ID;
            DateCreated = DateTime.Now;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The batch must already be saved. The status change and the audit record are written in
        /// two separate steps.
        /// </summary>
        public void MarkInError()
        {
            if(IsNew)
                throw new MedicalRecordsException("PDF batch must be saved before it can be marked as in error");

            ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(Session);
            Status = ROIPacketStatus.ERROR;
            da.Update(this);
            ROIRequestAudit log = new ROIRequestAudit(Session, RequestID)
            {
                ActionType = ROILogActions.PACKET_ERROR,
                ExtraInfo1 = ID
            };
            log.Save();
        }

        public void MarkInProgress()
        {
            if (IsNew)
                throw new MedicalRecordsException("PDF batch must be saved before it can be marked as in progress");

            //Only change the status if it isn't already inprogress.
            if (Status != ROIPacketStatus.INPROGRESS)
            {
                ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(Session);
                Status = ROIPacketStatus.INPROGRESS;
                da.Update(this);

                ROIRequestAudit log = new ROIRequestAudit(Session, RequestID)
                {
                    ActionType = ROILogActions.PACKET_PROCESSING,
                    ExtraInfo1 = ID
                };
                log.Save();

            }
        }

        /// <summary>
        /// Nothing happens unless the request is GENERATINGPACKET and the stored copy of the batch,
        /// not this in-memory object, is INPROGRESS. Calling it twice completes the batch only
        /// once.
        /// </summary>
        public void MarkComplete(long pageCount)
        {
            if (IsNew)
                throw new MedicalRecordsException("PDF batch must be saved before it can be completed");

            RequestDataAccess rda = new RequestDataAccess(Session);
            ROIRequest request = rda.GetRequest(RequestID);

            if (request.Status == ROIRequestStatus.GENERATINGPACKET)
            {
                // External items are loaded before MarkPacketCompleted runs on the request.
                request.ExternalItems = ExternalItem.GetExternalItemsForRequest(Session, RequestID);

                ROIPacketBatchDataAccess batchda = new ROIPacketBatchDataAccess(Session);
                ROIPacketBatch currentBatch = batchda.GetBatch(ID);

                //Only allow the status change if it is currently processing
                if (currentBatch != null && currentBatch.Status == ROIPacketStatus.INPROGRESS)
                {
                    Status = ROIPacketStatus.COMPLETE;
                    batchda.Update(this);

                    // The prior status is captured before MarkPacketCompleted changes it, so the
                    // transaction audit can record both the old and new status.
                    ROIRequestStatus origStatus = request.Status;

                    request.MarkPacketCompleted(pageCount);

                    ROIRequestAudit roiLog = new ROIRequestAudit(Session, RequestID)
                    {
                        ActionType = ROILogActions.PACKET_COMPLETE,
                        ExtraInfo1 = ID
                    };
                    roiLog.Save();

                    ROIRequestTransactionAudit statusLog = new ROIRequestTransactionAudit(Session)
                    {
                        RequestID = RequestID,
                        PriorStatus = origStatus,
                        NewStatus = request.Status                        
                    };
                    statusLog.Save();
                }
            }
        }

        /// <summary>
        /// Only a new, unsaved batch in WAITING status can be inserted. It is refused if the
        /// request already has a waiting batch, which keeps one queued batch per request.
        /// </summary>
        public void Initiate()
        {
            ROIPacketBatchDataAccess batchda = new ROIPacketBatchDataAccess(Session);
            if (Status != ROIPacketStatus.WAITING)
                throw new MedicalRecordsException("PDF batch has already been initiated");

            if (!IsNew)
                throw new MedicalRecordsException("Cannot re-initiate existing PDF batch");

            //Before doing anything, check to make sure that a similar batch doesn't exist...
            var batches = batchda.GetWaitingBatchesForRequest(RequestID);
            if (batches.HasItems())
                throw new MedicalRecordsException("PDF batch is already in progress for the specified request");

            batchda.Insert(this);
        }

        public void Delete()
        {
            if (IsNew)
                throw new MedicalRecordsException("Packet batch must be saved before it can be deleted");

            ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(Session);
            da.Delete(this);
        }

        /// <summary>
        /// Builds a fresh LockableItem from this batch; the key is ID and the type is
        /// ROI_PACKET_BATCH.
        /// </summary>
        public void ReleaseLock()
        {
            LockManager lm = new LockManager(Session);
            lm.Unlock(new LockableItem(Session, this));
        }
        public bool TryLock()
        {
            LockManager lm = new LockManager(Session);
            LockableItem lockableItem;
            // The out value is the lock record that was found, so LockDescription can name whoever
            // holds it when the attempt fails.
            LockAcquired = lm.TryLock(new LockableItem(Session, this), out lockableItem);
            CurrentLock = lockableItem;

            return LockAcquired;
        }

        #endregion

        #region Public Static Methods
        /// <summary>
        /// Retrieves the single batch that this application is supposed to process.
        /// </summary>
        /// <param name="session"></param>
        public static ROIPacketBatch GetNextBatch(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(session);
            return da.GetNextBatch();
        }

        /// <summary>
        /// Retrieves the batch record with the specified ID
        /// </summary>
        /// <param name="session"></param>
        /// <param name="id">ID of the batch to retrieve</param>
        /// <returns>Batch requested</returns>
        public static ROIPacketBatch GetBatch(Session session, long id)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(session);
            return da.GetBatch(id);
        }

        /// <summary> 
        /// Updates all batches for the specified request to be "waiting.
        /// </summary>
        /// <param name="session">Active session object </param>
        /// <param name="requestID">ID of the request of which all batches should be reset.</param>
        public static void ResetStatus(Session session, long requestID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(session);
            // Resets every batch belonging to the request, not just one.
            da.ResetPacket(requestID);
        }

        /// <summary> 
        /// Determines if the batch with the specified ID is in progress 
        /// </summary>
        /// <param name="session">Active session object.</param>
        /// <param name="id">ID of the batch to check for progress.</param>
        /// <returns>True if the batch is in progress, false otherwise.</returns>
        public static bool BatchIsInProgress(Session session, long id)
        {
            ROIPacketBatch batch = GetBatch(session, id);
            return (batch != null) && batch.Status == ROIPacketStatus.INPROGRESS;
        }

        /// <summary>
        /// Gets all packet batches for the specified request ids.
        /// </summary>
        /// <param name="session">Active sesion object.</param>
        /// <param name="requestIDs">IDs of batches to retrieve.</param>
        /// <returns>All batches for the specified ids.</returns>
        internal static ROIPacketBatchList GetBatchesForRequests(Session session, IEnumerable<Int64> requestIDs)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(session);
            return da.GetBatchesForRequests(requestIDs);
        }

        /// <summary>
        /// Gets the batch associated with a PDF packet
        /// </summary>
        /// <param name="session">Active sesion object.</param>
        /// <param name="requestID">The request identifier</param>
        /// <returns>the batch for the specified reqest id.</returns>
        internal static ROIPacketBatch GetBatchForRequest(Session session, Int64 requestID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIPacketBatchDataAccess da = new ROIPacketBatchDataAccess(session);
            return da.GetBatchForRequest(requestID);
        }
        #endregion
    }
}
