namespace Meldanix.Core.ReportCapture.Handlers
{
    using System;
    using static EventManager.ReportCaptureEventProperties;
    using Meldanix.Common;
    using RCDataAccess = Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase.ReportCaptureRequestDataAccess;
    using RCErrorDataAccess = Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase.ReportCaptureErrorDataAccess;
    using DA = FenteLor.repcaperror;

    /// <summary>
    /// Encapsulates a report capture error, which is an error that may have occured
    /// somewhere along the processing pipeline.
    /// </summary>
    public class ReportCaptureError
    {
        /// <summary>
        /// This record is created or wrapped at construction and never replaced; all properties
        /// read and write through it.
        /// </summary>
        readonly DA _error;

        internal Session Session { get; }

        /// <summary>
        /// Instantiates the report capture error.
        /// </summary>
        public ReportCaptureError(Session session)
            : this(session, new DA())
        {
        }

        /// <summary>
        /// A constructor to initialize the report capture error.
        /// </summary>
        public ReportCaptureError(Session session, DA error)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(error, nameof(error));
            this.Session = session;
            _error = error;
        }
        /// <summary>
        /// The primary ID of the error.
        /// </summary>
        public long ErrorID
        {
            get
            {
                return this._error.rcerrornum;
            }

            set
            {
                this._error.rcerrornum = value;
            }
        }

        /// <summary>
        /// The parent report capture batch ID.
        /// </summary>
        public long BatchID
        {
            get
            {
                return this._error.rcbatchnum;
            }

            set
            {
                this._error.rcbatchnum = value;
            }
        }

        /// <summary>
        /// The parent report capture request ID.
        /// </summary>
        public long RequestID
        {
            get
            {
                return this._error.rcrequestnum;
            }

            set
            {
                this._error.rcrequestnum = value;
            }
        }

        /// <summary>
        /// The primary ID of the document this error occurred on.
        /// </summary>
        public long DocumentID
        {
            get
            {
                return this._error.rcdocumentnum;
            }

            set
            {
                this._error.rcdocumentnum = value;
            }
        }

        /// <summary>
        /// The error code describing this error.
        /// </summary>
        public long ErrorCode
        {
            get
            {
                return this._error.rccode;
            }

            set
            {
                this._error.rccode = value;
            }
        }

        /// <summary>
        /// The data recieved with this error.
        /// </summary>
        public string ErrorData
        {
            get
            {
                return this._error.rcdata;
            }

            set
            {
                this._error.rcdata = value;
            }
        }

        /// <summary>
        /// The sequence within the batch where this error occurred.
        /// </summary>
        public long ErrorSequenceOrder
        {
            get
            {
                return this._error.seqnum;
            }

            set
            {
                this._error.seqnum = value;
            }
        }

        /// <summary>
        /// The time stamp of the error, set on insert into the database.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                return this._error.rctimestamp;
            }

            // Private setter: the only place the time stamp is assigned is Insert, just before the
            // row is written.
            private set
            {
                this._error.rctimestamp = value;
            }
        }

        /// <summary>
        /// Indicates whether or not this object was created in the data access layer
        /// or from data returned from the database
        /// </summary>
        public bool IsNew
        {
            get
            {
                return this._error.IsNew;
            }
        }

        /// <summary>
        /// Request errors come from the request data access, while the batch and all-errors queries
        /// use the error data access.
        /// </summary>
        public static ReportCaptureRequestErrorList GetErrorsForRequestID(Session session, long requestID)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetRequestErrors(requestID);
        }

        public static ReportCaptureRequestErrorList GetAllReportCaptureErrors(Session session)
        {
            var rcerrorda = new RCErrorDataAccess(session);
            return rcerrorda.GetAllRCErrors();
        }

        public static ReportCaptureRequestErrorList GetErrorsForBatchID(Session session, long batchID)
        {
            var rcda = new RCErrorDataAccess(session);
            return rcda.GetErrorsForBatchID(batchID);
        }

        /// <summary>
        /// Stamps local server time (DateTime.Now, not UTC) before inserting, so the stored time
        /// stamp reflects the insert moment. Inserting the same object twice writes it twice with a
        /// new time stamp.
        /// </summary>
        public void Insert()
        {
            var rcerrorda = new RCErrorDataAccess(this.Session);
            this.TimeStamp = DateTime.Now;
            rcerrorda.Insert(this._error);
        }
    }
}
