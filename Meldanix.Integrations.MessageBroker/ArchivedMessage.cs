using System;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.Server;
using FenteLor;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Represents the completed Message which has a record in the archived table. 
	/// 
	/// </summary>
	/// <remarks>
	/// It should be a subset of the MessageInstance CO class, because it is basically just a copy of a Message. 
	/// When a Message can no longer be accessed through per client or per project handling, it is terminated, and put
	/// here to be removed at a configurable timeframe or by user manual removal. 
	/// 
	/// NOTE: no direct database access should exist in this class, all through the DataAccess or through simpleDB.
	/// Database queries exist in DataAccess and calls in the CO type class need to be added in.
	/// </remarks>
	public class ArchivedMessage
		: DataObjectContainer<eismbsendarchive>, IDataIndexedById, ICoreObjectIndexedById
	{
		/// <summary>
		/// The unique identifier for the archived message instance. Databae row in the eismbsendarchive database table
		/// </summary>
		public long ID
		{
			get { return dataObject.eismsgnum; }
			private set { dataObject.eismsgnum = value; }
		}

		/// <summary>
		/// The type of message this is. (Message Type contains metadata about how the message should be processed
		/// </summary>
		public long MessageTypeID
		{
			get { return dataObject.eismsgtypenum; }
			private set { dataObject.eismsgtypenum = value; }
		}

		/// <summary>
		/// The client that this message is associated with (also tells the project this message is a part of).
		/// </summary>
		public long ClientID
		{
			get { return dataObject.eisclientnum; }
			private set { dataObject.eisclientnum = value; }
		}

		/// <summary>
		/// The current status of the message.  (ex: Archived, etc)
		/// </summary>
		public MessageInstance.MessageStatus Status
		{
			// This is a plain cast from the stored long. A number with no matching MessageStatus
			// member still comes back, just as an unnamed enum value.
			get { return (MessageInstance.MessageStatus) dataObject.status; }
			private set { dataObject.status = (long)value; }
		}

		/// <summary>
		/// RequestBlobID associated with this archived message record.
		/// </summary>
		public long RequestBlobNum
		{
			get { return dataObject.requestblobnum; }
			private set { dataObject.requestblobnum = value; }
		}

		/// <summary>
		/// The object ID of the document / file located within Unity that this message indicates a special meaning for.
		/// </summary>
		public long ObjectID
		{
			get { return dataObject.obobjectid; }
			private set { dataObject.obobjectid = value; }
		}

		/// <summary>
		/// ID of the document type that the object ID refers to; not used at this time (but will be in near future)
		/// </summary>
		public long ObjectType
		{
			get { return dataObject.obobjecttype; }
			private set { dataObject.obobjecttype = value; }
		}

		/// <summary>
		/// Timestamp that this message was added to the pending queue
		/// </summary>
		public DateTime CreatedTimestamp
		{
			get { return dataObject.queuedts; }
			private set { dataObject.queuedts = value; }
		}

		/// <summary>
		/// Timestamp for when the message was moved either to an in progress message state, or sent to the client.
		/// (depending on the communications method)
		/// </summary>
		public DateTime SentTimestamp
		{
			get { return dataObject.sentts; }
			private set { dataObject.sentts = value; }
		}

		/// <summary>
		/// Timestamp for when the client has sent a response to the message.
		/// </summary>
		public DateTime ResponseTimestamp
		{
			get { return dataObject.responsets; }
			private set { dataObject.responsets = value; }
		}

		/// <summary>
		/// Timestamp of the message if the message has been completed (MessageManager de-queues the message from the database)
		/// </summary>
		public DateTime CompletedTimestamp
		{
			get { return dataObject.completedts; }
			private set { dataObject.completedts = value; }
		}

		/// <summary>
		/// Response blob associated with the response data sent from the client.
		/// </summary>
		public long ResponseBlobNum
		{
			get { return dataObject.responseblobnum; }
			private set { dataObject.responseblobnum = value; }
		}

		/// <summary>
		/// Flags to direct the Message Broker on how to handle the message.
		/// </summary>
		public MessageInstance.Flags MessageFlags
		{
			// These are bit flags, so values can combine. A stored value with unknown bits keeps
			// those bits after the cast.
			get { return (MessageInstance.Flags)dataObject.flags; }
			private set { dataObject.flags = (long) value; }
		}

		/// <summary>
		/// The timestamp of the where the Broker last checked this message for something, like a timeout.
		/// </summary>
		public DateTime CheckedTimeStamp
		{
			get { return dataObject.checkedts; }
			private set { dataObject.checkedts = value; }
		}

		/// <summary>
		/// A batch number for this message. Used for the "Batching for a NOW Command" bit on clients.
		/// </summary>
		public long BatchNumber
		{
			get { return dataObject.batchnum; }
			private set { dataObject.batchnum = value; }
		}

		/// <summary>
		/// Copies the data from the parameter message instance into this archived message instance
		/// </summary>
		/// <param name="message"> the current active message that will be put into archived </param>
		/// <returns>true if the copy is successful, else false</returns>
		public bool CopyFromMessage(MessageInstance message)
		{
			bool copyWasSuccessful = false;
			try
			{
				// Every field is overwritten from the live queue row, including the key, so the
				// archive row keeps the same eismsgnum as the queued message it came from.
				ID = message.ID;
				ClientID = message.ClientID;
				CompletedTimestamp = message.CompletedTimestamp;
				CreatedTimestamp = message.CreatedTimestamp;
				MessageTypeID = message.MessageTypeID;
				ObjectID = message.ObjectID;
				ObjectType = message.ObjectType;
				RequestBlobNum = message.RequestBlobNum;
				ResponseBlobNum = message.ResponseBlobNum;
				ResponseTimestamp = message.ResponseTimestamp;
				SentTimestamp = message.SentTimestamp;
				// Status is copied as is. An archived row keeps whatever status the queued message
				// last had rather than being set to a separate archived value.
				Status = message.Status;
				MessageFlags = message.MessageFlags;
				CheckedTimeStamp = message.CheckedTimeStamp;
				// NumberOfRetries and NextRetryTimeStamp are not carried over, so retry history
				// does not survive archiving.
				BatchNumber = message.BatchNumber;
				copyWasSuccessful = true;
			}
			catch
			{
				copyWasSuccessful = false;
			}

			return copyWasSuccessful;
		}
	}
}
