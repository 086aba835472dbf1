/*
 * Binds one ConversionDocumentInfo at construction and, on request, calls that info's
 * GatherAuxDocInfo with the caller's logger, returning whatever it builds. The provider holds no
 * other state.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class AuxDocInfoProvider : IAuxDocInfoProvider
    {
        private ConversionDocumentInfo _conversionDocumentInfo;

        public AuxDocInfoProvider( ConversionDocumentInfo conversionDocumentInfo ) {
            _conversionDocumentInfo = conversionDocumentInfo;
        }

        public ConversionDocumentInfo GatherAuxDocInfo(ITPCFLogger logger)
        {
            return _conversionDocumentInfo.GatherAuxDocInfo(logger);
        }
    }
}
