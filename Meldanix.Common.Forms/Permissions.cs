using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a user group may do with a control of a form (a ufsecurity row's flags column).
    /// </summary>
    [Flags]
    public enum Permissions
    {
        None = 0,
    }
}
