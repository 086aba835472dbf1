/*
 * Supplies ITPCFLogger instances at three scopes: general, per document with its conversion
 * context, and per plugin, which also takes the plugin record.
 */
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public interface IF3LoggerFactory
    {
        ITPCFLogger GetLogger();

        ITPCFLogger GetDocumentLogger(DocumentTrackingInfo documentInfo, IF3Context conversionContext);

        ITPCFLogger GetPluginLogger(DocumentTrackingInfo documentInfo, IConversionPluginRecord pluginRecord, IF3Context conversionContext);
    }
}
