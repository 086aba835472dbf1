/*
 * Defines a container whose get, add and remove calls are each scoped by a session, plus a
 * delegate type for purging scanned and committed batches.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Batch
{
    public interface ISessionBasedContainer<T>
    {
        IEnumerable<T> Get(Session session);

        void Add(Session session, T thing);

        void Remove(Session session, T thing);

        ISessionBasedContainer<T> CreateNewContainer(Session session);
    }

    /// <summary>
    /// Takes separate maps for scanned and committed batches, each pairing a batch with a flag, and
    /// a callback that receives BatchPurgedEventArgs.
    /// </summary>
    public delegate void PurgeBatchDelegate(Dictionary<BatchScan, bool> batchesToBePurged, Dictionary<CommittedBatchScan, bool> committedBatchesToBePurged, System.EventHandler<Meldanix.Core.Batch.BatchPurgedEventArgs> callback);
}
