namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for a <see cref="ScanQueue.PostScanFullIndex">ScanQueue.PostScanFullIndex</see> event.
	/// </summary>
	public class ScanQueuePostScanFullIndexEventArgs : DocumentEventArgs, IStatusMessageEventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePostScanFullIndexEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="document">The document.</param>
		internal ScanQueuePostScanFullIndexEventArgs(ScanQueue scanQueue, Document document)
			: base(document)
		{
			// Stored as given. The document itself goes to the base class.
			this.ScanQueue = scanQueue;
			// Each event instance owns its own status message.
			this.StatusMessage = new StatusMessage();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; }

		/// <summary>
		/// Gets the status message.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		#endregion
	}
}
