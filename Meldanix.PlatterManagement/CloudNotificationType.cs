/*
 * Cloud notification bit flags (Disabled and Recurring) and notification types; HeartbeatFailure
 * is the only type defined.
 */
using System;

namespace Meldanix.PlatterManagement
{
    [Flags]
    public enum CloudNotificationFlags: Int64
    {
        Disabled = 1 << 0,
        Recurring = 1 << 1
    }

    public enum CloudNotificationType
    {
        HeartbeatFailure = 0
    }
}
