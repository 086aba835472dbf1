/*
 * Contract for a loaded file access plugin: maps a file identifier to ISourceData, given framework
 * services and a builder.
 */
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface ILoadedFileAccessPlugin
    {
        ISourceData GetSourceFile(
            string fileIdentifier,
            IFrameworkFunctionality functionality,
            ISourceDataBuilder sourceDataBuilder);
    }
}
