#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Option flags for Components regarding it's active or draft status.
    /// </summary>
    [Flags()]
    public enum ComponentActiveStatusFlags
    {
        /// <summary>
        /// Indicates that the component is active (part of published application).
        /// </summary>
        Active = 0x1,
        /// <summary>
        /// Indicates that the component is a draft (not part of a published application).
        /// </summary>
        Draft = 0x1 << 1,
        /// <summary>
        /// Indicates that the component is published (part of published application).
        /// </summary>
        Published = 0x1 << 2,
        /// <summary>
        /// Indicates that the component is active(part of published application) and published.
        /// </summary>
        ActiveAndPublished = 0x1 | 0x1 << 2,
        /// <summary>
        /// Set on every component the V3 view conversion builds, beside Relinkable; no caller or
        /// data shows the two bits, so they take unused ones.
        /// </summary>
        Enabled = 0x1 << 3,
        Relinkable = 0x1 << 4,
    }
}
