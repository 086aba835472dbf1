/*
 * Wraps a source file loader so that retrieving files is timed as a RetrieveFilesFromSource event
 * on the diagnostics builder. All arguments and the result pass through unchanged.
 */
using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class DiagnosticsSourceFileLoader : ISourceFileLoader
    {
        /// <summary>
        /// Passed with no format keys, so it appears verbatim in the event's log line after the
        /// display name.
        /// </summary>
        private const string DiagnosticMessage = "Retrieved Files From Source";
        private readonly ISourceFileLoader _wrappedSourceFileLoader;
        private readonly F3DiagnosticsBuilder _diagnosticsBuilder;

        public DiagnosticsSourceFileLoader(ISourceFileLoader sourceFileLoader, F3DiagnosticsBuilder diagnosticsBuilder)
        {
            _wrappedSourceFileLoader = sourceFileLoader;
            _diagnosticsBuilder = diagnosticsBuilder;
        }

        public IConversionResult GetFilesFromSource(
            ITPCFFileAccessLogic fileAccessLogic,
            ITempDataManager tempDataManager,
            ISourceFileLoaderConversionDocumentAdapter documentAdapter,
            IEnumerable<ISourceFileInfo> pages,
            ITPCFLogger pluginLogger)
        {
            // The result is captured inside the timed lambda because PerformDiagnosticAction takes
            // an Action and returns nothing. If the wrapped call throws, the exception propagates
            // and no event is recorded.
            IConversionResult returnValue = null;
            _diagnosticsBuilder.PerformDiagnosticAction(
                F3DiagnosticEventType.RetrieveFilesFromSource,
                DiagnosticMessage,
                () =>
                {
                    returnValue = _wrappedSourceFileLoader.GetFilesFromSource(
                        fileAccessLogic,
                        tempDataManager,
                        documentAdapter,
                        pages,
                        pluginLogger);
                });
            return returnValue;
        }
    }
}
