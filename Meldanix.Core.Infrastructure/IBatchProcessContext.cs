using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// Routines for managing batches and their state.
	/// </summary>
	public interface IBatchProcessContext
	{
		/// <summary>
		/// Returns a list of batch processors that could be run on this instance of a batch
		/// server.
		/// </summary>
		/// <returns></returns>
		IEnumerable<parsefiledesc> GetBatchProcessors();

		/// <summary>
		/// Returns a batch based on ID
		/// </summary>
		/// <param name="batchID"></param>
		/// <returns></returns>
		parsedqueue GetBatchByID(long batchID);

		/// <summary>
		/// Generates the next available batch number to be used for a scan batch.
		/// </summary>
		/// <returns></returns>
		long GenerateBatchNumber();

		/// <summary>
		/// Commit changes to batch to database
		/// </summary>
		/// <param name="pq"></param>
		/// <returns></returns>
		long UpdateParsedQueue(parsedqueue pq);

		/// <summary>
		/// Inserts a new batch into the database
		/// </summary>
		/// <param name="pq"></param>
		/// <returns></returns>
		bool InsertParsedQueue(parsedqueue pq);
	}
}
