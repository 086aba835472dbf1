/*
 * Entry point that fetches source data for a file identifier.
 */
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface ITPCFFileAccessLogic
    {
        ISourceData GetSourceFile(string fileIdentifier);
    }
}
