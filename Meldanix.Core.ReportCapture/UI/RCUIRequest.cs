/*
 * Wraps a ReportCaptureRequest handler object for display: every property except DocumentsReceived
 * reads and writes the wrapped object directly, and DocumentsReceived is a count supplied by
 * whoever builds the wrapper. The display-name methods turn the state, status, availability and
 * external system enum values into localized strings through Strings.GetString, and resolve the
 * last updating user through the cached user info for the session's data source. RCUIRequestList
 * builds one wrapper per request and counts each request's loaded documents. GetRequestList is the
 * entry point that fetches a batch's requests and hands them to that list.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.UI {

    ///<summary>
    /// A object that represents a request,
    /// information is coming from the transmission engine to the results UI
    ///</summary>
    public class RCUIRequest {

        /// <summary>
        /// Setters write straight into this object, so changing a property here changes the handler
        /// object the caller passed in.
        /// </summary>
        private readonly ReportCaptureRequest _reportCaptureRequest;
        /// <summary>
        /// Used only to reach the data source name when looking up the user in GetUserDisplayName.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// documentsReceived is not validated; RCUIRequestList passes the number of loaded
        /// documents found for the request, or 0 when the lookup returns null.
        /// </summary>
        public RCUIRequest(Session session, ReportCaptureRequest reportCaptureRequest, long documentsReceived) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(reportCaptureRequest, nameof(reportCaptureRequest));

            _session = session;
            _reportCaptureRequest = reportCaptureRequest;
            // Kept on this wrapper rather than on the handler object, so it is not part of the
            // wrapped request.
            DocumentsReceived = documentsReceived;
        }

        public long BatchID {
            get { return _reportCaptureRequest.BatchID; }
            set { _reportCaptureRequest.BatchID = value; }
        }
        public long RequestID {
            get { return _reportCaptureRequest.RequestID; }
            set { _reportCaptureRequest.RequestID = value; }
        }
        public long Sequence {
            get { return _reportCaptureRequest.RequestSequenceOrder; }
            set { _reportCaptureRequest.RequestSequenceOrder = value; }
        }
        public ReportCaptureState State {
            get { return _reportCaptureRequest.RequestState; }
            set { _reportCaptureRequest.RequestState = value; }
        }
        public ReportCaptureStatus Status {
            get { return _reportCaptureRequest.RequestStatus; }
            set { _reportCaptureRequest.RequestStatus = value; }
        }
        public ReportCaptureAvailability Availability {
            get { return _reportCaptureRequest.Availability; }
            set { _reportCaptureRequest.Availability = value; }
        }
        public string ImporterName {
            get { return _reportCaptureRequest.ImporterName; }
            set { _reportCaptureRequest.ImporterName = value; }
        }
        public long LastUpdateUser {
            get { return _reportCaptureRequest.LastModifiedBy; }
            set { _reportCaptureRequest.LastModifiedBy = value; }
        }
        public DateTime CreatedDateTime {
            get { return _reportCaptureRequest.Created; }
            set { _reportCaptureRequest.Created = value; }
        }
        public DateTime LastUpdatedDateTime {
            get { return _reportCaptureRequest.LastModified; }
            set { _reportCaptureRequest.LastModified = value; }
        }
        public ExternalSystemType ExternalSystem {
            // Read-only; the value comes from the request's ExternalSystem object on each access.
            get { return _reportCaptureRequest.ExternalSystem.SystemType; }
        }
        public long ExternalSystemID {
            // Read-only and, like ExternalSystem, read through the request's ExternalSystem object
            // on every get.
            get { return _reportCaptureRequest.ExternalSystem.ID; }
        }
        public long DocumentsExpected {
            // The expected count is stored on the handler, whereas DocumentsReceived comes from
            // the constructor, so the two numbers come from different sources.
            get { return _reportCaptureRequest.ExternalDocumentCount; }
            set { _reportCaptureRequest.ExternalDocumentCount = value; }
        }
        /// <summary>
        /// A plain auto-property; setting it does not touch the wrapped request.
        /// </summary>
        public long DocumentsReceived { get; set; }

        /// <summary>
        /// A list of all requests for a given batchID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">A valid batch identifier.</param>
        /// <returns>A List of RCUIRequests</returns>
        public static RCUIRequestList GetRequestList(Session session, long batchID) {
            // Fetches every request record for the batch; the list constructor then runs one
            // loaded-document lookup per record.
            var records = ReportCaptureRequest.GetRequests(session, batchID);

            // If the fetch returns null, the list constructor skips the loop and an empty list
            // results.
            return new RCUIRequestList(session, records);
        }

        public string GetStateDisplayName() {
            // Maps the wrapped request's current state, read at call time, so a change made
            // through the State setter shows up here.
            return GetReportCaptureState(State);
        }

        public string GetStatusDisplayName() {
            return GetReportCaptureStatus(Status);
        }

        public string GetUserDisplayName() {
            // Looks up the user whose id is stored in LastUpdateUser in the cache for this
            // session's data source.
            var userInfo = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(LastUpdateUser);
            if(userInfo != null) {
                return userInfo.DisplayName;
            }

            // An id with no matching cached user gives an empty string rather than null.
            return string.Empty;
        }
        public string GetAvailabilityDisplayName() {
            return GetReportCaptureAvailability(Availability);
        }
        public string GetExternalSystemDisplayName() {
            return GetExternalSystem(ExternalSystem);
        }

        #region Helpers

        /// <summary>
        /// Converts a ReportCapture State value into its related meaning.
        /// </summary>
        /// <param name="stateValue">The state value.</param>
        /// <returns>The state meaning.</returns>
        private string GetReportCaptureState(ReportCaptureState stateValue) {
            // Starts from the unknown string, so any state value without a case below is shown as
            // unknown.
            string retStatus = Strings.GetString("STR_RC_UNKNOWN");
            switch(stateValue) {
                case ReportCaptureState.Initiated:
                    retStatus = Strings.GetString("STR_RC_ROI_STATUS_INITIATED");
                    break;
                case ReportCaptureState.ReadyForExternalSystem:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_READYTOBESENTEXTERNALSYSTEM");
                    break;
                case ReportCaptureState.ExternalSystem:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_SENDINGTOEXTERNALSYSTEM");
                    break;
                case ReportCaptureState.SentToExternalSystem:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_SENTTOEXTERNALSYSTEM");
                    break;
                case ReportCaptureState.Importing:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_IMPORTING");
                    break;
                case ReportCaptureState.ReadyForLoad:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_READYTOBELOADED");
                    break;
                case ReportCaptureState.Loading:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_LOADING");
                    break;
                case ReportCaptureState.Completed:
                    retStatus = Strings.GetString("STR_RC_WVC_COMPLETED");
                    break;
            }

            return retStatus;
        }

        /// <summary>
        /// Converts a ReportCapture Status value into its related meaning.
        /// </summary>
        /// <param name="statusValue">The status value.</param>
        /// <returns>The status meaning.</returns>
        private string GetReportCaptureStatus(ReportCaptureStatus statusValue) {
            // Only NoError, Error and Warning have cases; any other status value keeps the unknown
            // string.
            string retStatus = Strings.GetString("STR_RC_UNKNOWN");
            switch(statusValue) {
                case ReportCaptureStatus.NoError:
                    retStatus = Strings.GetString("STR_RC_NO_ERROR");
                    break;
                case ReportCaptureStatus.Error:
                    retStatus = Strings.GetString("STR_RC_ERROR");
                    break;
                case ReportCaptureStatus.Warning:
                    retStatus = Strings.GetString("STR_RC_WARNING");
                    break;
            }

            return retStatus;
        }

        /// <summary>
        /// Converts a ReportCapture availability value into its related meaning.
        /// </summary>
        /// <param name="availabilityValue">The availability value.</param>
        /// <returns>The availability meaning.</returns>
        private string GetReportCaptureAvailability(ReportCaptureAvailability availabilityValue) {
            // The default and the explicit Unknown case below yield the same string; other values
            // without a case also end up as unknown.
            string retStatus = Strings.GetString("STR_RC_UNKNOWN");
            switch(availabilityValue) {
                case ReportCaptureAvailability.Unknown:
                    retStatus = Strings.GetString("STR_RC_UNKNOWN");
                    break;
                case ReportCaptureAvailability.Ready:
                    retStatus = Strings.GetString("STR_RC_READY");
                    break;
                case ReportCaptureAvailability.Working:
                    retStatus = Strings.GetString("STR_WORKING");
                    break;
                case ReportCaptureAvailability.Paused:
                    retStatus = Strings.GetString("STR_PAUSED");
                    break;
                case ReportCaptureAvailability.Canceling:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_CANCELING");
                    break;
                case ReportCaptureAvailability.Cancelled:
                    retStatus = Strings.GetString("STR_RC_REPORT_CAPTURE_CANCELED");
                    break;
                case ReportCaptureAvailability.Ignored:
                    retStatus = Strings.GetString("STR_RC_IGNORED");
                    break;
            }
            
            return retStatus;
        }

        /// <summary>
        /// Converts an ExternalSystemType value into its related meaning.
        /// </summary>
        /// <param name="externalSystemValue">The external system type value.</param>
        /// <returns>The external system meaning.</returns>
        private string GetExternalSystem(ExternalSystemType externalSystemValue) {
            // Only the three Meditech types are mapped; any other external system type is shown as
            // unknown.
            string retStatus = Strings.GetString("STR_RC_UNKNOWN");
            switch(externalSystemValue) {
                case ExternalSystemType.Meditech:
                    retStatus = Strings.GetString("STR_RC_MEDITECH");
                    break;
                case ExternalSystemType.MeditechClientServer:
                    retStatus = Strings.GetString("STR_RC_MEDITECH_CLIENT_SERVER");
                    break;
                case ExternalSystemType.MeditechMaximalAccessTechnology:
                    retStatus = Strings.GetString("STR_RC_MEDITECH_MAT");
                    break;
            }
            
            return retStatus;
        }

        #endregion
    }
    #region Lists
    /// <summary>
    /// A list of RCUIRequest wrappers built in one pass from a handler request list, with a
    /// received-document count filled in for each.
    /// </summary>
    public class RCUIRequestList : List<RCUIRequest> {

        public RCUIRequestList(Session session, ReportCaptureRequestList repcapRequestList) {
            // The session is required, but a null request list is allowed and simply yields an
            // empty list.
            Guard.VerifyArgumentNotNull(session, nameof(session));

            if(repcapRequestList != null) {
                foreach(ReportCaptureRequest rcr in repcapRequestList) {
                    // One lookup per request, so building the list costs as many calls as there
                    // are requests.
                    var loadedDocs = ReportCaptureDocument.GetLoadedDocumentsForRequestID(session, rcr.RequestID);
                    // A null result counts as 0; for example, a request with 4 loaded documents
                    // gets DocumentsReceived 4.
                    var docs = loadedDocs == null ? 0 : loadedDocs.Count;

                    var rcuiReq = new RCUIRequest(session, rcr, docs);
                    Add(rcuiReq);
                }
            }
        }
    }
    #endregion
}
