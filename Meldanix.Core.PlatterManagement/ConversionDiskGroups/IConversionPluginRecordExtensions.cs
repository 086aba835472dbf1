/*
 * Formats a one-line description of a conversion plugin record.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System.IO;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class IConversionPluginRecordExtensions
    {
        internal static string GetInformationString(this IConversionPluginRecord @this)
        {
            // Only the file name of the plugin path is shown, so C:\p\conv.dll appears as
            // conv.dll.
            return $"Name: {Path.GetFileName(@this.PluginFilePath)} Version: {@this.Version} Num: {@this.PluginNum}";
        }
    }
}
