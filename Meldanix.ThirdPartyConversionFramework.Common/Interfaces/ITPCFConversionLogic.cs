/*
 * Entry point that converts one document and returns its conversion result.
 */
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface ITPCFConversionLogic
    {
        IConversionResult ConvertDocument(IDocumentToConvert documentToConvert);
    }
}
