/*
 * Bit flags for notifications; BySubscriptionOnly is the only defined bit.
 */
using System;

namespace Meldanix.Entity
{
    [Flags]
    public enum NotificationFlags
    {
        BySubscriptionOnly   = 0x01
    }
}
