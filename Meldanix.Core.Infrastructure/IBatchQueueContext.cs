using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// Provides access to the scanqueue table, which stores the queue definitions used during scans.
	/// </summary>
	public interface IBatchQueueContext
	{
		/// <summary>
		/// Returns queues of type SCAN. If a queueid is >0, will only return that particular queue.
		/// </summary>
		/// <param name="queueId"></param>
		/// <returns></returns>
		IEnumerable<scanqueue> GetScanQueues(long queueId);

		/// <summary>
		/// Returns queue by ID
		/// </summary>
		/// <param name="scanQueueID"></param>
		/// <returns></returns>
		scanqueue GetScanQueueByID(long scanQueueID);

		/// <summary>
		/// Returns all the scanqueues for a user that they have permission to use.
		/// </summary>
		/// <param name="id">User Id</param>
		/// <returns></returns>
		IEnumerable<scanqueue> GetScanQueuesForUser(long id);

        /// <summary>
        /// Saves all changes to the Save AI config in Scan XT
        /// </summary>
        /// <param name="updateSaveAIScanQueueSettings">the scanqueue object to commit changes on</param>
        /// <returns></returns>
        long UpdateSaveAIScanQueueSettings(scanqueue updateSaveAIScanQueueSettings);

        /// <summary>
        /// Saves changes to the ICAP scan queue Settings in the Scanning configuration
        /// </summary>
        /// <param name="updateSaveICAPScanQueueSettings">the scanqueue object to commit changes on</param>
        /// <returns></returns>
        long UpdateSaveICAPScanQueueSettings(scanqueue updateSaveICAPScanQueueSettings);

        /// <summary>
        /// Saves all changes to the Batch OCR setting in a scanqueue
        /// </summary>
        /// <param name="updateSaveBatchOCRScanQueueSettings">the scanqueue object to commit to changes on</param>
        /// <returns></returns>
        long UpdateSaveBatchOCRScanQueueSettings(scanqueue updateSaveBatchOCRScanQueueSettings);
	}
}
