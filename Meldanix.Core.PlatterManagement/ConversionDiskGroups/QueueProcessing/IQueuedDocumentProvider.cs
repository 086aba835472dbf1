/*
 * Yields queued tpcfdocqueue rows in batches, as an outer sequence of inner sequences.
 */
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing
{
    internal interface IQueuedDocumentProvider
    {
        IEnumerable<IEnumerable<tpcfdocqueue>> GetQueuedDocuments();
    }
}
