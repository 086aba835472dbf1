/*
 * Creates a new AuxDocInfoProvider bound to the given document info on every call; nothing is
 * cached or reused.
 */
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class AuxDocInfoProviderFactory : IAuxDocInfoProviderFactory
    {
        public IAuxDocInfoProvider CreateAuxDocInfoProvider( ConversionDocumentInfo conversionDocumentInfo ) {
            return new AuxDocInfoProvider( conversionDocumentInfo );
        }
    }
}
