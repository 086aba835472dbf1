/*
 * Wraps a conversion service factory so that every service it returns is a
 * DiagnosticsF3CrawlerConversionService around the service from the wrapped factory.
 */
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
#pragma warning disable CA1305
    internal class DiagnosticsF3CrawlerConversionServiceFactory : IF3CrawlerConversionServiceFactory
    {
        private readonly IF3CrawlerConversionServiceFactory _wrappedFactory;
        private readonly F3DiagnosticsBuilder _diagnosticsBuilder;
        private readonly ILogger _logger;
        private readonly long _taskId;

        public DiagnosticsF3CrawlerConversionServiceFactory(
            IF3CrawlerConversionServiceFactory crawlerConversionServiceFactory,
            F3DiagnosticsBuilder diagnosticsBuilder,
            ILogger logger,
            long taskId)
        {
            _wrappedFactory = crawlerConversionServiceFactory;
            _diagnosticsBuilder = diagnosticsBuilder;
            _logger = logger;
            _taskId = taskId;
        }

        /// <summary>
        /// Each call creates a new wrapper. All wrappers from one factory share this builder
        /// instance, so they record into the same builder state, which each ProcessQueuedDocument
        /// call resets.
        /// </summary>
        public IF3CrawlerConversionService GetF3CrawlerConversionService()
        {
            return new DiagnosticsF3CrawlerConversionService(
                _wrappedFactory.GetF3CrawlerConversionService(),
                _diagnosticsBuilder,
                _logger,
                _taskId);
        }
    }
}
