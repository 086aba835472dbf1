/*
 * Memoizes plugin records per conversion disk group, and plugin parameter lists per plugin number,
 * in three thread-safe dictionaries. Callers pass the loader to use on a miss. Once a key holds a
 * value, later calls return it without invoking the loader, and nothing in this class removes
 * entries.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DataObjectCache
    {
        private ConcurrentDictionary<long, IConversionPluginRecord> _conversionPlugins = new ConcurrentDictionary<long, IConversionPluginRecord>();
        private ConcurrentDictionary<long, IConversionPluginRecord> _fileAccessPlugins = new ConcurrentDictionary<long, IConversionPluginRecord>();
        private ConcurrentDictionary<long, List<IPluginParam>> _pluginParms = new ConcurrentDictionary<long, List<IPluginParam>>();

        internal IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum, Func<long, IConversionPluginRecord> getConversionPlugin)
        {
            // Under concurrent misses, GetOrAdd may run the loader more than once for a key. Only
            // one result is stored, and every caller gets that result.
            return _conversionPlugins.GetOrAdd(conversionDiskGroupNum, getConversionPlugin);
        }

        internal IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum, Func<long, IConversionPluginRecord> getFileAccessPlugin)
        {
            return _fileAccessPlugins.GetOrAdd(conversionDiskGroupNum, getFileAccessPlugin);
        }

        internal List<IPluginParam> GetPluginParams(long pluginNum, Func<long, List<IPluginParam>> getPluginParameters)
        {
            return _pluginParms.GetOrAdd(pluginNum, getPluginParameters);
        }
    }
}
