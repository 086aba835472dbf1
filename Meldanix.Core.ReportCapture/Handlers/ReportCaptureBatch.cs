/*
 * Wraps one report capture batch row. Every property reads and writes the row directly, and the
 * enum-typed ones are converted through RCUtil. The static helpers each open a new
 * ReportCaptureBatchDataAccess on the given session and return its result, while the instance
 * setters (SetCanceling, SetLoading, SetSent and the others) change several fields and then call
 * Save. Save sends the done notification through RCUtil whenever IsDone holds after a successful
 * write. DeriveBatchState rebuilds availability, state and status from the batch's requests, and
 * CreateRequest turns the stored document types and request parameters into a
 * ReportCaptureBatchRequest.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers
{
    /// <summary>
    /// One report capture batch; properties write straight to the backing row and are stored by
    /// Save.
    /// </summary>
    public class ReportCaptureBatch
    {
        /// <summary>
        /// Kept so that instance methods such as CreateRequest, Save and DeriveBatchState can make
        /// their own data access calls without the caller passing a session again.
        /// </summary>
        protected Session Session { get; }
        /// <summary>
        /// The single source of truth for every property, so two wrappers over the same row object
        /// see each other's changes.
        /// </summary>
        internal Schema.repcapbatch BackingItem { get; }

        /// <summary>
        /// Builds a wrapper over a freshly created row; if that row reports IsNew, the other
        /// constructor sets the Process action.
        /// </summary>
        public ReportCaptureBatch(Session session) : this(session, new Schema.repcapbatch())
        {
        }

        public ReportCaptureBatch(Session session, Schema.repcapbatch repCapBatch)
        {
            // Both arguments are checked before anything is assigned, so a failed guard never
            // leaves a partly built batch.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(repCapBatch, "repCapBatch");
            this.Session = session;
            this.BackingItem = repCapBatch;
            // New batches start with the Process action; loaded batches keep their stored action.
            if (repCapBatch.IsNew)
                this.Action = ReportCaptureAction.Process;
        }

        /// <summary>
        /// The key used to find this batch's reports and requests in CreateRequest and
        /// DeriveBatchState.
        /// </summary>
        public long BatchID
        {
            get { return BackingItem.rcbatchnum; }
            set { BackingItem.rcbatchnum = value; }
        }

        public string ExternalBatchID
        {
            get { return BackingItem.extbatchid; }
            set { BackingItem.extbatchid = value; }
        }

        public ReportCaptureSource SourceName
        {
            // The stored text is turned back into the enum by RCUtil, including the empty string
            // that the setter writes for -1.
            get { return RCUtil.GetReportCaptureSource(BackingItem.rcsourcename); }
            // The -1 value is stored as an empty string rather than its numeric text.
            set { BackingItem.rcsourcename = (long)value == -1L ? string.Empty : value.ToString(); }
        }

        public ReportCaptureState BatchState
        {
            // The raw stored number is mapped to the enum through RCUtil.
            get { return RCUtil.GetReportCaptureState(BackingItem.rcstate); }
            set
            {
                // -1 is ignored; any other state is stored as given.
                if ((long)value != -1L)
                {
                    BackingItem.rcstate = (long)value;
                }
            }
        }

        public ReportCaptureStatus BatchStatus
        {
            get { return RCUtil.GetReportCaptureStatus(BackingItem.status); }
            set
            {
                // Status only escalates: Error is final, and Warning cannot drop back to Normal.
                // Setting -1 is ignored.
                if ((long)value == -1L)
                    return;

                // The current value is cast straight from the stored number, whereas the getter
                // goes through RCUtil. Example: stored Normal and Warning given, so Warning is
                // written; stored Warning and Error given, so Error is written.
                var currentState = (ReportCaptureStatus)BackingItem.status;
                // A value equal to the stored one returns early, so the row is not written at all.
                if (currentState == ReportCaptureStatus.Error || currentState == value)
                    return;
                if (currentState == ReportCaptureStatus.Warning && value == ReportCaptureStatus.Normal)
                    return;

                // Reached only for a real escalation, or a move to any status other than Normal
                // from a value that is neither Error nor Warning.
                BackingItem.status = (long)value;
            }
        }

        public DateTime Created
        {
            get { return BackingItem.datecreated; }
            set { BackingItem.datecreated = value; }
        }

        public DateTime LastModified
        {
            get { return BackingItem.datemodified; }
            set { BackingItem.datemodified = value; }
        }

        public string ExternalUser
        {
            get { return BackingItem.rcextuser; }
            set { BackingItem.rcextuser = value; }
        }

        public long CreatedBy
        {
            get { return BackingItem.usernum; }
            set { BackingItem.usernum = value; }
        }

        public ReportCaptureAvailability Availability
        {
            // Maps the stored id to the enum through RCUtil.
            get { return RCUtil.GetAvailability(BackingItem.availabilityid); }
            // -1 leaves the stored availability untouched.
            set { if ((long)value != -1L) BackingItem.availabilityid = (long)value; }
        }

        public ReportCaptureAction Action
        {
            // The setter ignores -1 in the same way as Availability; the constructor sets Process
            // through this setter.
            get { return RCUtil.GetAction(BackingItem.useractionid); }
            set { if ((long)value != -1L) BackingItem.useractionid = (long)value; }
        }

        public long LastModifiedBy
        {
            get { return BackingItem.lastmodifiedusernum; }
            set { BackingItem.lastmodifiedusernum = value; }
        }

        public string Reason
        {
            get { return BackingItem.changereason; }
            // Null is stored as an empty string, so the reason column never holds null.
            set { BackingItem.changereason = (value == null) ? string.Empty : value; }
        }

        public bool DoNotPurge
        {
            // Only a stored 1 reads as true, so any other number counts as false.
            get { return BackingItem.donotpurgercbatch == 1; }
            set { BackingItem.donotpurgercbatch = value ? 1 : 0; }
        }

        public bool Deleted
        {
            // Stored as 1 or 0 like DoNotPurge; IsDone treats a true value as finished.
            get { return BackingItem.rcdeleted == 1; }
            set { BackingItem.rcdeleted = value ? 1 : 0; }
        }

        /// <summary>
        /// Passes through the row's own change tracking.
        /// </summary>
        public bool IsDirty { get { return BackingItem.IsDirty; } }

        public bool IsNew { get { return BackingItem.IsNew; } }

        /// <summary>
        /// Deletes every batch the data layer reports as deletable as of the given time, one at a
        /// time with a fixed purge reason.
        /// </summary>
        public static void RemoveInactiveBatches(Session session, DateTime asOf)
        {
            // One data access object serves both the query and every delete that follows.
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            var inactiveBatches = batchDataAccess.GetDeletableBatches(asOf);
            // A null or empty result leaves the method without doing anything.
            if (inactiveBatches != null && inactiveBatches.Count > 0)
            {
                foreach (var batch in inactiveBatches)
                {
                    if (batch != null)
                    {
                        // Null entries in the list are skipped and each remaining batch is deleted
                        // individually.
                        batchDataAccess.Delete(batch, "Purged in Admin UI");
                    }
                }
            }
        }

        /// <summary>
        /// Builds a request from the stored reports and each request's parameters; unknown
        /// parameter names are ignored.
        /// </summary>
        public ReportCaptureBatchRequest CreateRequest()
        {
            // The request carries the external batch ID as its source ID, together with the mapped
            // source.
            ReportCaptureBatchRequest batchRequest = new ReportCaptureBatchRequest
            {
                SourceID = ExternalBatchID,
                SourceName = SourceName
            };
            // Each stored report contributes its ItemTypeNum as a document type ID; null entries
            // are skipped.
            ReportCaptureBatchReportList reports = ReportCaptureBatchReport.GetBatchReportList(this.Session, BatchID);
            if (reports != null)
            {
                foreach (var report in reports)
                {
                    if (report != null)
                    {
                        batchRequest.AddDocTypeID(report.ItemTypeNum);
                    }
                }
            }
            // All requests stored for this batch are read, and each one is turned into at most one
            // patient.
            ReportCaptureRequestList requests = ReportCaptureRequest.GetRequests(this.Session, BatchID);
            if (requests != null)
            {
                foreach (var request in requests)
                {
                    if (request != null)
                    {
                        // Parameters are read per request ID, which means one query for each
                        // request.
                        ReportCaptureRequestParametersList parameters = ReportCaptureRequestParameter.GetParametersForRequestID(this.Session, request.RequestID);
                        if (parameters != null && parameters.Count > 0)
                        {
                            // Values are reset per request, so a patient never inherits ACCT or
                            // MRN from an earlier request.
                            string accountID = string.Empty;
                            string mrn = string.Empty;
                            long facilityID = 0;
                            foreach (var param in parameters)
                            {
                                if (param != null)
                                {
                                    // The names are matched exactly and case-sensitively; a
                                    // parameter that appears again overwrites the earlier value
                                    // within the same request.
                                    switch (param.Name)
                                    {
                                        case "ACCT":
                                            accountID = param.Value;
                                            break;
                                        case "MRN":
                                            mrn = param.Value;
                                            break;
                                        case "FacilityID":
                                            // A non-numeric FacilityID leaves facilityID at 0.
                                            long.TryParse(param.Value, out facilityID);
                                            break;
                                        case "Printer":
                                            // Printer is batch-wide, so the last request's value
                                            // wins.
                                            batchRequest.Printer = param.Value;
                                            break;
                                    }
                                }
                            }

                            // Requests with no parameters add no patient.
                            ReportCapturePatient patient = new ReportCapturePatient(this.Session, mrn, accountID, facilityID);
                            // A missing ACCT or MRN stays empty. Example: parameters ACCT=A1 and
                            // FacilityID=x give a patient with an empty MRN, account A1 and
                            // facility 0.
                            batchRequest.AddPatient(patient);
                        }
                    }
                }
            }
            return batchRequest;
        }

        public bool Save()
        {
            // A new data access object is created for every save.
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(this.Session);
            // The done notification is sent only after a successful save, and again on each later
            // successful save while the batch stays done.
            bool success = batchDataAccess.Save(this);
            // IsDone is checked on the in-memory values after the write, so the notification
            // reflects what was just stored.
            if (success && IsDone())
            {
                RCUtil.SendDoneBatch(this.Session, this);
            }
                // The result of the data layer is passed back unchanged whether or not a
                // notification was sent.
                return success;
        }

        /// <summary>
        /// Canceling is stored with Error state, which IsDone treats as finished.
        /// </summary>
        public void SetCanceling(string reason)
        {
            // Canceling counts as done in IsDone, so the Save at the end also sends the done
            // notification if it succeeds.
            Availability = ReportCaptureAvailability.Canceling;
            BatchState = ReportCaptureState.Error;
            Action = ReportCaptureAction.Cancel;
            Reason = reason;
            Save();
        }

        public void SetCanceled(string reason)
        {
            // The Done state makes IsDone true, so a successful Save here sends the done
            // notification too.
            Availability = ReportCaptureAvailability.Canceled;
            BatchState = ReportCaptureState.Done;
            Action = ReportCaptureAction.Cancel;
            Reason = reason;
            Save();
        }

        /// <summary>
        /// Through the BatchStatus rules a warning cannot downgrade an existing error.
        /// </summary>
        void SetError(bool isFatal)
        {
            // Example: a stored Normal and isFatal false store Warning. Save runs even when the
            // escalation rules left the status as it was.
            BatchStatus = isFatal ? ReportCaptureStatus.Error : ReportCaptureStatus.Warning;
            Save();
        }

        public static void SetError(Session session, long batchID, bool isFatal)
        {
            // Works on a newly loaded copy of the batch, so a batch object the caller already
            // holds does not see the change.
            var batch = GetBatch(session, batchID);
            // An unknown batch ID is silently ignored; the same holds for the other static
            // setters.
            batch?.SetError(isFatal);
        }

        void SetLoading()
        {
            // Marks the batch busy while loading; the fields are set before the single Save.
            Availability = ReportCaptureAvailability.Busy;
            BatchState = ReportCaptureState.Loading;
            Save();
        }

        public static void SetLoading(Session session, long batchID)
        {
            // An unknown batch ID does nothing.
            var batch = GetBatch(session, batchID);
            batch?.SetLoading();
        }

        internal void SetReadyToSend()
        {
            // ReadyToSend makes the batch available again; neither this state nor Sent on its own
            // makes IsDone true.
            BatchState = ReportCaptureState.ReadyToSend;
            Availability = ReportCaptureAvailability.Available;
            Save();
        }

        public static void SetReadyToSend(Session session, long batchID)
        {
            var batch = GetBatch(session, batchID);
            batch?.SetReadyToSend();
        }

        internal void SetSent()
        {
            // Sent also resets availability to Available before saving.
            BatchState = ReportCaptureState.Sent;
            Availability = ReportCaptureAvailability.Available;
            Save();
        }

        public static void SetSent(Session session, long batchID)
        {
            var batch = GetBatch(session, batchID);
            batch?.SetSent();
        }

        public static ReportCaptureBatch GetBatch(Session session, long batchID)
        {
            // Returns whatever the data layer finds for the ID; the static setters treat a null
            // result as an unknown ID.
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetBatch(batchID);
        }

        public static ReportCaptureBatch GetNextBatch(Session session, ExternalSystem externalSystem)
        {
            // The choice of the next batch for the external system is made in the data layer.
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetNextBatch(externalSystem);
        }

        public static long GetNextBatchID(Session session, ReportCaptureDocumentStatus docStatus, List<long> externalInstanceIDs)
        {
            // Returns the data layer's result directly; the filtering by document status and
            // instance IDs happens there.
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetNextBatchID(docStatus, externalInstanceIDs);
        }

        public static Dictionary<ReportCapturePatient, List<long>> GetAggregateBatchInformation(Session session, List<long> batchIDs)
        {
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            // Groups the given batches by patient, as the data layer computes it.
            return batchDataAccess.GetAggregateBatchInformation(batchIDs);
        }

        public static Dictionary<long, BatchDocumentCount> GetBatchDocumentCount(Session session)
        {
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetBatchDocumentCount();
        }

        public static Meldanix.Core.ReportCapture.UI.RCUIBatchRequestList GetAllBatches(Session session)
        {
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetAllBatches();
        }

        public static Meldanix.Core.ReportCapture.UI.RCUIBatchRequestList GetAllBatchesUnlimited(Session session)
        {
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetAllBatchesUnlimited();
        }

        public static ReportCaptureBatchList GetAllPurgedBatches(Session session)
        {
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetAllPurgedBatches();
        }

        public static ReportCaptureBatchList GetCanceledBatchAfterDate(Session session, DateTime after)
        {
            ReportCaptureBatchDataAccess batchDataAccess = new ReportCaptureBatchDataAccess(session);
            return batchDataAccess.GetCanceledBatchAfterDate(after);
        }

        public string[] GetDirtyColumns()
        {
            // The column names come from the row's change tracking.
            return BackingItem.GetDirtyColumns();
        }

        internal void ClearDirtyColumns()
        {
            // Internal, so only code inside the assembly can reset the change tracking.
            BackingItem.ClearDirtyColumns();
        }

        /// <summary>
        /// Any one of these marks the batch finished, including a pending cancel or a deleted flag.
        /// </summary>
        public bool IsDone()
        {
            // Reads through the property getters, so the values are mapped by RCUtil before they
            // are compared.
            if (BatchState == ReportCaptureState.Done 
                || BatchStatus == ReportCaptureStatus.Error
                || Availability == ReportCaptureAvailability.Canceled
                || Availability == ReportCaptureAvailability.Canceling
                || Deleted)
            {
                return true;
            }
            return false;
        }

        public static void DeriveBatchState(Session session, long batchID)
        {
            // Loads the batch and recomputes its state; an unknown ID does nothing.
            var batch = GetBatch(session, batchID);
            batch?.DeriveBatchState();
        }

        /// <summary>
        /// Recomputes batch fields from its requests and saves; a batch with no requests is left
        /// unchanged.
        /// </summary>
        public void DeriveBatchState()
        {
            // A batch already Done with Error status is final and is not recomputed.
            if (BatchState == ReportCaptureState.Done && BatchStatus == ReportCaptureStatus.Error)
            {
                // Leaves without saving, so no done notification is sent again.
                return;
            }
            // The "all" flags start true and the "any" flags start false; each one stops being
            // updated once it flips, because of the guards in the loop.
            bool allError = true;
            bool allDone = true;
            bool allDoneOrCanceledOrDeleted = true;
            bool anyCanceling = false;
            bool anyCanceled = false;
            bool anyError = false;
            ReportCaptureRequestList requests = ReportCaptureRequest.GetRequests(this.Session, BatchID);
            // With no requests nothing is recomputed or saved.
            if (requests != null && requests.Count > 0)
            {
                foreach (var request in requests)
                {
                    // Called once per request because several flags below depend on it.
                    bool requestIsDone = request.IsDone();
                    // Both Error and Warning on a request count as an error here.
                    if (!anyError)
                        anyError = request.RequestStatus == ReportCaptureStatus.Error || request.RequestStatus == ReportCaptureStatus.Warning;
                    if (!anyCanceling)
                        anyCanceling = request.Availability == ReportCaptureAvailability.Canceling;
                    if (!anyCanceled)
                        anyCanceled = request.Availability == ReportCaptureAvailability.Canceled;
                    // A request counts here if it is done or its availability is Canceling or
                    // Canceled.
                    if (allDoneOrCanceledOrDeleted)
                        allDoneOrCanceledOrDeleted = requestIsDone || request.Availability == ReportCaptureAvailability.Canceling || request.Availability == ReportCaptureAvailability.Canceled;
                    if (allDone)
                        allDone = requestIsDone;
                    // A single request that is not in Error status clears this flag for good.
                    if (allError)
                        allError = request.RequestStatus == ReportCaptureStatus.Error;
                }

                // When some requests are still open, any cancel becomes Canceling. Example: one
                // Canceled plus one open request gives Canceling.
                Availability = allDoneOrCanceledOrDeleted ?
                    (anyCanceling ? ReportCaptureAvailability.Canceling :
                     anyCanceled ? ReportCaptureAvailability.Canceled : ReportCaptureAvailability.Available) : 
                     (anyCanceling || anyCanceled ? ReportCaptureAvailability.Canceling : ReportCaptureAvailability.Available);
                // Not all done is stored as Error.
                BatchState = allDone ? ReportCaptureState.Done : ReportCaptureState.Error;
                // Example: two requests, one Error and one Normal, give Warning; both Error gives
                // Error.
                BatchStatus = allError ? ReportCaptureStatus.Error :
                                (anyError ? ReportCaptureStatus.Warning : ReportCaptureStatus.Normal);

                // The derived status passed through the escalation rules of BatchStatus, so an
                // earlier Error or Warning is kept even if the requests now look better. Save then
                // sends the done notification if IsDone holds, for example when every request is
                // done.
                Save();
            }
        }
    }
}
