/*
 * Adds timing diagnostics to a crawler conversion service. Each queued document starts a new run
 * on the shared builder and the wrapped service then processes it. On success the collected events
 * are written to the logger as one entry. Timed steps recorded on the same builder by the other
 * diagnostics wrappers during the call are part of that entry.
 */
using System;
using System.Collections.Generic;
using FenteLor;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
#pragma warning disable CA1305, CA1866, CA2254
    internal class DiagnosticsF3CrawlerConversionService : IF3CrawlerConversionService, IDisposable
    {
        private static readonly string HeaderMessageTemplate = "Crawler {TaskId} Conversion Completed Successfully for Document {ItemNum}";
        private static readonly string[] HeaderFormatKeys = new[] { "TaskId", "ItemNum" };
        private readonly IF3CrawlerConversionService _wrappedConversionService;
        private readonly F3DiagnosticsBuilder _diagnosticsBuilder;
        private readonly ILogger _logger;
        private readonly long _taskId;

        public DiagnosticsF3CrawlerConversionService(
            IF3CrawlerConversionService conversionService,
            F3DiagnosticsBuilder diagnosticsBuilder,
            ILogger logger,
            long taskId)
        {
            _wrappedConversionService = conversionService;
            _diagnosticsBuilder = diagnosticsBuilder;
            _logger = logger;
            _taskId = taskId;
        }

        public ProcessQueuedDocumentResult ProcessQueuedDocument(tpcfdocqueue queuedDocument)
        {
            // The keys match HeaderFormatKeys, so the TaskId and ItemNum placeholders in the
            // header resolve from this dictionary when the message is written.
            var diagnosticContext = new Dictionary<string, object> { { "TaskId", _taskId }, { "ItemNum", queuedDocument.itemnum } };
            _diagnosticsBuilder.BeginDiagnostic(HeaderMessageTemplate, HeaderFormatKeys, diagnosticContext);

            ProcessQueuedDocumentResult returnValue = _wrappedConversionService.ProcessQueuedDocument(queuedDocument);
            // On any other result, or if the wrapped call throws, EndDiagnostic is not called and
            // nothing is logged. The next BeginDiagnostic discards whatever events were collected.
            if (returnValue == ProcessQueuedDocumentResult.Success)
            {
                var f3Diagnostics = _diagnosticsBuilder.EndDiagnostic();
                f3Diagnostics.WriteToLogger(_logger);
            }

            return returnValue;
        }

        public void Dispose()
        {
            _wrappedConversionService.Dispose();
        }
    }
}
