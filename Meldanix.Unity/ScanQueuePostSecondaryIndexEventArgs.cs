namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for a <see cref="ScanQueue.PostSecondaryIndex">ScanQueue.PostSecondaryIndex</see> event.
	/// </summary>
	public class ScanQueuePostSecondaryIndexEventArgs : DocumentEventArgs, IStatusMessageEventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueuePostSecondaryIndexEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <param name="document">The document.</param>
		internal ScanQueuePostSecondaryIndexEventArgs(ScanQueue scanQueue, Document document)
			: base(document)
		{
			// The scan queue and document are stored as given. No null check is made here.
			this.ScanQueue = scanQueue;
			// Each event gets its own message object, so one handler's text does not leak into
			// another event.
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
