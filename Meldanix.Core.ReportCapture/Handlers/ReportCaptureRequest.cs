using System;  
using System.Collections.Generic;  
using Meldanix.Common;  
using Meldanix.Common.Core.ReportCapture;  
using Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase;  
using Meldanix.Logging;  
using FenteLor;  
using Guard = Meldanix.Common.Guard;
  
namespace Meldanix.Core.ReportCapture.Handlers  
{  
    /// <summary>  
    /// This class is a wrapper on top of the database ReportCaptureRequest DBO.  
    /// It is used to make interacting with Report Capture requests less tedious.  
    /// </summary>  
    public class ReportCaptureRequest  
    {  
        /// <summary>  
        /// The external system.  
        /// </summary>  
        private ExternalSystem _externalSystem;  
  
        /// <summary>  
        /// The facility.  
        /// </summary>  
        private MedicalFacility _facility;  
  
        /// <summary>  
        /// Gets the session for this request, used when updating the request and  
        /// retrieving information from related objects.  
        /// </summary>  
        internal Session Session { get; }  
  
        /// <summary>  
        /// Gets the underlying database object for this request.  
        /// </summary>  
        /// <value>The backing item.</value>  
        internal repcaprequest BackingItem { get; }  
  
        /// <summary>  
        /// Initializes a new instance of the <see cref="ReportCaptureRequest"/> class.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <exception cref="T:System.ArgumentNullException"><paramref name="session" /> is <see langword="null" />.</exception>  
        public ReportCaptureRequest(Session session)  
            : this(session, new repcaprequest())  
        {  
        }  
  
        /// <summary>  
        /// Initializes a new instance of the <see cref="ReportCaptureRequest"/> class.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="reportCaptureRequest">The report capture request.</param>  
        /// <exception cref="T:System.ArgumentNullException">  
        /// <paramref name="session" /> is <see langword="null" />.  
        /// <paramref name="reportCaptureRequest" /> is <see langword="null" />.  
        /// </exception>  
        public ReportCaptureRequest(Session session, repcaprequest reportCaptureRequest)  
        {  
            Guard.VerifyArgumentNotNull(session, "session");  
            Guard.VerifyArgumentNotNull(reportCaptureRequest, "reportCaptureRequest");  
  
            Session = session;  
            BackingItem = reportCaptureRequest;  
  
            // A wrapper around a new record defaults the action to import; a loaded record keeps
            // its stored action.
            if (reportCaptureRequest.IsNew)
            {
                Action = ReportCaptureAction.ReportCaptureImport;  
            }
        }  
  
        /// <summary>  
        /// Gets or sets the request ID. This is the primary key.  
        /// </summary>  
        /// <value>The request ID.</value>  
        public long RequestID  
        {  
            get => BackingItem.rcrequestnum;  
            set => BackingItem.rcrequestnum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the batch ID this request belongs to.  
        /// </summary>  
        /// <value>The batch ID. Specifies which batch the request is a part of.  
        /// Used as a logical foreign key.  
        /// </value>  
        public long BatchID  
        {  
            get => BackingItem.rcbatchnum;  
            set => BackingItem.rcbatchnum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the request sequence order.  
        /// </summary>  
        /// <value>The request sequence order.</value>  
        public long RequestSequenceOrder  
        {  
            get => BackingItem.seqnum;  
            set => BackingItem.seqnum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the current request state. The default is  
        /// RCS_RetreivingData.  
        /// </summary>  
        /// <value>The request state. Should be one of the enumeration RCState.  
        /// </value>  
        public ReportCaptureState RequestState  
        {  
            get => RCUtil.GetReportCaptureState(BackingItem.rcstate);  
            set  
            {  
                // An OutOfRange state is ignored rather than stored, which lets callers pass
                // OutOfRange to mean "leave the state as it is".
                if (value != ReportCaptureState.OutOfRange)  
                {  
                    BackingItem.rcstate = (long)value;  
                }  
            }  
        }  
  
        /// <summary>  
        /// Gets or sets the request status.  
        /// </summary>  
        /// <value>The request status.</value>  
        public ReportCaptureStatus RequestStatus  
        {  
            get => RCUtil.GetReportCaptureStatus(BackingItem.status);  
            set  
            {  
                if (value == ReportCaptureStatus.OutOfRange)  
                {  
                    // An out of range status is never saved.  
                    return;  
                }  
  
                // The comparison uses the raw stored number rather than the converted getter
                // value, so a stored number outside the enum still reaches the checks below.
                var dbStatus = (ReportCaptureStatus)BackingItem.status;  
                // Status only escalates: once Error is stored nothing replaces it, and an equal
                // value writes nothing, which keeps the column from being dirtied.
                if (dbStatus == ReportCaptureStatus.Error || dbStatus == value)  
                {  
                    // The status is already an error, we don't want to overwrite it.  
                    // Or the database status already matches what we wanted to save  
                    // to it.  
                    return;  
                }  
  
                // Warning outranks Success, but Error may still replace Warning.
                if (dbStatus == ReportCaptureStatus.Warning && value == ReportCaptureStatus.Success)  
                {  
                    // The status is already a warning, we don't want to overwrite  
                    // it with success.  
                    return;  
                }  
  
                BackingItem.status = (long)value;  
            }  
        }  
  
        /// <summary>  
        /// Gets or sets the external system.  
        /// </summary>  
        /// <value>The external system.</value>  
        public ExternalSystem ExternalSystem  
        {  
            get  
            {  
                // The cached system is reloaded whenever the stored ID no longer matches it, so
                // setting extsystemnum directly on the record is still picked up here.
                if (_externalSystem is null || _externalSystem.ID != BackingItem.extsystemnum)  
                {  
                    _externalSystem = RCLogic.GetExternalSystem(Session, BackingItem.extsystemnum);  
                }  
  
                return _externalSystem;  
            }  
  
            set  
            {  
                _externalSystem = value;  
                // Clearing the system stores 0 as the ID; the getter will then try to load system
                // 0.
                BackingItem.extsystemnum = _externalSystem is null ? 0 : _externalSystem.ID;  
            }  
        }  
  
        /// <summary>  
        /// Gets or sets the facility ID.  
        /// </summary>  
        /// <value>The facility ID.</value>  
        public long FacilityID  
        {  
            get => BackingItem.facilitynum;  
            set => BackingItem.facilitynum = value;  
        }  
  
        /// <summary>  
        /// Gets the facility this request belongs to.  
        /// </summary>  
        /// <value>The facility.</value>  
        public MedicalFacility Facility  
        {  
            get  
            {  
                // If we have a Facility, but it doesn't have the same ID as the  
                // backing item, then pull new information. Otherwise, just return  
                // what we have loaded.  
                if (_facility == null || _facility.ID != BackingItem.facilitynum)  
                {  
                    _facility = MedicalFacility.GetFacility(Session, BackingItem.facilitynum);  
                }  
  
                return _facility;  
            }  
        }  
  
        /// <summary>  
        /// Gets or sets the name of the importer. When the value is assigned the database record is called to  
        /// correspond.  
        /// </summary>  
        /// <value>  
        /// The name of the importer in the database. This can be an empty string.  
        /// </value>  
        public string ImporterName  
        {  
            get => BackingItem.rcimportername;  
            set => BackingItem.rcimportername = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the external document count.  
        /// </summary>  
        /// <value>The external document count. This is a number that the other  
        /// application will send with the final set of documents denoting the  
        /// count of documents sent.  
        /// </value>  
        public long ExternalDocumentCount  
        {  
            get => BackingItem.extdoccount;  
            set => BackingItem.extdoccount = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the date the request created on.  
        /// </summary>  
        /// <value>The date this import was started.</value>  
        public DateTime Created  
        {  
            get => BackingItem.datecreated;  
            set => BackingItem.datecreated = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the last modified date.  
        /// </summary>  
        /// <value>The last date the record was modified in Smart Client or  
        /// Powerchart.</value>  
        public DateTime LastModified  
        {  
            get => BackingItem.lastmodified;  
            set => BackingItem.lastmodified = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the name of the Rc ext user.  
        /// </summary>  
        /// <value>The name of the Rc ext user.</value>  
        public string RCExtUser  
        {  
            get => BackingItem.rcextuser;  
            set => BackingItem.rcextuser = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the user who created the request by user number.  
        /// </summary>  
        /// <value>The created by.</value>  
        public long CreatedBy  
        {  
            get => BackingItem.createdusernum;  
            set => BackingItem.createdusernum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the user who last modified by user number.  
        /// </summary>  
        /// <value>The last modified by.</value>  
        public long LastModifiedBy  
        {  
            get => BackingItem.lastmodifiedusernum;  
            set => BackingItem.lastmodifiedusernum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the availability.  
        /// </summary>  
        /// <value>The availability of the request. Should be one of the  
        /// enumeration RCAvailability.</value>  
        public ReportCaptureAvailability Availability  
        {  
            get => RCUtil.GetAvailability(BackingItem.availabilityid);  
  
            set  
            {  
                if (value != ReportCaptureAvailability.OutOfRange)  
                {  
                    BackingItem.availabilityid = (long)value;  
                }  
            }  
        }  
  
        /// <summary>  
        /// Gets or sets the current action.  
        /// </summary>  
        /// <value>  
        /// The user action. Defaults to ReportCaptureAction.ReportCaptureImport  
        /// (the value is 1). Should be one of the ReportCaptureAction enumeration.  
        /// </value>  
        public ReportCaptureAction Action  
        {  
            get => (ReportCaptureAction)BackingItem.useractionid;  
  
            set  
            {  
                if (value != ReportCaptureAction.OutOfRange)  
                {  
                    BackingItem.useractionid = (long)value;  
                }  
            }  
        }  
  
        /// <summary>  
        /// Gets or sets the change reason.  
        /// </summary>  
        /// <value>  
        /// The change reason. Is a string explaining why the document's state  
        /// changed. Displayed to the end user in the smart client UI.  
        /// </value>  
        public string Reason  
        {  
            get => BackingItem.changereason;  
            // Null is stored as an empty string, so the column never receives null through this
            // setter.
            set => BackingItem.changereason = value == null ? string.Empty : value;  
        }  
  
        /// <summary>  
        /// Gets or sets whether or not the request has been deleted.  
        /// </summary>  
        /// <value>  
        /// Boolean indicating whether or not the request is deleted.  
        /// </value>  
        public bool Deleted  
        {  
            get => BackingItem.rcdeleted == 1;  
            set => BackingItem.rcdeleted = value ? 1 : 0;  
        }  
  
        /// <summary>  
        /// Gets a value indicating whether this record is dirty.  
        /// </summary>  
        /// <value>  
        ///   <c>true</c> if this record is dirty; otherwise, <c>false</c>.  
        /// </value>  
        public bool IsDirty => BackingItem.IsDirty;  
  
        /// <summary>  
        /// Gets a value indicating whether this is new.  
        /// </summary>  
        /// <value>  
        ///   <c>true</c> if this instance is new; otherwise, <c>false</c>.  
        /// </value>  
        public bool IsNew => BackingItem.IsNew;  
  
        /// <summary>  
        /// Saves this request in the database, when necessary.  
        /// </summary>  
        /// <returns>  
        /// True, if saved; false, otherwise.  
        /// </returns>  
        public bool Save()  
        {  
            return Save(null as ReportCaptureBatch);  
        }  
  
        /// <summary>  
        /// Saves this request in the database, when necessary.  
        /// </summary>  
        /// <param name="skipDerivations">if set to <c>true</c> [skip derivations].</param>  
        /// <returns>True, if saved; false, otherwise.</returns>  
        public bool Save(bool skipDerivations)  
        {  
            return Save(null as ReportCaptureBatch, skipDerivations);  
        }  
  
        /// <summary>  
        /// Saves this request in the database, when necessary.  
        /// </summary>  
        /// <param name="batch">  
        /// The ReportCaptureBatch containing this request. Pass a value in the case  
        /// where the batch is being updated and saved separately.  
        /// </param>  
        /// <returns>  
        /// True, if saved; false, otherwise.  
        /// </returns>  
        public bool Save(ReportCaptureBatch batch)  
        {  
            return Save(batch, false);  
        }  
  
        /// <summary>  
        /// Saves this request in the database, when necessary.  
        /// </summary>  
        /// <param name="batch">  
        /// The ReportCaptureBatch containing this request. Pass a value in the case  
        /// where the batch is being updated and saved separately.  
        /// </param>  
        /// <param name="skipDerivations">  
        /// If being saved as part of a batch import, skip the batch derivations since that  
        /// is being handled outside of this context.  
        /// </param>  
        /// <returns>  
        /// True, if saved; false, otherwise.  
        /// </returns>  
        private bool Save(ReportCaptureBatch batch, bool skipDerivations)  
        {  
            // A failed save skips the batch derivation, so the batch state only moves after the
            // request itself has been written.
            var retVal = false;  
  
            var requestDataAccess = new ReportCaptureRequestDataAccess(Session);  
            if (requestDataAccess.Save(this))  
            {  
                retVal = true;  
  
                if (!skipDerivations)  
                {  
                    // The passed batch is only used when it is the one this request belongs to;
                    // otherwise the batch is loaded and derived by ID, so a mismatched batch is
                    // left untouched.
                    if (batch != null && batch.BatchID == BatchID)  
                    {  
                        batch.DeriveBatchState();  
                    }  
                    else  
                    {  
                        ReportCaptureBatch.DeriveBatchState(Session, BatchID);  
                    }  
                }  
            }  
  
            return retVal;  
        }  
  
        /// <summary>  
        /// Determines whether this instance is done.  
        /// </summary>  
        /// <returns>True, if no further processing should be done, false otherwise</returns>  
        internal bool IsDone()  
        {  
            // Warning or Error ends processing regardless of state or availability.
            switch (RequestStatus)  
            {  
                case ReportCaptureStatus.Warning:  
                case ReportCaptureStatus.Error:  
                    return true;  
            }  
  
            // Success on its own is not enough; the state must also be SendErr.
            if (RequestStatus == ReportCaptureStatus.Success && RequestState == ReportCaptureState.SendErr)  
            {  
                return true;  
            }  
  
            if (Availability == ReportCaptureAvailability.Deleted)  
            {  
                return true;  
            }  
  
            return false;  
        }  
  
        /// <summary>  
        /// Creates a request.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="batchID">The batch ID.</param>  
        /// <param name="sequence">The sequence.</param>  
        /// <param name="facilityID">The facility ID.</param>  
        /// <param name="externalSystem">The external system.</param>  
        /// <returns>  
        /// The ID of the ReportCaptureRequest.  
        /// </returns>  
        internal static long CreateRequest(Session session, long batchID, long sequence, long facilityID, ExternalSystem externalSystem)  
        {  
            // The new row starts in state 3 with status and availability 0; the save skips batch
            // derivation because the batch is still being built.
            var backingItem = new repcaprequest  
            {  
                rcbatchnum = batchID,  
                seqnum = sequence,  
                rcstate = 0x3,  
                availabilityid = 0,  
                status = 0,  
                facilitynum = facilityID,  
                extsystemnum = externalSystem.ID,  
            };  
  
            var request = new ReportCaptureRequest(session, backingItem);  
            request.Save(true);  
            // The ID is read after the save, so it holds whatever key the data access layer
            // assigned while saving.
            return request.RequestID;  
        }  
  
        /// <summary>  
        /// Updates the given batch's requests via the given ExternalSystem to cancelling with the supplied reason.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="batchID">The batch ID.</param>  
        /// <param name="externalSystem">The external system.</param>  
        /// <param name="reason">The reason.</param>  
        /// <returns>The number of requests updated.</returns>  
        public static long UpdateRequestsToCanceling(Session session, long batchID, ExternalSystem externalSystem, string reason)  
        {  
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            // A null reason is sent as an empty string.
            return requestDataAccess.UpdateRequestsToCanceling(batchID, externalSystem, reason ?? string.Empty);  
        }  
  
        /// <summary>  
        /// Updates the given batch's requests via the given ExternalSystem to canceled with the supplied reason.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="batchID">The batch ID.</param>  
        /// <param name="externalSystem">The external system.</param>  
        /// <param name="reason">The reason.</param>  
        /// <returns>The number of requests updated.</returns>  
        public static long UpdateRequestsToCanceled(Session session, long batchID, ExternalSystem externalSystem, string reason)  
        {  
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.UpdateRequestsToCanceled(batchID, externalSystem, reason ?? string.Empty);  
        }  
  
        /// <summary>  
        /// Gets the specified request by ID.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="requestID">The request ID.</param>  
        /// <returns>  
        /// A ReportCaptureRequest.  
        /// </returns>  
        public static ReportCaptureRequest GetRequest(Session session, long requestID)  
        {  
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.GetRequest(requestID);  
        }  
  
        /// <summary>  
        /// Gets the list of requests.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="batchID">The batch ID.</param>  
        /// <param name="instanceIDs">Specific requests to fetch.</param>  
        /// <returns>  
        /// A list of Report Capture requests.  
        /// </returns>  
        public static ReportCaptureRequestList GetRequests(Session session, long batchID, List<long> instanceIDs = null)  
        {  
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.GetRequests(batchID, instanceIDs);  
        }  
  
        /// <summary>  
        /// Gets the list of requests for a given batch and external system.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="batchID">The batch ID.</param>  
        /// <param name="externalSystem">The external system.</param>  
        /// <returns>  
        /// A list of Report Capture requests.  
        /// </returns>  
        public static ReportCaptureRequestList GetRequests(Session session, long batchID, ExternalSystem externalSystem)  
        {  
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.GetRequests(batchID, externalSystem);  
        }  
  
        /// <summary>  
        /// Gets the ID of the request for a given batch, external system, MRN and account.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="batchID">The batch ID.</param>  
        /// <param name="externalSystem">The external system.</param>  
        /// <param name="mrn">The MRN.</param>  
        /// <param name="acct">The acct.</param>  
        /// <returns>  
        /// The request ID.  
        /// </returns>  
        public static long GetRequestID(Session session, long batchID, ExternalSystem externalSystem, string mrn, string acct)  
        {  
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.GetRequest(batchID, externalSystem, mrn, acct);  
        }  
  
        /// <summary>  
        /// Gets the specified request by batch (ID) and sequence order (this value is typically '0').  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="BatchID">The batch ID.</param>  
        /// <param name="SequenceOrder">The sequence order.</param>  
        /// <param name="externalSystem">The external system.</param>  
        /// <returns>  
        /// A ReportCaptureRequest.  
        /// </returns>  
        public static ReportCaptureRequest GetRequestByBatchIDandSequenceOrder(Session session, long BatchID, long SequenceOrder, ExternalSystem externalSystem)  
        {  
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.GetRequestByBatchIDandSequenceOrder(BatchID, SequenceOrder, externalSystem);  
        }  
  
        /// <summary>  
        /// Gets the columns of this request that are dirty.  
        /// </summary>  
        /// <returns>The names of the columns that are dirty.</returns>  
        public string[] GetDirtyColumns()  
        {  
            return BackingItem.GetDirtyColumns();  
        }  
  
        /// <summary>  
        /// Clears the dirty columns.  
        /// </summary>  
        internal void ClearDirtyColumns()  
        {  
            BackingItem.ClearDirtyColumns();  
        }  
  
        /// <summary>  
        /// Sets the error.  
        /// </summary>  
        /// <param name="isFatal">if set to <c>true</c> [is fatal].</param>  
        public void SetError(bool isFatal)  
        {  
            RequestStatus = isFatal ? ReportCaptureStatus.Error : ReportCaptureStatus.Warning;  
            Save();  
        }  
  
        /// <summary>  
        /// Sets the error.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="requestID">The request ID.</param>  
        /// <param name="isFatal">if set to <c>true</c> [is fatal].</param>  
        public static void SetError(Session session, long requestID, bool isFatal)  
        {  
            var request = GetRequest(session, requestID);  
            // An unknown ID is ignored without error.
            request?.SetError(isFatal);  
        }  
  
        /// <summary>  
        /// Sets the request to a sending state.  
        /// </summary>  
        public void SetSending()  
        {  
            // Availability is set before saving so a request that is sending is never saved as
            // available; derivation is skipped here.
            RequestState = ReportCaptureState.Sending;  
            Availability = ReportCaptureAvailability.Unavailable;  
            Save(true);  
        }  
  
        /// <summary>  
        /// Updates the requests.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="batchID">The batch ID.</param>  
        /// <param name="externalSystem">The external system.</param>  
        /// <param name="state">The state.</param>  
        /// <param name="status">The status.</param>  
        /// <param name="availability">The availability.</param>  
        public static void UpdateRequests(Session session, long batchID, ExternalSystem externalSystem, ReportCaptureState state, ReportCaptureStatus status, ReportCaptureAvailability availability)  
        {  
            // When all three values are OutOfRange nothing would be written, so the lookup and
            // save are skipped.
            if (state == ReportCaptureState.OutOfRange && status == ReportCaptureStatus.OutOfRange  
                && availability == ReportCaptureAvailability.OutOfRange)  
            {  
                TraceLogWriter.Write(string.Format("There is no need to update state, status or availability the requests with Batch ID:{0}", batchID));  
                return;  
            }  
  
            var requests = GetRequests(session, batchID, externalSystem);  
  
            var state_str = state != ReportCaptureState.OutOfRange  
                ? Environment.NewLine + "State:  " + state : string.Empty;  
            var status_str = status != ReportCaptureStatus.OutOfRange  
                ? Environment.NewLine + "Status: " + status : string.Empty;  
            var availability_str = availability != ReportCaptureAvailability.OutOfRange  
                ? Environment.NewLine + "Availability: " + availability : string.Empty;  
            if (requests != null && requests.Count > 0)  
            {  
                foreach (var request in requests)  
                {  
                    if (request != null)  
                    {  
                        // OutOfRange values are ignored by the setters, so only the given fields
                        // change; status still follows the escalation rules of RequestStatus.
                        request.RequestState = state;  
                        request.RequestStatus = status;  
                        request.Availability = availability;  
  
                        // Each request skips derivation and the batch is derived once after the
                        // loop instead of once per request.
                        request.Save(true);  
                        TraceLogWriter.Write(string.Format(  
                            "Successfully Updated Request {0} for BatchID: {1}{2}External System Type: {3}{4}{5}{6}{7}",  
                            request.RequestID, batchID, Environment.NewLine, externalSystem.ID, Environment.NewLine,  
                            state_str, status_str, availability_str));  
                    }  
                }  
  
                ReportCaptureBatch.DeriveBatchState(session, batchID);  
            }  
            else  
            {  
                // With no matching requests the batch is closed directly: Error status gives
                // SendErr, any other status gives Done.
                var batch = ReportCaptureBatch.GetBatch(session, batchID);  
                if (batch != null)  
                {  
                    batch.BatchState = status == ReportCaptureStatus.Error ? ReportCaptureState.SendErr : ReportCaptureState.Done;  
                    batch.BatchStatus = status;  
                    batch.Save();  
                }  
            }  
        }  
  
        /// <summary>
        /// Loads the request and derives its state, status and availability; an unknown ID does
        /// nothing.
        /// </summary>
        public static void DeriveRequestState(Session session, long requestID)  
        {  
            var request = GetRequest(session, requestID);  
            request?.DeriveRequestState();  
        }  
  
        /// <summary>
        /// Derives the request's state, status and availability from its documents and saves it.
        /// With no documents every "all" flag stays true and every "any" flag stays false.
        /// </summary>
        public void DeriveRequestState()  
        {  
            var documentsAllDone = true;  
            var documentsAnySuccessfullyCaptured = false;  
            var documentsAnyErrors = false;  
            long numDocumentsChecked = 0;  
            var documentsAllDoneOrNew = true;  
            var allDocumentsExpectedArrived = false;  
  
            foreach (var document in ReportCaptureDocument.GetDocumentsForRequestID(Session, RequestID))  
            {  
                var isDone = document.IsDone();  
                // Each flag latches: once an "all" flag is false or an "any" flag is true, later
                // documents do not change it.
                if (documentsAllDone)  
                {  
                    documentsAllDone = isDone;  
                }  
  
                if (!documentsAnySuccessfullyCaptured)  
                {  
                    documentsAnySuccessfullyCaptured = document.DocumentStatus == ReportCaptureDocumentStatus.Captured;  
                }  
  
                if (!documentsAnyErrors)  
                {  
                    documentsAnyErrors = document.DocumentStatus == ReportCaptureDocumentStatus.Error;  
                }  
  
                if (documentsAllDoneOrNew)  
                {  
                    documentsAllDoneOrNew = (isDone || document.DocumentStatus == ReportCaptureDocumentStatus.New);  
                }  
  
                // The count is compared with ExternalDocumentCount below; for example, 3 documents
                // against a count of 3 means all expected documents have arrived.
                numDocumentsChecked++;  
            }  
  
            // We need to take the case of zero expected files into account since -1 is technically valid  
            allDocumentsExpectedArrived = numDocumentsChecked == ExternalDocumentCount;  
  
            // Capture the desired state, which may not be
            // the requestState if we are switching to DONE
            var desiredRequestState = ReportCaptureState.OutOfRange;  
  
            // I'm only checking state here because I can't be sure it's not SAVE_TO_DB_ERR (or something else?)  
            if (ExternalDocumentCount != 0 && allDocumentsExpectedArrived && RequestStatus != ReportCaptureStatus.Error)  
            {  
                // Every document done gives SendErr; a mix of done and new documents moves
                // ImportingTo on to Importing.
                if (documentsAllDone)  
                {  
                    // Report has reached final state and we can process  
                    desiredRequestState = ReportCaptureState.SendErr;  
                }  
                else if (documentsAllDoneOrNew && RequestState == ReportCaptureState.ImportingTo)  
                {  
                    // Report is in mid-process  
                    desiredRequestState = ReportCaptureState.Importing;  
                }  
            }  
  
            // Check for case where there are no documents as this request will never receive any.  
            // When this occurs, we need to end the request.  
            if (ExternalDocumentCount == 0 && documentsAllDoneOrNew &&  
                RequestState == ReportCaptureState.ImportingTo &&  
                RequestStatus != ReportCaptureStatus.Error &&  
                RequestStatus != ReportCaptureStatus.Warning)  
            {  
                // With a count of 0 no document is expected, so the request is closed once it
                // reaches ImportingTo without errors.
                desiredRequestState = ReportCaptureState.SendErr;  
            }  
  
            // The following sections should not permit requestState  
            // to be set to DONE for duplicate keyworded or deleted  
            // documents at this point since the timing of those  
            // operations might differ. Instead, when the outer  
            // batch is finally DONE, it will ensure each request  
            // is marked with DONE.  
            RequestState = desiredRequestState;  
  
            // Any captured document maps to Success and otherwise any error document to Warning;
            // OutOfRange leaves the stored status as it is.
            var derivedStatus = documentsAnySuccessfullyCaptured  
                ? ReportCaptureStatus.Success  
                : documentsAnyErrors  
                    ? ReportCaptureStatus.Warning : ReportCaptureStatus.OutOfRange;  
  
            // Status goes through the setter, so an existing Error or Warning is never lowered.
            RequestStatus = derivedStatus;  
  
            // Only an unavailable request becomes available, and only once every expected document
            // has arrived.
            if (Availability == ReportCaptureAvailability.Unavailable && allDocumentsExpectedArrived)  
            {  
                if (documentsAllDone || (documentsAllDoneOrNew && RequestState == ReportCaptureState.Importing))  
                {  
                    Availability = ReportCaptureAvailability.Available;  
                }  
            }  
  
            // The plain Save runs batch derivation, so the batch is always re-derived after a
            // request is derived.
            Save();  
        }  
    }  
  
    /// <summary>  
    /// A list of report capture requests.  
    /// </summary>  
    public class ReportCaptureRequestList : List<ReportCaptureRequest>  
    {  
    }  
}  
