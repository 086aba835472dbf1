using Meldanix.Core;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// The session cache keys of the plan review application.
    /// </summary>
    public static class CacheKeysAPI
    {
        public static class PlanReviewCache
        {
            public static class PlanReviewCacheKeys
            {
                /// <summary>
                /// The session's map of plan review settings, such as the comment filter.
                /// </summary>
                public const CacheKey CACHE_MAP = CacheKey.PlanReviewCacheMap;
            }
        }
    }
}
