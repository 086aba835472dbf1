/*
 * Wraps a ReportCaptureError handler object for display, passing its id, document, code, data and
 * sequence through read/write properties and exposing its timestamp as read-only. GetErrorList
 * fetches the errors recorded for a request and RCUIRequestErrorList wraps each one in the order
 * received.
 */
using Meldanix.Common;
using Meldanix.Core.ReportCapture.Handlers;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.UI {

    ///<summary>
    /// A object that represents an error,
    /// information is coming from the transmission engine to the transmissions UI.
    ///</summary>
    public class RCUIRequestError {

        /// <summary>
        /// Setters write straight into this object, so edits here change the error object the
        /// caller passed in.
        /// </summary>
        private readonly ReportCaptureError _reportCaptureError;
        /// <summary>
        /// Stored but not read by any member of this class.
        /// </summary>
        private readonly Session _session;


        public RCUIRequestError(Session session, ReportCaptureError reportCaptureError) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(reportCaptureError, nameof(reportCaptureError));

            _session = session;
            _reportCaptureError = reportCaptureError;
        }

        public long ErrorID {
            get { return _reportCaptureError.ErrorID; }
            set { _reportCaptureError.ErrorID = value; }
        }
        public long DocumentID {
            get { return _reportCaptureError.DocumentID; }
            set { _reportCaptureError.DocumentID = value; }
        }
        public long ErrorCode {
            get { return _reportCaptureError.ErrorCode; }
            set { _reportCaptureError.ErrorCode = value; }
        }
        public string ErrorData {
            get { return _reportCaptureError.ErrorData; }
            set { _reportCaptureError.ErrorData = value; }
        }
        public long Sequence {
            get { return _reportCaptureError.ErrorSequenceOrder; }
            set { _reportCaptureError.ErrorSequenceOrder = value; }
        }
        public System.DateTime TimeStamp {
            // Read-only here; the timestamp can only be changed on the wrapped error object.
            get { return _reportCaptureError.TimeStamp; }
        }


        /// <summary>
        /// A list of all errors for a respective requestID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="requestID">A valid request identifier.</param>
        /// <returns>A List of RCUIRequestError.</returns>
        public static RCUIRequestErrorList GetErrorList(Session session, long requestID) {
            // Errors are fetched by request id, not by document id, even though each error carries
            // a DocumentID.
            var records =ReportCaptureError.GetErrorsForRequestID(session, requestID);

            return new RCUIRequestErrorList(session, records);
        }
    }
    #region Lists
    public class RCUIRequestErrorList : List<RCUIRequestError> {
        public RCUIRequestErrorList(Session session , ReportCaptureRequestErrorList RCREL) {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // A null error list is allowed and results in an empty list; the session must still be
            // non-null.
            if(RCREL != null) {
                foreach(ReportCaptureError rcError in RCREL) {
                    var rcError_UI = new RCUIRequestError(session,rcError);
                    Add(rcError_UI);
                }
            }
        }
    }
    #endregion
}
