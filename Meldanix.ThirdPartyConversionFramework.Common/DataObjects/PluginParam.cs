/*
 * Serializable name/value pair for a plugin parameter. The copy constructor takes both values from
 * any IPluginParam, and the parameterless constructor leaves both null.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System;

namespace Meldanix.ThirdPartyConversionFramework.Common.DataObjects
{
    [Serializable]
    public class PluginParam : IPluginParam
    {
        public string ParamName { get; set; }
        public string ParamValue { get; set; }

        public PluginParam() { }
        public PluginParam(IPluginParam pluginParam)
        {
            this.ParamName = pluginParam.ParamName;
            this.ParamValue = pluginParam.ParamValue;
        }
    }
}
