using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Represents an individual message instance that has been added to the database and will be managed by EIS for delivery to its subscribers. 
	/// </summary>
	public class MessageInstance
		: DataObjectContainer<eismbsendqueue>, IDataIndexedById, ICoreObjectIndexedById
	{
		/// <summary>
		/// The unique identifier for the message instance. Databae row in the eismbsendqueue database table
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.eismsgnum;
			}
		}

		/// <summary>
		/// The type of message this is. (Message Type contains metadata about how the message should be processed
		/// </summary>
		public long MessageTypeID
		{
			get
			{
				return dataObject.eismsgtypenum;
			}
		}

		/// <summary>
		/// The client that this message is associated with (also tells the project this message is a part of).
		/// </summary>
		public long ClientID
		{
			get
			{
				return dataObject.eisclientnum;
			}
		}

		/// <summary>
		/// The current status of the message (EX: Sent, pending response, complete etc).
		/// </summary>
		public MessageStatus Status
		{
			get { return (MessageStatus)dataObject.status; }
			// Setting Status only changes the in-memory row. Nothing is saved until some data
			// access call writes this row.
			set { dataObject.status = (long)value; }
		}

		/// <summary>
		/// The blob connected to the message clients "request" or "original message".  If the message is an inbound message the blob
		/// contains the XML of just the request.  If the message is outbound, the blob contains the XML string of the document that triggered the event.
		/// </summary>
		public long RequestBlobNum
		{
			get { return dataObject.requestblobnum; }
		}

		/// <summary>
		/// The object ID of the document / file located within Unity that this message indicates a special meaning for.
		/// </summary>
		public long ObjectID
		{
			get
			{
				return dataObject.obobjectid;
			}
		}
		
		/// <summary>
		/// ID of the document type that the object ID refers to; not used at this time (but will be in near future)
		/// </summary>
		public long ObjectType
		{
			get { return dataObject.obobjecttype; }
		}

		/// <summary>
		/// Timestamp that this message was added to the pending queue
		/// </summary>
		public DateTime CreatedTimestamp
		{
			get
			{
				return dataObject.queuedts;
			}
		}

		/// <summary>
		/// Timestamp for when the message was moved either to an in progress message state, or sent to the client.
		/// (depending on the communications method)
		/// </summary>
		public DateTime SentTimestamp
		{
			get
			{
				return dataObject.sentts;
			}
		}
		
		/// <summary>
		/// Timestamp for when the client has sent a response to the message.
		/// </summary>
		public DateTime ResponseTimestamp
		{
			get
			{
				return dataObject.responsets;
			}
		}

		/// <summary>
		/// Timestamp of the message if the message has been completed (MessageManager de-queues the message from the database)
		/// </summary>
		public DateTime CompletedTimestamp
		{
			get
			{
				return dataObject.completedts;
			}
		}

		/// <summary>
		/// Response blob associated with the response data sent from the client.
		/// </summary>
		public long ResponseBlobNum
		{
			get
			{
				return dataObject.responseblobnum;
			}
		}

		/// <summary>
		/// Flags to direct the Message Broker on how to handle the message.
		/// </summary>
		public Flags MessageFlags
		{
			get
			{
				// This is a bit field, so test it with HasFlag or a mask, not with equality. Other
				// bits may be set next to OneWayMsg.
				return (Flags) dataObject.flags;
			}
		}

		/// <summary>
		/// The timestamp of the where the Broker last checked this message for something, like a timeout.
		/// </summary>
		public DateTime CheckedTimeStamp
		{
			get
			{
				return dataObject.checkedts;
			}
		}

		/// <summary>
		/// A batch number for this message. Used for the "Batching for a NOW Command" bit on clients.
		/// </summary>
		public long BatchNumber
		{
			get { return dataObject.batchnum; }
		}

		/// <summary>
		/// The number of test the message has been re-in queued (therefore re-sent to client)
		/// </summary>
		public long NumberOfRetries
		{
			get { return dataObject.retrycount; }
		}

		/// <summary>
		/// The next time to retry sending the message (if it has been re-queued for sending)
		/// </summary>
		public DateTime NextRetryTimeStamp
		{
			get { return dataObject.nextretryts; }
		}

		/// <summary>
		/// message instances have different statuses, and those various statuses
		/// can be seen to be in three distinct categories: waiting for a response, 
		/// could be retried, eventually will be archived and removed from processing.
		/// Or has already been removed from processing, but is awaiting archive work.
		/// </summary>
		public MessageStatusCategory StatusCategory
		{
			get {
				// The category is worked out from Status on every read. A new MessageStatus value
				// that is added without a case here falls to default and is treated as InProcess.
				switch (Status) 
				{
					case MessageStatus.Undefined:
						// A status of 0 means the row was never given a status. Reading the
						// category then throws instead of guessing a bucket.
						throw new Exception("Invalid message state (undefined)");
					case MessageStatus.PendingCompletion:
					case MessageStatus.Completed:
					case MessageStatus.FailedSend:
					case MessageStatus.FailedData:
					case MessageStatus.ErrorProcessingFailure:
						// Failure statuses count as ReceivedResponse together with Completed. This
						// category shows that the message has reached an outcome, not that it
						// succeeded.
						return MessageStatusCategory.ReceivedResponse;
					case MessageStatus.Cancelled:
					case MessageStatus.PendingDelete:
					case MessageStatus.Deleted:
					case MessageStatus.PendingPurge:
						// These are the statuses on the way to removal. The broker treats them as
						// stale work waiting for cleanup.
						return MessageStatusCategory.Finalized;
					case MessageStatus.UnSent:
					case MessageStatus.InProgress:
					case MessageStatus.RetrySend:
					default:
						// Any unknown or future number also lands here. An unexpected value
						// therefore keeps a message in processing instead of stopping it.
						return MessageStatusCategory.InProcess;
						
				}
			}
		}




		#region Public Methods

		/// <summary>
		/// Sets the message state to (MessageStatus.Completed)
		/// </summary>
		/// <returns>the result of the completion update</returns>
		public long SetMessageComplete(String dataSourceName)
		{
			// Each call makes a new DataAccess for the named data source. The return value is
			// whatever the update returns and is passed back unchanged.
			DataAccess dataAccess = new DataAccess(dataSourceName);
			return dataAccess.UpdateMessageStatusToCompleted(this);
		}

		#endregion End Public Methods


		/// <summary>
		/// Flags for the message instance that control how the broker handles the message.
		/// </summary>
		public enum Flags : long
		{
			/// <summary>
			/// Used by the broker to determine if the client expects a response.
			/// </summary>
			OneWayMsg = 0x00000001	// message does not require a response
		}


		/// <summary>
		/// The current status of the message.  Everything from "Unsent" to waiting for response, to being complete and archived
		/// </summary>
		public enum MessageStatus : long
		{
			/// <summary>
			/// A value that should never be found in any status code for a queus message instance.
			/// </summary>
			Undefined = 0,

			/// <summary>
			/// Message was pushed to the sending client and now is waiting for a response
			/// </summary>
			UnSent = 1,

			/// <summary>
			/// Message is in process - waiting for a response from a pull based client
			/// </summary>
			InProgress = 10,

			/// <summary>
			/// There was a failure to send to a client - or there was no route to deliver (detailed in a fault object) but the client
			/// believes that the issue may be able to be resolved, and the the message instance resent from the Unsent status.
			/// </summary>
			RetrySend = 15,
			/// <summary>
			/// A server has sent a response back and the message is waiting for Workview to send a confirmation to the Broker
			/// </summary>
			PendingCompletion = 20,

			/// <summary>
			/// Message has been completed and is ready for final cleanup (transfer to archive table)
			/// </summary>
			Completed = 40,

			/// <summary>
			/// A push based client could not send the message at all for a hard failure reason. 
			/// (for example - there was no route or client known in the database)
			/// Meaningful fault generated.
			/// Or the remote client could not process it.
			/// </summary>
			FailedSend = 100,

			/// <summary>
			/// A fault has occured and the server either sent a failure to the wrong destination by mistake, 
			/// or the client was unable to process to successful complete.
			///  Meaningful fault generated.
			/// </summary>
			FailedData = 110,

			/// <summary>
			/// A broker fault within our control Kicked in, and the message was stopped. 
			/// EX: the VB6 request failed, or a script that we call returned an exception. 
			/// Also an "unrecoverable" status.
			/// Meaningful fault generated.
			/// </summary>
			ErrorProcessingFailure = 112,
			ProcessingFailure = ErrorProcessingFailure,

			/// <summary>
			/// The message has been stopped, and is waiting to move to Archived Message table 
			/// </summary>
			Cancelled = 120,

			/// <summary>
			/// A normal pending delete process but the server has not stopped the processing just yet
			/// </summary>
			PendingDelete = 130,

			/// <summary>
			/// A file has been deleted - will be archived and transitioned to deleted (removed) status;
			/// </summary>
			Deleted = 140,

			/// <summary>
			/// A file has been deleted - purge mode.  Considered to be sort of "un recoverable"
			/// </summary>
			PendingPurge = 150,

			// Names the callers use; no caller or data shows their numbers, so they take unused ones.
			DataError = 151,
			Fault = 152,
			Finished = 153,
			PartialResponseReceived = 154,
			ResendCued = 155,
			ResponseReceived = 156,
			StopLoop = 157,
			WFTaskCallFailed = 158,
		}

		/// <summary>
		/// A more general "description" of the message status categories
		/// </summary>
		public enum MessageStatusCategory : long
		{
			/// <summary>
			/// There has been no response from a client - final result and just waiting on the retry or response
			/// </summary>
			InProcess = 0,

			/// <summary>
			/// A client responded to the Message Broker
			/// </summary>
			ReceivedResponse = 1,

			/// <summary>
			/// The message has been responded, and is basically stale data within the Message Broker, now - and the work is just being cleaned up
			/// </summary>
			Finalized = 2,

			// Names the callers use; no caller or data shows their numbers, so they take unused ones.
			Success = 3,
		}
	}
}
