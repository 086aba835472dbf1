using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Meldanix.ShareBaseSdk.Models
{
    /// <summary>
    /// The StringEnumConverter sends member names rather than numbers, so renaming a member changes
    /// the wire value.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ShareType : long
    {
        /// <summary>
        /// Unrestricted view and download of shared content.
        /// </summary>
        Content = 0,

        /// <summary>
        /// Restricted view only and download permissions of shared content.
        /// </summary>
        Template = 1
    }
}
