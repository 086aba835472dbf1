/*
 * Loads a plugin from its record, parameters and logger; the constraint makes the result
 * assignable to TLoadedPluginInterface.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface IPluginLoader<TLoadedPluginInterface, TPluginType>
        where TPluginType : TLoadedPluginInterface
    {
        TPluginType LoadPlugin(IConversionPluginRecord plugin, List<IPluginParam> pluginParams, ITPCFLogger logger);
    }
}
