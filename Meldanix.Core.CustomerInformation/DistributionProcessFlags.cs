/*
 * Long-backed distribution process option bits; all three set together equal 7.
 */
using System;

namespace Meldanix.Core.CustomerInformation
{
    [Flags]
    public enum DistributionProcessFlags : long
    {
        UseClassOfService = 0x00000001,
        UseDocTypeName = 0x00000002,
        DoNotRenderNotifications = 0x00000004
    }
}
