using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// How a form instance is loaded for showing or storing.
    /// </summary>
    [Flags]
    public enum LoadInstanceFlags
    {
        None = 0,

        /// <summary>The instance is kept for its user while it is open (a workflow form shown for input).</summary>
        LockInstance = 1,

        /// <summary>The form's actions run when the data is stored.</summary>
        ExecuteActions = 2
    }
}
