using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.CustomProcessing">ScanQueue.CustomProcessing</see>
	/// and <see cref="ScanQueue.CustomProcessingComplete">ScanQueue.CustomProcessingComplete</see> events.
	/// </summary>
	public class ScanQueueCustomProcessingEventArgs : EventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueueCustomProcessingEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="document">The document.</param>
		/// <exception cref="ArgumentNullException">When scanQueue or document is null.</exception>
		internal ScanQueueCustomProcessingEventArgs(ScanQueue scanQueue, Document document)
		{
			// Both arguments are checked before any is assigned, so a failed call stores nothing.
			if (scanQueue == null)
			{
				throw ArgumentExceptions.ObjectNull("scanQueue");
			}
			if (document == null)
			{
				throw ArgumentExceptions.ObjectNull("document");
			}

			this.ScanQueue = scanQueue;
			this.Document = document;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the document.
		/// </summary>
		public Document Document { get; internal set; }

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; internal set; }

		/// <summary>
		/// Gets or sets a value that indicates how the document was handled by a script.
		/// This value determines how indexing proceeds after the <see cref="ScanQueue.CustomProcessing">ScanQueue.CustomProcessing</see>
		/// or <see cref="ScanQueue.CustomProcessingComplete">ScanQueue.CustomProcessingComplete</see> event has completed.
		/// </summary>
		public ScanQueueCustomProcessingScriptResult ScriptResult {
			// No default is set, so this stays null unless a script assigns a result. There is no
			// null check on set.
			get;
			set; }

		#endregion
	}
}
