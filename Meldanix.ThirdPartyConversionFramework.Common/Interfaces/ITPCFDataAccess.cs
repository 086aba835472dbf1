/*
 * Looks up the file access or conversion plugin record of a disk group, reads a plugin's
 * parameters by plugin number, and inserts history log entries.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface ITPCFDataAccess
    {
        IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum);

        IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum);

        List<IPluginParam> GetPluginParams(long pluginNum);

        void InsertHistoryLogEntry(long diskGroupNum, long itemNum, long action, long extraInfo, string description);
    }
}
