/*
 * Captures what a DocPrepWorker needs from a DocPrepProcess: a clone of the results element plus
 * the batch, document set, status step and current state references taken when the payload is
 * built. BatchID and ScanQueueID are not stored. They are read through Batch each time they are
 * accessed.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning.Classification;
using Meldanix.Types;

namespace Meldanix.Core.Scanning
{
    public class DocPrepWorkerPayload
    {
        public DocPrepWorkerPayload(DocPrepProcess currentProcess, Element results)
        {
            // Cloned so the worker gets its own element object, separate from the one the calling
            // process keeps handling.
            Results = results.Clone() as Element;
            Batch = currentProcess.Batch;
            BatchDocumentSet = currentProcess.BatchDocumentSet;
            StatusStep = currentProcess.StatusStep;
            CurrentState = currentProcess.CurrentState;
        }

        public Element Results { get; set; }

        public long BatchID
        {
            get { return this.Batch.ID; }
        }

        public long ScanQueueID
        {
            get { return this.Batch.ScanQueue.ID; }
        }

        public DocumentList CoreDocuments { get; set; }

        public BatchScan Batch { get; set; }

        public BatchDocumentSet BatchDocumentSet { get; set; }

        public BatchDocumentStep StatusStep { get; set; }

        public DocPrepState CurrentState { get; set; }
    }
}
