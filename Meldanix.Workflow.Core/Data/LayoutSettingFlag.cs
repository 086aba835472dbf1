using System;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Flags of a workflow client layout settings row (cvswfuserlayoutsettings.flags). No caller
    /// or data gives the number; the named layout flag takes the first bit.
    /// </summary>
    [Flags]
    internal enum LayoutSettingFlag : long
    {
        /// <summary>The row assigns a named layout to a user group.</summary>
        IsNamedLayout = 0x1,
    }
}
