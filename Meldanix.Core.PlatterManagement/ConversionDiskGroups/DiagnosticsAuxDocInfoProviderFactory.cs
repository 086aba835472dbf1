/*
 * Creates a new provider on each call by wrapping a plain AuxDocInfoProvider for the document in a
 * DiagnosticsAuxDocInfoProvider. Every provider from one factory shares the same
 * F3DiagnosticsBuilder.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DiagnosticsAuxDocInfoProviderFactory : IAuxDocInfoProviderFactory
    {
        private F3DiagnosticsBuilder _diagnosticsBuilder;

        public DiagnosticsAuxDocInfoProviderFactory(F3DiagnosticsBuilder diagnosticsBuilder)
        {
            _diagnosticsBuilder = diagnosticsBuilder;
        }

        public IAuxDocInfoProvider CreateAuxDocInfoProvider(ConversionDocumentInfo conversionDocumentInfo)
        {
            return new DiagnosticsAuxDocInfoProvider(new AuxDocInfoProvider(conversionDocumentInfo), _diagnosticsBuilder);
        }
    }
}
