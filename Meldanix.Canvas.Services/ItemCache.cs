using Meldanix.Core;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The data source cache entries that the signature configuration services drop after a
    /// change, so the next reader loads them again.
    /// </summary>
    internal static class ItemCache
    {
        internal const CacheKey DocumentTypesWithSignatures = CacheKey.DocumentTypesWithSignatures;
        internal const CacheKey SignatureDefinitions = CacheKey.SignatureDefinitionList;
        internal const CacheKey SignatureImageLocations = CacheKey.SignatureImageLocationsList;
    }
}
