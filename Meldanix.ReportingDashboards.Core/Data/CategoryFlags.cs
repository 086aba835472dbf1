using System;

namespace Meldanix.ReportingDashboards.Core.Data
{
    /// <summary>
    /// Bits of a category-to-user row's flags beside the access rights (CategoryXUserFlags ADMIN 0x1,
    /// Share 0x2): EVERYONE_HAS_ACCESS marks a group row that grants the category to everyone.
    /// </summary>
    [Flags]
    internal enum CategoryFlags : long
    {
        EVERYONE_HAS_ACCESS = 0x4,
    }
}
