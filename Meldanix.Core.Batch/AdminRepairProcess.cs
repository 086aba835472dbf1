using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Administrative repair of one batch. The canvas service records here the process locks it
    /// tried on the batch and on each of its document sets (DocumentSetLocks runs parallel to
    /// DocumentSetList), so the repair can retry the ones not acquired and release the ones held.
    /// </summary>
    public class AdminRepairProcess : ManualProcessBase
    {
        public AdminRepairProcess(Session session, BatchScan batch, long statusStepID)
            : base(session, batch, statusStepID)
        {
        }

        public KeyValuePair<bool, LockableItem> BatchLock { get; set; }

        public List<KeyValuePair<bool, LockableItem>> DocumentSetLocks { get; set; }

        public BatchDocumentSetList DocumentSetList { get; set; }

        /// <summary>
        /// True when this process repairs the batch with the given ID.
        /// </summary>
        public bool CheckBatchID(long batchID)
        {
            return Batch != null && Batch.ID == batchID;
        }

        /// <summary>
        /// Tries again each recorded lock that was not acquired, and records the new result.
        /// </summary>
        public void ObtainLocks()
        {
            if (Batch != null && !BatchLock.Key)
            {
                BatchLockStatus lockStatus;
                bool acquired = Batch.TryLock(LockType.Process, out lockStatus);
                BatchLock = new KeyValuePair<bool, LockableItem>(acquired, lockStatus.LockableItem);
            }

            if (DocumentSetList == null || DocumentSetLocks == null)
                return;

            int i = 0;
            foreach (BatchDocumentSet documentSet in DocumentSetList)
            {
                if (i < DocumentSetLocks.Count && !DocumentSetLocks[i].Key)
                {
                    LockableItem lockableItem;
                    bool acquired = documentSet.TryLock(_session, out lockableItem);
                    DocumentSetLocks[i] = new KeyValuePair<bool, LockableItem>(acquired, lockableItem);
                }
                i++;
            }
        }

        /// <summary>
        /// Ends the repair: a performed repair is logged on the batch, and the locks this process
        /// holds are released either way.
        /// </summary>
        public void Complete(bool repaired)
        {
            if (repaired && Batch != null)
                ScanningLogAuditEntry.LogBatchAction(Batch, ScanningLogAuditEntry.Actions.PerformAdministrativeRepair);

            if (DocumentSetList != null && DocumentSetLocks != null)
            {
                int i = 0;
                foreach (BatchDocumentSet documentSet in DocumentSetList)
                {
                    if (i < DocumentSetLocks.Count && DocumentSetLocks[i].Key)
                        documentSet.TryUnlock(_session);
                    i++;
                }
                DocumentSetLocks.Clear();
            }

            if (Batch != null && BatchLock.Key)
                Batch.TryUnlock(LockType.Process);
            BatchLock = new KeyValuePair<bool, LockableItem>(false, BatchLock.Value);
        }

        /// <summary>
        /// Loads the batch's documents (or the document set's) for the repair.
        /// </summary>
        public override DocumentList GetProcessDocuments()
        {
            RetrieveDocumentInformation();
            return CoreDocuments;
        }

        /// <summary>
        /// The repair is open to every batch status; the service checks the admin repair privilege.
        /// </summary>
        public override bool IsValidStatus(BatchDocumentAction action)
        {
            return true;
        }
    }
}
