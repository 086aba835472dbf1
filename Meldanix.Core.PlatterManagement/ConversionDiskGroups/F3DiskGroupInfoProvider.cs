/*
 * Looks up disk groups and classifies them for conversion, memoizing both answers in the shared
 * F3DiskGroupInfo so repeated calls for the same number skip the data access.
 */
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3DiskGroupInfoProvider
    {
        private readonly CachingPluginDataAccess _pluginDataAccess;
        private readonly IDiskgroupDataAccess _diskgroupDataAccess;
        private readonly F3DiskGroupInfo _f3Settings;

        public F3DiskGroupInfoProvider(CachingPluginDataAccess pluginDataAccess, IDiskgroupDataAccess diskgroupDataAccess, F3DiskGroupInfo f3CachedSettings)
        {
            _pluginDataAccess = pluginDataAccess;
            _diskgroupDataAccess = diskgroupDataAccess;
            _f3Settings = f3CachedSettings;
        }

        public Diskgroup GetConversionDiskgroup(long diskGroupNum)
        {
            // GetOrAdd may run the lookup more than once when threads race on the same number, but
            // only one result is kept.
            return _f3Settings.DiskGroups.GetOrAdd(diskGroupNum, key => _diskgroupDataAccess.GetDiskgroup(key));
        }

        public ConversionDiskGroupType DetermineConversionDGType(long conversionDiskGroupNum)
        {
            if (_f3Settings.F3DiskGroupType.TryGetValue(conversionDiskGroupNum, out var f3DiskgroupType))
            {
                return f3DiskgroupType;
            }

            // Conversion is checked last so it wins: both plugins give Conversion, only a
            // file-access plugin gives FileAccessOnly, neither gives Invalid.
            var diskGroupType = ConversionDiskGroupType.Invalid;
            if (_pluginDataAccess.GetFileAccessPluginForDiskGroup(conversionDiskGroupNum) != null)
            {
                diskGroupType = ConversionDiskGroupType.FileAccessOnly;
            }
            if (_pluginDataAccess.GetConversionPluginForDiskGroup(conversionDiskGroupNum) != null)
            {
                diskGroupType = ConversionDiskGroupType.Conversion;
            }

            // Invalid results are cached as well, so later calls for that number return them
            // without asking the plugin data again.
            _f3Settings.F3DiskGroupType[conversionDiskGroupNum] = diskGroupType;
            return diskGroupType;
        }
    }
}
