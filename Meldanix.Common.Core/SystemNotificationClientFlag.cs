/*
 * Declares bit flags naming system notification clients, which can be combined with bitwise or.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum SystemNotificationClientFlag
    {
        NONE = 0,
        HSP_WEB = 1 << 0,
    }
}
