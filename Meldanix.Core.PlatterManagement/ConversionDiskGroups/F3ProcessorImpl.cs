/*
 * Runs one pass over the conversion queue. ProcessQueue writes a starting crawler log entry,
 * resets a stale queue status, hands the batches of queued documents to ProcessEntriesFromQueue,
 * and then writes a closing entry with the counts and the elapsed time. Each document goes to the
 * crawler conversion service, and the failure handler tracks it from before that call until a
 * result shows it need not stay recorded as failed. Cancellation is checked only between
 * documents, so a document already being converted runs to its end. Disposing the processor
 * disposes only the conversion service.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Logging;
using FenteLor;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ProcessorImpl : IDisposable
    {
        private readonly IF3CrawlerConversionService _crawlerConversionService;
        private readonly IF3ProcessingQueue _f3ProcessingQueue;
        private readonly DateTimeProvider _dateTimeProvider;
        private readonly ICrawlerLogDataAccess _crawlerLogDataAccess;
        private readonly F3ProcessorConfiguration _configuration;
        private readonly IF3FailureHandler _failureHandler;
        private readonly IPMLogger _logger;

        /// <summary>
        /// Guards Dispose(bool) so that repeated calls do nothing.
        /// </summary>
        private bool _disposedValue;

        internal F3ProcessorImpl(
            IF3CrawlerConversionService crawlerConversionService, 
            IF3ProcessingQueue f3ProcessingQueue,
            DateTimeProvider dateTimeProvider,
            ICrawlerLogDataAccess crawlerLogDataAccess,
            F3ProcessorConfiguration configuration,
            IF3FailureHandler failureHandler,
            IPMLogger logger)
        {
            this._f3ProcessingQueue = f3ProcessingQueue;
            this._crawlerConversionService = crawlerConversionService;
            this._dateTimeProvider = dateTimeProvider;
            this._crawlerLogDataAccess = crawlerLogDataAccess;
            this._configuration = configuration;
            this._failureHandler = failureHandler;
            this._logger = logger;
        }

        // Process queued documents using the crawler conversion service.
        public long ProcessQueue(CancellationToken cancelToken)
        {
            _logger.LogMessage("Processing Conversion Disk Group Migration Queue...");
            // The starting entry has zero counts and zero elapsed time; the closing entry below
            // carries the real figures.
            _crawlerLogDataAccess.InsertCrawlerLogEntry(CrawlerLogStatus.Starting, 0, 0, _configuration.TaskId, TimeSpan.Zero);

            var startTime = _dateTimeProvider.GetCurrentDateTime();

            // Runs even when cancellation was already requested; in that case only reading and
            // processing the queue are skipped.
            _f3ProcessingQueue.Initialize();
            long succeededConversions = 0;
            long failedConversions = 0;
            if (!cancelToken.IsCancellationRequested)
            {
                IEnumerable<IEnumerable<tpcfdocqueue>> queuedDocuments = _f3ProcessingQueue.GetQueuedDocuments();
                (succeededConversions, failedConversions) = ProcessEntriesFromQueue(queuedDocuments, cancelToken);
            }

            // Checked again after processing, so a cancellation requested after the last document
            // still gives the ended message and an Aborted log entry.
            if (cancelToken.IsCancellationRequested)
            {
                _logger.LogMessage($"Ended while processing Conversion Disk Group Migration Queue. {succeededConversions} succeeded. {failedConversions} failed.");
            }
            else
            {
                _logger.LogMessage($"Finished processing Conversion Disk Group Migration Queue. {succeededConversions} succeeded. {failedConversions} failed.");
            }

            TimeSpan timeElapsed = _dateTimeProvider.GetCurrentDateTime() - startTime;

            _crawlerLogDataAccess.InsertCrawlerLogEntry(
                                cancelToken.IsCancellationRequested ? CrawlerLogStatus.Aborted : CrawlerLogStatus.Finished,
                                succeededConversions,
                                failedConversions,
                                _configuration.TaskId,
                                timeElapsed);
            // Only successes are returned; failures appear only in the log entry. For example, 10
            // successes and 2 failures without cancellation give a Finished entry with 10 and 2
            // and a return value of 10.
            return succeededConversions;
        }

        /// <summary>
        /// Returns the counts for this pass only. Collision and DoNotStore results add to neither
        /// count, so succeeded plus failed can be less than the number of documents attempted.
        /// </summary>
        internal (long succeeded, long failed) ProcessEntriesFromQueue(IEnumerable<IEnumerable<tpcfdocqueue>> queuedDocuments, CancellationToken cancelToken)
        {
            long succeededConversions = 0;
            long failedConversions = 0;
            foreach (IEnumerable<tpcfdocqueue> outerQueuedDocsBatch in queuedDocuments)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    break;
                }

                foreach (tpcfdocqueue queuedDoc in outerQueuedDocsBatch)
                {
                    // Breaking out of the inner loop alone is enough, because the outer loop
                    // checks the same token before the next batch.
                    if (cancelToken.IsCancellationRequested)
                    {
                        break;
                    }

                    try
                    {
                        var documentTrackingInfo = new DocumentTrackingInfo(queuedDoc.diskgroupnum, queuedDoc.itemnum);
                        // Tracking begins before conversion, so a document whose conversion ends
                        // in Failure or throws is still tracked afterwards.
                        _failureHandler.BeginFailureTracking(documentTrackingInfo, queuedDoc.priority);

                        ProcessQueuedDocumentResult result = _crawlerConversionService.ProcessQueuedDocument(queuedDoc);
                        switch (result)
                        {
                            case ProcessQueuedDocumentResult.Success:
                                succeededConversions++;
                                _failureHandler.EndFailureTracking(documentTrackingInfo);
                                break;
                            case ProcessQueuedDocumentResult.Failure:
                                failedConversions++;
                                // Retain the record of failure so that we don't attempt to convert this document again for some time.
                                break;
                            case ProcessQueuedDocumentResult.Collision:
                                _logger.LogMessage($"Collision detected on document {queuedDoc.itemnum}. The document was already locked for processing or already converted.");
                                _failureHandler.EndFailureTracking(documentTrackingInfo);
                                break;
                            case ProcessQueuedDocumentResult.DoNotStore:
                                // intermediate result - do not log
                                _failureHandler.EndFailureTracking(documentTrackingInfo);
                                break;
                            default:
                                // This is thrown inside the try, so an unknown result is caught
                                // below and counted as a failure.
                                throw new InvalidOperationException($"Invalid {nameof(ProcessQueuedDocumentResult)} value: {result}");
                        }
                    }

                    catch (Exception ex)
                    {
                        // Like a Failure result, an exception leaves failure tracking open; this
                        // includes exceptions thrown while building the tracking info or by
                        // BeginFailureTracking itself.
                        ErrorViewerWriter.Write(ex);
                        _logger.LogMessage($"Unexpected exception while converting document {queuedDoc.itemnum}: {ex.Message}");
                        failedConversions++;
                    }
                }
            }

            return (succeededConversions, failedConversions);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the conversion service is disposed; the queue, the failure handler and the
            // other dependencies are left as they are.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _crawlerConversionService?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // No finalizer is declared here, so this call matters only for a derived type that
            // adds one.
            GC.SuppressFinalize(this);
        }
    }
}
