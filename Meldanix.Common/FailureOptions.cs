namespace Meldanix.Common
{
    using System;

    /// <summary>
    /// Flags that describe the route options available for a route step.
    /// </summary>
    [Flags]
    public enum FailureOptions : long
    {
        /// <summary>No failure options are available.</summary>
        None = 0,

        /// <summary>
        /// Throw an exception if the route step fails.
        /// </summary>
        ThrowException = 0x1 << 0,

        /// <summary>
        /// Mark the route step, incoming route, and outgoing routes as error if the route step fails.
        /// </summary>
        LogError = 0x1 << 1
    }
}
