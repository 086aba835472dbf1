/*
 * Puts a DataObjectCache in front of plugin data access. Each lookup passes its key and a loader
 * from the underlying data access to the matching cache method, and the cache decides when that
 * loader runs.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class CachingPluginDataAccess
    {
        private IPluginDataAccess _dataAccess;
        private DataObjectCache _cache;

        public CachingPluginDataAccess(IPluginDataAccess dataAccess, DataObjectCache cache)
        {
            _dataAccess = dataAccess;
            _cache = cache;
        }

        public virtual IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum)
        {
            return _cache.GetConversionPluginForDiskGroup(conversionDiskGroupNum, _dataAccess.GetConversionPluginForDiskGroup);
        }

        public virtual IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum)
        {
            return _cache.GetFileAccessPluginForDiskGroup(conversionDiskGroupNum, _dataAccess.GetFileAccessPluginForDiskGroup);
        }

        public List<IPluginParam> GetPluginParams(long pluginNum)
        {
            // The loader turns the data access result into a List, so the cache receives a
            // materialized list matching the Func<long, List<IPluginParam>> type rather than a
            // deferred sequence.
            var func = new System.Func<long, List<IPluginParam>>( ( pluginNumber ) => {
                return _dataAccess.GetPluginParams( pluginNumber ).ToList();

            } );
            return _cache.GetPluginParams( pluginNum, func );
        }
    }
}
