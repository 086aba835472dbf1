/*
 * Wraps a ReportCaptureDocument handler object for display, with each property reading and writing
 * the wrapped object directly. GetDocList and GetDocListFromBatch fetch document records, for one
 * request or for one batch, and pass them to RCUIRequestDocsList, which wraps each record.
 * GetBatchID and GetUserDisplayName use the stored session to look up the owning request or a
 * user, so each call does its own lookup.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.UI {

    ///<summary>
    /// A object that represents a document,
    /// information is coming from the transmission engine to the results UI
    ///</summary>
    public class RCUIRequestDocs {

        /// <summary>
        /// All public properties pass through to this object, so setting them changes the document
        /// object the caller passed in.
        /// </summary>
        private readonly ReportCaptureDocument _reportCaptureDocument;
        /// <summary>
        /// Kept only for GetBatchID and GetUserDisplayName, which need it for their lookups.
        /// </summary>
        private readonly Session _session;


        public RCUIRequestDocs(Session session, ReportCaptureDocument reportCaptureDocument) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(reportCaptureDocument, nameof(reportCaptureDocument));

            _session = session;
            _reportCaptureDocument = reportCaptureDocument;
        }

        public long DocumentID {
            get { return _reportCaptureDocument.DocumentID; }
            set { _reportCaptureDocument.DocumentID = value; }
        }
        public long RequestID {
            get { return _reportCaptureDocument.RequestID; }
            set { _reportCaptureDocument.RequestID = value; }
        }
        public long DocumentSequenceOrder {
            get { return _reportCaptureDocument.DocumentSequenceOrder; }
            set { _reportCaptureDocument.DocumentSequenceOrder = value; }
        }
        public string ExternalDocumentType {
            get { return _reportCaptureDocument.ExternalDocumentType; }
            set { _reportCaptureDocument.ExternalDocumentType = value; }
        }
        public ReportCaptureDocumentStatus DocumentStatus {
            get { return _reportCaptureDocument.DocumentStatus; }
            set { _reportCaptureDocument.DocumentStatus = value; }
        }
        public long FileTypeID {
            get { return _reportCaptureDocument.FileTypeID; }
            set { _reportCaptureDocument.FileTypeID = value; }
        }
        public string FilePath {
            get { return _reportCaptureDocument.FilePath; }
            set { _reportCaptureDocument.FilePath = value; }
        }
        public long OnBaseDocumentID {
            get { return _reportCaptureDocument.OnBaseDocumentID; }
            set { _reportCaptureDocument.OnBaseDocumentID = value; }
        }
        public DateTime Created {
            get { return _reportCaptureDocument.Created; }
            set { _reportCaptureDocument.Created = value; }
        }
        public DateTime LastModified {
            get { return _reportCaptureDocument.LastModified; }
            set { _reportCaptureDocument.LastModified = value; }
        }
        public long CreatedBy {
            get { return _reportCaptureDocument.CreatedBy; }
            set { _reportCaptureDocument.CreatedBy = value; }
        }
        public long LastModifiedBy {
            get { return _reportCaptureDocument.LastModifiedBy; }
            set { _reportCaptureDocument.LastModifiedBy = value; }
        }
        public ReportCaptureAvailability Availability {
            get { return _reportCaptureDocument.Availability; }
            set { _reportCaptureDocument.Availability = value; }
        }
        public long ProcessID {
            get { return _reportCaptureDocument.ProcessID; }
            set { _reportCaptureDocument.ProcessID = value; }
        }
        public string Reason {
            get { return _reportCaptureDocument.Reason; }
            set { _reportCaptureDocument.Reason = value; }
        }
        public long OnBaseDocumentRevision {
            get { return _reportCaptureDocument.OnBaseDocumentRevision; }
            set { _reportCaptureDocument.OnBaseDocumentRevision = value; }
        }

        /// <summary>
        /// A list of all documents for a given requestID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="requestID">A valid request identifier.</param>
        /// <returns>A List of RCUIRequestDocs</returns>
        public static RCUIRequestDocsList GetDocList(Session session, long requestID) {
            // Fetches the records for one request; a null result leads to an empty list in
            // RCUIRequestDocsList.
            var records = Handlers.ReportCaptureDocument.GetDocumentsForRequestID(session, requestID);

            return new RCUIRequestDocsList(session, records);
        }


        /// <summary>
        /// Any loaded document in a given batch.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batchID">A valid batch identifier.</param>
        /// <returns>A list of doc transmissions that have been loaded in a batch</returns>
        public static RCUIRequestDocsList GetDocListFromBatch(Session session, long batchID) {
            // Gathers the records by batch number instead of by request, then wraps them the same
            // way as GetDocList.
            var records = Handlers.ReportCaptureDocument.GetRCDocumentListForBatchID(session, batchID);

            return new RCUIRequestDocsList(session, records);
        }

        public long GetBatchID() {
            // Looks up the request on every call; the batch number is not cached on the wrapper.
            var request = ReportCaptureRequest.GetRequest(_session, RequestID);
            // Returns -1 when no request is found for RequestID, so callers must treat -1 as "no
            // batch".
            return request == null ? -1 : request.BatchID;
        }

        public string GetUserDisplayName(bool isCreator) {
            UserInfo userInfo;
            // true looks up the creator (CreatedBy); false looks up the last modifier
            // (LastModifiedBy).
            if(isCreator) {
                userInfo = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(CreatedBy);
            } else {
                userInfo = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(LastModifiedBy);
            }
            if(userInfo != null) {
                return userInfo.DisplayName;
            }

            // An id with no cached user gives an empty string rather than null.
            return string.Empty;
        }
    }
    #region Lists
    public class RCUIRequestDocsList : List<RCUIRequestDocs> {

        /// <summary>
        /// The session is required, while a null record list yields an empty list; records are
        /// wrapped in their incoming order.
        /// </summary>
        public RCUIRequestDocsList(Session session, ReportCaptureDocumentList RCDL) {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            if(RCDL != null) {
                foreach(ReportCaptureDocument doc in RCDL) {
                    var rcuiReq = new RCUIRequestDocs(session, doc);
                    Add(rcuiReq);
                }
            }
        }
    }
    #endregion
}
