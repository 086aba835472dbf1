namespace Meldanix.Unity
{
	/// <summary>
	/// A script result for the <see cref="ScanQueue.PreIndex">ScanQueue.PreIndex</see> event.
	/// </summary>
	public class ScanQueuePreIndexScriptResult
	{
		#region Private Fields

		/// <summary>
		/// One of the statuses the static properties below create. The constructor is private.
		/// </summary>
		private readonly InternalExecutionStatus _status;
		#endregion

		#region Internal Properties

		internal long ExecutionStatus
		{
			// The service compares this number, because each property read returns a new instance.
			get { return (long)this._status; }
		}

		#endregion

		#region Private ctors

		private ScanQueuePreIndexScriptResult(InternalExecutionStatus indexingEventExecutionStatus)
		{
			this._status = indexingEventExecutionStatus;
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Gets a script result that will append the active or queued document to the last document.
		/// </summary>
		public static ScanQueuePreIndexScriptResult Append
		{
			// Like every property here, this returns a new object on each read. Compare by
			// ExecutionStatus.
			get { return new ScanQueuePreIndexScriptResult(InternalExecutionStatus.Append); }
		}

		/// <summary>
		/// Gets a script result that will check if the queued document is associated with another scan batch; if not, it will continue scanning up to <see cref="ScanQueue.MaxFilesPerBatch"/>.  <br/>
		/// If the queued document is associated with a scan batch, then it will continue scanning for files that match the queried scan batch.  When no more files match, indexing of the active
		/// or queued document is skipped and the document is sent to the default review queue, continuing on from the queried scan batch.
		/// </summary>
		public static ScanQueuePreIndexScriptResult Continue
		{
			// Differs from ScanMore in that the document's indexing is skipped once no more files
			// match.
			get { return new ScanQueuePreIndexScriptResult(InternalExecutionStatus.Continue); }
		}

		/// <summary>
		/// Gets a script result that will skip indexing of the active or queued document and delete the pages,
		/// causing the document to not be processed at all.
		/// </summary>
		public static ScanQueuePreIndexScriptResult DeleteDocument
		{
			// The pages are deleted. This cannot be undone by a later handler.
			get { return new ScanQueuePreIndexScriptResult(InternalExecutionStatus.DeleteDocument); }
		}

		/// <summary>
		/// Gets a script result that will skip indexing of the active or queued document and send it to the default review queue, continuing on from the last scan batch.
		/// </summary>
		public static ScanQueuePreIndexScriptResult Review
		{
			// This is also the default value of ScanQueuePreIndexEventArgs.ScriptResult.
			get { return new ScanQueuePreIndexScriptResult(InternalExecutionStatus.Review); }
		}

		/// <summary>
		/// Gets a script result that will check if the queued document is associated with another scan batch; if
		/// not, it will continue scanning up to <see cref="ScanQueue.MaxFilesPerBatch"/>.  When the queued document
		/// is associated with a scan batch, then it will continue scanning for files that match the queried scan
		/// batch.  When no more files match, the active document will be sent to the default review queue, continuing
		/// on from the queried scan batch.
		/// </summary>
		public static ScanQueuePreIndexScriptResult ScanMore
		{
			// Unlike Continue, the active document is not marked to skip indexing before it goes
			// to review.
			get { return new ScanQueuePreIndexScriptResult(InternalExecutionStatus.ScanMore); }
		}

		/// <summary>
		/// Gets a script result that will start a new document based on the queued document and any other documents associated with the
		/// queued document's scan batch.  Starting a new document will flush the existing active document for completion and
		/// indexing will continue with the current queued document as the new active document.
		/// </summary>
		public static ScanQueuePreIndexScriptResult StartNewDocument
		{
			// The current active document is flushed before the queued one takes its place.
			get { return new ScanQueuePreIndexScriptResult(InternalExecutionStatus.StartNewDocument); }
		}

		/// <summary>
		/// Gets a script result that will terminate the <see cref="ScanQueue.IndexScan(ScanServerProxy,IndexScanCompletedCallback)"/> call;
		/// when indexing stops this instance of the Scan Server will not elect to index again, even on a periodic timer.
		/// In external indexing, queued documents remain on the scanner's staging directory and will not be sent to the default review queue.
		/// In server indexing, queued documents remain in the scan queue for the next Scan Server's indexing process.
		/// </summary>
		public static ScanQueuePreIndexScriptResult StopIndexing
		{
			// The effect lasts beyond this call. This Scan Server does not index again, even on
			// its timer.
			get { return new ScanQueuePreIndexScriptResult(InternalExecutionStatus.StopIndexing); }
		}
		#endregion
	}
}
