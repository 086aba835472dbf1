/*
 * Kind of plugin; Unknown is the default value zero.
 */
namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public enum PluginType
    {
        Unknown,
        ConversionPlugin,
        FileAccessPlugin
    }
}
