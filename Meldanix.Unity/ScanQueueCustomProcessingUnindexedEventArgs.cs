using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.CustomProcessingUnindexed">ScanQueue.CustomProcessingUnindexed</see>
	/// and <see cref="ScanQueue.CustomProcessingUnindexedComplete">ScanQueue.CustomProcessingUnindexedComplete</see> events.
	/// </summary>
	public class ScanQueueCustomProcessingUnindexedEventArgs : EventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueueCustomProcessingUnindexedEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="unindexedDocument">The unindexed document.</param>
		/// <exception cref="ArgumentNullException">When scanQueue or unindexedDocument is null.</exception>
		internal ScanQueueCustomProcessingUnindexedEventArgs(ScanQueue scanQueue, UnindexedDocument unindexedDocument)
		{
			// Both values are checked before either is stored, so the properties are never null
			// after construction.
			if (scanQueue == null)
			{
				throw ArgumentExceptions.ObjectNull("scanQueue");
			}
			if (unindexedDocument == null)
			{
				throw ArgumentExceptions.ObjectNull("unindexedDocument");
			}

			this.ScanQueue = scanQueue;
			// Held as given. The document is not reloaded here.
			this.UnindexedDocument = unindexedDocument;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; internal set; }

		/// <summary>
		/// Gets or sets a value that indicates how the document was handled by a script.
		/// This value determines how indexing proceeds after the <see cref="ScanQueue.CustomProcessingUnindexed">ScanQueue.CustomProcessingUnindexed</see>
		/// or <see cref="ScanQueue.CustomProcessingUnindexedComplete">ScanQueue.CustomProcessingUnindexedComplete</see> event has completed.
		/// </summary>
		public ScanQueueCustomProcessingScriptResult ScriptResult { get; set; }

		/// <summary>
		/// Gets the unindexed document.
		/// </summary>
		public UnindexedDocument UnindexedDocument { get; internal set; }

		#endregion
	}
}
