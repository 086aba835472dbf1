/*
 * Adds adapter-taking overloads that wrap the adapter in a DocumentTrackingInfo and forward to the
 * matching IF3LoggerFactory method, so callers holding an adapter need not build tracking info.
 */
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class F3LoggerFactoryExtensions
    {
        internal static ITPCFLogger GetDocumentLogger(this IF3LoggerFactory @this, ConversionDocumentAdapter documentInfo, IF3Context conversionContext)
        {
            // A new tracking info is built on every call.
            return @this.GetDocumentLogger(new DocumentTrackingInfo(documentInfo), conversionContext);
        }

        internal static ITPCFLogger GetPluginLogger(this IF3LoggerFactory @this, ConversionDocumentAdapter documentInfo, IConversionPluginRecord pluginRecord, IF3Context conversionContext)
        {
            return @this.GetPluginLogger(new DocumentTrackingInfo(documentInfo), pluginRecord, conversionContext);
        }
    }
}
