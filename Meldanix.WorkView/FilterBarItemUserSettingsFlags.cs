/*
 * Per-user bits for a filter bar item: showing its count and showing it as a dashboard; both
 * together give 3.
 */
#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Filter Bar Flags
    /// </summary>
    [Flags]
    public enum FilterBarItemUserSettingsFlags : long
    {
        None = 0,
        ShowCount = 0x1,
        DisplayAsDashboard = 0x1 << 1
    }
}
