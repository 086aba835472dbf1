#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Zero is None; IsUserDefined is the only bit.
    /// </summary>
    [Flags]
    public enum FilterBarFlags
    {
        None = 0,

        /// <summary>
        /// Indicates that this filter has been created by a user in user space
        /// </summary>
        IsUserDefined = 0x1,
    }
}
