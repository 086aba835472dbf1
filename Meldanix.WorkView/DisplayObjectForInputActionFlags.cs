using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the flags that are associated with a <see 
    /// cref="Meldanix.WorkView.DisplayObjectForInputAction"/> object.
    /// </summary>
    [Flags]
    public enum DisplayObjectForInputActionFlags : long
    {
        /// <summary>
        /// A value indicating whether or not to stop the processing of the 
        /// action. 
        /// </summary>
        BreakExecution = 0x1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        StopRouting = 0x2,
    }
}
