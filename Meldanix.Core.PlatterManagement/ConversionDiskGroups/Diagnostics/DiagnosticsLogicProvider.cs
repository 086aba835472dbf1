/*
 * Wraps a logic provider so that the conversion logic it returns is timed on the shared
 * diagnostics builder. File access logic is returned as is.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class DiagnosticsLogicProvider : ILogicProvider
    {
        private readonly ILogicProvider _wrappedLogicProvider;
        private readonly F3DiagnosticsBuilder _diagnosticsBuilder;

        public DiagnosticsLogicProvider(
            ILogicProvider wrappedLogicProvider,
            F3DiagnosticsBuilder diagnosticsBuilder)
        {
            _wrappedLogicProvider = wrappedLogicProvider;
            _diagnosticsBuilder = diagnosticsBuilder;
        }

        public ITPCFConversionLogic GetConversionLogic(long diskGroupNum, long documentID, ITempDataManager tempDataManager, ITPCFLogger fileAccessPluginLogger)
        {
            // The inner provider's conversion logic is wrapped, so every ConvertDocument call on
            // the returned object records a ConvertDocument event on the builder.
            return new DiagnosticsTPCFConversionLogic(_wrappedLogicProvider.GetConversionLogic(diskGroupNum, documentID, tempDataManager, fileAccessPluginLogger), _diagnosticsBuilder);
        }

        public ITPCFFileAccessLogic GetFileAccessLogic(long diskGroupNum, long documentID, ITempDataManager tempDataManager, ITPCFLogger fileAccessPluginLogger)
        {
            // Returned without a wrapper, so file access calls made through it record no
            // diagnostic event of their own.
            return _wrappedLogicProvider.GetFileAccessLogic(diskGroupNum, documentID, tempDataManager, fileAccessPluginLogger);
        }
    }
}
