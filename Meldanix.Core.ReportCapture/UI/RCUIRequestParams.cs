/*
 * Wraps a ReportCaptureRequestParameter handler object so its sequence number, name and value can
 * be shown and edited, each property writing straight through to the wrapped object. GetParamsList
 * fetches every parameter of one request and RCUIRequestParamsList wraps each record in the order
 * received.
 */
using Meldanix.Common;
using Meldanix.Core.ReportCapture.Handlers;
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.UI {
    ///<summary>
    /// A object that represents a parameters,
    /// information is coming from the transmission engine to the transmissions UI.
    ///</summary>
    public class RCUIRequestParams {

        /// <summary>
        /// The single source of all three properties; edits through them change this object, not a
        /// copy held by the wrapper.
        /// </summary>
        private readonly ReportCaptureRequestParameter _reportCaptureRequestParameters;
        /// <summary>
        /// Stored but not read by any member of this class.
        /// </summary>
        private readonly Session _session;

        public RCUIRequestParams(Session session, ReportCaptureRequestParameter reportCaptureRequestParameters) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(reportCaptureRequestParameters, nameof(reportCaptureRequestParameters));

            _session = session;
            _reportCaptureRequestParameters = reportCaptureRequestParameters;
        }

        public long Sequence {
            // Exposed as Sequence, but it reads and writes the handler's SequenceNumber.
            get { return _reportCaptureRequestParameters.SequenceNumber; }
            set { _reportCaptureRequestParameters.SequenceNumber = value; }
        }
        public string Name {
            get { return _reportCaptureRequestParameters.Name; }
            set { _reportCaptureRequestParameters.Name = value; }
        }
        public string Value {
            get { return _reportCaptureRequestParameters.Value; }
            set { _reportCaptureRequestParameters.Value = value; }
        }

        /// <summary>
        /// A list of all parameters for a respective requestID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="requestID">A valid request identifier.</param>
        public static RCUIRequestParamsList GetParamsList(Session session, long requestID) {
            // Fetches by request id; a null result becomes an empty list in RCUIRequestParamsList.
            var records = ReportCaptureRequestParameter.GetParametersForRequestID(session, requestID);

            return new RCUIRequestParamsList(session, records);
        }
    }
    #region Lists
    public class RCUIRequestParamsList : List<RCUIRequestParams> {
        public RCUIRequestParamsList(Session session, ReportCaptureRequestParametersList RCRPL) {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The session is required, but a null parameter list is allowed and leaves the list
            // empty.
            if(RCRPL != null) {
                foreach(ReportCaptureRequestParameter param in RCRPL) {
                    var param_UI = new RCUIRequestParams(session, param);
                    Add(param_UI);
                }
            }
        }
    }
    #endregion
}
