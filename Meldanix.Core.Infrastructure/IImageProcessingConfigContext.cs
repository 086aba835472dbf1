/*
 * Declares three operations on scanqueueprocess records: a sequence read and a count, both keyed
 * by a queue ID, and a bool-returning insert.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IImageProcessingConfigContext
    {
        IEnumerable<scanqueueprocess> GetOrderedImageProcessorConfigsByQueueId(long queueId);
        long GetImageProcessQueueCount(long queueID);
        bool InsertImageProcessConfigList(scanqueueprocess scanQueueProcess);
    }
}
