using Meldanix.Core;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// The server cache keys the EIS gateway handlers drop after a save, under the names they use.
    /// A key that <see cref="CacheKey"/> holds points at that member; a key it lacks takes a number
    /// that no <see cref="CacheKey"/> member carries.
    /// </summary>
    internal static class CacheKeys
    {
        public const CacheKey WFEISMessageItemTypeList = CacheKey.EISMessageItemTypes;
        public const CacheKey EisSerializationType = (CacheKey)5998L;
        public const CacheKey ActiveWebServiceInfo = (CacheKey)5997L;
    }
}
