/*
 * Reads plugin configuration from storage. It returns the conversion and file access plugin
 * records assigned to a disk group, and the parameters of a plugin by its number.
 */
using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IPluginDataAccess
    {
        IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum);

        IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum);

        IEnumerable<IPluginParam> GetPluginParams(long pluginNum);
    }
}
