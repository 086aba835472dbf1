using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Describes what a project is used for, and the types of messages it contains.
	/// Also is the main container for a project and it's settings
	/// </summary>
	public class MessageProject 
		: DataObjectContainer<eismbmsgproject>, IDataIndexedById, ICoreObjectIndexedById
	{
		/// <summary>
		/// These constants are only exposed as minimums. ArchiveAfterNumSecs and DeleteAfterNumSecs
		/// return the stored values without raising them to these floors.
		/// </summary>
		private const long MIN_ARCHIVEAFTER_NUMSECONDS = 60;	// minimum archive is 1 minute
		private const long MIN_DELETEAFTER_NUMSECONDS = 60;		// minimum delete is 1 minute

		private MessageTypeList _msgTypes;
		/// <summary>
		/// Database identifier for the project instance
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.eismsgprojectnum;
			}
		}

		/// <summary>
		/// The name of the project (used in any administration tools.)
		/// </summary>
		public string Name
		{
			get
			{
				return dataObject.eismsgprojectname;
			}
		}
		/// <summary>
		/// The namespace of the project used when publishing the project to EIS GW.
		/// </summary>
		public string Namespace
		{
			get
			{
				return dataObject.eisgwnamespace;
			}
		}

		/// <summary>
		/// Associated with the How To Handle messages when the status "FailedSend, FailedData" occurs.
		/// </summary>
		public long PurgeAfterNumSecs
		{
			get
			{
				return dataObject.purgeafternumsecs;
			}
		}

		/// <summary>
		/// The time, in seconds, to delete the message after the status has been applied
		/// </summary>
		public long DeleteAfterNumSecs
		{
			get
			{
				return dataObject.deleteafternumsecs;
			}
		}

		/// <summary>
		/// The time, in seconds, to archive the message after the status has been applied
		/// </summary>
		public long ArchiveAfterNumSecs
		{
			get
			{
				return dataObject.archiveafternumsecs;
			}
		}

		/// <summary>
		/// Minimum amount the number of seconds that a message instance is archived
		/// </summary>
		public long MinArchiveAfterNumSecs
		{
			get
			{
				return MIN_ARCHIVEAFTER_NUMSECONDS;
			}
		}

		/// <summary>
		/// Minimum amount of time, in seconds, that a client has from the message move - a message instance is deleted after that time (configurable by the user
		/// who publishes the project initially)
		/// </summary>
		public long MinDeleteAfterNumSecs
		{
			get
			{
				return MIN_DELETEAFTER_NUMSECONDS;
			}
		}

		/// <summary>
		/// The maximum about of time that a client can have a message instance in "in progress" state for.  If it exceeds the amount,
		/// the Broker re-queues it.  subject to the change
		/// </summary>
		public long InProgressMsgTimeoutSecs
		{
			get
			{
				return dataObject.inprogressmsgtosecs;
			}
		}
		/// <summary>
		/// Maximum amount of time after notifying a client that a message instance is ready to be setComplete, until the client responds to the Broker.
		/// </summary>
		public long PendingCompleteMsgTimeoutSecs
		{
			get { return dataObject.pendcompletemsgtosecs; }
		}

		/// <summary>
		/// Maximum amount of time after the message is directed toward a client and the client has yet to acknowledge that they received the message Instance.
		/// </summary>
		public long UnSentMsgTimeoutSecs
		{
			get { return dataObject.unsentmsgtosecs; }
		}

		/// <summary>
		/// Maximum amount of time a consumer may be offline.
		/// </summary>
		public long ConsumerOfflineTimeoutSecs
		{
			get { return dataObject.consumerofflinetosecs; }
		}

		/// <summary>
		/// If a client fails, the script to run to fix the failure.
		/// </summary>
		public long OnErrorScriptID
		{
			get { return dataObject.onerrorscriptid; }
		}

		/// <summary>
		/// the document to send to the client (spawns a workflow) if there is a failure. 
		/// </summary>
		public long OnErrorDocTypeID
		{
			get { return dataObject.onerrordoctypeid; }
		}

		/// <summary>
		/// The number of times to retry the message before on the client side - after retry count reached, the message will be
		/// not sent (and the sender will be notified)
		/// </summary>
		public long RetryCountLimit
		{
			// This is the raw stored limit. Comparing it with MessageInstance.NumberOfRetries is
			// left to the caller.
			get {  return dataObject.errorretrycount; }
		}

		/// <summary>
		/// Timeout for the Retry Send process. 
		/// </summary>
		public long RetryTimeoutSeconds
		{
			get { return dataObject.errortimeoutsecs; }
		}

		internal void SetMessageTypes(MessageTypeList msgTypes)
		{
			// This stores the reference without copying it. MessageTypes stays null until it is
			// set, so callers must allow for null.
			_msgTypes = msgTypes;
		}

		/// <summary>
		/// The list of Message Types that this project instance contains. 
		/// </summary>
		public MessageTypeList MessageTypes
		{
			get { return _msgTypes; }
		}

		/// <summary>
		/// No messages should be allowed to go through this project currently.
		/// (allows the user to deactivate the project without disabling the project which would also remove this project from processing)
		/// </summary>
		public bool IsAllMTDeactivated
		{
			get
			{
				// The check is bitwise, so other project flags can be set at the same time. For
				// example, a stored value of 6 (OrderedDelivery | DeactivateAllMessages) counts as
				// deactivated.
				return (((Flags)dataObject.flags).HasFlag(Flags.DeactivateAllMessages));
			}
		}

		/// <summary>
		/// Flags for the project
		/// </summary>
		public enum Flags : long
		{
			/// <summary>
			/// These are single-bit values that can be combined in the stored flags column.
			/// </summary>
			JustInTimeSerialization = 0x00000001,
			OrderedDelivery = 0x00000002,
			DeactivateAllMessages = 0x00000004
		}
	}
}
