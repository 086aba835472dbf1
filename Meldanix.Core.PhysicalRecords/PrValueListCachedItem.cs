namespace Meldanix.Core.PhysicalRecords
{
    /// <summary>
    /// The core cache keys the physical records value lists are kept under.
    /// </summary>
    internal static class PrValueListCachedItem
    {
        public const CacheKey RepositoryList = CacheKey.RepositoryList;
        public const CacheKey DeliveryMethodList = CacheKey.DeliveryMethodList;
        public const CacheKey UserPrivilegeList = CacheKey.UserPrivileges;
    }
}
