using System;
using System.Runtime.Serialization;

using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;


namespace Meldanix.Core.ReportCapture
{
	/// <summary>
	/// Exception for failures while capturing reports. Constructors that take a session save an
	/// error record and mark the affected request or batch, so building one has database side
	/// effects.
	/// </summary>
	[Serializable()]
	public class ReportCaptureException : MeldanixException
	{
		private const string _errorCode = "REPORTCAPTUREEXCEPTION";


		/// <summary>
		/// -1 means "not set" for every ID and the sequence; the constructors and the copy into the
		/// error record test against -1, so keep that sentinel if these are changed.
		/// </summary>
		private long _errorID			= -1;
		private long _batchID			= -1;
		private long _requestID			= -1;
		private long _documentID		= -1;
		private long _sequence			= -1;
		/// <summary>
		/// Placeholder time kept only until a saved error supplies its own timestamp.
		/// </summary>
		private DateTime _timeStamp		= new DateTime(1964,1,1);
		private bool _isFatal			= true;


		/// <summary>
		/// Default constructor.
		/// </summary>
		public ReportCaptureException()
		{
		}

		/// <summary>
		/// Constructor that contains error and fatality information; insert optional.
		/// </summary>
		public ReportCaptureException(ReportCaptureError rcError, bool isFatal) : this(rcError, null, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains error and fatality information; inner exception and insert optional.
		/// </summary>
		public ReportCaptureException(ReportCaptureError rcError, Exception innerException, bool isFatal)
			: base(rcError != null ? rcError.ErrorData : null, _errorCode, innerException)
		{
			if (rcError != null)
			{
				// Insert only an error that is new and has no ID yet, so wrapping an already saved
				// error does not store it a second time.
				if (rcError.IsNew && rcError.ErrorID == -1)
				{
					rcError.Insert();
				}
				// Fields are copied after any insert so that ErrorID and TimeStamp hold the values
				// given by the save rather than the -1 and placeholder defaults.
				_errorID = rcError.ErrorID;
				_batchID = rcError.BatchID;
				_requestID = rcError.RequestID;
				_documentID = rcError.DocumentID;
				_sequence = rcError.ErrorSequenceOrder;
				_timeStamp = rcError.TimeStamp;
			}

			// Fatality is set even when rcError is null; then every ID stays -1 and the base
			// message is null.
			_isFatal = isFatal;
		}

		/// <summary>
		/// Constructor that contains error and fatality information; insert essential.
		/// </summary>
		public ReportCaptureException(ReportCaptureError rcError)
			: this(rcError, null, true)
		{
		}

		/// <summary>
		/// Constructor that contains error and fatality information; inner exception and essential insert.
		/// </summary>
		public ReportCaptureException(ReportCaptureError rcError, Exception innerException)
			: this(rcError, innerException, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, string message)
			: this(session, batchID, message, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, string message, bool isFatal)
			: this(session, batchID, -1, -1, -1, message, null, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception, assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, string message, Exception innerException)
			: this(session, batchID, -1, -1, -1, message, innerException, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception and give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, string message, Exception innerException, bool isFatal)
			: this(session, batchID, -1, -1, -1, message, innerException, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, string message)
			: this(session, batchID, requestID, -1, -1, message, null, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, string message, bool isFatal)
			: this(session, batchID, requestID, -1, -1, message, null, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception, assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, string message, Exception innerException)
			: this(session, batchID, requestID, -1, -1, message, innerException, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception and give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, string message, Exception innerException, bool isFatal)
			: this(session, batchID, requestID, -1, -1, message, innerException, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, string message)
			: this(session, batchID, requestID, documentID, -1, message, null, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, string message, bool isFatal)
			: this(session, batchID, requestID, documentID, -1, message, null, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception, assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, string message, Exception innerException)
			: this(session, batchID, requestID, documentID, -1, message, innerException, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception and give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, string message, Exception innerException, bool isFatal)
			: this(session, batchID, requestID, documentID, -1, message, innerException, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, long sequence, string message)
			: this(session, batchID, requestID, documentID, sequence, message, null, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, long sequence, string message, bool isFatal)
			: this(session, batchID, requestID, documentID, sequence, message, null, isFatal)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception, assumed fatal.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, long sequence, string message, Exception innerException)
			: this(session, batchID, requestID, documentID, sequence, message, innerException, true)
		{
		}

		/// <summary>
		/// Constructor that contains the error data and information; inner exception and give fatality.
		/// </summary>
		public ReportCaptureException(Session session, long batchID, long requestID, long documentID, long sequence, string message, Exception innerException, bool isFatal)
			: base(message, _errorCode, innerException)
		{
			// Kept on the exception so callers can read the IDs even if saving the error record
			// below fails.
			this._batchID = batchID;
			this._requestID = requestID;
			this._documentID = documentID;
			this._sequence = sequence;

			// Save the fatality of the message for external call.
			this._isFatal = isFatal;

			// Save the error regardless
			try
			{
				// Written before the database work, so the message still reaches the error viewer
				// when the insert or status update throws.
				ErrorViewerWriter.WriteMessage(message);
				ReportCaptureError rece = new ReportCaptureError(session);

				// Only IDs the caller supplied are copied; -1 arguments leave the new record's own
				// defaults alone.
				if (batchID != -1)
					rece.BatchID = batchID;
				if (requestID != -1)
					rece.RequestID = requestID;
				if (documentID != -1)
					rece.DocumentID = documentID;
				if (sequence != -1)
					rece.ErrorSequenceOrder = sequence;
				rece.ErrorData = message;

				rece.Insert();

				_errorID = rece.ErrorID;
				_timeStamp = rece.TimeStamp;


				// Set the status on the request.
				if (requestID != -1)
				{
					// A request that is found takes the status and the method returns, so the
					// batch is not touched. The batch is updated only when no request ID was given
					// or the request was not found.
					ReportCaptureRequest rcreq = ReportCaptureRequest.GetRequest(session, requestID);
					if (rcreq != null)
					{
						rcreq.RequestStatus = _isFatal ? ReportCaptureStatus.Error : ReportCaptureStatus.Warning;
						// The false argument is passed to Save as it stands.
						rcreq.Save(false);
						return;
					}
				}

				// Set the status on the batch.
				if (batchID != -1)
				{
					ReportCaptureBatch batch = ReportCaptureBatch.GetBatch(session, batchID);
					if (batch != null)
					{
						// A fatal error also moves the batch to Completed; a warning changes only
						// the status and leaves the state as it was.
						if (isFatal)
						{
							batch.BatchState = ReportCaptureState.Completed;
							batch.BatchStatus = ReportCaptureStatus.Error;
						}
						else
						{
							batch.BatchStatus = ReportCaptureStatus.Warning;
						}
						batch.Save();
					}
				}
			}
			catch (Exception e)
			{
				// Failures in saving are written out and swallowed, so constructing the exception
				// never throws from here and the caller's original error is not masked.
				ErrorViewerWriter.Write(e);
			}
		}


		#region Properties

		/// <summary>
		/// Read-Write. Flag indcating whether this error is fatal to the process.
		/// </summary>
		public bool IsFatal
		{
			get { return this._isFatal; }
			set { this._isFatal = value; }
		}

		/// <summary>
		/// Read-Write. timestamp of when the error occurred.
		/// </summary>
		public DateTime TimeStamp
		{
			get { return this._timeStamp; }
			set { this._timeStamp = value; }
		}

		/// <summary>
		/// Read-Write. Sequence # of error (if multiple errors for a given batch, in the proper order).
		/// </summary>
		public long Sequence
		{
			get { return this._sequence; }
			set { this._sequence = value; }
		}

		/// <summary>
		/// Read-Write. The DocumentID of the document that has the error.
		/// </summary>
		public long DocumentID
		{
			get { return this._documentID; }
			set { this._documentID = value; }
		}

		/// <summary>
		/// Read-Write. The RequestID of the request that has the error.
		/// </summary>
		public long RequestID
		{
			get { return this._requestID; }
			set { this._requestID = value; }
		}

		/// <summary>
		/// Read-Write. The BatchID of the batch that has the error.
		/// </summary>
		public long BatchID
		{
			get { return this._batchID; }
			set { this._batchID = value; }
		}

		/// <summary>
		/// Read-Write. The ErrorID of the error.
		/// </summary>
		public long ErrorID
		{
			get { return this._errorID; }
			set { this._errorID = value; }
		}

		#endregion


		#region Serialization Methods

		/// <summary>
		/// Special constructor for serialization.
		/// </summary>
		protected ReportCaptureException(SerializationInfo info, StreamingContext context)
			: base(info, _errorCode, context)
		{
			// _isFatal is neither read here nor written in GetObjectData, so after a round trip it
			// takes the field initializer's value of true, whatever it was before.
			if (info != null)
			{
				this._errorID = info.GetInt64("_errorID");
				this._batchID = info.GetInt64("_batchID");
				this._requestID = info.GetInt64("_requestID");
				this._documentID = info.GetInt64("_documentID");
				this._sequence = info.GetInt64("_sequence");
				this._timeStamp = info.GetDateTime("_timeStamp");
			}
		}

		/// <summary>
		/// This method is called while serializing this object.
		/// Overridden to serialize our members on top of the base class members.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data goes first; the key names here must match those read in the serialization
			// constructor.
			base.GetObjectData(info, context);
			if (info != null)
			{
				info.AddValue("_errorID", this._errorID);
				info.AddValue("_batchID", this._batchID);
				info.AddValue("_requestID", this._requestID);
				info.AddValue("_documentID", this._documentID);
				info.AddValue("_sequence", this._sequence);
				info.AddValue("_timeStamp", this._timeStamp);
			}
		}

		#endregion
	}
}
