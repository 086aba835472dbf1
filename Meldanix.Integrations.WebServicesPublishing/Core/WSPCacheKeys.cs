using Meldanix.Core;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// The data source cache keys Web Services Publishing keeps its generated documents under.
    /// </summary>
    internal static class WSPCacheKeys
    {
        /// <summary>
        /// The generated WSDL documents, by "project_service" virtual directory names.
        /// </summary>
        public const CacheKey WSDL = CacheKey.WebServicesPublishingWSDL;
    }
}
