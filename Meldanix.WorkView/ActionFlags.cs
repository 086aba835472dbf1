using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the flags that are associated with a <see cref="Meldanix.WorkView.IAction"/> object.
    /// </summary>
    [Flags]
    public enum ActionFlags : long
    {
        None = 0x0,

        /// <summary>
        /// The object must be saved before the action runs.
        /// </summary>
        SaveObject = 0x1,

        /// <summary>
        /// The action creates display data.
        /// </summary>
        CreatesDisplayData = 0x2,

        /// <summary>
        /// The action runs without security checks.
        /// </summary>
        ByPassSecurityChecks = 0x4
    }
}
