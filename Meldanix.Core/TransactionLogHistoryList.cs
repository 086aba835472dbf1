/*
 * Typed DataObjectList of TransactionLogHistoryEntry with no added members.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class TransactionLogHistoryList : DataObjectList<TransactionLogHistoryEntry>
    {
        public TransactionLogHistoryList() { }
    }
}
