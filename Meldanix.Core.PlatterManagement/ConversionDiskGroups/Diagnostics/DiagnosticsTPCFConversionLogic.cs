/*
 * Wraps conversion logic so that each ConvertDocument call is timed as a ConvertDocument event on
 * the diagnostics builder and its result is returned unchanged.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class DiagnosticsTPCFConversionLogic : ITPCFConversionLogic
    {
        private const string DiagnosticsMessage = "Full Conversion Success";
        private readonly ITPCFConversionLogic _wrappedLogic;
        private readonly F3DiagnosticsBuilder _diagnosticsBuilder;

        public DiagnosticsTPCFConversionLogic(ITPCFConversionLogic wrappedLogic, F3DiagnosticsBuilder diagnosticsBuilder)
        {
            _wrappedLogic = wrappedLogic;
            _diagnosticsBuilder = diagnosticsBuilder;
        }

        public IConversionResult ConvertDocument(IDocumentToConvert documentToConvert)
        {
            // The result is assigned inside the timed action because the builder accepts only an
            // Action. A thrown exception skips recording the event and propagates to the caller.
            IConversionResult returnValue = null;
            _diagnosticsBuilder.PerformDiagnosticAction(
                F3DiagnosticEventType.ConvertDocument,
                DiagnosticsMessage,
                () => returnValue = _wrappedLogic.ConvertDocument(documentToConvert));
            return returnValue;
        }
    }
}
