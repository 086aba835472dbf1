/*
 * Answers plugin lookups for a conversion disk group by delegating straight to
 * CachingPluginDataAccess, the same lookups F3DiskGroupInfoProvider uses to decide between
 * Conversion and FileAccessOnly.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3PluginManager : IF3PluginManager
    {
        private readonly CachingPluginDataAccess _dataAccess;

        public F3PluginManager(CachingPluginDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        public IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum)
        {
            return _dataAccess.GetConversionPluginForDiskGroup(conversionDiskGroupNum);
        }

        public IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum)
        {
            return _dataAccess.GetFileAccessPluginForDiskGroup(conversionDiskGroupNum);
        }
    }
}
