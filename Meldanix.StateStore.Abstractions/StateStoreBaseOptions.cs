using System;

namespace Meldanix.StateStore.Abstractions
{
    /// <summary>
    /// Defined custom options for <see cref="StateStoreBase"/> instances.
    /// </summary>
    public class StateStoreBaseOptions
    {
        /// <summary>
        /// This one-second floor is shared by two rules. The options setter rejects smaller
        /// defaults with an exception, while a per-call override below it is silently replaced by
        /// the default. It is exposed as a property so that each read returns a fresh TimeSpan
        /// value.
        /// </summary>
        internal static TimeSpan MinimumSlidingExpiration => TimeSpan.FromSeconds(1);

        /// <summary>
        /// Assigning the backing field directly bypasses the setter check. The 20-minute value is
        /// already above the minimum.
        /// </summary>
        private TimeSpan _slidingExpiration = TimeSpan.FromMinutes(20);
        /// <summary>
        /// Gets or sets the default sliding expiration for the state store. If unset, a default of 20 minutes will be used.
        /// Once the entry has been inactive for a time period longer than the given sliding expiration, it is automatically removed from the state store.
        /// The sliding expiration can be overridden at the individual Get/Set request level, if needed.
        /// </summary>
        public TimeSpan DefaultSlidingExpiration
        {
            get { return _slidingExpiration; }
            set
            {
                // The check throws rather than clamping, so a misconfigured default fails at
                // configuration time. Exactly one second is accepted.
                if (value < MinimumSlidingExpiration)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), $"Sliding Expiration must be greater than or equal to {MinimumSlidingExpiration.TotalSeconds} seconds");
                }

                _slidingExpiration = value;
            }
        }

        /// <summary>
        /// Gets or sets a prefix to be prepended to the base key on all Get/Set requests. If unset, no prefix will be used as a default.
        /// This allows for multiple teams/projects to share a state store instance safely.
        /// </summary>
        public string KeyPrefix { get; set; } = string.Empty;
    }
}
