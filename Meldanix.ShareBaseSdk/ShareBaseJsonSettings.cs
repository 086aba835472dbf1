/*
 * Builds fresh Json.NET settings for the SDK. Null members are left out when writing, and enums
 * are written as their declared names rather than numbers. Each listed model interface is read as
 * its concrete class through ShareBaseConverter. The client constructor installs Get as
 * JsonConvert.DefaultSettings, so these settings apply to default JsonConvert calls.
 */
using Meldanix.ShareBaseSdk.Models;
using Newtonsoft.Json.Converters;

namespace Meldanix.ShareBaseSdk
{
    internal static class ShareBaseJsonSettings
    {
        public static Newtonsoft.Json.JsonSerializerSettings Get() =>
            new Newtonsoft.Json.JsonSerializerSettings
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                Converters = {
                    new StringEnumConverter{ CamelCaseText = false },
                    new ShareBaseConverter<IEmbedded, Embedded>(),
                    new ShareBaseConverter<IShareBaseLibrary, ShareBaseLibrary>(),
                    new ShareBaseConverter<IShareBaseFolder, ShareBaseFolder>(),
                    new ShareBaseConverter<IShareBaseDocument, ShareBaseDocument>(),
                    new ShareBaseConverter<IShareBaseTempFile, ShareBaseTempFile>(),
                    new ShareBaseConverter<IShareBaseTempFileLinks, ShareBaseTempFileLinks>(),
                    new ShareBaseConverter<ITagSearchResponse, TagSearchResponse>()
                }
            };
    }
}
