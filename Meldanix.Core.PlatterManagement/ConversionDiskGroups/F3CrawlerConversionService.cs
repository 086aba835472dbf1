/*
 * Handles one entry from the conversion queue while holding a per-document crawler lock, and
 * reports the outcome as a ProcessQueuedDocumentResult. If the lock cannot be taken, it returns
 * Collision. Otherwise it loads the document's revisions and asks the status checker whether
 * conversion is still needed. Entries needing no conversion, or aimed at a do-not-store disk
 * group, are removed from the queue. The rest go to the conversion executor, whose boolean becomes
 * Success or Failure.
 */
using Meldanix.PlatterManagement;
using System;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3CrawlerConversionService : IF3CrawlerConversionService, IDisposable
    {
        private readonly IF3ConversionExecutor _conversionExecutor;
        private IF3CrawlerLockFactory _f3CrawlerLockFactory;
        private DocumentBeingConvertedProvider _documentBeingConvertedProvider;
        private ConversionStatusChecker _conversionStatusChecker;
        private IF3ProcessingQueue _f3ProcessingQueue;
        private IPMLogger _logger;


        internal F3CrawlerConversionService(IF3ConversionExecutor conversionExecutor, IF3CrawlerLockFactory crawlerLockFactory,
            DocumentBeingConvertedProvider documentBeingConvertedProvider, ConversionStatusChecker conversionStatusChecker,
            IF3ProcessingQueue f3processingQueue, IPMLogger logger)
        {
            _conversionExecutor = conversionExecutor;
            _f3CrawlerLockFactory = crawlerLockFactory;
            _documentBeingConvertedProvider = documentBeingConvertedProvider;
            _conversionStatusChecker = conversionStatusChecker;
            _f3ProcessingQueue = f3processingQueue;
            _logger = logger;
        }

        public ProcessQueuedDocumentResult ProcessQueuedDocument(Schema.tpcfdocqueue queuedDocument)
        {
            // The using block releases the lock on every return below.
            using (var documentLock = _f3CrawlerLockFactory.CreateF3CrawlerLock(queuedDocument.itemnum))
            {
                if (!documentLock.TryLockForCrawler())
                {
                    return ProcessQueuedDocumentResult.Collision;
                }

                DocumentBeingConverted docBeingConverted = _documentBeingConvertedProvider.FromId(queuedDocument.itemnum);
                F3ConversionStatus status = _conversionStatusChecker.GetConversionStatus(new Adapters.F3RevisionListAdapter(docBeingConverted.Revisions));
                // Because || short-circuits, the do-not-store flag is read only when conversion is
                // still required.
                if (!status.F3ConversionRequired || status.ConversionDiskGroupIsDoNotStore.Value)
                {
                    _f3ProcessingQueue.RemoveDocumentFromQueue(queuedDocument);
                    _logger.LogMessage("Removed already converted or do-not-store document {0} from queue.", queuedDocument.itemnum);
                    if (!status.F3ConversionRequired)
                    {
                        // An already-converted document is reported as Collision, the same result
                        // as lock contention.
                        return ProcessQueuedDocumentResult.Collision;
                    }
                    else
                    {
                        return ProcessQueuedDocumentResult.DoNotStore;
                    }
                }

                // The disk group number and the files-only flag come from the status, so the
                // executor needs no second status lookup.
                ConversionDocumentInfo convDocInfo = new ConversionDocumentInfo(docBeingConverted, status.ConversionDiskGroupNum.Value, status.OnlyNeedsFiles.Value);
                bool conversionResult = _conversionExecutor.ProcessDocumentConversion(convDocInfo);
                if (conversionResult)
                {
                    return ProcessQueuedDocumentResult.Success;
                }
                return ProcessQueuedDocumentResult.Failure;
            }
        }

        #region IDisposable Support
        private bool _disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Holds no resources, so this only records that disposal happened.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
