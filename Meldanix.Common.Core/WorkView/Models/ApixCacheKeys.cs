using Meldanix.Core;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// The session cache keys the WorkView filter services keep their entries under.
    /// </summary>
    public static class ApixCacheKeys {
        /// <summary>The session's open filter cursors, by cursor id.</summary>
        public const CacheKey QueryCursor = CacheKey.WVFilterCursor;
    }
}
