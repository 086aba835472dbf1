using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.PostScan">ScanQueue.PostScan</see> event.
	/// </summary>
	public class ScanQueuePostScanEventArgs : EventArgs, IStatusMessageEventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePostScanEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="unindexedDocument">The unindexed document.</param>
		internal ScanQueuePostScanEventArgs(ScanQueue scanQueue, UnindexedDocument unindexedDocument)
		{
			// Stored as passed. No null checks are made for either argument.
			this.ScanQueue = scanQueue;
			this.UnindexedDocument = unindexedDocument;
			// A fresh message per event, so text set by one handler does not carry into another
			// event.
			this.StatusMessage = new StatusMessage();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets the unindexed document.
		/// </summary>
		public UnindexedDocument UnindexedDocument { get; }

		/// <summary>
		/// Gets the status message.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}
