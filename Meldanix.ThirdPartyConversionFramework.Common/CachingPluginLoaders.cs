/*
 * Binds the generic plugin-loading code to two plugin kinds, conversion plugins and file-access
 * plugins. For each kind, a loader subclass supplies CreateLoadedPlugin, so the base PluginLoader
 * can wrap a checked assembly and type in the matching LoadedPlugin. A caching subclass pairs that
 * loader with data access. Each call on a loaded plugin creates a new plugin object through
 * Instantiate and passes the stored PluginParams along with the caller's arguments.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System.Collections.Concurrent;
using System.Reflection;

namespace Meldanix.ThirdPartyConversionFramework.Common
{
    public class ConversionPlugin : LoadedPlugin, ILoadedConversionPlugin
    {
        /// <summary>
        /// Internal, so outside this assembly a ConversionPlugin can only come from the loader's
        /// CreateLoadedPlugin.
        /// </summary>
        internal ConversionPlugin(Assembly assembly, System.Type pluginType, IConversionPluginRecord plugin, System.Collections.Generic.List<IPluginParam> pluginParams)
            : base(assembly, pluginType, plugin, pluginParams)
        { }

        public void PerformConversion(IDocumentToConvert documentToConvert, IFrameworkFunctionality onBaseFunctionality, IFileAccess fileAccess, IConversionResult conversionResult)
        {
            // A new instance is created for every conversion, so fields kept on the plugin object
            // do not carry over from one conversion to the next.
            IConversionPlugin plugin = Instantiate<IConversionPlugin>();
            plugin.PerformConversion(documentToConvert, onBaseFunctionality, fileAccess, PluginParams, conversionResult);
        }
    }

    public class ConversionPluginLoader : PluginLoader<IConversionPlugin, ConversionPlugin>, IPluginLoader<ILoadedConversionPlugin, ConversionPlugin>
    {
        /// <summary>
        /// Called by the base LoadPlugin only after the size, hash and version checks pass and a
        /// type implementing IConversionPlugin has been found.
        /// </summary>
        public override ConversionPlugin CreateLoadedPlugin(Assembly assembly, System.Type pluginType, IConversionPluginRecord plugin, System.Collections.Generic.List<IPluginParam> pluginParams)
        {
            return new ConversionPlugin(assembly, pluginType, plugin, pluginParams);
        }
    }

    public class CachingConversionPluginLoader : CachingPluginLoader<IConversionPlugin, ConversionPlugin>
    {
        /// <summary>
        /// Each caching loader builds its own plain loader here, and so owns a separate cache from
        /// any other caching loader.
        /// </summary>
        public CachingConversionPluginLoader(ITPCFDataAccess dataAccess)
            : base(dataAccess, new ConversionPluginLoader())
        { }
    }

    public class FileAccessPlugin : LoadedPlugin, ILoadedFileAccessPlugin
    {
        internal FileAccessPlugin(Assembly assembly, System.Type pluginType, IConversionPluginRecord plugin, System.Collections.Generic.List<IPluginParam> pluginParams)
            : base(assembly, pluginType, plugin, pluginParams)
        { }

        public ISourceData GetSourceFile(string fileIdentifier, IFrameworkFunctionality functionality, ISourceDataBuilder sourceDataBuilder)
        {
            // As with conversions, each file request gets a fresh plugin instance built from the
            // same type and parameters.
            IFileAccessPlugin plugin = Instantiate<IFileAccessPlugin>();
            return plugin.GetSourceFile(fileIdentifier, functionality, PluginParams, sourceDataBuilder);
        }
    }

    public class FileAccessPluginLoader : PluginLoader<IFileAccessPlugin, FileAccessPlugin>, IPluginLoader<ILoadedFileAccessPlugin, FileAccessPlugin>
    {
        public override FileAccessPlugin CreateLoadedPlugin(Assembly assembly, System.Type pluginType, IConversionPluginRecord plugin, System.Collections.Generic.List<IPluginParam> pluginParams)
        {
            return new FileAccessPlugin(assembly, pluginType, plugin, pluginParams);
        }
    }

    public class CachingFileAccessPluginLoader : CachingPluginLoader<IFileAccessPlugin, FileAccessPlugin>
    {
        /// <summary>
        /// Same pairing as the conversion caching loader, but for file-access plugins, keyed by the
        /// same plugin numbers.
        /// </summary>
        public CachingFileAccessPluginLoader(ITPCFDataAccess dataAccess)
            : base(dataAccess, new FileAccessPluginLoader())
        { }
    }
}
