using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The flags of a form's custom action (the ufcustomaction row's flags column); both are the
    /// inverse of the action's setting.
    /// </summary>
    [Flags]
    public enum CustomActionFlags : long
    {
        None = 0,
        DoNotAutoReverse = 1,
        Disabled = 2
    }
}
