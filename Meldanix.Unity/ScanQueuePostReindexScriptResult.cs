namespace Meldanix.Unity
{
	/// <summary>
	/// A script result for the <see cref="ScanQueue.PostReindex">ScanQueue.PostReindex</see> event.
	/// </summary>
	public class ScanQueuePostReindexScriptResult
	{
		#region Private Fields

		/// <summary>
		/// Restricted to Cancel and Continue, because outside code cannot call the constructor.
		/// </summary>
		private readonly InternalExecutionStatus _status;

		#endregion

		#region Internal Properties

		internal long ExecutionStatus
		{
			// The service compares this number, because each static property creates a new object.
			get { return (long)this._status; }
		}

		#endregion

		#region Private ctors

		private ScanQueuePostReindexScriptResult(InternalExecutionStatus internalStatus)
		{
			this._status = internalStatus;
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Gets a script result that will cancel the re-index.
		/// </summary>
		public static ScanQueuePostReindexScriptResult Cancel
		{
			// A fresh instance on every read. Compare by ExecutionStatus, never by reference.
			get { return new ScanQueuePostReindexScriptResult(InternalExecutionStatus.Cancel); }
		}

		/// <summary>
		/// Gets a script result that will continue with the re-index.
		/// </summary>
		public static ScanQueuePostReindexScriptResult Continue
		{
			get { return new ScanQueuePostReindexScriptResult(InternalExecutionStatus.Continue); }
		}

		#endregion
	}
}
