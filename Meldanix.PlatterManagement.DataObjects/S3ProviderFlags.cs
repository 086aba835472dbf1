using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// Flag values are powers of two so that several of them can be combined in a single long.
    /// </summary>
    [Flags]
    public enum S3ProviderFlags : long
    {
        None = 0,
        /// <summary>
        /// Bit 0 of the long.
        /// </summary>
        UseVirtualHostStyle = 1 << 0,

        /// <summary>
        /// When set, this is used to override the default region specified in the top level <see cref="SysProps"/>
        /// </summary>
        RegionOverride = 1 << 1,
    };
}
