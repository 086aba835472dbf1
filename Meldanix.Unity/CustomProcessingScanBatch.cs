using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// The <see cref="ScanBatch"/> object used in the <see cref="ScanQueue.CustomProcessingBatch">ScanQueue.CustomProcessingBatch</see>,
	/// and <see cref="ScanQueue.CustomProcessingBatchComplete">ScanQueue.CustomProcessingBatchComplete</see> events.
	/// </summary>
	internal sealed class CustomProcessingScanBatch : ScanBatch
	{
		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomProcessingScanBatch"/> class.
		/// </summary>
		/// <param name="application"><see cref="Application"/> object.</param>
		/// <param name="batch">The <see cref="ScanBatch"/> object to update this object with.</param>
		internal CustomProcessingScanBatch(Application application, ScanBatch batch)
			: base(application)
		{
			// Each value is copied from the source batch at construction. Later changes to either
			// object are not reflected in the other.
			this.ID = batch.ID;
			this.Name = batch.Name;
			this.StartDate = batch.StartDate;
			this.EndDate = batch.EndDate;
			this.ScanQueue = batch.ScanQueue;
			this.Status = batch.Status;
			// InternalStatus is copied as well, so status checks on this copy match the source
			// batch.
			this.InternalStatus = batch.InternalStatus;
			this.CreatedByUserID = batch.CreatedByUserID;
			this.ScanQueueID = batch.ScanQueueID;
			this.ScanQueueName = batch.ScanQueueName;
			this.ScanQueueAutoName = batch.ScanQueueAutoName;
			this.ScanQueueDefaultDocumentTypeID = batch.ScanQueueDefaultDocumentTypeID;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// A non-functional version of the original scan batch transition method.
		/// </summary>
		/// <returns>
		/// The current batch status.
		/// </returns>
		/// <exception cref="NotSupportedException">Not supported from event handlers</exception>
		public override BatchStatus Transition()
		{
			// Always throws, so scripts in custom processing events cannot move a batch to another
			// status.
			throw new NotSupportedException("Not allowed to Transition batches in ScanQueueCustomProcessingScripts.");
		}
		#endregion
	}
}
