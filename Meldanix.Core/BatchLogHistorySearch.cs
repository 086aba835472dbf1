/*
 * Builds one batch's log history through a data access object made for the session: processing
 * entries first, then scanning entries, following any scanning entry that records a batch made
 * from an existing one into that batch's own scanning log.
 */
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    public class BatchLogHistorySearch
    {
        private Session _session;

        public BatchLogHistorySearch(Session session)
        {
            _session = session;
        }

        public BatchLogHistoryList Execute(long batchID)
        {
            IBatchLogHistoryDataAccess blhda = 
                Data.BatchLogHistoryDataAccessRegistry.Instance.GetService().Create(_session);
            BatchLogHistoryList blhl = new BatchLogHistoryList();

            foreach (ProcessingLogHistoryEntry log in blhda.ExecuteProcessingLog(batchID))
            {
                blhl.Add(log);
            }
            getScanningLog(blhda, blhl, batchID);

            return blhl;
        }

        private void getScanningLog(IBatchLogHistoryDataAccess blhda, BatchLogHistoryList blhl, long batchID)
        {
            foreach (ScanningLogHistoryEntry entry in blhda.ExecuteScanningLog(batchID))
            {
                blhl.Add(entry);

                // Check if primary batch is created from another batch
                // Add the batch history of the secondary batch
                if (entry.Action == Batch.Audit.ScanningLogAuditEntry.Actions.CreateBatchFromExisting)
                {
                    // ItemNum is used as a batch ID here, so the source batch's scanning entries
                    // land right after this entry, depth first, before this batch's later entries.
                    getScanningLog(blhda, blhl, entry.ItemNum);                    
                }
            }
        }
    }
}
