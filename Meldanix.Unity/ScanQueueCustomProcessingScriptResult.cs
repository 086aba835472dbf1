namespace Meldanix.Unity
{
	/// <summary>
	/// A script result for the <see cref="ScanQueue.CustomProcessing">ScanQueue.CustomProcessing</see> event.
	/// </summary>
	public class ScanQueueCustomProcessingScriptResult
	{
		#region Internal Properties

		/// <summary>
		/// Internal, so scripts choose only through the Cancel and Continue properties.
		/// </summary>
		internal InternalScanQueueCustomProcessingScriptResult ScriptResult { get; set; }

		#endregion

		#region Static Properties

		/// <summary>
		/// Gets a script result that will stop document processing.
		/// </summary>
		public static ScanQueueCustomProcessingScriptResult Cancel
		{
			// Returns a new object on each read. Compare by the ScriptResult value, not by
			// reference.
			get { return new ScanQueueCustomProcessingScriptResult(InternalScanQueueCustomProcessingScriptResult.Cancel); }
		}

		/// <summary>
		/// Gets a script result that moves the document to the continue queue.
		/// </summary>
		public static ScanQueueCustomProcessingScriptResult Continue
		{
			get { return new ScanQueueCustomProcessingScriptResult(InternalScanQueueCustomProcessingScriptResult.Continue); }
		}

		#endregion

		#region Private helpers

		internal ScanQueueCustomProcessingScriptResult(InternalScanQueueCustomProcessingScriptResult result)
		{
			this.ScriptResult = result;
		}

		/// <summary>
		/// Continue is the first member and has value 0, so
		/// default(InternalScanQueueCustomProcessingScriptResult) is Continue.
		/// </summary>
		internal enum InternalScanQueueCustomProcessingScriptResult
		{
			Continue,
			Cancel
		}
		#endregion
	}
}
