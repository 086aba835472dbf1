/*
 * Loads plugin assemblies from disk, checks them against a stored record and caches the result.
 * PluginLoader.LoadPlugin holds the file open, checks its size and SHA-512 hash, loads the
 * assembly, compares its version with the record, finds the first concrete type implementing the
 * plugin interface, and hands all of this to the subclass's CreateLoadedPlugin. LoadedPlugin keeps
 * the type and parameters and makes a new instance on each Instantiate call. CachingPluginLoader
 * keys loaded plugins by PluginNum, so each number is normally loaded once, on first request, with
 * its parameters fetched from data access.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Linq;

namespace Meldanix.ThirdPartyConversionFramework.Common
{
    public abstract class LoadedPlugin
    {
        private Assembly _assembly;
        private Type _pluginType;

        internal LoadedPlugin(Assembly assembly, Type pluginType, IConversionPluginRecord plugin, List<IPluginParam> pluginParams)
        {
            _assembly = assembly;
            _pluginType = pluginType;
            // ToDictionary throws on a repeated ParamName, so a plugin with two parameters of the
            // same name fails to load.
            PluginParams = new PluginParameters(pluginParams.ToDictionary(x=>x.ParamName, x => x.ParamValue));
            // Only the file name part is kept, so a path ending in plugins\a.dll gives a.dll.
            FileName = Path.GetFileName(plugin.PluginFilePath);
            Version = plugin.Version;
            PluginNum = plugin.PluginNum;
        }

        public string FileName { get; }
        public string Version { get; }
        public string TypeName => _pluginType.Name;
        public long PluginNum { get; }

        protected PluginParameters PluginParams { get; }

        protected TPluginInterface Instantiate<TPluginInterface>()
        {
            // Activator.CreateInstance needs a public parameterless constructor on the plugin
            // type, and the cast needs the requested interface to be one the type implements.
            return (TPluginInterface)Activator.CreateInstance(_pluginType);
        }
    }

    public abstract class PluginLoader<TPluginInterface, TLoadedPluginType>
        where TLoadedPluginType : LoadedPlugin
    {
        public TLoadedPluginType LoadPlugin(IConversionPluginRecord plugin, List<IPluginParam> pluginParams, ITPCFLogger logger)
        {
            logger.LogInformation("Loading conversion plugin ({0}) for Disk Group {1} from: {2}", plugin.PluginNum, plugin.DiskGroupNum, plugin.PluginFilePath);

            // Runs before Assembly.LoadFrom so a file with the wrong size or hash is never loaded
            // into the process.
            // The file stays open without write or delete sharing from the check until the load.
            Assembly assembly;
            using (File.Open(plugin.PluginFilePath, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read))
            {
                VerifyChucksumAndFileSize(plugin, logger);

                assembly = Assembly.LoadFrom(plugin.PluginFilePath);
            }

            string version = assembly.GetName().Version.ToString();

            logger.LogInformation("Loaded assembly {0} (version {1})", plugin.PluginFilePath, version);

            if (!version.Equals(plugin.Version, StringComparison.OrdinalIgnoreCase))
                throw new Exception($"Assembly version {version} does not match configured version {plugin.Version} for plugin {plugin.PluginFilePath}");

            var pluginType = FindPluginType(assembly, logger);
            if (pluginType == null)
                throw new Exception($"Could not find any type implementing {typeof(TPluginInterface).Name} in {plugin.PluginFilePath}");

            logger.LogInformation("Found plugin type {0}", pluginType.Name);
            return CreateLoadedPlugin(assembly, pluginType, plugin, pluginParams);
        }

        /// <summary>
        /// Takes the first assignable concrete type in GetTypes order, skipping interfaces
        /// and abstract types.
        /// </summary>
        private Type FindPluginType(Assembly assembly, ITPCFLogger logger)
        {
            var pluginInterfaceType = typeof(TPluginInterface);
            // GetTypes throws if some type in the assembly cannot be loaded, which stops the whole
            // plugin load.
            foreach (var potPluginType in assembly.GetTypes())
            {
                if (pluginInterfaceType.IsAssignableFrom(potPluginType) && !potPluginType.IsAbstract && !potPluginType.IsInterface)
                {
                    return potPluginType;
                }
            }
            return null;
        }

        private void VerifyChucksumAndFileSize(IConversionPluginRecord plugin, ITPCFLogger logger)
        {
            // The size is compared before hashing, so a file of the wrong length is refused
            // without reading it all.
            long fileSize = new FileInfo(plugin.PluginFilePath).Length;
            if (fileSize != plugin.FileSize)
                throw new Exception($"Assembly file size {fileSize} does not match configured size {plugin.FileSize} for plugin {plugin.PluginFilePath}");

            // FileShare.Read | FileShare.Delete on this handle lets other readers and deletion
            // proceed while hashing, unless another handle denies them.
            using (var file = File.Open(plugin.PluginFilePath, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read | FileShare.Delete))
            using (var hasher = new SHA512Cng())
            {
                byte[] checksum = hasher.ComputeHash(file);

                // The record stores the hash as base64; a malformed value there makes
                // FromBase64String throw a FormatException.
                if (!checksum.SequenceEqual(System.Convert.FromBase64String((plugin.Checksum))))
                    throw new Exception($"Assembly checksum {System.Convert.ToBase64String(checksum)} does not match configured checksum {plugin.Checksum} for plugin {plugin.PluginFilePath}");
            }

            logger.LogInformation($"Verified checksum ({plugin.Checksum}) and file size ({plugin.FileSize}) for plugin {plugin.PluginFilePath}");
        }

        public abstract TLoadedPluginType CreateLoadedPlugin(Assembly assembly, Type pluginType, IConversionPluginRecord plugin, List<IPluginParam> pluginParams);
    }

    public abstract class CachingPluginLoader<TPluginInterface, TLoadedPluginType>
        where TLoadedPluginType : LoadedPlugin
    {
        private ITPCFDataAccess _dataAccess;
        private PluginLoader<TPluginInterface, TLoadedPluginType> _pluginLoader;
        /// <summary>
        /// Keyed by PluginNum only, so two records sharing a number share one cache entry.
        /// </summary>
        private ConcurrentDictionary<long, TLoadedPluginType> _loadedPlugins = new ConcurrentDictionary<long, TLoadedPluginType>();

        protected CachingPluginLoader(ITPCFDataAccess dataAccess, PluginLoader<TPluginInterface, TLoadedPluginType> pluginLoader)
        {
            _dataAccess = dataAccess;
            _pluginLoader = pluginLoader;
        }

        public TLoadedPluginType LoadPlugin(IConversionPluginRecord plugin, ITPCFLogger logger)
        {
            TLoadedPluginType loadedPlugin;
            // A failed load throws before TryAdd, so nothing is cached and the next request tries
            // again; two threads that miss at the same moment may both load, and TryAdd keeps only
            // the first.
            if (!_loadedPlugins.TryGetValue(plugin.PluginNum, out loadedPlugin))
            {
                // Parameters are read only on a cache miss, so later changes to them take effect
                // only for plugins not yet cached.
                var pluginParams = new List<IPluginParam>(_dataAccess.GetPluginParams(plugin.PluginNum));
                loadedPlugin = _pluginLoader.LoadPlugin(plugin, pluginParams, logger);
                _loadedPlugins.TryAdd(plugin.PluginNum, loadedPlugin);
            }
            return loadedPlugin;
        }
    }
}
