/*
 * Serializable copy of a plugin record, accepted only for conversion plugins. It is built from any
 * IConversionPluginRecord and is used as the plugin record in conversion plugin info results.
 */
using System;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.ThirdPartyConversionFramework.Common.DataObjects
{
    [Serializable]
    public class ConversionPluginRecord : IConversionPluginRecord
    {
        public Int64 PluginNum { get; set; }
        public string PluginFilePath { get; set; }
        public string Version { get; set; }
        public Int64 DiskGroupNum { get; set; }
        public Int64 FileSize { get; set; }
        public string Checksum { get; set; }
        public Int64 Flags { get; set; }
        public PluginType Type { get; set; }

        public ConversionPluginRecord(IConversionPluginRecord pluginRecord)
        {
            // Rejects any other plugin type before copying, so a new instance always starts with
            // Type equal to ConversionPlugin; the public setters can still change it afterwards.
            if (pluginRecord.Type != PluginType.ConversionPlugin)
            {
                throw new ArgumentException("Plugin record is not a conversion plugin");
            }
            PluginNum = pluginRecord.PluginNum;
            PluginFilePath = pluginRecord.PluginFilePath;
            Version = pluginRecord.Version;
            DiskGroupNum = pluginRecord.DiskGroupNum;
            FileSize = pluginRecord.FileSize;
            Checksum = pluginRecord.Checksum;
            Flags = pluginRecord.Flags;
            Type = pluginRecord.Type;
        }
    }
}
