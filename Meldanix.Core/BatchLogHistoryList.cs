/*
 * Collects batch log history entries of any IBatchLogHistoryEntry kind, in insertion order.
 */
using System.Collections.Generic;

namespace Meldanix.Core
{
    public class BatchLogHistoryList : List<IBatchLogHistoryEntry>
    {
        public BatchLogHistoryList()
            : base()
        {
        }
    }
}
