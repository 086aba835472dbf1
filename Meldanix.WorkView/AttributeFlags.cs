#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Option flags for Attribute Definitions
    /// </summary>
    [Flags()]
    public enum AttributeFlags
    {
        /// <summary>
        /// One bit per member: SystemRequired is 0x1 &lt;&lt; 2 = 4, so all three flags together
        /// give 7. A zero value means none of these behaviours apply.
        /// </summary>
        None = 0,

        /// <summary>
        /// Force aggregates to update upon save of this attribute regardless 
        /// of value changing
        /// </summary>
        EnableLiveUpdates = 0x1,

        /// <summary>
        /// Specifies that precision for this attribute has been constrained 
        /// to precision point and is not inherited from class.
        /// </summary>
        SpecifyFloatPrecision = 0x1 << 1,

        /// <summary>
        /// Indicates that this attribute is used internally, and the UI
        /// validation framework should not enforce the requiredness.
        /// </summary>
        SystemRequired = 0x1 << 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        SQLPopulated = 0x8,
        FindOnInsert = 0x10,
        AlwaysLookupFailsIfNoMatches = 0x20,

        // The names 120's WVAttribute gives the flags above.
        LIVE_UPDATE = EnableLiveUpdates,
        SPECIFY_PRECISION = SpecifyFloatPrecision,
        SYSTEM_REQUIRED = SystemRequired,
    }
}
