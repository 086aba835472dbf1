/*
 * Wraps a store results handler. StoreResults runs inside a timed StoreResults event on the
 * diagnostics builder, and CreateAuxiliaryDocument is forwarded without timing.
 */
using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class DiagnosticsStoreResultsHandler : IStoreResultsHandler
    {
        private IStoreResultsHandler _storeResultsHandler;
        private F3DiagnosticsBuilder _diagnosticsBuilder;

        internal DiagnosticsStoreResultsHandler(IStoreResultsHandler storeResultsHandler, F3DiagnosticsBuilder diagnosticsBuilder)
        {
            _storeResultsHandler = storeResultsHandler;
            _diagnosticsBuilder = diagnosticsBuilder;
        }

        public void StoreResults(
            Diskgroup diskgroup,
            IStoreResultsConversionDocumentAdapter conversionDocumentAdapter,
            ITPCFLogger logger,
            IResultDocument primaryDocument,
            IReadOnlyList<IAuxDocument> auxDocuments)
        {
            const string diagnosticsMessage = "Results Stored";
            // An exception from the wrapped handler propagates out of the builder call and leaves
            // no StoreResults event for this run.
            _diagnosticsBuilder.PerformDiagnosticAction(
                F3DiagnosticEventType.StoreResults,
                diagnosticsMessage,
                () => _storeResultsHandler.StoreResults(diskgroup, conversionDocumentAdapter, logger, primaryDocument, auxDocuments)
                );
        }

        public void CreateAuxiliaryDocument(
            Diskgroup diskgroup,
            IStoreResultsConversionDocumentAdapter conversionDocumentAdapter,
            IAuxDocument newDocInfo,
            int newDocIndex,
            ITPCFLogger logger)
        {
            // Forwarded without a diagnostic event, so auxiliary document creation called directly
            // on this handler adds nothing to the log entry.
            _storeResultsHandler.CreateAuxiliaryDocument(
                diskgroup,
                conversionDocumentAdapter,
                newDocInfo,
                newDocIndex,
                logger);
        }
    }
}
