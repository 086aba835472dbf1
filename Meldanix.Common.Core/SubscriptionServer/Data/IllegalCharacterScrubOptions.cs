using System;

namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    [Flags]
    public enum IllegalCharacterScrubOptions
    {
        None = 0,
        ScrubFileName = 1,
        ScrubExtension = 2,
        // Both parts scrubbed, with nothing reported for what was removed.
        SilentlyScrub = ScrubFileName | ScrubExtension
    }
}
