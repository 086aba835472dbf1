/*
 * Declares data access for failed documents. It can read a document's fail-queue row, remove its
 * failure info or its queue entry, and open a database transaction.
 */
using FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3FailedDocumentProcessorDataAccess
    {
        tpcffailqueue GetFailQueueForItemNum(long itemNum);

        void RemoveFailureInfoForItemnum(long itemNum);

        void RemoveDocumentFromQueue(long itemnum);

        IF3DatabaseTransaction BeginDatabaseTransaction();
    }
}
