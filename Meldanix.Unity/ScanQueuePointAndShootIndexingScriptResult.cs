namespace Meldanix.Unity
{
	/// <summary>
	/// A script result for the <see cref="ScanQueue.PointAndShootIndexing">ScanQueue.PointAndShootIndexing</see> event.
	/// </summary>
	public class ScanQueuePointAndShootIndexingScriptResult
	{
		#region Private Fields

		/// <summary>
		/// One of a fixed set of statuses. The private constructor means only Cancel and Continue
		/// can be created.
		/// </summary>
		private readonly InternalExecutionStatus _status;

		#endregion

		#region Internal Properties

		internal long ExecutionStatus
		{
			// Exposed as a number so the service can compare results by value.
			get { return (long)this._status; }
		}

		#endregion

		#region Private ctors

		private ScanQueuePointAndShootIndexingScriptResult(InternalExecutionStatus internalStatus)
		{
			this._status = internalStatus;
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Gets a script result that will cancel document processing.
		/// </summary>
		public static ScanQueuePointAndShootIndexingScriptResult Cancel
		{
			// Each read returns a new instance. Compare results by ExecutionStatus, not by
			// reference.
			get { return new ScanQueuePointAndShootIndexingScriptResult(InternalExecutionStatus.Cancel); }
		}

		/// <summary>
		/// Gets a script result that will continue document processing.
		/// </summary>
		public static ScanQueuePointAndShootIndexingScriptResult Continue
		{
			// A new instance on every read, so a script cannot change a shared default.
			get { return new ScanQueuePointAndShootIndexingScriptResult(InternalExecutionStatus.Continue); }
		}

		#endregion
	}
}
