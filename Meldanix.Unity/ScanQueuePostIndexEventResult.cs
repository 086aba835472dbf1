namespace Meldanix.Unity
{
	/// <summary>
	/// A script result for the <see cref="ScanQueue.PostIndex">ScanQueue.PostIndex</see> event.
	/// </summary>
	public class ScanQueuePostIndexEventResult
	{
		#region Private Fields

		/// <summary>
		/// Only Continue and Review can be built, because the constructor is private.
		/// </summary>
		private readonly InternalExecutionStatus _status;

		#endregion

		#region Internal Properties

		internal long ExecutionStatus
		{
			// Numeric form the service compares against. Instances themselves are never shared.
			get { return (long)this._status; }
		}

		#endregion

		#region Private ctors

		private ScanQueuePostIndexEventResult(InternalExecutionStatus indexingEventExecutionStatus)
		{
			this._status = indexingEventExecutionStatus;
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Gets a script result that moves the document to the continue queue.
		/// </summary>
		public static ScanQueuePostIndexEventResult Continue
		{
			// A new object on each read. Reference equality between two Continue results is false.
			get { return new ScanQueuePostIndexEventResult(InternalExecutionStatus.Continue); }
		}

		/// <summary>
		/// Gets a script result that moves the document to the review queue.
		/// </summary>
		public static ScanQueuePostIndexEventResult Review
		{
			// Like Continue, this returns a fresh instance. Compare results by ExecutionStatus.
			get { return new ScanQueuePostIndexEventResult(InternalExecutionStatus.Review); }
		}

		#endregion
	}
}
