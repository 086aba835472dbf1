/*
 * Supplies shared per-data-source objects lazily. Each property returns the field in the injected
 * cache when set; otherwise it fetches the data-source-wide bundle through
 * DataSource.GetCachedObject, copies that one field into the injected cache and returns it.
 * DatasourceConstructor builds the bundle with all seven objects at once, so whenever it runs,
 * every member is loaded together.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;

using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.Types;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3PerDataSourceDependencies : IF3PerDataSourceDependencies
    {
        private readonly string _dataSourceName;
        private readonly F3PerDataSourceDependencyCache _cache;

        public F3PerDataSourceDependencies(string dataSourceName, F3PerDataSourceDependencyCache cache)
        {
            _dataSourceName = dataSourceName;
            _cache = cache;
        }

        /// <summary>
        /// A field set in the injected cache beforehand is returned instead of the shared value.
        /// </summary>
        public DataObjectCache DataObjectCache => GetOrConstruct(ref _cache.DataObjectCache, () => GetSingletonCacheInstance(_dataSourceName).DataObjectCache);

        public F3LoggerBaseContext F3LoggerBaseContext => GetOrConstruct(ref _cache.F3LoggerBaseContext, () => GetSingletonCacheInstance(_dataSourceName).F3LoggerBaseContext);

        public ISettingsCache SettingsCache => GetOrConstruct(ref _cache.SettingsCache, () => GetSingletonCacheInstance(_dataSourceName).SettingsCache);

        public Dictionary<string, long> FileExtensionFileTypeMap => GetOrConstruct(ref _cache.FileExtentionFileTypeMap, () => GetSingletonCacheInstance(_dataSourceName).FileExtentionFileTypeMap);

        public string OnBaseWorkerProcessDirectory => GetOrConstruct(ref _cache.OnBaseWorkerProcessDirectory, () => GetSingletonCacheInstance(_dataSourceName).OnBaseWorkerProcessDirectory);

        public IF3WorkerSettings F3WorkerSettings => GetOrConstruct(ref _cache.F3WorkerSettings, () => GetSingletonCacheInstance(_dataSourceName).F3WorkerSettings);

        public F3DiskGroupInfo F3DiskGroupInfo => GetOrConstruct(ref _cache.F3DiskGroupInfo, () => GetSingletonCacheInstance(_dataSourceName).F3DiskGroupInfo);

        /// <summary>
        /// Taking the field by ref makes the assignment land in the cache object itself. Only null
        /// counts as missing, so an empty string or empty map is kept; a null from constructFunc
        /// leaves the field null and the next access calls it again.
        /// </summary>
        private T GetOrConstruct<T>(ref T dependency, Func<T> constructFunc)
        {
            if (dependency is null)
            {
                dependency = constructFunc.Invoke();
            }

            return dependency;
        }

        private static F3PerDataSourceDependencyCache GetSingletonCacheInstance(string dataSourceName)
        {
            F3PerDataSourceDependencyCache DatasourceConstructor(string dsn)
            {
                // Fills all seven members together, so even a single property miss pays for
                // loading every one of them.
                return new F3PerDataSourceDependencyCache
                {
                    F3LoggerBaseContext = GetF3LoggerBaseContext(dataSourceName),
                    DataObjectCache = new DataObjectCache(),
                    FileExtentionFileTypeMap = OnBaseFileExtensionToFileTypeMapRetriever.GetFileExtensionToFileTypeMap(dataSourceName),
                    OnBaseWorkerProcessDirectory = GetWorkerSubprocessDirectory(),
                    SettingsCache = ConversionDiskGroups.SettingsCache.GetInstance(dataSourceName),
                    F3WorkerSettings = WorkerSettings.GetSettings(),
                    F3DiskGroupInfo = new F3DiskGroupInfo()
                };
            }

            var factory = new DatasourceLoader<F3PerDataSourceDependencyCache>(DatasourceConstructor);
            return DataSource.GetCachedObject(dataSourceName, factory, CacheKey.F3PerDataSourceDependencies);
        }
        private static F3LoggerBaseContext GetF3LoggerBaseContext(string dataSourceName)
        {
            // Host name comes from the local machine via Dns.GetHostName and the version from the
            // executing assembly.
            return new F3LoggerBaseContext
            {
                DataSourceName = dataSourceName,
                Hostname = Dns.GetHostName(),
                ProgramVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString()
            };
        }

        private static string GetWorkerSubprocessDirectory()
        {
            // A non-empty override is returned as is, without the TPCFWorker subfolder being
            // appended.
            var path = ConfigurationManager.AppSettings.Get("TPCFWorkerLocationOverride");
            if (path.IsNotNullOrEmpty())
            {
                return path;
            }

            // Otherwise the AppDomain's relative search path is used, or the base directory when
            // that is empty; e.g. a base directory of C:\app gives C:\app\TPCFWorker.
            var relativeSearchPath = AppDomain.CurrentDomain.RelativeSearchPath;
            if (relativeSearchPath.IsNullOrEmpty())
            {
                relativeSearchPath = AppDomain.CurrentDomain.BaseDirectory;
            }

            return Path.Combine(relativeSearchPath, "TPCFWorker");
        }
    }
}
