/*
 * Access token flags: None is 0, and each other member owns its own bit, up to 1 << 5.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum CoreAccessTokenFlags
    {
        None = 0,
        OneTimeUse = 1 << 0,
        One_Time_Use = 1 << 1,
        IsPersonal = 1 << 2,
        DeleteOnSingleUse = 1 << 3,
        SingleUse = 1 << 4,
        ImplicitSelectForStorageBridge = 1 << 5,
    }
}
