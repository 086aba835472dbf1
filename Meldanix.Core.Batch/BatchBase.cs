/*
 * Turns a batch type and ID into a concrete IBatch by calling the matching type's FromID lookup.
 * Any type other than ScanProcess or Scan throws NotImplementedException naming the enum value.
 */
using System;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
    public class BatchBase
    {
        public static IBatch FromID(Session session, BatchType type, long batchID)
        {
            switch (type)
            {
                case BatchType.ScanProcess:
                    return BatchProcess.FromID(session, batchID);
                case BatchType.Scan:
                    BatchScan batch = BatchScan.FromID(session, batchID);
                    // When BatchScan.FromID returns null, the same ID is looked up as a
                    // CommittedBatchScan, so callers get either kind through IBatch.
                    return batch != null ? (IBatch)batch : CommittedBatchScan.FromID(session, batchID);
            }

            throw new NotImplementedException(string.Format("Cannot retrieve new batch object of type: {0}.", Enum.GetName(typeof(BatchType), type)));
        }
    }
}
