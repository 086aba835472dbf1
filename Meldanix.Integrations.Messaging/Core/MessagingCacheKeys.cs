using Meldanix.Core;

namespace Meldanix.Integrations.Messaging.Core
{
    /// <summary>
    /// The data source cache keys the messaging core keeps its state under.
    /// </summary>
    internal static class MessagingCacheKeys
    {
        /// <summary>
        /// The last authentication response of each Off Ramp, by the Off Ramp id as text.
        /// </summary>
        public const CacheKey OffRampAuthenticationResponseCacheKey = CacheKey.OffRampAuthenticationResponse;
    }
}
