using Meldanix.Core;

namespace Meldanix.Entity
{
    /// <summary>
    /// The session cache keys the entity types keep their state under.
    /// </summary>
    internal static class CoreCacheKeys
    {
        /// <summary>
        /// The session's stacks of entity batch operations, by entity type.
        /// </summary>
        public const CacheKey EntityItemBatchManager = CacheKey.EntityBatchOperation;
    }
}
