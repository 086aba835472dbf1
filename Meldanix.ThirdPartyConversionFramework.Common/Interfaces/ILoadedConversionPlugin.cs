/*
 * Contract for a loaded conversion plugin: one void call receives the document, framework
 * services, file access and result object together.
 */
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface ILoadedConversionPlugin
    {
        void PerformConversion(
            IDocumentToConvert documentToConvert,
            IFrameworkFunctionality onBaseFunctionality,
            IFileAccess fileAccess,
            IConversionResult conversionResult);
    }
}
