/*
 * For a conversion disk group number, looks up the plugin record that converts files and the one
 * that accesses them.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3PluginManager
    {
        IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum);

        IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum);
    }
}
