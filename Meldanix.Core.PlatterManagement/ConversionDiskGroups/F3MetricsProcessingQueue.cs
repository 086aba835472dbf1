/*
 * Wraps another processing queue, passing initialization, removal and requeue calls straight
 * through while logging how long each batch of queued documents takes to materialise and how many
 * documents it holds. The constructor makes one profile writer, and each batch gets its own
 * Begin/End pair tagged with the task id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Meldanix.ThirdPartyConversionFramework.Common;
using Schema = FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3MetricsProcessingQueue : IF3ProcessingQueue
    {
        private IF3ProfileWriter _timeWriter;
        private IF3ProcessingQueue _processingQueue;
        private long _taskId;

        public F3MetricsProcessingQueue(IF3ProcessingQueue processingQueue, F3ProfileWriterFactory writerFactory, long taskId)
        {
            // One writer per wrapper, shared by every batch this instance yields; each Begin is
            // closed by the matching End before the batch is handed out.
            _timeWriter = writerFactory.CreateProfileWriter("F3ProcessorPerformance", Microsoft.Extensions.Logging.LogLevel.Information);
            _processingQueue = processingQueue;
            _taskId = taskId;
        }

        /// <summary>
        /// Times each batch separately. The timer starts after the inner enumerator has produced
        /// the batch and stops after ToList, so it measures materialising the batch, not fetching
        /// it. Batches are yielded lazily, one at a time.
        /// </summary>
        public IEnumerable<IEnumerable<Schema.tpcfdocqueue>> GetQueuedDocuments()
        {
            var logData = new Dictionary<string, object> {
                ["TaskId"] = _taskId
            };

            var documentQueues = _processingQueue.GetQueuedDocuments();
            foreach (var documentQueue in documentQueues)
            {
                _timeWriter.Begin("Getting queued documents for crawler {0}", logData, _taskId);
                // Materialising here means the caller gets a list and the inner batch is
                // enumerated once; an empty batch is still logged, with a count of zero.
                var queue = documentQueue.ToList();
                long count = queue.Count();

                var logData2 = new Dictionary<string, object> {
                    ["TaskId"] = _taskId,
                    ["NumOfQueuedDocuments"] = count
                };

                // End runs before the yield, so time the caller spends working on the batch is not
                // counted.
                _timeWriter.End("Crawler {0} retrieved {1} documents from queue", logData2, _taskId, count);
                yield return queue;
            }
        }

        public void Initialize()
        {
            _processingQueue.Initialize();
        }

        public void RemoveDocumentFromQueue(Schema.tpcfdocqueue queuedDocument)
        {
            _processingQueue.RemoveDocumentFromQueue(queuedDocument);
        }

        public long RequeueOldFailedDocuments(CancellationToken cancelToken)
        {
            return _processingQueue.RequeueOldFailedDocuments(cancelToken);
        }
    }
}
