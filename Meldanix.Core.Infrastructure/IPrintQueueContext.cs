using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IPrintQueueContext. This interface is used to abstract OpenContext's print queue data access down to a series of static queries.
    /// </summary>
    public interface IPrintQueueContext
    {
        /// <summary>
        /// Returns every print queue with no user filter.
        /// </summary>
        IEnumerable<printqueue> GetPrintQueues();
        /// <summary>
        /// Returns queue rows joined with the user's access.
        /// </summary>
        IEnumerable<AggregateDataObject> GetPrintQueuesForUser(long userID);
    }
}
