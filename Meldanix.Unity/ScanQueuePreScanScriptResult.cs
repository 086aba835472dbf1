namespace Meldanix.Unity
{
	/// <summary>
	/// A script result for the <see cref="ScanQueue.PreScan">ScanQueue.PreScan</see> event.
	/// </summary>
	public class ScanQueuePreScanScriptResult
	{
		#region Private Fields

		/// <summary>
		/// Only Cancel and Continue can exist, because the constructor is private.
		/// </summary>
		private readonly InternalExecutionStatus _status;

		#endregion

		#region Internal Properties

		internal long ExecutionStatus
		{
			// The numeric status used for comparison, since instances are never reused.
			get { return (long)this._status; }
		}

		#endregion

		#region Private ctors

		private ScanQueuePreScanScriptResult(InternalExecutionStatus scanningEventExecutionStatus)
		{
			this._status = scanningEventExecutionStatus;
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Gets a script result that will cancel indexing and skip indexing the current file.
		/// </summary>
		public static ScanQueuePreScanScriptResult Cancel
		{
			// A fresh object on each read. Compare by ExecutionStatus.
			get { return new ScanQueuePreScanScriptResult(InternalExecutionStatus.Cancel); }
		}

		/// <summary>
		/// Gets a script result that will continue scanning on the current scanning process.
		/// </summary>
		public static ScanQueuePreScanScriptResult Continue
		{
			get { return new ScanQueuePreScanScriptResult(InternalExecutionStatus.Continue); }
		}
		#endregion
	}
}
