/*
 * Describes one stored plugin: its number, file path, version, owning disk group, size, flags,
 * checksum and PluginType.
 */
namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface IConversionPluginRecord
    {
        long PluginNum { get; set; }

        string PluginFilePath { get; set; }

        string Version { get; set; }

        long DiskGroupNum { get; set; }

        long FileSize { get; set; }

        long Flags { get; set; }

        string Checksum { get; set; }

        PluginType Type { get; set; }
    }
}
