using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Provides data for the <see cref="ScanQueue.CustomProcessingBatch">ScanQueue.CustomProcessingBatch</see>,
	/// and <see cref="ScanQueue.CustomProcessingBatchComplete">ScanQueue.CustomProcessingBatchComplete</see> event.
	/// </summary>
	public class ScanQueueCustomProcessingBatchEventArgs : EventArgs
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueueCustomProcessingBatchEventArgs"/> class.
		/// </summary>
		/// <param name="scanQueue">The scan queue.</param>
		/// <exception cref="ArgumentNullException">When scanQueue is null.</exception>
		internal ScanQueueCustomProcessingBatchEventArgs(ScanQueue scanQueue)
		{
			// Checked before assignment, so ScanQueue is never null after construction.
			if (scanQueue == null)
			{
				throw ArgumentExceptions.ObjectNull("scanQueue");
			}

			this.ScanQueue = scanQueue;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the scan queue.
		/// </summary>
		public ScanQueue ScanQueue { get; internal set; }
		#endregion
	}
}
